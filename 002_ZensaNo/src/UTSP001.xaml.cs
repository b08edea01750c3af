/*
 * Cycles an animating panel through four layout modes on each click and makes it lay out again in
 * the new mode.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZensaNo
{
    public partial class UTSP001 : UserControl
    {
        /// <summary>
        /// Next case to apply. The values run 1, 2, 3, 4 and back to 1, so the first click gives
        /// "Radial".
        /// </summary>
        private int switcher = 1;

        public UTSP001()
        {
            InitializeComponent();
        }
        private void multi_Click(object sender, RoutedEventArgs e)
        {
            switch (switcher)
            {
                case 1:
                    MyAnimatingMultiPanel.Mode = "Radial";
                    switcher = 2;
                    break;
                case 2:
                    MyAnimatingMultiPanel.Mode = "Random";
                    switcher = 3;
                    break;
                case 3:
                    MyAnimatingMultiPanel.Mode = "Stack";
                    switcher = 4;
                    break;
                // Handles 4, and any other value, by setting "Wrap" and resetting to 1.
                default:
                    MyAnimatingMultiPanel.Mode = "Wrap";
                    switcher = 1;
                    break;
            }
            // Makes the panel lay out its children again using the mode just set.
            MyAnimatingMultiPanel.InvalidateArrange();
        }
    }
}
