using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZensaNoLibrary
{
    /// <summary>
    /// A panel whose children glide to the places its arrange gives them. A child seen for the first
    /// time is put straight at its place; later moves are animated, and AnimationCompleted is raised
    /// once every child has arrived.
    /// </summary>
    public class AnimatingPanelBase : Panel
    {
        private Dictionary<UIElement, Rect> _Current = new Dictionary<UIElement, Rect>();
        private Dictionary<UIElement, Rect> _Target = new Dictionary<UIElement, Rect>();
        private DispatcherTimer _Timer = null;

        public event RoutedEventHandler AnimationCompleted;

        /// <summary>
        /// The size a panel asks for: an unbounded side asks for no space, as layout takes no infinite size.
        /// </summary>
        protected static Size FiniteSize(Size AvailableSize)
        {
            return new Size(double.IsInfinity(AvailableSize.Width) ? 0 : AvailableSize.Width, double.IsInfinity(AvailableSize.Height) ? 0 : AvailableSize.Height);
        }

        protected void SetElementLocation(UIElement Element, Rect Location)
        {
            if (!_Current.ContainsKey(Element))
            {
                _Current[Element] = Location;
            }
            _Target[Element] = Location;
            if (!_Current[Element].Equals(Location) && _Timer == null)
            {
                _Timer = new DispatcherTimer();
                _Timer.Interval = TimeSpan.FromMilliseconds(20);
                _Timer.Tick += new EventHandler(Timer_Tick);
                _Timer.Start();
            }
            Element.Arrange(_Current[Element]);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            bool Moving = false;
            foreach (UIElement Element in new List<UIElement>(_Target.Keys))
            {
                Rect From = _Current[Element];
                Rect To = _Target[Element];
                // Each step covers a third of the distance left; within half a pixel the child snaps home.
                if (Math.Abs(To.X - From.X) < 0.5 && Math.Abs(To.Y - From.Y) < 0.5)
                {
                    From = To;
                }
                else
                {
                    From = new Rect(From.X + (To.X - From.X) / 3, From.Y + (To.Y - From.Y) / 3, To.Width, To.Height);
                    Moving = true;
                }
                _Current[Element] = From;
                Element.Arrange(From);
            }
            if (!Moving)
            {
                _Timer.Stop();
                _Timer = null;
                if (AnimationCompleted != null)
                {
                    AnimationCompleted(this, new RoutedEventArgs());
                }
            }
        }
    }
}
