/*
 * A child window whose OK button closes it with a DialogResult of true.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxdeTor
{
    public partial class Contributors : ChildWindow
    {
        public Contributors()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
