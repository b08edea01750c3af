/*
 * Lays out children left to right and starts a new row when the next child would go past the
 * arranged width. Measure gives each child unlimited space, so DesiredSize is its natural size.
 * Arrange places each child at that size, and a new row starts at the lowest bottom edge of the
 * row before it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxdeTor
{
    public class WrapPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            for (int i = 0; i < this.Children.Count; i++)
            {
                this.Children[i].Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
            // An empty size is requested; the layout space comes from the size passed to
            // ArrangeOverride.
            return new Size();
        }

        protected override Size ArrangeOverride(System.Windows.Size FinalSize)
        {
            double y = 0.0;
            double x = 0.0;
            double elementWidth =0.0;
            double elementHeight = 0.0;
            double maxHeight = 0.0;

            foreach (UIElement element in this.Children)
            {
                elementWidth = element.DesiredSize.Width;
                elementHeight = element.DesiredSize.Height;


                //Size the element into a rectangle
                if ((x + elementWidth) > FinalSize.Width)
                {
                    x = 0.0;
                    y = maxHeight;
                    maxHeight = 0.0;
                }

                element.Arrange(new Rect(x, y, elementWidth, elementHeight));

                x = x + elementWidth; //Increment for the next element
                maxHeight = Math.Max(maxHeight, (y + elementHeight)); //for the next row
            }
            return FinalSize;
        }
    }
}
