/*
 * Groups several Silverlight helpers: empty placeholder classes, a helper that injects script into
 * the hosting HTML page, an observable collection of ChartDataItem, and a wrapping layout panel.
 * AnimatingWrapPanel measures every child against the whole available size. ArrangeOverride then
 * walks the children in order and hands each one a rectangle through SetElementLocation from its
 * base class. Positions come only from each child's DesiredSize, so Measure must have run before
 * arranging.
 */
using System; 
using System.Windows; 
using System.Windows.Controls; 
using System.Windows.Browser;

namespace ZensaNoLibrary
{
    public class _PeerToPeer
    {
    } 
    public class _MediaPlayer
    {
    } 
    public class DOMTools
    {
        /// <summary>
        /// Builds a script element, fills its text with the given source and appends it to the
        /// document root, so the browser runs the code once the element is attached.
        /// </summary>
        public static void InsertECMAScript(string JavaScript)
        {
            System.Windows.Browser.HtmlElement MyElement = System.Windows.Browser.HtmlPage.Document.CreateElement("script");
            MyElement.SetAttribute("type", "text/javascript");
            MyElement.SetProperty("text", JavaScript);
            System.Windows.Browser.HtmlPage.Document.DocumentElement.AppendChild(MyElement);
        }
    }
    public class _DataCollection : System.Collections.ObjectModel.ObservableCollection<ChartDataItem>
    {

    }
    public class _DeepZoomBase
    {
    }
    public class AnimatingWrapPanel : AnimatingPanelBase
    {

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(System.Windows.Controls.Orientation), typeof(AnimatingWrapPanel), null);

        public System.Windows.Controls.Orientation Orientation
        {
            get
            {
                return (System.Windows.Controls.Orientation)this.GetValue(OrientationProperty);
            }
            set
            {
                this.SetValue(OrientationProperty, value);
            }
        }

        bool MyFirstTime = true;

        public AnimatingWrapPanel()
        {
            // Defaults to Vertical, which ArrangeOverride lays out as left-to-right rows that wrap
            // downward.
            this.Orientation = System.Windows.Controls.Orientation.Vertical;
            this.AnimationCompleted += new RoutedEventHandler(WrapPanel_AnimationCompleted);
        }

        void WrapPanel_AnimationCompleted(object sender, RoutedEventArgs e)
        {
            MyFirstTime = true;
        }

        protected override System.Windows.Size MeasureOverride(System.Windows.Size AvailableSize)
        {

            for (int i = 0; i < this.Children.Count; i++)
            {
                // Each child is offered the full available size, not the space left after earlier
                // children, so DesiredSize is its own preference and the wrapping happens only at
                // arrange time.
                this.Children[i].Measure(new System.Windows.Size(AvailableSize.Width, AvailableSize.Height));
            }

            return FiniteSize(AvailableSize);
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size FinalSize)
        {
            System.Windows.Point MyPoint = new System.Windows.Point(0, 0);
            int MyIndex = 0;
            double MyTotalHeight;
            double MyTotalWidth;

            // Vertical advances along X and wraps into new rows; the other orientation advances
            // along Y and wraps into new columns.
            if (this.Orientation == System.Windows.Controls.Orientation.Vertical)
            {
                // Holds the tallest child of the current row, which becomes the step down to the
                // next row.
                MyTotalHeight = 0;

                foreach (System.Windows.UIElement MyElement in this.Children)
                {
                    this.SetElementLocation(MyElement, new System.Windows.Rect(MyPoint, new System.Windows.Point(MyPoint.X + MyElement.DesiredSize.Width, MyPoint.Y + MyElement.DesiredSize.Height)));
                    if (MyElement.DesiredSize.Height > MyTotalHeight)
                    {
                        MyTotalHeight = MyElement.DesiredSize.Height;
                    }
                    MyPoint.X = MyPoint.X + MyElement.DesiredSize.Width;
                    // The wrap test looks ahead at the next child. With a width of 100, widths
                    // 40,40,40 and heights 10,20,15, the first two children sit at X 0 and 40.
                    // Then 80+40 exceeds 100, so the third starts at (0,20), 20 being the tallest
                    // height in the first row. A child wider than the panel is still placed at X 0
                    // and runs past the edge.
                    if (MyIndex + 1 < this.Children.Count)
                    {
                        if (MyPoint.X + this.Children[MyIndex + 1].DesiredSize.Width > FinalSize.Width)
                        {
                            MyPoint.X = 0;
                            MyPoint.Y = MyPoint.Y + MyTotalHeight;
                            MyTotalHeight = 0;
                        }
                    }
                    MyIndex++;
                }
            }
            else
            {
                // Holds the widest child of the current column, which becomes the step right when
                // the column wraps.
                MyTotalWidth = 0;
                foreach (System.Windows.UIElement MyElement in this.Children)
                {
                    this.SetElementLocation(MyElement, new System.Windows.Rect(MyPoint, new System.Windows.Point(MyPoint.X + MyElement.DesiredSize.Width, MyPoint.Y + MyElement.DesiredSize.Height)));
                    if (MyElement.DesiredSize.Width > MyTotalWidth)
                    {
                        MyTotalWidth = MyElement.DesiredSize.Width;
                    }
                    MyPoint.Y = MyPoint.Y + MyElement.DesiredSize.Height;
                    if (MyIndex + 1 < this.Children.Count)
                    {
                        if (MyPoint.Y + this.Children[MyIndex + 1].DesiredSize.Height > FinalSize.Height)
                        {
                            MyPoint.Y = 0;
                            MyPoint.X = MyPoint.X + MyTotalWidth;
                            MyTotalWidth = 0;
                        }
                    }
                    MyIndex++;
                }
            }
            // Returns the offered size whatever space the rows or columns actually use.
            return FinalSize;
        }
    }
}
