using System;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Browser;

namespace SimonSilverlight
{
    public partial class App : Application
    {
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2108:ReviewDeclarativeSecurityOnValueTypes", Justification = "XAML requires this to be public.")]
    public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }



        /// <summary>
        /// ThisURI must be absolute, or the Uri constructor throws. "_blank" opens it in a new
        /// browser window or tab.
        /// </summary>
        public static void OpenWindow(string ThisURI)
        {

            System.Uri u = new Uri(ThisURI);
            HtmlPage.Window.Navigate(u, "_blank");
        }

        #region Application Events
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// While a debugger is attached, the exception stays unhandled so the debugger sees it.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached) {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                // For production applications this error handling should be replaced with something that will 
                // report the error to the website and stop the application.
                e.Handled = true;
                // The report is queued on the dispatcher, so it runs after this handler has
                // already marked the exception handled.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Backslashes are doubled first, so the \n escapes added afterwards aren't
                // doubled. "\r\n" is replaced before "\n" and "\r", so a Windows line break
                // becomes one \n. Double quotes become single quotes because the text sits inside
                // a double-quoted script string.
                errorMsg = errorMsg.Replace(@"\", @"\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n").Replace("\r", @"\n");

                // Throwing a script Error makes the browser show its own script-error notice.
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
