/*
 * Loads its markup from the HSLUnitTest UseCases resource and binds a canvas and a rectangle by
 * name; it defines no event handlers.
 */
namespace ZensaNo.UserCases
{
    public class MouseWheelTest : System.Windows.Controls.UserControl
    {
        internal System.Windows.Controls.Canvas LayoutRoot;
        internal System.Windows.Shapes.Rectangle ScrollTarget;
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded) return;
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/HSLUnitTest;component/UseCases/MouseWheelTest.xaml", System.UriKind.Relative));
            LayoutRoot = (System.Windows.Controls.Canvas)(this.FindName("LayoutRoot"));
            ScrollTarget = (System.Windows.Shapes.Rectangle)(this.FindName("ScrollTarget"));
        }

        public MouseWheelTest()
        {
            this.InitializeComponent();
        }
    }
}
