/*
 * Switches a Shader control between three named effects from three buttons. InitializeComponent
 * loads the XAML and binds the buttons and the shader by name. Each click handler then assigns a
 * fixed effect name to the shader's SetEffect property.
 */
namespace HSLUnitTest.UseCases
{
    public class PixelShadersTest : System.Windows.Controls.UserControl
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Button BitmapEffect1;
        internal System.Windows.Controls.Button BitmapEffect2;
        internal System.Windows.Controls.Button BitmapEffect3;
        internal ZensaNoLibrary.Shader TargetShader;
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded) return;
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/HSLUnitTest;component/UseCases/PixelShadersTest.xaml", System.UriKind.Relative));
            LayoutRoot = (System.Windows.Controls.Grid)(this.FindName("LayoutRoot"));
            BitmapEffect1 = (System.Windows.Controls.Button)(this.FindName("BitmapEffect1"));
            BitmapEffect2 = (System.Windows.Controls.Button)(this.FindName("BitmapEffect2"));
            BitmapEffect3 = (System.Windows.Controls.Button)(this.FindName("BitmapEffect3"));
            TargetShader = (ZensaNoLibrary.Shader)(this.FindName("TargetShader"));
        }

        public PixelShadersTest()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// TargetShader is set in InitializeComponent, which the constructor runs, so it is bound
        /// before any click arrives.
        /// </summary>
        private void BitmapEffect1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            TargetShader.SetEffect = "Ripples";
        }

        private void BitmapEffect2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            TargetShader.SetEffect = "Grey";
        }

        private void BitmapEffect3_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            TargetShader.SetEffect = "Lighter";
        }
    }
}
