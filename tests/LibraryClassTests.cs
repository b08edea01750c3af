/*
 * Checks the routed-event helpers and the layouts of AnimatingMultiPanel. One test raises a
 * bubbling event on a Border inside a Grid and expects the Grid's handler to run until that
 * handler is removed. The other lays panels out in a 200 by 200 box under each mode, then switches
 * a panel's mode and pumps the dispatcher until the move animation completes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Xunit;
using ZensaNoLibrary;
using ZensaNoLibrary.Eventing;

namespace Tests
{
    public class LibraryClassTests
    {
        private delegate void Handler(object sender, RoutedEventArgsEx e);

        [Fact]
        public void BubblingEventReachesTheParentUntilTheHandlerIsRemoved()
        {
            RoutedEventEx bubble = EventManagerEx.RegisterRoutedEvent("Test", RoutingStrategy.Bubble, typeof(Handler), typeof(LibraryClassTests));
            Grid parent = new Grid();
            Border child = new Border();
            parent.Children.Add(child);
            int calls = 0;
            object seenSender = null;
            Handler handler = (s, e) => { calls++; seenSender = s; };
            parent.AddHandlerEx(bubble, handler);
            child.RaiseEventEx(new RoutedEventArgsEx(bubble));
            Assert.Equal(1, calls);
            // The sender is the element whose handler runs, here the parent, not the Border that
            // raised the event.
            Assert.Same(parent, seenSender);
            parent.RemoveHandlerEx(bubble, handler);
            child.RaiseEventEx(new RoutedEventArgsEx(bubble));
            Assert.Equal(1, calls);
        }

        private static Point[] Place(AnimatingMultiPanel panel)
        {
            panel.Measure(new Size(200, 200));
            panel.Arrange(new Rect(0, 0, 200, 200));
            return panel.Children.Select(c => c.Offset).ToArray();
        }

        [Fact]
        public void EachModePlacesTheChildrenAsNamed()
        {
            Func<string, AnimatingMultiPanel> make = mode =>
            {
                AnimatingMultiPanel panel = new AnimatingMultiPanel { Mode = mode };
                for (int i = 0; i < 4; i++) panel.Children.Add(new Rectangle { Width = i == 0 ? 120 : 40, Height = 20 });
                return panel;
            };
            Point[] radial = Place(make("Radial"));
            Assert.Equal(new Point(40, 50), radial[0]);
            Assert.Equal(new Point(120, 90), radial[1]);
            Assert.Equal(new Point(80, 130), radial[2]);
            // Wrap fills a row left to right at 0, 120 and 160, and the third child ends at
            // exactly 200. The fourth child therefore starts the next row at y 20.
            Assert.Equal(new[] { new Point(0, 0), new Point(120, 0), new Point(160, 0), new Point(0, 20) }, Place(make("Wrap")));
            // 160 is 200 less the 40 px width, and 180 is 200 less the 20 px height.
            Assert.All(Place(make("Random")), p => Assert.True(p.X >= 0 && p.Y >= 0 && p.Y <= 180 && p.X <= 160));

            AnimatingMultiPanel moving = make("Stack");
            Place(moving);
            bool done = false;
            moving.AnimationCompleted += (s, e) => done = true;
            moving.Mode = "Wrap";
            Place(moving);
            // Right after the switch, the third child is still at its stacked place, 2 × 20 = 40.
            Assert.Equal(40, moving.Children[2].Offset.Y);
            // Pumps the dispatcher with a limit of 1000 and rethrows any error it reports, so the
            // test fails on that error.
            Deployment.Current.Dispatcher.Pump(1000, e => throw e);
            Assert.True(done);
            Assert.Equal(new Point(0, 20), moving.Children[3].Offset);
        }
    }
}
