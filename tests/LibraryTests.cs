using System;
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
        public void BarLineAndScatterDrawTheLargestValueHighest()
        {
            ChartControl chart = Chart(10, 20, 40);
            Assert.Equal(400, chart.Width);
            Rectangle[] bars = Items(chart, "Bar").Cast<Rectangle>().ToArray();
            Assert.Equal(new double[] { 75, 150, 300 }, bars.Select(b => b.Height));
            Assert.Equal(new double[] { 225, 150, 0 }, bars.Select(b => Canvas.GetTop(b)));
            Line[] lines = Items(chart, "Line").Cast<Line>().ToArray();
            Assert.Equal(2, lines.Length);
            Assert.Equal(new double[] { 150, 0 }, lines.Select(l => l.Y2));
            Assert.Equal(225, lines[0].Y1);
            Ellipse[] points = Items(chart, "Scatter").Cast<Ellipse>().ToArray();
            Assert.Equal(new double[] { 225, 150, 0 }, points.Select(p => Canvas.GetTop(p)));
            Rectangle[] across = Items(chart, "HorizontalBar").Cast<Rectangle>().ToArray();
            Assert.Equal(new double[] { 100, 200, 400 }, across.Select(b => b.Width));
        }

        [Fact]
        public void PieSlicesFollowOneAnotherAroundTheCentre()
        {
            ChartControl chart = Chart(10, 20, 40, 10);
            Items(chart, "Pie");
            Items(chart, "Pie");
            ItemsControl pie = (ItemsControl)chart.FindName("PieChartItemsControl");
            Assert.Equal(4, chart.MySlices.Count);
            double[] spans = { 45, 90, 180, 45 };
            double start = 0;
            for (int i = 0; i < 4; i++)
            {
                double[] n = chart.MySlices[i].Data.Split(new[] { 'M', 'A', 'L', 'Z', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(double.Parse).ToArray();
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
        }
    }

    public class AnimatingWrapPanelTests
    {
        [Fact]
        public void ChildrenWrapBeforeTheOneThatWouldOverflow()
        {
            AnimatingWrapPanel panel = new AnimatingWrapPanel();
            double[] widths = { 40, 40, 40, 90, 30 };
            foreach (double w in widths) panel.Children.Add(new Rectangle { Width = w, Height = w == 90 ? 30 : 20 });
            panel.Measure(new Size(100, 200));
            panel.Arrange(new Rect(0, 0, 100, 200));
            Point[] at = panel.Children.Select(c => c.Offset).ToArray();
            Assert.Equal(new[] { new Point(0, 0), new Point(40, 0), new Point(0, 20), new Point(0, 40), new Point(0, 70) }, at);
        }
    }
}
