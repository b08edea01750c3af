/*
 * A help dialog that MainPage sizes to the page before showing; OK closes it with DialogResult
 * true and Cancel with false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace IxdeTor
{
    public partial class HelpScreen : ChildWindow
    {
        public HelpScreen()
        {
            InitializeComponent();
        }
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
