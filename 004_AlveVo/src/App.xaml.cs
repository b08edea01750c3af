using System;
using System.Windows;
using System.Windows.Browser;

namespace AlveVo
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        /// <summary>
        /// Opens the absolute address ThisURI in a new browser window.
        /// </summary>
        public static void OpenWindow(string ThisURI)
        {
            OpenWindow(ThisURI, "_blank");
        }

        /// <summary>
        /// Opens the absolute address ThisURI in the named browser window or frame, such as "_Top".
        /// </summary>
        public static void OpenWindow(string ThisURI, string Target)
        {
            HtmlPage.Window.Navigate(new Uri(ThisURI), Target);
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Outside a debugger the error is marked handled, so the app keeps running, and reported
            // to the page as a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                errorMsg = errorMsg.Replace(@"\", @"\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n").Replace("\r", @"\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
