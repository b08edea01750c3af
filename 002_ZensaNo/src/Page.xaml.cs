/*
 * Hosts a set of test controls and shows one at a time in the TestLocation panel. Each button
 * handler builds a new 400 by 300 control, clears the panel, adds the control and asks the panel
 * to measure again. The handlers for tests six and seven also register this page with the browser
 * under the name "Page". The browser can then call the scriptable members below, which reach back
 * into the control those handlers created.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Browser;

using ZensaNoLibrary;

namespace ZensaNo
{
    public partial class Page : UserControl
    {
        /// <summary>
        /// Each field keeps the control most recently created by its button. A later click replaces
        /// it, and the older control is dropped from TestLocation by the Clear call.
        /// </summary>
        public UTSP001 UTSP001Instance = null;
        public HSLUnitTest.UseCases.SLRoutedEvents UTSP002Instance = null;
        public HSLUnitTest.UseCases.DialControlTest UTSP003Instance = null;
        public HSLUnitTest.UseCases.PixelShadersTest UTSP004Instance = null;
        public BlankTest UTSP005Instance = null;
        public UTSP006 UTSP006Instance = null;
        public ZensaNo.UserCases.MouseWheelTest UTSP007Instance = null;
        /// <summary>
        /// Wheel helper created by the seventh test's handler, kept here so it lives as long as the
        /// page.
        /// </summary>
        public MouseWheel MyMouseWheel = null;
        public UTSP008 UTSP008Instance = null;
        public UTSP009 UTSP009Instance = null;
        public UTSP010 UTSP010Instance = null;
        public UTSP011 UTSP011Instance = null;

        public Page()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every test handler follows the same steps. Clearing first keeps exactly one test control
        /// in the panel. InvalidateMeasure makes the panel lay out again at the new child's fixed
        /// size.
        /// </summary>
        private void UTSP001ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            UTSP001Instance = new UTSP001();
            UTSP001Instance.Width = 400;
            UTSP001Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP001Instance);
            TestLocation.InvalidateMeasure();
        }

        private void UTSP002ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            UTSP002Instance = new HSLUnitTest.UseCases.SLRoutedEvents();
            UTSP002Instance.Width = 400;
            UTSP002Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP002Instance);
            TestLocation.InvalidateMeasure();
        }

        private void UTSP003ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            UTSP003Instance = new HSLUnitTest.UseCases.DialControlTest();
            UTSP003Instance.Width = 400;
            UTSP003Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP003Instance);
            TestLocation.InvalidateMeasure();
        }

        private void UTSP004ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            UTSP004Instance = new HSLUnitTest.UseCases.PixelShadersTest();
            UTSP004Instance.Width = 400;
            UTSP004Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP004Instance);
            TestLocation.InvalidateMeasure();
        }

        private void UTSP005ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            UTSP005Instance = new BlankTest();
            UTSP005Instance.Width = 400;
            UTSP005Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP005Instance);
            TestLocation.InvalidateMeasure();
        }

        private void UTSP006ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            // Registering before creating the control means script can reach iNotify as soon as
            // the history test is running. A second click registers the same name again.
            HtmlPage.RegisterScriptableObject("Page", this);
            UTSP006Instance = new UTSP006();
            UTSP006Instance.Width = 400;
            UTSP006Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP006Instance);
            TestLocation.InvalidateMeasure();
        }

        /// <summary>
        /// Callable from browser script. It relies on UTSP006Instance having been set by the sixth
        /// test's handler, because the field stays null until then.
        /// </summary>
        [ScriptableMember()]
        public void iNotify(string arg)
        {
            // Writes into the same text element that UTSP006 updates on its own clicks, with the
            // same "Page: " prefix.
            UTSP006Instance.TestButtonTxt.Text = "Page: " + arg;
        }

        private void UTSP007ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            // Done before the MouseWheel is built: its callback strings use the prefix "Page.",
            // matching this registered name and the two methods below.
            HtmlPage.RegisterScriptableObject("Page", this);
            MyMouseWheel = new MouseWheel("Xaml1", "Page.MouseWheelUp", "Page.MouseWheelDown");
            UTSP007Instance = new ZensaNo.UserCases.MouseWheelTest();
            UTSP007Instance.Width = 400;
            UTSP007Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP007Instance);
            TestLocation.InvalidateMeasure();
        }

        /// <summary>
        /// Callable from script. Adding 10 to Canvas.Top moves the rectangle 10 pixels down, so a
        /// Top of 0 becomes 10. The x, y and delta arguments are not used.
        /// </summary>
        [ScriptableMember()]
        public void MouseWheelUp(double x, double y, int delta)
        {
            // Any exception is swallowed and the wheel event is ignored. That covers a missing
            // test control, no element named ScrollTarget, or an element that is not a Rectangle.
            try
            {
                Rectangle ScrollTargetRef = (Rectangle)UTSP007Instance.FindName("ScrollTarget");
                ScrollTargetRef.SetValue(Canvas.TopProperty, (double)ScrollTargetRef.GetValue(Canvas.TopProperty) + 10);
            }
            catch (Exception){}
        }

        /// <summary>
        /// Mirror of MouseWheelUp. Subtracting 10 moves the rectangle up, so a Top of 0 becomes
        /// -10, and nothing stops it from going negative.
        /// </summary>
        [ScriptableMember()]
        public void MouseWheelDown(double x, double y, int delta)
        {
            try
            {
                Rectangle ScrollTargetRef = (Rectangle)UTSP007Instance.FindName("ScrollTarget");
                ScrollTargetRef.SetValue(Canvas.TopProperty, (double)ScrollTargetRef.GetValue(Canvas.TopProperty) - 10);
            }
            catch (Exception) { }
        }

        private void UTSP008ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            UTSP008Instance = new UTSP008();
            UTSP008Instance.Width = 400;
            UTSP008Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP008Instance);
            TestLocation.InvalidateMeasure();
        }

        private void UTSP009ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            UTSP009Instance = new UTSP009();
            UTSP009Instance.Width = 400;
            UTSP009Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP009Instance);
            TestLocation.InvalidateMeasure();
        }

        private void UTSP010ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            UTSP010Instance = new UTSP010();
            UTSP010Instance.Width = 400;
            UTSP010Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP010Instance);
            TestLocation.InvalidateMeasure();
        }

        private void UTSP011ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            UTSP011Instance = new UTSP011();
            UTSP011Instance.Width = 400;
            UTSP011Instance.Height = 300;
            TestLocation.Children.Clear();
            TestLocation.Children.Add(UTSP011Instance);
            TestLocation.InvalidateMeasure();
        }
    }
}
