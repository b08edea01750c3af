/*
 * A Session starts an app in a Browser that writes to a shared StringWriter, runs text commands
 * against it, and returns what those commands printed. Each ZensaNo test opens one screen by
 * clicking its UTSPnnnExecuteBtn. It then drives that screen with click, wait, pointer, script,
 * file and save commands. Finally it asserts on element state, on the printed text, or on PNG
 * files that are read back with BigGustave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;
using Host;
using Xunit;
using ZensaNoLibrary;

namespace Tests
{
    /// <summary>Starts an app in the host and sends it commands, as the host's standard input would.</summary>
    public class Session
    {
        /// <summary>
        /// The Browser writes here, and Run reads the text back after each batch of commands.
        /// </summary>
        public readonly StringWriter Output = new StringWriter();
        public readonly Browser Browser;

        public Session(string app, string address = null, bool installed = false)
        {
            Browser = new Browser(Output);
            // If Start returns false, the text printed so far becomes the assertion message.
            Assert.True(Browser.Start(app, address, installed), Output.ToString());
        }

        public string Run(params string[] commands)
        {
            // Clearing before the commands run means the result covers only this call. Tests that
            // need the output of several calls add the results together.
            Output.GetStringBuilder().Clear();
            foreach (string c in commands) Browser.Run(c);
            return Output.ToString();
        }

        /// <summary>
        /// The cast throws if the named element has a different type; a null result from
        /// Browser.Find stays null.
        /// </summary>
        public T Find<T>(string name) where T : UIElement { return (T)Browser.Find(name); }
    }

    public class ZensaNoTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every Fact starts with its own
        /// fresh session.
        /// </summary>
        private readonly Session page = new Session("ZensaNo");

        [Fact]
        public void MultiPanelCyclesItsFourModes()
        {
            page.Run("click UTSP001ExecuteBtn");
            AnimatingMultiPanel panel = page.Find<AnimatingMultiPanel>("MyAnimatingMultiPanel");
            // Each of the five clicks is followed by a 50 ms wait before Mode is read. The fifth
            // click is back at Radial, which shows a cycle of four modes.
            string[] modes = new[] { 1, 2, 3, 4, 5 }.Select(i => { page.Run("click multi", "wait 50"); return panel.Mode; }).ToArray();
            Assert.Equal(new[] { "Radial", "Random", "Stack", "Wrap", "Radial" }, modes);
            // From Radial, two clicks give Random and then Stack. After the animation the six
            // children sit 40 apart, from 0 to 200.
            page.Run("click multi", "click multi", "wait 800");
            Assert.Equal(new[] { 0.0, 40, 80, 120, 160, 200 }, panel.Children.Select(c => c.Offset.Y));
        }

        [Fact]
        public void RoutedEventReachesTheScreen()
        {
            page.Run("click UTSP002ExecuteBtn", "click Click");
            Assert.Equal("Clicked", page.Find<TextBlock>("tbFred").Text);
            Assert.Equal("Got it !", page.Find<TextBlock>("tbOutput").Text);
        }

        [Fact]
        public void DraggingTheDialTurnsTheSpines()
        {
            page.Run("click UTSP003ExecuteBtn");
            double angle = -1;
            // The angle starts at -1, so if no event is raised the 90 check fails.
            page.Find<Dial>("NewKnobControl").PositionChangedEvent += (s, e) => angle = e.Angle;
            page.Run("down NewKnobControl 200 100");
            Assert.Equal(90, angle, 6);
            page.Run("move NewKnobControl 100 0");
            Assert.Equal(0, ((RotateTransform)page.Find<Grid>("Spines_Rotate_Me").RenderTransform).Angle, 6);
            // The move after the up leaves both the spines and the reported angle at 270, so a
            // drag ends on release.
            page.Run("move NewKnobControl 0 100", "up NewKnobControl 0 100", "move NewKnobControl 100 200");
            Assert.Equal(270, ((RotateTransform)page.Find<Grid>("Spines_Rotate_Me").RenderTransform).Angle, 6);
            Assert.Equal(270, angle, 6);
            // Only the spines grid is rotated; the pointer and base grids never get a transform.
            Assert.Null(page.Find<Grid>("TickPointer_No_Rotate").RenderTransform);
            Assert.Null(page.Find<Grid>("Base_No_Rotate").RenderTransform);
        }

        [Fact]
        public void ShaderButtonsSetTheirEffects()
        {
            page.Run("click UTSP004ExecuteBtn");
            // The content is captured once; each button replaces its Effect, whose text ends with
            // that shader's path.
            UIElement content = (UIElement)page.Find<Shader>("TargetShader").Content;
            foreach (string name in new[] { "Ripples", "Grey", "Lighter" })
            {
                page.Run("click " + name);
                Assert.EndsWith("Shaders/" + name + ".ps", content.Effect.ToString());
            }
        }

        [Fact]
        public void BlankTestDrawsAPie()
        {
            // The screen is opened twice, and the shown tree must still hold exactly three pie
            // paths closing at 200,150, plus a black "Blank Test" label.
            string shown = page.Run("click UTSP005ExecuteBtn", "click UTSP005ExecuteBtn", "show");
            Assert.DoesNotContain("Unhandled Error", shown);
            Assert.Equal(3, shown.Split('\n').Count(l => l.Contains("Path at") && l.Contains(" L 200,150 Z")));
            Assert.Contains("foreground=#FF000000", shown.Split('\n').Single(l => l.Contains("\"Blank Test\"")));
        }

        [Fact]
        public void HistoryPagesAreAddedAndNotifiedBack()
        {
            string printed = page.Run("click UTSP006ExecuteBtn", "click TestButton", "click TestButton");
            Assert.Contains("getElementById('TestDiv')", printed);
            // Each TestButton click prints a navigate to the next page number. The carriage
            // returns are removed so the expected ending matches on any line-ending style.
            Assert.EndsWith("navigate #1\nnavigate #2\n", printed.Replace("\r", ""));
            Assert.Equal("Page: 2", page.Find<TextBlock>("TestButtonTxt").Text);
            // A script call with page 1 updates the button text back to that page.
            page.Run("script Page.iNotify 1");
            Assert.Equal("Page: 1", page.Find<TextBlock>("TestButtonTxt").Text);
        }

        [Fact]
        public void WheelScriptCallsMoveTheTarget()
        {
            // The wheel methods are called as the page script would call them. The printed text
            // must show that script reaching the plugin's Page object.
            string printed = page.Run("click UTSP007ExecuteBtn", "script Page.MouseWheelUp 0 0 120", "script Page.MouseWheelUp 0 0 120", "script Page.MouseWheelDown 0 0 -120");
            Assert.Contains("plugin.Content.Page.MouseWheelUp", printed);
            Assert.Equal(60, Canvas.GetTop(page.Find<Rectangle>("ScrollTarget")));
        }

        [Fact]
        public void DraggingOnFXDrawsInkUnderTheCustomCursor()
        {
            string printed = page.Run("click UTSP008ExecuteBtn", "click UTSP008ExecuteBtn");
            Grid fx = page.Find<Grid>("InkArea");
            FX.SetCustomCursor(fx, new Ellipse { Width = 10, Height = 10, IsHitTestVisible = false });
            // The stroke starts at the down point, so the enter point at 30 is not part of it. The
            // X values are 40, 50 and 70.
            printed += page.Run("enter InkArea 30 30", "down InkArea 40 40", "move InkArea 50 60", "up InkArea 70 90");
            StrokeCollection strokes = fx.Children.OfType<InkPresenter>().Single().Strokes;
            Assert.Equal(new[] { 40.0, 50, 70 }, strokes.Single().StylusPoints.Select(p => Math.Round(p.X, 6)));
            // The cursor lives in the last Canvas that is not the ink layer. Its left is 50, the x
            // of the last move, not of the up at 70.
            Ellipse cursor = (Ellipse)fx.Children.OfType<Canvas>().Last(c => !(c is InkPresenter)).Children.Single();
            Assert.Equal(50, Canvas.GetLeft(cursor), 6);
            printed += page.Run("leave InkArea 0 0");
            // Leaving the area takes the ink and the cursor away, so only one child is left.
            Assert.Single(fx.Children);
            // A second element with its own custom cursor is entered and left without coordinates,
            // and this must not raise a script error.
            Border frame = new Border { Name = "Frame", Width = 20, Height = 20, Background = new SolidColorBrush(Colors.White) };
            FX.SetCustomCursor(frame, new Ellipse());
            fx.Children.Add(frame);
            printed += page.Run("enter Frame", "leave Frame");
            Assert.DoesNotContain("Unhandled Error", printed);
        }

        [Fact]
        public void ChartButtonsRedrawTheChart()
        {
            // The values are rounded to three places so that computed and rendered doubles compare
            // equal.
            Func<IEnumerable<double>, double[]> round = xs => xs.Select(x => Math.Round(x, 3)).ToArray();
            double[] values = { 25, 35, 45, 27, 127, 95, 20, 75, 82 };
            // The largest value, 127, fills the 300-high area. A bar's top is 300 minus its scaled
            // height: for 25 that is 300 - 59.055 = 240.945, and for 127 it is 0.
            double[] tops = round(values.Select(v => 300 - v / 127 * 300));
            page.Run("click UTSP009ExecuteBtn");
            Canvas items = page.Find<Canvas>("ItemStackPanel");
            Assert.Equal(tops, round(items.Children.OfType<Rectangle>().Select(Canvas.GetTop)));
            Assert.Equal(round(values.Select(v => v / 127 * 300)), round(items.Children.OfType<Rectangle>().Select(b => b.Height)));
            page.Run("click LineBtn");
            Line[] lines = items.Children.OfType<Line>().ToArray();
            // Each line ends at the next value's top and the first line starts at the first
            // value's top, so the nine values give eight lines.
            Assert.Equal(tops.Skip(1), round(lines.Select(l => l.Y2)));
            Assert.Equal(tops[0], lines[0].Y1, 3);
            page.Run("click ScatterBtn");
            Assert.Equal(tops, round(items.Children.OfType<Ellipse>().Select(Canvas.GetTop)));
            page.Run("click HorizontalBtn");
            // Horizontal bars use the same scaling but over a width of 400.
            Assert.Equal(round(values.Select(v => v / 127 * 400)), round(items.Children.OfType<Rectangle>().Select(b => b.Width)));
        }

        [Fact]
        public void EditableImageScreens()
        {
            page.Run("click UTSP010ExecuteBtn", "wait 250");
            Image noise = page.Find<Image>("img");
            ImageSource first = noise.Source;
            page.Run("wait 250");
            // After another 250 ms the noise image has a new Source object, so it is being
            // regenerated.
            Assert.NotSame(first, noise.Source);

            string file = System.IO.Path.GetTempFileName();
            // A 3 by 2 image with a red pixel at (0,0) and a blue pixel at (2,1) is written to a
            // temp file. It is loaded into the screen, gray-scaled and saved back over the same
            // file. Red becomes 76 and blue becomes 28 on every channel.
            EditableImage picture = new EditableImage(3, 2);
            picture.SetPixel(0, 0, 255, 0, 0, 255);
            picture.SetPixel(2, 1, 0, 0, 255, 255);
            using (FileStream f = File.Create(file)) picture.GetStream().CopyTo(f);
            page.Run("file " + file, "click GrayScale", "save img2 " + file);
            BigGustave.Png gray = BigGustave.Png.Open(File.ReadAllBytes(file));
            Assert.Equal(3, gray.Width);
            Assert.Equal(new BigGustave.Pixel(76, 76, 76, 255, false), gray.GetPixel(0, 0));
            Assert.Equal(new BigGustave.Pixel(28, 28, 28, 255, false), gray.GetPixel(2, 1));

            page.Run("click Gradient", "save img2 " + file);
            Assert.Equal(400, BigGustave.Png.Open(File.ReadAllBytes(file)).Width);

            page.Run("click Mandelbrot", "wait 3000", "save img3 " + file);
            BigGustave.Png set = BigGustave.Png.Open(File.ReadAllBytes(file));
            // The integer ratio 31/26 is checked against the rendered size. A pixel near the
            // middle must differ from the corner, so the image is not flat.
            Assert.Equal(set.Height * 31 / 26, set.Width);
            Assert.NotEqual(set.GetPixel(0, 0), set.GetPixel(set.Width * 2 / 3, set.Height / 2));
            // Dragging from (100,100) to (200,150) re-renders at a different width. A plain click
            // afterwards keeps that width.
            page.Run("down img3 100 100", "move img3 200 150", "up img3 200 150", "wait 3000", "save img3 " + file);
            int zoomed = BigGustave.Png.Open(File.ReadAllBytes(file)).Width;
            Assert.NotEqual(set.Width, zoomed);
            page.Run("click img3", "wait 3000", "save img3 " + file);
            Assert.Equal(zoomed, BigGustave.Png.Open(File.ReadAllBytes(file)).Width);
            File.Delete(file);
        }

        [Fact]
        public void WrapPanelScreenPlacesItemsInRows()
        {
            page.Run("click UTSP011ExecuteBtn");
            AnimatingWrapPanel panel = page.Find<AnimatingWrapPanel>("MyAnimatingWrapPanel");
            // The five children form rows: three at y 0 and two at y 60.
            Assert.Equal(new[] { 0.0, 0, 0, 60, 60 }, panel.Children.Select(c => c.Offset.Y));
            panel.Measure(new Size(400, double.PositiveInfinity));
            // When measured at width 400 with unbounded height, the panel asks for the full width
            // and a height of 0.
            Assert.Equal(new Size(400, 0), panel.DesiredSize);
        }
    }
}
