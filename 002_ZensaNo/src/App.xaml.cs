/*
 * Starts the app with a new Page as its root visual. Outside a debugger, an unhandled error is
 * passed to the hosting page, where it is thrown as a script error.
 */
using System;
using System.Windows;

namespace ZensaNo
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new Page();
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Outside a debugger the error is marked handled, so the app keeps running, and reported
            // to the page as a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                e.Handled = true;
                // BeginInvoke queues the report on the dispatcher, so it runs after this handler
                // has returned.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            // Any failure while building or evaluating the script is swallowed, so reporting
            // cannot raise a second error.
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Escapes the text for a double-quoted script string: backslashes are doubled
                // first so later escapes stay single, double quotes become single quotes, and
                // "\r\n" is replaced before "\n", so a Windows line break becomes one \n, not two.
                errorMsg = errorMsg.Replace(@"\", @"\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n").Replace("\r", @"\n");

                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
