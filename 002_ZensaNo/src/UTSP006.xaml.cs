/*
 * Counts clicks on a test button, shows the count, and records each count as a page in a history
 * manager built at construction.
 */
using System.Windows.Controls;
using System.Windows.Input;

using ZensaNoLibrary;

namespace ZensaNo
{
    public partial class UTSP006 : UserControl
    {
        public BrowserHistoryManager MyBrowserHistoryManager = null;
        int Count = 0;

        public UTSP006()
        {
            InitializeComponent();
            MyBrowserHistoryManager = new BrowserHistoryManager("TestDiv", "Xaml1", "Page");

        }

        private void TestButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The first click shows "Page: 1" and adds the page "1".
            Count++;
            TestButtonTxt.Text = "Page: " + Count;
            MyBrowserHistoryManager.AddPage(Count.ToString());
        }
    }
}
