/*
 * Hosts a Dial control over layered grids and ellipses defined in XAML. The constructor calls
 * InitializeComponent, which loads the markup and fills each field by name. The dial's
 * position-change handler reads the reported angle into a local.
 */
namespace HSLUnitTest.UseCases
{
    public class DialControlTest : System.Windows.Controls.UserControl
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal ZensaNoLibrary.Dial NewKnobControl;
        internal System.Windows.Controls.Grid Base_No_Rotate;
        internal System.Windows.Shapes.Ellipse MainGoldRingBacking;
        internal System.Windows.Shapes.Ellipse MainGoldenRing;
        internal System.Windows.Shapes.Ellipse Indent;
        internal System.Windows.Shapes.Ellipse CenterMost;
        internal System.Windows.Shapes.Ellipse CenterMostSecondLightSource;
        internal System.Windows.Controls.Grid TickPointer_No_Rotate;
        internal System.Windows.Controls.Grid GoldenDial;
        internal System.Windows.Controls.Grid Spines_Rotate_Me;
        internal System.Windows.Controls.Grid TallSpines;
        internal System.Windows.Controls.Grid ShortSpines;
        private bool _contentLoaded;

        private void NewKnobControl_PositionChangedEvent(object sender, ZensaNoLibrary.DialEventArgs e)
        {
            double angle = e.Angle;
        }

        public DialControlTest()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The _contentLoaded flag makes repeat calls return at once. A name missing from the
        /// markup leaves its field null, and an element of another type makes its cast throw.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded) return;
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/HSLUnitTest;component/UseCases/DialControlTest.xaml", System.UriKind.Relative));
            LayoutRoot = (System.Windows.Controls.Grid)(this.FindName("LayoutRoot"));
            NewKnobControl = (ZensaNoLibrary.Dial)(this.FindName("NewKnobControl"));
            Base_No_Rotate = (System.Windows.Controls.Grid)(this.FindName("Base_No_Rotate"));
            MainGoldRingBacking = (System.Windows.Shapes.Ellipse)(this.FindName("MainGoldRingBacking"));
            MainGoldenRing = (System.Windows.Shapes.Ellipse)(this.FindName("MainGoldenRing"));
            Indent = (System.Windows.Shapes.Ellipse)(this.FindName("Indent"));
            CenterMost = (System.Windows.Shapes.Ellipse)(this.FindName("CenterMost"));
            CenterMostSecondLightSource = (System.Windows.Shapes.Ellipse)(this.FindName("CenterMostSecondLightSource"));
            TickPointer_No_Rotate = (System.Windows.Controls.Grid)(this.FindName("TickPointer_No_Rotate"));
            GoldenDial = (System.Windows.Controls.Grid)(this.FindName("GoldenDial"));
            Spines_Rotate_Me = (System.Windows.Controls.Grid)(this.FindName("Spines_Rotate_Me"));
            TallSpines = (System.Windows.Controls.Grid)(this.FindName("TallSpines"));
            ShortSpines = (System.Windows.Controls.Grid)(this.FindName("ShortSpines"));
        }
    }
}
