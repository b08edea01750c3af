/*
 * Checks how ChartControl renders pie and bar charts. Parallel tests are turned off for the whole
 * assembly, because tests change process-wide state such as the current culture and the default
 * web proxy. The pie test parses each slice's path data to check its points and span, then
 * switches chart types and renders empty charts.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Xunit;
using ZensaNoLibrary;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ChartTests
    {
        private static ChartControl Chart(params double[] values)
        {
            ChartControl chart = new ChartControl();
            foreach (double v in values) chart.AddDataItem(v);
            return chart;
        }

        private static UIElement[] Items(ChartControl chart, string type)
        {
            chart.Type = type;
            chart.RenderChart();
            return ((Canvas)chart.FindName("ItemStackPanel")).Children.ToArray();
        }

        [Fact]
        public void PieSlicesFollowOneAnotherAroundTheCentre()
        {
            ChartControl chart = Chart(10, 20, 40, 10);
            Items(chart, "Pie");
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so rendering again under it checks that the path
            // data stays in the invariant form parsed below.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { Items(chart, "Pie"); } finally { CultureInfo.CurrentCulture = culture; }
            ItemsControl pie = (ItemsControl)chart.FindName("PieChartItemsControl");
            Assert.Equal(4, chart.MySlices.Count);
            // Of a total of 80, a value of 10 is 10/80 × 360 = 45 degrees, 20 is 90 degrees and 40
            // is 180 degrees.
            double[] spans = { 45, 90, 180, 45 };
            double start = 0;
            for (int i = 0; i < 4; i++)
            {
                // Numbers 0–1 are expected at the end angle, number 4 is the span, numbers 7–8 are
                // at the start angle, and the last two are the centre (200, 150). Angles run
                // clockwise from the top at radius 150.
                double[] n = chart.MySlices[i].Data.Split(new[] { 'M', 'A', 'L', 'Z', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                double end = start + spans[i];
                Assert.Equal(200 + 150 * Math.Sin(end * Math.PI / 180), n[0], 6);
                Assert.Equal(150 - 150 * Math.Cos(end * Math.PI / 180), n[1], 6);
                Assert.Equal(spans[i], n[4], 6);
                Assert.Equal(200 + 150 * Math.Sin(start * Math.PI / 180), n[7], 6);
                Assert.Equal(150 - 150 * Math.Cos(start * Math.PI / 180), n[8], 6);
                Assert.Equal(new double[] { 200, 150 }, n.Skip(9));
                start = end;
            }
            Assert.Equal(1, pie.Opacity);
            Path slice = (Path)((Canvas)((StackPanel)pie.VisualChildren.First()).Children[0]).Children[0];
            Assert.Equal(chart.MySlices[0].Data, slice.Data.ToString());
            Items(chart, "HorizontalBar");
            Assert.Equal(0, pie.Opacity);
            Assert.Empty(Items(Chart(), "Bar"));
            Assert.Empty(Items(Chart(), "HorizontalBar"));
        }
    }
}
