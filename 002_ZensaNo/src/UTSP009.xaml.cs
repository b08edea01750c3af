/*
 * Fills a chart with nine fixed values and renders it, then lets four buttons switch the chart
 * type and render the same data again.
 */
using System.Windows;
using System.Windows.Controls;

using ZensaNoLibrary;

namespace ZensaNo
{
    public partial class UTSP009 : UserControl
    {
        public UTSP009()
        {
            InitializeComponent();

            // The data is added only once, here. Type changes below reuse it. The largest value is
            // 127 and the smallest is 20.
            MyFirstChart.AddDataItem(25);
            MyFirstChart.AddDataItem(35);
            MyFirstChart.AddDataItem(45);
            MyFirstChart.AddDataItem(27);
            MyFirstChart.AddDataItem(127);
            MyFirstChart.AddDataItem(95);
            MyFirstChart.AddDataItem(20);
            MyFirstChart.AddDataItem(75);
            MyFirstChart.AddDataItem(82);

            MyFirstChart.RenderChart();
        }

        /// <summary>
        /// Setting Type alone does not redraw the chart. Each handler calls RenderChart after the
        /// change so the new type shows.
        /// </summary>
        private void BarBtn_Click(object sender, RoutedEventArgs e)
        {
            MyFirstChart.Type = "Bar";
            MyFirstChart.RenderChart();
        }

        private void LineBtn_Click(object sender, RoutedEventArgs e)
        {
            MyFirstChart.Type = "Line";
            MyFirstChart.RenderChart();
        }

        private void ScatterBtn_Click(object sender, RoutedEventArgs e)
        {
            MyFirstChart.Type = "Scatter";
            MyFirstChart.RenderChart();
        }

        private void HorizontalBtn_Click(object sender, RoutedEventArgs e)
        {
            MyFirstChart.Type = "HorizontalBar";
            MyFirstChart.RenderChart();
        }
    }
}
