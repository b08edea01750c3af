using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Xunit;
using ZensaNoLibrary;
using ZensaNoLibrary.Eventing;

namespace Tests
{
    public class LibraryClassTests
    {
        [Fact]
        public void GetColorReadsAlphaRedGreenBlue()
        {
            Color c = Tools.GetColor("#8017AEC9");
            Assert.Equal(new byte[] { 0x80, 23, 174, 201 }, new[] { c.A, c.R, c.G, c.B });
        }

        [Fact]
        public void EditableImageStreamIsAPngOfThePixelsSet()
        {
            EditableImage image = new EditableImage(3, 2);
            image.SetPixel(0, 0, 255, 0, 0, 255);
            image.SetPixel(2, 1, Color.FromArgb(128, 10, 20, 30));
            BigGustave.Png png = BigGustave.Png.Open(image.GetStream());
            Assert.Equal(3, png.Width);
            Assert.Equal(2, png.Height);
            Assert.Equal(new BigGustave.Pixel(255, 0, 0, 255, false), png.GetPixel(0, 0));
            Assert.Equal(new BigGustave.Pixel(10, 20, 30, 128, false), png.GetPixel(2, 1));
            Assert.Equal(Color.FromArgb(128, 10, 20, 30), image.GetPixel(2, 1));
        }

        [Fact]
        public void PageScriptsNameThePluginAndTheCallbacks()
        {
            StringWriter printed = new StringWriter();
            Application.Out = printed;
            new MouseWheel("Xaml1", "Page.MouseWheelUp", "Page.MouseWheelDown");
            new BrowserHistoryManager("TestDiv", "Xaml1", "Page").AddPage("3");
            Application.Out = Console.Out;
            string text = printed.ToString();
            Assert.StartsWith("script ", text);
            Assert.Contains("getElementById('Xaml1')", text);
            Assert.Contains("plugin.Content.Page.MouseWheelUp(e.clientX, e.clientY, delta)", text);
            Assert.Contains("plugin.Content.Page.MouseWheelDown(e.clientX, e.clientY, delta)", text);
            Assert.Contains(".Content.Page.iNotify(name)", text);
            Assert.Contains("getElementById('TestDiv')", text);
            Assert.EndsWith("navigate #3", text.Trim());
        }

        private delegate void Handler(object sender, RoutedEventArgsEx e);

        [Fact]
        public void BubblingEventReachesTheParentUntilTheHandlerIsRemoved()
        {
            RoutedEventEx bubble = EventManagerEx.RegisterRoutedEvent("Test", RoutingStrategy.Bubble, typeof(Handler), typeof(LibraryClassTests));
            RoutedEventEx direct = EventManagerEx.RegisterRoutedEvent("Direct", RoutingStrategy.Direct, typeof(Handler), typeof(LibraryClassTests));
            Grid parent = new Grid();
            Border child = new Border();
            parent.Children.Add(child);
            int calls = 0;
            object seenSender = null;
            Handler handler = (s, e) => { calls++; seenSender = s; };
            parent.AddHandlerEx(bubble, handler);
            parent.AddHandlerEx(direct, handler);
            child.RaiseEventEx(new RoutedEventArgsEx(bubble));
            Assert.Equal(1, calls);
            Assert.Same(parent, seenSender);
            child.RaiseEventEx(new RoutedEventArgsEx(direct));
            Assert.Equal(1, calls);
            parent.RemoveHandlerEx(bubble, handler);
            child.RaiseEventEx(new RoutedEventArgsEx(bubble));
            Assert.Equal(1, calls);
        }

        [Fact]
        public void DraggingTheDialTurnsItsRotatingPartsAndReportsTheAngle()
        {
            Grid parts = new Grid();
            Grid spines = new Grid { Name = "Spines_Rotate_Me" };
            Grid pointer = new Grid { Name = "TickPointer_No_Rotate" };
            parts.Children.Add(spines);
            parts.Children.Add(pointer);
            Dial dial = new Dial { Content = parts };
            dial.Measure(new Size(200, 200));
            dial.Arrange(new Rect(0, 0, 200, 200));
            double angle = -1;
            dial.PositionChangedEvent += (s, e) => angle = e.Angle;
            Mouse.Raise("down", dial, new Point(200, 100));
            Assert.Equal(90, angle, 6);
            Mouse.Raise("move", parts, new Point(100, 200));
            Assert.Equal(180, angle, 6);
            Assert.Equal(180, ((RotateTransform)spines.RenderTransform).Angle, 6);
            Assert.Null(pointer.RenderTransform);
            Mouse.Raise("up", dial, new Point(100, 200));
            Mouse.Raise("move", dial, new Point(0, 100));
            Assert.Equal(180, angle, 6);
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
            Assert.Equal(new[] { 0.0, 20, 40, 60 }, Place(make("Stack")).Select(p => p.Y));
            Assert.Equal(new[] { new Point(0, 0), new Point(120, 0), new Point(160, 0), new Point(0, 20) }, Place(make("Wrap")));
            Assert.All(Place(make("Random")), p => Assert.True(p.X >= 0 && p.Y >= 0 && p.Y <= 180 && p.X <= 160));

            AnimatingMultiPanel moving = make("Stack");
            Place(moving);
            bool done = false;
            moving.AnimationCompleted += (s, e) => done = true;
            moving.Mode = "Wrap";
            Place(moving);
            Assert.Equal(40, moving.Children[2].Offset.Y);
            Deployment.Current.Dispatcher.Pump(1000, e => throw e);
            Assert.True(done);
            Assert.Equal(new Point(0, 20), moving.Children[3].Offset);
        }
    }
}
