/*
 * Hosts a chart control, feeds it the three values 25, 35 and 45, and renders it once when
 * constructed.
 */
using System.Windows.Controls;
using ZensaNoLibrary;

namespace ZensaNo
{
    public partial class BlankTest : UserControl
    {
        
        public BlankTest()
        {

            InitializeComponent();

            MyFirstChart.AddDataItem(25);
            MyFirstChart.AddDataItem(35);
            MyFirstChart.AddDataItem(45);

            MyFirstChart.RenderChart();
        }
    }
}
