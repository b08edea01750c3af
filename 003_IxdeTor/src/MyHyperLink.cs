using System;
using System.Windows.Browser;

namespace IxdeTor
{
    /// <summary>
    /// Opens its address in a new browser window as soon as it is made.
    /// </summary>
    public class MyHyperLink
    {
        public MyHyperLink(string url)
        {
            HtmlPage.Window.Navigate(new Uri(url), "_blank");
        }
    }
}
