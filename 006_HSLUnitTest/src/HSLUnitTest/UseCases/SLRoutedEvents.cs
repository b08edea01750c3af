/*
 * Demonstrates a custom bubbling routed event built on the library's RoutedEventEx types. A static
 * HoverEnter event is registered once per type, and once the control has loaded, OnHover is
 * attached to the control itself. Clicking writes to one text block and raises HoverEnter from
 * this control, whose handler writes to the other.
 */
using ZensaNoLibrary.Eventing;

namespace HSLUnitTest.UseCases
{
    public class SLRoutedEvents : System.Windows.Controls.UserControl
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.TextBlock tbFred;
        internal System.Windows.Controls.TextBlock tbOutput;
        private bool _contentLoaded;

        /// <summary>
        /// Registered with Bubble routing, the delegate type below and this class as owner; static
        /// readonly, so registration runs once per type.
        /// </summary>
        public static readonly ZensaNoLibrary.Eventing.RoutedEventEx HoverEnterEvent = ZensaNoLibrary.Eventing.EventManagerEx.RegisterRoutedEvent("HoverEnter", ZensaNoLibrary.Eventing.RoutingStrategy.Bubble, typeof(HoverEnterRoutedEventHandler), typeof(SLRoutedEvents));

        public delegate void HoverEnterRoutedEventHandler(object sender, ZensaNoLibrary.Eventing.RoutedEventArgsEx e);

        private void OnHover(object sender, ZensaNoLibrary.Eventing.RoutedEventArgsEx args)
        {
            this.tbOutput.Text = "Got it !";
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            AddHoverEnterHandler(this, new HoverEnterRoutedEventHandler(OnHover));
        }

        /// <summary>
        /// The cast means any DependencyObject that is not a UIElement throws InvalidCastException
        /// here. RemoveHoverEnterHandler below casts the same way.
        /// </summary>
        public static void AddHoverEnterHandler(System.Windows.DependencyObject o, HoverEnterRoutedEventHandler handler)
        {
            ((System.Windows.UIElement)o).AddHandlerEx(HoverEnterEvent, handler);
        }

        public static void RemoveHoverEnterHandler(System.Windows.DependencyObject o, HoverEnterRoutedEventHandler handler)
        {
            ((System.Windows.UIElement)o).RemoveHandlerEx(HoverEnterEvent, handler);
        }

        public SLRoutedEvents()
        {
            this.InitializeComponent();
            // Attaching waits for Loaded, so OnHover is added only after the control is built.
            this.Loaded += new System.Windows.RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// OnLoaded attached OnHover to this same control, so raising HoverEnter here reaches it
        /// and sets tbOutput as well as tbFred.
        /// </summary>
        private void OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.tbFred.Text = "Clicked";
            this.RaiseEventEx(new ZensaNoLibrary.Eventing.RoutedEventArgsEx(HoverEnterEvent));
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded) return;
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/HSLUnitTest;component/UseCases/SLRoutedEvents.xaml", System.UriKind.Relative));
            LayoutRoot = (System.Windows.Controls.Grid)(this.FindName("LayoutRoot"));
            tbFred = (System.Windows.Controls.TextBlock)(this.FindName("tbFred"));
            tbOutput = (System.Windows.Controls.TextBlock)(this.FindName("tbOutput"));
        }
    }
}
