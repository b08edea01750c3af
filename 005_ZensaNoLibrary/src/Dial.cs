using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZensaNoLibrary
{
    /// <summary>
    /// A knob whose content is its parts. Dragging with the left button turns every part whose name
    /// ends in "_Rotate_Me" about the dial's centre, to the pointer's angle in degrees clockwise from
    /// the top; parts named "..._No_Rotate" stay still. Each turn raises PositionChangedEvent.
    /// </summary>
    public class Dial : ContentControl
    {
        private bool _Dragging = false;

        public event EventHandler<DialEventArgs> PositionChangedEvent;

        public Dial()
        {
            this.MouseLeftButtonDown += new MouseButtonEventHandler(Dial_MouseLeftButtonDown);
            this.MouseMove += new MouseEventHandler(Dial_MouseMove);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(Dial_MouseLeftButtonUp);
        }

        private void Dial_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _Dragging = true;
            this.CaptureMouse();
            Turn(e.GetPosition(this));
        }

        private void Dial_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Dragging)
            {
                Turn(e.GetPosition(this));
            }
        }

        private void Dial_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _Dragging = false;
            this.ReleaseMouseCapture();
        }

        private void Turn(Point Pointer)
        {
            // 0 is straight up and angles grow clockwise, so a pointer right of the centre gives 90.
            double Angle = Math.Atan2(Pointer.X - ActualWidth / 2, ActualHeight / 2 - Pointer.Y) * 180 / Math.PI;
            if (Angle < 0)
            {
                Angle = Angle + 360;
            }
            foreach (FrameworkElement Part in Parts(Content as UIElement))
            {
                if (Part.Name != null && Part.Name.EndsWith("_Rotate_Me"))
                {
                    RotateTransform Rotation = new RotateTransform();
                    Rotation.Angle = Angle;
                    Rotation.CenterX = Part.ActualWidth / 2;
                    Rotation.CenterY = Part.ActualHeight / 2;
                    Part.RenderTransform = Rotation;
                }
            }
            if (PositionChangedEvent != null)
            {
                PositionChangedEvent(this, new DialEventArgs(Angle));
            }
        }

        private static IEnumerable<FrameworkElement> Parts(UIElement Element)
        {
            if (Element is FrameworkElement)
            {
                yield return (FrameworkElement)Element;
            }
            if (Element is Panel)
            {
                foreach (UIElement Child in ((Panel)Element).Children)
                {
                    foreach (FrameworkElement Part in Parts(Child))
                    {
                        yield return Part;
                    }
                }
            }
        }
    }
}
