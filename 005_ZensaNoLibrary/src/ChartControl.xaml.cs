/*
 * Draws a simple chart inside a user control from numbers queued with AddDataItem, all at once
 * when RenderChart is called. RenderChart lays out the ten grid rulers, loads the background image
 * and shows and places the title labels, then picks one drawing routine from Type. Bar, Line and
 * Scatter call PrepForChart, which clears the drawing panel, hides the pie host and leaves the
 * scale and slot width in shared fields; HorizontalBar repeats that scan with the axes swapped.
 * Pie turns each value into a path string in MySlices and gives that collection to
 * PieChartItemsControl through DataContext, so data and properties must be set before RenderChart
 * runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;

namespace ZensaNoLibrary {
    public partial class ChartControl : UserControl {

        /// <summary>
        /// ObservableCollection raises change notifications on Add and Clear, so a bound items
        /// control can follow the slices that RenderPieChart rebuilds.
        /// </summary>
        public class SliceCollection : ObservableCollection<Slice> {
            public SliceCollection() { }
        }
        /// <summary>
        /// Items are only appended here, through AddDataItem, and nothing shown removes them, so
        /// each RenderChart draws every item added so far.
        /// </summary>
        public _DataCollection DataCollection = new _DataCollection();
        public SliceCollection MySlices = new SliceCollection();
        //Variables
        double HightestValue = 0;
        /// <summary>
        /// Pixels per data unit, the drawing size along the value axis divided by the largest
        /// value; Height 200 with a highest value of 50 gives 4.
        /// </summary>
        double TranslationFactor = 0;
        /// <summary>
        /// Each item gets a slot twice this wide, half bar and half gap; Width 400 with 4 items
        /// gives 50, so bars start at 25, 125, 225 and 325.
        /// </summary>
        double BarWidth = 0;
        /// <summary>
        /// Runs along the item axis; HorizontalBar uses it as a top offset rather than a left one.
        /// </summary>
        double CurrentLeft = 0;
        /// <summary>
        /// Keeps the previous line point between loop passes; the first pass only seeds it and
        /// draws nothing, so values left over from an earlier render never appear.
        /// </summary>
        double LastX = 0;
        double LastY = 0;
        //Must be square
        double CenterX = 0;
        double CenterY = 0;
        /// <summary>
        /// The smaller of the two half sizes, so the circle fits a non-square control.
        /// </summary>
        double Radius = 0;
        /// <summary>
        /// Every property is registered with null metadata, so its default is the type default:
        /// null strings, 0 for the size, false for ShowGrid and a Color with zero alpha.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(string), typeof(ChartControl), null);
        public static readonly DependencyProperty BackgroundImageSourceProperty = DependencyProperty.Register("BackgroundImageSource", typeof(string), typeof(ChartControl), null);
        public static readonly DependencyProperty LabelSubTitleProperty = DependencyProperty.Register("LabelSubTitle", typeof(string), typeof(ChartControl), null);
        public static readonly DependencyProperty LabelTitleProperty = DependencyProperty.Register("LabelTitle", typeof(string), typeof(ChartControl), null);
        public static readonly DependencyProperty LabelTitleLocationProperty = DependencyProperty.Register("LabelTitleLocation", typeof(string), typeof(ChartControl), null);
        public static readonly DependencyProperty TitleLabelColorProperty = DependencyProperty.Register("TitleLabelColor", typeof(Color), typeof(ChartControl), null);
        public static readonly DependencyProperty TitleLabelSizeProperty = DependencyProperty.Register("TitleLabelSize", typeof(double), typeof(ChartControl), null);
        public static readonly DependencyProperty ShowGridProperty = DependencyProperty.Register("ShowGrid", typeof(bool), typeof(ChartControl), null);
        public static readonly DependencyProperty AnimationTypeProperty = DependencyProperty.Register("AnimationType", typeof(string), typeof(ChartControl), null);
        public ChartControl() {
            //Required to initialize variables
            this.InitializeComponent();
            //Properties about the control
            CenterX = this.Width / 2;
            CenterY = this.Height / 2;
            // Width 300 and Height 200 give a center of (150, 100) and a radius of 100.
            Radius = CenterY > CenterX ? CenterX : CenterY;
            //Size of the graphic
            RulerCanvas.Width = this.Width;
            RulerCanvas.Height = this.Height;
            // Turns the grid on by default over the false that the null metadata would give; a
            // value set after construction still wins.
            ShowGrid = true;
        }
        //Properties
        public string Type {
            get {
                return ((string)GetValue(TypeProperty));
            }
            set {
                SetValue(TypeProperty, value);
            }
        }
        public string BackgroundImageSource {
            get {
                return ((string)GetValue(BackgroundImageSourceProperty));
            }
            set {
                SetValue(BackgroundImageSourceProperty, value);
            }
        }
        public string LabelSubTitle {
            get {
                return ((string)GetValue(LabelSubTitleProperty));
            }
            set {
                SetValue(LabelSubTitleProperty, value);
            }
        }
        public string LabelTitle {
            get {
                return ((string)GetValue(LabelTitleProperty));
            }
            set {
                SetValue(LabelTitleProperty, value);
            }
        }
        public string LabelTitleLocation {
            get {
                return ((string)GetValue(LabelTitleLocationProperty));
            }
            set {
                SetValue(LabelTitleLocationProperty, value);
            }
        }
        public System.Windows.Media.Color TitleLabelColor {
            get {
                return ((Color)GetValue(TitleLabelColorProperty));
            }
            set {
                SetValue(TitleLabelColorProperty, value);
            }
        }
        public double TitleLabelSize {
            get {
                return ((double)GetValue(TitleLabelSizeProperty));
            }
            set {
                SetValue(TitleLabelSizeProperty, value);
            }
        }
        public bool ShowGrid {
            get {
                return ((bool)GetValue(ShowGridProperty));
            }
            set {
                SetValue(ShowGridProperty, value);
            }
        }
        public string AnimationType {
            get {
                return ((string)GetValue(AnimationTypeProperty));
            }
            set {
                SetValue(AnimationTypeProperty, value);
            }
        }
        //Methods
        public void AddDataItem(double DataPoint) {
            // The shorter overloads fill the missing text with empty strings and the nested
            // collection with null, then all end in the five-argument form.
            AddDataItem(DataPoint, string.Empty, string.Empty, string.Empty, null);
        }
        public void AddDataItem(double DataPoint, string Title) {
            AddDataItem(DataPoint, Title, string.Empty, string.Empty, null);
        }
        public void AddDataItem(double DataPoint, string Title, string URL) {
            AddDataItem(DataPoint, Title, URL, string.Empty, null);
        }
        public void AddDataItem(double DataPoint, string Title, string URL, string ThisColor) {
            AddDataItem(DataPoint, Title, URL, ThisColor, null);
        }
        public void AddDataItem(double DataPoint, string Title, string URL, string ThisColor, _DataCollection NewDataCollection) {
            ChartDataItem thisItem = new ChartDataItem();
            thisItem.DataPoint = DataPoint;
            thisItem.Title = Title;
            thisItem.URL = URL;
            thisItem.DataCollection = NewDataCollection;
            thisItem.Color = ThisColor;
            DataCollection.Add(thisItem);
        }
        /// <summary>
        /// Draws everything from the current property values and data; Type picks the chart, and an
        /// unknown or null Type, or a chart with no data items, draws only the grid, image and labels.
        /// </summary>
        public void RenderChart() {
            // One tenth of the height, so the ten rulers sit at every tenth and the last one lies
            // on the bottom edge.
            double increment;
            //Render Feature Settings
            if (ShowGrid) {
                // When ShowGrid is false none of this runs, so the rulers keep whatever opacity
                // and place they already had.
                RulerCanvas.Opacity = 1;
                RulerCanvas.SetValue(Canvas.LeftProperty, 0.0);
                //Horizontal Lines
                ChartRuler1.Width = this.Width;
                ChartRuler2.Width = this.Width;
                ChartRuler3.Width = this.Width;
                ChartRuler4.Width = this.Width;
                ChartRuler5.Width = this.Width;
                ChartRuler6.Width = this.Width;
                ChartRuler7.Width = this.Width;
                ChartRuler8.Width = this.Width;
                ChartRuler9.Width = this.Width;
                ChartRuler10.Width = this.Width;
                increment = this.Height / 10;
                ChartRuler1.SetValue(Canvas.TopProperty, increment * 1);
                ChartRuler2.SetValue(Canvas.TopProperty, increment * 2);
                ChartRuler3.SetValue(Canvas.TopProperty, increment * 3);
                ChartRuler4.SetValue(Canvas.TopProperty, increment * 4);
                ChartRuler5.SetValue(Canvas.TopProperty, increment * 5);
                ChartRuler6.SetValue(Canvas.TopProperty, increment * 6);
                ChartRuler7.SetValue(Canvas.TopProperty, increment * 7);
                ChartRuler8.SetValue(Canvas.TopProperty, increment * 8);
                ChartRuler9.SetValue(Canvas.TopProperty, increment * 9);
                ChartRuler10.SetValue(Canvas.TopProperty, increment * 10);
            }
            //Background Image
            if (BackgroundImageSource != null) {
                if (BackgroundImageSource.Length > 0) {
                    // RelativeOrAbsolute accepts both a full URI and a path relative to the
                    // application.
                    Uri resourceUri = new Uri(BackgroundImageSource, UriKind.RelativeOrAbsolute);
                    BitmapImage BkgImage = new BitmapImage();
                    BkgImage.UriSource = resourceUri;
                    BackgroundImage.Source = BkgImage;
                    BackgroundImage.Visibility = Visibility.Visible;
                }
            }

            // Text is set before alignment so that both labels get their content before being
            // placed.
            ProcessTextChartItem(LabelTitle, TitleLabelTxtbx);
            ProcessTextChartItem(LabelSubTitle, SubTitleLabelTxtbx);
            //Setting Alignment
            FormatTextItem(LabelTitleLocation, TitleLabelTxtbx);
            FormatTextItem(LabelTitleLocation, SubTitleLabelTxtbx);
            // ActualHeight and ActualWidth come from the most recent layout pass, so a label whose
            // text changed in this call is placed using its earlier measured size; the subtitle
            // sits 2 pixels under the title.
            SubTitleLabelTxtbx.SetValue(Canvas.TopProperty, TitleLabelTxtbx.ActualHeight + 2);
            // With TitleLabelColor never set, the brush gets a zero-alpha color and the labels
            // draw with no visible ink.
            FormatTextSettings(TitleLabelColor, TitleLabelSize, TitleLabelTxtbx);
            FormatTextSettings(TitleLabelColor, TitleLabelSize, SubTitleLabelTxtbx);
            // The match is exact and case-sensitive; any other string, or null, falls to the
            // default case and draws no chart.
            switch (Type) {
                case "HorizontalBar":
                    RenderHorizontalBarChart();
                    break;
                case "Bar":
                    RenderBarChart();
                    break;
                case "Scatter":
                    RenderScatterChart();
                    break;
                case "Line":
                    RenderLineChart();
                    break;
                case "Pie":
                    RenderPieChart();
                    break;
                default:
                    break;
            }
        }
        private void FormatTextSettings(Color TextColor, double FontSize, TextBlock ThisText) {
            ThisText.Foreground = new SolidColorBrush(TextColor);
            // A size of zero or less, the default, keeps the TextBlock's existing font size.
            if (FontSize > 0) {
                ThisText.FontSize = FontSize;
            }
        }
        private void FormatTextItem(string ConfigValue, TextBlock ThisText) {
            //Alignment Requires Estimation
            if (ConfigValue != null) {
                if (ConfigValue.Length > 0) {
                    // Only "Center" moves the text, to (control width minus text width) / 2; any
                    // other value leaves Left as it was.
                    switch (ConfigValue) {
                        case "Center":
                            ThisText.SetValue(Canvas.LeftProperty, (this.Width - ThisText.ActualWidth) / 2);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        private void ProcessTextChartItem(string value, TextBlock ThisText) {
            //This rendering should be visible only if it has data
            if (value != null) {
                // A null or empty value leaves the TextBlock's previous text and visibility
                // untouched.
                if (value.Length > 0) {
                    ThisText.Text = value;
                    ThisText.Visibility = Visibility.Visible;
                }
            }
        }
        //Prep For All Chart Types
        private void PrepForChart() {
            ItemStackPanel.Children.Clear();
            // Non-pie charts push the pie host far off to the left and make it transparent;
            // RenderPieChart calls this first and then brings the host back.
            PieChartItemsControl.SetValue(Canvas.LeftProperty, -5000.0);
            PieChartItemsControl.Opacity = 0;
            // Seeding with the first value, not zero, keeps the scan right when every value is
            // negative.
            HightestValue = DataCollection.Count > 0 ? DataCollection[0].DataPoint : 0;
            for (int iLoop = 0; iLoop < DataCollection.Count; iLoop++) {
                if (DataCollection[iLoop].DataPoint > HightestValue) {
                    HightestValue = DataCollection[iLoop].DataPoint;
                }
            }
            // Values 10, 50 and 30 with Height 200 give a factor of 4, so the 50 item spans the
            // full height.
            TranslationFactor = this.Height / HightestValue;
            // Half the width is shared among the items, giving the bar and the equal gap after it.
            BarWidth = this.Width / 2 / DataCollection.Count;
            // Starting half a bar in centers the bar row: the first slot's spare space is split as
            // a quarter slot before the bar and the gap after it.
            CurrentLeft = BarWidth / 2;
        }
        private void RenderLineChart() {
            PrepForChart();
            for (int iLoop = 0; iLoop < DataCollection.Count; iLoop++) {
                Line newLine = new Line();
                newLine.StrokeThickness = 1;
                newLine.X1 = LastX;
                newLine.Y1 = LastY;
                // Each point is placed at the left edge of the slot's bar area, the same x a bar
                // would start at.
                newLine.X2 = CurrentLeft;
                // Y grows downward in a Canvas, so the value is measured up from the bottom, as Bar does.
                newLine.Y2 = this.Height - DataCollection[iLoop].DataPoint * TranslationFactor;
                LastX = newLine.X2;
                LastY = newLine.Y2;
                // The first pass only records its point, so N values draw N-1 segments joining
                // consecutive points.
                if (iLoop > 0) {
                    newLine.Stroke = new SolidColorBrush(Colors.Blue);
                    ItemStackPanel.Children.Add(newLine);
                }
                // Moves one slot, two bar widths, to the next item.
                CurrentLeft = CurrentLeft + (BarWidth * 2);
            }
        }
        /// <summary>
        /// Repeats the PrepForChart scan but along the other axis: values are scaled to the width
        /// and bars stacked down the height. Like PrepForChart, it moves and hides the pie host.
        /// </summary>
        private void RenderHorizontalBarChart() {
            ItemStackPanel.Children.Clear();
            PieChartItemsControl.SetValue(Canvas.LeftProperty, -5000.0);
            PieChartItemsControl.Opacity = 0;
            HightestValue = DataCollection.Count > 0 ? DataCollection[0].DataPoint : 0;
            for (int iLoop = 0; iLoop < DataCollection.Count; iLoop++) {
                if (DataCollection[iLoop].DataPoint > HightestValue) {
                    HightestValue = DataCollection[iLoop].DataPoint;
                }
            }
            // Values scale to the width here, and the item count divides the height, so the bars
            // are stacked from top to bottom.
            TranslationFactor = this.Width / HightestValue;
            BarWidth = this.Height / 2 / DataCollection.Count;
            CurrentLeft = BarWidth / 2;
            for (int iLoop = 0; iLoop < DataCollection.Count; iLoop++) {
                Rectangle newRectangle = new Rectangle();
                newRectangle.Height = BarWidth;
                newRectangle.Width = DataCollection[iLoop].DataPoint * TranslationFactor;
                // Each bar starts at the left edge and grows rightward by its scaled value.
                newRectangle.SetValue(Canvas.TopProperty, CurrentLeft);
                newRectangle.SetValue(Canvas.LeftProperty, 0.0);
                newRectangle.Fill = new SolidColorBrush(Colors.Blue);
                ItemStackPanel.Children.Add(newRectangle);
                CurrentLeft = CurrentLeft + (BarWidth * 2);
            }
        }
        private void RenderScatterChart() {
            PrepForChart();
            for (int iLoop = 0; iLoop < DataCollection.Count; iLoop++) {
                Ellipse newEllipse = new Ellipse();
                // Each point is a circle one bar width across, so points shrink as items are
                // added.
                newEllipse.Height = BarWidth;
                newEllipse.Width = BarWidth;
                // The point's top is its scaled value measured up from the bottom of the canvas,
                // as Bar does.
                newEllipse.SetValue(Canvas.TopProperty, this.Height - DataCollection[iLoop].DataPoint * TranslationFactor);
                newEllipse.SetValue(Canvas.LeftProperty, CurrentLeft);
                newEllipse.Fill = new SolidColorBrush(Colors.Blue);
                ItemStackPanel.Children.Add(newEllipse);
                CurrentLeft = CurrentLeft + (BarWidth * 2);
            }
        }
        private void RenderBarChart() {
            PrepForChart();
            for (int iLoop = 0; iLoop < DataCollection.Count; iLoop++) {
                Rectangle newRectangle = new Rectangle();
                // With a factor of 4, a value of 30 gives a 120-pixel bar whose top is at Height
                // minus 120, so every bar stands on the bottom edge.
                newRectangle.Height = DataCollection[iLoop].DataPoint * TranslationFactor;
                newRectangle.Width = BarWidth;
                newRectangle.SetValue(Canvas.TopProperty, this.Height - newRectangle.Height);
                newRectangle.SetValue(Canvas.LeftProperty, CurrentLeft);
                newRectangle.Fill = new SolidColorBrush(Colors.Blue);
                ItemStackPanel.Children.Add(newRectangle);
                CurrentLeft = CurrentLeft + (BarWidth * 2);
            }
        }
        //Pie Chart Specific Routines
        private double ItemSlicePointSin(double DesiredRadius, double Angle) {
            return CenterX + DesiredRadius * Math.Sin(Angle * Math.PI / 180);
        }
        private double ItemSlicePointCos(double DesiredRadius, double Angle) {
            return CenterY - DesiredRadius * Math.Cos(Angle * Math.PI / 180);
        }
        private void RenderPieChart() {
            PrepForChart();
            PieChartItemsControl.SetValue(Canvas.LeftProperty, 0.0);
            PieChartItemsControl.Opacity = 1;
            // The slices are rebuilt from scratch on every render rather than updated in place.
            MySlices.Clear();
            // The total is the sum of all values, so each slice's share of 360 degrees is its
            // value over that total.
            double DataTotal = 0;
            for (int iLoop = 0; iLoop < DataCollection.Count; iLoop++) {
                DataTotal = DataTotal + DataCollection[iLoop].DataPoint;
            }
            // Values 1, 1 and 2 give a total of 4 and 90 degrees per unit, so the slices span 90,
            // 90 and 180 degrees.
            double Degrees = 360 / DataTotal;
            double ThisDegree = 0;
            for (int iLoop = 0; iLoop < DataCollection.Count; iLoop++) {
                //Degree and Angle Calculation
                double ShowDegree = DataCollection[iLoop].DataPoint * Degrees;
                // Each slice starts where the running sum of all earlier slices ends.
                if (iLoop > 0) {
                    // For those values the starts come out at 0, 90 and 180 degrees.
                    ThisDegree = ThisDegree + DataCollection[iLoop - 1].DataPoint * Degrees;
                }
                //Slice Point Calculations: the arc runs from its end, at start plus span, back to its start
                double tempSinValue = ItemSlicePointSin(Radius, ThisDegree + ShowDegree);
                double tempCosValue = ItemSlicePointCos(Radius, ThisDegree + ShowDegree);
                // The large-arc flag is set only above 180 degrees; a slice of exactly 180 keeps
                // 0, since both arcs of a half circle are the same size.
                double LargeFlag = ShowDegree > 180 ? 1 : 0;
                // The slice's start point, where the arc ends before the line back to the center.
                double tempSinValue2 = ItemSlicePointSin(Radius, ThisDegree);
                double tempCosValue2 = ItemSlicePointCos(Radius, ThisDegree);
                //Build Slice
                string SliceData = string.Format(System.Globalization.CultureInfo.InvariantCulture, "M {0},{1} A {2}, {2} {3} {4} 0 {5},{6}  L {7},{8} Z", tempSinValue, tempCosValue, Radius, ShowDegree, LargeFlag, tempSinValue2, tempCosValue2, CenterX, CenterY);
                //This would normally be an addition for the whole slice, but for some reason WPF returned no errors and no values in the explicit slice lines
                //For Silverlight, washing this through the ItemsControl required feeding the objects version, so it seems like a bug
                MySlices.Add(new Slice(SliceData, CenterY.ToString(), CenterX.ToString()));
            }
            //This was required to refersh manually created control collection
            this.PieChartItemsControl.DataContext = this.GetSlices();
        }
        //This was required to refersh manually created control collection
        private object GetSlices() {
            // Returns the same MySlices instance, not a copy.
            return this.MySlices;
        }
    }
}
