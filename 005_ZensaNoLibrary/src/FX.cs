/*
 * Adds freehand ink drawing and an element-based pointer to a Grid through dependency properties,
 * keeping all drawing and cursor state in static fields that every instance shares. Setting Ink
 * puts an InkPresenter inside the grid and hooks its mouse events. A left press captures the mouse
 * and starts a Stroke with the current color and brush size, moves append points, and the release
 * appends the last points and calls Reset. Setting the attached CustomCursor on a panel hides the
 * system pointer and, while the mouse is inside, hosts the given element in a Canvas that follows
 * the pointer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ZensaNoLibrary
{
    public class FX : Grid
    {


        //  
        //  Default InkPresenter - All for the people
        //  
        public static InkPresenter Presentor = null;
        /// <summary>
        /// The stroke being drawn; it is non-null only between a left press and its release, which
        /// is how the move and up handlers know whether to add points.
        /// </summary>
        private static Stroke _S = null;
        private static Color _CurrentColor = Colors.Black;
        /// <summary>
        /// An instance property over a static field, so setting it on any FX changes the color of
        /// the next stroke on every FX; strokes already started keep their color.
        /// </summary>
        public Color CurrentColor
        {
            get { return _CurrentColor; }
            set { _CurrentColor = value; }
        }

        private static double _BrushSize = 1.0;
        /// <summary>
        /// Applied as both the width and the height of each new stroke's drawing attributes, and
        /// shared by all instances like CurrentColor.
        /// </summary>
        public double BrushSize
        {
            get { return _BrushSize; }
            set { _BrushSize = value; }
        }

        /// <summary>
        /// Ends the current stroke and releases the capture taken on mouse down; Presentor must
        /// already exist, so this only works after Ink has been set.
        /// </summary>
        public static void Reset()
        {
            _S = null;
            Presentor.ReleaseMouseCapture();
        }


        public string Ink
        {
            get { return (string)GetValue(InkProperty); }
            set { SetValue(InkProperty, value); }
        }

        public static readonly DependencyProperty InkProperty = DependencyProperty.Register("Ink", typeof(string), typeof(FX), new PropertyMetadata(new PropertyChangedCallback(OnInkChanged)));
        /// <summary>
        /// Each change to Ink replaces the shared Presentor, so earlier presenters stop receiving
        /// points; the handlers are wired once. The value of Ink itself is never read.
        /// </summary>
        private static void OnInkChanged(DependencyObject DpObj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement fwEl = DpObj as FrameworkElement;

            if (fwEl != null)
            {
                // We need an InkPresenter
                Presentor = new InkPresenter();

                // And we need to wire it up to work.

                // Mouse down should create new strokes
                fwEl.MouseLeftButtonDown -= new MouseButtonEventHandler(NewPresentor_MouseLeftButtonDown);
                // Removing before adding keeps exactly one subscription of each handler even when
                // Ink changes repeatedly, since delegates to the same static method compare equal.
                fwEl.MouseLeftButtonDown += new MouseButtonEventHandler(NewPresentor_MouseLeftButtonDown);

                // Mouse move - add points to the stylus
                fwEl.MouseMove -= new MouseEventHandler(NewPresentor_MouseMove);
                fwEl.MouseMove += new MouseEventHandler(NewPresentor_MouseMove);

                // Mouse up clears
                fwEl.MouseLeftButtonUp -= new MouseButtonEventHandler(NewPresentor_MouseLeftButtonUp);
                fwEl.MouseLeftButtonUp += new MouseButtonEventHandler(NewPresentor_MouseLeftButtonUp);

                // Plop it in - only part of the "interface"
                (fwEl as Grid).Children.Add(Presentor);
            }
        }

        private static void NewPresentor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_S != null)
            {
                // The points are taken relative to Presentor, the same space the stroke is drawn
                // in.
                _S.StylusPoints.Add(e.StylusDevice.GetStylusPoints(Presentor));
            }
            Reset();
        }

        private static void NewPresentor_MouseMove(object sender, MouseEventArgs e)
        {
            if (_S != null)
            {
                _S.StylusPoints.Add(e.StylusDevice.GetStylusPoints(Presentor));
            }
        }
        private static void NewPresentor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing on Presentor keeps move and up events arriving when the pointer leaves the
            // grid mid-stroke, so a release outside still ends the stroke.
            Presentor.CaptureMouse();
            _S = new Stroke();
            _S.DrawingAttributes.Width = _BrushSize;
            _S.DrawingAttributes.Height = _BrushSize;
            _S.DrawingAttributes.Color = _CurrentColor;
            // The stroke is added before it has points, so it shows and grows as the move handler
            // appends them.
            Presentor.Strokes.Add(_S);
            _S.StylusPoints.Add(e.StylusDevice.GetStylusPoints(Presentor));
        }

        public readonly static DependencyProperty CustomCursorProperty =
            DependencyProperty.RegisterAttached("CustomCursor", typeof(UIElement), typeof(FX), new PropertyMetadata(new PropertyChangedCallback(OnCursorChanged)));
        private static void OnCursorChanged(DependencyObject DpObj, DependencyPropertyChangedEventArgs e)
        {
            // Only a panel can hold the cursor's wrapper; on any other element the system pointer stays.
            FrameworkElement fwEl = DpObj as Panel;

            if (fwEl != null)
            {
                // Hides the system pointer over the panel so only the custom element marks the
                // position.
                fwEl.Cursor = Cursors.None;
				
				fwEl.MouseEnter -=new MouseEventHandler(TheCursor_MouseEnter);
				fwEl.MouseLeave -=new MouseEventHandler(TheCursor_MouseLeave);
				fwEl.MouseMove -=new MouseEventHandler(TheCursor_MouseMove);
				fwEl.MouseEnter +=new MouseEventHandler(TheCursor_MouseEnter);
				fwEl.MouseLeave +=new MouseEventHandler(TheCursor_MouseLeave);
				fwEl.MouseMove +=new MouseEventHandler(TheCursor_MouseMove);
            }
        }


			/// <summary>
			/// The cursor state is static, so only one panel at a time can show its custom cursor;
			/// MouseEnter creates these and MouseLeave clears them.
			/// </summary>
			private static Canvas ThisWrapper = null;
            private static UIElement TheCursor = null;
            private static void TheCursor_MouseMove(object sender, MouseEventArgs e)
            {
                FrameworkElement fwEl = sender as FrameworkElement;
                Point ThePoint = e.GetPosition(fwEl);
                // Places the element's top-left corner at the pointer; for example, a pointer at
                // (40, 25) in the panel puts the corner at (40, 25) in the wrapper.
                Canvas.SetLeft(TheCursor, ThePoint.X);
                Canvas.SetTop(TheCursor, ThePoint.Y);
            }

            private static void TheCursor_MouseLeave(object sender, MouseEventArgs e)
            {
                FrameworkElement fwEl = sender as FrameworkElement;
                (fwEl as Panel).Children.Remove(ThisWrapper);
                // Detaching the element from the wrapper lets the next MouseEnter put the same
                // element into a fresh Canvas, because an element can have only one parent.
                ThisWrapper.Children.Remove(TheCursor);
                TheCursor = null;
                ThisWrapper = null;
            }

            private static void TheCursor_MouseEnter(object sender, MouseEventArgs e)
            {
                FrameworkElement fwEl = sender as FrameworkElement;
                // The attached value is read on every enter, so a changed CustomCursor shows up
                // the next time the mouse enters.
                TheCursor = GetCustomCursor(fwEl);
                ThisWrapper = new Canvas();
                ThisWrapper.Children.Add(TheCursor);
                (fwEl as Panel).Children.Add(ThisWrapper);

                //Set position right away...
                Point ThePoint = e.GetPosition(fwEl);
                // Without this the element would sit at the wrapper's origin until the first
                // MouseMove.
                Canvas.SetLeft(TheCursor, ThePoint.X);
                Canvas.SetTop(TheCursor, ThePoint.Y);
            }

        public static UIElement GetCustomCursor(DependencyObject DpObj)
        {
            return DpObj.GetValue(CustomCursorProperty) as UIElement;
        }

        /// <summary>
        /// XAML uses this accessor to set FX.CustomCursor on an element, and each change runs
        /// OnCursorChanged.
        /// </summary>
        public static void SetCustomCursor(DependencyObject DpObj, UIElement CustomCursor)
        {
            DpObj.SetValue(CustomCursorProperty, CustomCursor);
        }
    }
}
