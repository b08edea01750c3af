/*
 * Tests drive the Simon app through a Session. A game is started and the pad playback is read by
 * polling pad opacity until the status says it is the player's turn. Pads are then clicked back to
 * check that each round replays the earlier sequence plus one pad, and that a wrong pad ends the
 * game. Other tests check the text printed by link and install clicks, and that a repeated install
 * is reported as a single script line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Xunit;

namespace Tests
{
    public class SimonTests
    {
        /// <summary>
        /// Watch checks the pads in this order and takes the first one at full opacity. The
        /// wrong-pad pick in the round test also uses this order, taking the first pad that differs
        /// from the expected one.
        /// </summary>
        private static readonly string[] Pads = { "GreenPad", "RedPad", "YellowPad", "BluePad" };

        /// <summary>Watches the playback with wait and the pads' opacity until it is the player's turn.</summary>
        private static List<string> Watch(Session page)
        {
            // A pad is recorded only when the lit pad differs from the previous sample. A pad held
            // lit over several 100 ms polls therefore counts once, while the samples Green, Green,
            // none, Green give two Green entries. The status is checked before the first wait, so
            // a turn that is already open returns an empty list.
            List<string> seen = new List<string>();
            string last = null;
            while (!page.Find<TextBlock>("Status").Text.EndsWith("your turn"))
            {
                page.Run("wait 100");
                string lit = Pads.FirstOrDefault(p => page.Find<Rectangle>(p).Opacity == 1);
                if (lit != null && lit != last) seen.Add(lit);
                last = lit;
            }
            return seen;
        }

        [Fact]
        public void RoundsGrowUntilAWrongPad()
        {
            Session page = new Session("SimonSilverlight");
            page.Run("click StartButton");
            List<string> first = Watch(page);
            Assert.Single(first);
            page.Run("click " + first[0]);
            Assert.Equal("Round 2: watch", page.Find<TextBlock>("Status").Text);
            List<string> second = Watch(page);
            Assert.Equal(2, second.Count);
            Assert.Equal(first[0], second[0]);
            // The first click is right and the second deliberately wrong, so only round one counts
            // as completed. The later click checks that the status no longer changes after the
            // game is over.
            page.Run("click " + second[0], "click " + Pads.First(p => p != second[1]));
            Assert.Equal("Game over: 1 rounds completed", page.Find<TextBlock>("Status").Text);
            page.Run("click " + second[1]);
            Assert.Equal("Game over: 1 rounds completed", page.Find<TextBlock>("Status").Text);
        }

        [Fact]
        public void LinksAndInstall()
        {
            Session page = new Session("SimonSilverlight");
            string printed = page.Run("click GamesIcon", "click BlogSubTitle", "click installwpfsimon", "click installwpfsimon_1", "click InstallSurfaceBtn", "click installbutton");
            Assert.Equal(new[]
            {
                "navigate http://www.games.example/ _blank",
                "navigate http://blog.games.example/ _blank",
                "navigate http://blog.games.example/2009/05/wpf-simon.html _blank",
                "navigate http://www.games.example/Downloads/WPFSimon.zip _blank",
                "navigate http://www.games.example/Downloads/SurfaceSimon.zip _blank",
                "install",
            }, printed.Trim().Split('\n').Select(l => l.Trim()));
            Assert.Equal(Visibility.Visible, page.Find<Border>("installbutton").Visibility);
            // Passing true as the third argument starts the app as installed, which hides the
            // install button and makes clicking it print nothing.
            Session installed = new Session("SimonSilverlight", null, true);
            Assert.Equal(Visibility.Collapsed, installed.Find<Border>("installbutton").Visibility);
            Assert.Equal("", installed.Run("click installbutton"));
        }

        [Fact]
        public void ASecondInstallIsReportedAsOneScriptError()
        {
            Session page = new Session("SimonSilverlight");
            page.Run("click installbutton");
            string printed = page.Run("click installbutton");
            Assert.StartsWith("eval throw new Error(\"Unhandled Error in Silverlight Application The application is already installed.", printed);
            Assert.Contains("\\n", printed);
            Assert.Single(printed.Trim().Split('\n'));
            Assert.True(page.Browser.Run("show"));
        }
    }
}
