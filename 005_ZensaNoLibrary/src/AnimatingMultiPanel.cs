using System;
using System.Windows;

namespace ZensaNoLibrary
{
    /// <summary>
    /// An animating panel with four layouts chosen by Mode: "Radial" puts the children on a circle
    /// around the centre, "Random" at random places inside the panel, "Stack" one under another, and
    /// "Wrap" (also any other value) in rows that break before a child would overflow the width.
    /// </summary>
    public class AnimatingMultiPanel : AnimatingPanelBase
    {
        private Random _Random = new Random();

        public string Mode { get; set; }

        protected override Size MeasureOverride(Size AvailableSize)
        {
            foreach (UIElement Child in Children)
            {
                Child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
            return FiniteSize(AvailableSize);
        }

        protected override Size ArrangeOverride(Size FinalSize)
        {
            Point MyPoint = new Point(0, 0);
            double RowHeight = 0;
            double Largest = 0;
            foreach (UIElement Child in Children)
            {
                Largest = Math.Max(Largest, Math.Max(Child.DesiredSize.Width, Child.DesiredSize.Height));
            }
            for (int i = 0; i < Children.Count; i++)
            {
                UIElement Child = Children[i];
                Size ChildSize = Child.DesiredSize;
                switch (Mode)
                {
                    case "Radial":
                        // The circle is as large as fits with the largest side of any child kept inside.
                        double Radius = Math.Max(0, Math.Min(FinalSize.Width, FinalSize.Height) / 2 - Largest / 2);
                        double Angle = 2 * Math.PI * i / Children.Count;
                        MyPoint = new Point(FinalSize.Width / 2 + Radius * Math.Sin(Angle) - ChildSize.Width / 2, FinalSize.Height / 2 - Radius * Math.Cos(Angle) - ChildSize.Height / 2);
                        break;
                    case "Random":
                        MyPoint = new Point(_Random.NextDouble() * Math.Max(0, FinalSize.Width - ChildSize.Width), _Random.NextDouble() * Math.Max(0, FinalSize.Height - ChildSize.Height));
                        break;
                    case "Stack":
                        MyPoint = new Point(0, i == 0 ? 0 : MyPoint.Y + Children[i - 1].DesiredSize.Height);
                        break;
                    default:
                        if (i > 0)
                        {
                            MyPoint.X = MyPoint.X + Children[i - 1].DesiredSize.Width;
                            if (MyPoint.X + ChildSize.Width > FinalSize.Width)
                            {
                                MyPoint = new Point(0, MyPoint.Y + RowHeight);
                                RowHeight = 0;
                            }
                        }
                        RowHeight = Math.Max(RowHeight, ChildSize.Height);
                        break;
                }
                SetElementLocation(Child, new Rect(MyPoint, ChildSize));
            }
            return FinalSize;
        }
    }
}
