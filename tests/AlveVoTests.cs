/*
 * Drives the AlveVo page through a Session's text commands and checks what it shows. The feed
 * lists get their data from a LoopbackServer that records each requested address. A second server
 * with no answer shows the lists stay empty when requests are refused. The remaining tests move
 * the pointer, click links and hover over icons, then read element state or the navigate lines
 * that the commands print.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using AlveVo.CustomControls;
using Xunit;

namespace Tests
{
    public class AlveVoTests
    {
        private static string[] Titles(Session page, string list)
        {
            // The namespace is written out because, inside this class, the name Titles means this
            // method and hides the static Titles class.
            return Tests.Titles.Of(page.Find<ItemsControl>(list));
        }

        [Fact]
        public void FeedsShowTheirFirstFiveTitles()
        {
            string items = string.Concat(Enumerable.Range(1, 7).Select(i => "<item><title>Post " + i + "</title><link>http://feed.example/" + i + "</link></item>"));
            string asked = "";
            // The server acts as the web proxy, so each request line carries the full address.
            // Both feed addresses end up in asked, and both feeds get the same seven posts.
            using (new LoopbackServer(url => { asked += url + " "; return "<rss version=\"2.0\"><channel><title>F</title><link>http://feed.example/</link><description>d</description>" + items + "</channel></rss>"; }))
            {
                Session page = new Session("AlveVo");
                // Polls in 100 ms steps, up to 50 times, until the two lists hold ten titles
                // between them.
                for (int i = 0; i < 50 && Titles(page, "TwitterList").Length + Titles(page, "rssList").Length < 10; i++) page.Run("wait 100");
                string[] five = Enumerable.Range(1, 5).Select(i => "Post " + i).ToArray();
                Assert.Equal(five, Titles(page, "rssList"));
                Assert.Equal(five, Titles(page, "TwitterList"));
                Assert.Contains("http://www.blogfeed.example/proxy.asp", asked);
                Assert.Contains("http://www.blogfeed.example/twitter.asp", asked);
            }
            // With no answer the proxy port is closed, so requests fail at once and 300 ms is
            // enough to see the list stay empty.
            using (new LoopbackServer(null))
            {
                Session unreachable = new Session("AlveVo");
                unreachable.Run("wait 300");
                Assert.Empty(Titles(unreachable, "rssList"));
            }
        }

        [Fact]
        public void PointerMovesTheCameraAndReprojectsThePanel()
        {
            Session page = new Session("AlveVo");
            page.Run("move LayoutRoot 100 300");
            ViewPanel3D panel = page.Find<ViewPanel3D>("Panel3D");
            Assert.Equal(300, panel.X);
            // The expected Y is the pointer's 300 less the panel's top and half its height, which
            // is the pointer's offset from the panel centre.
            Assert.Equal(300 - panel.AbsolutePosition.Y - panel.ActualHeight / 2, panel.Y);
            Rectangle far = page.Find<Rectangle>("Far");
            // Far is expected 30 left of centre and shifted by half of (−100 − X). With X = 300
            // that shift is −200.
            Assert.Equal(panel.ActualWidth / 2 - 30 + (-100 - 300) * 0.5, far.Offset.X, 6);
            Assert.Equal(panel.ActualHeight / 2 - 30 - (50 - panel.Y) * 0.5, far.Offset.Y, 6);
            Assert.Equal(1, ((MatrixTransform)far.RenderTransform).Matrix.M11);
            Assert.Equal(0, ((ScaleTransform)page.Find<Rectangle>("Behind").RenderTransform).ScaleX);
        }

        [Fact]
        public void LinksOpenTheirWindows()
        {
            Session page = new Session("AlveVo");
            // Each navigation prints one line with the address and the target window.
            string printed = page.Run("click TwitterIcon", "click AboutSubTitle", "click Cloud", "click CloudLocal", "click Simon");
            Assert.Equal(new[]
            {
                "navigate http://twitter.example/blogfeed _blank",
                "navigate http://www.blogfeed.example/about.html _blank",
                "navigate http://photos.example/blogfeed/cloud _blank",
                "navigate http://www.blogfeed.example/gallery.html _Top",
                "navigate http://www.blogfeed.example/Simon.html _blank",
            }, printed.Trim().Split('\n').Select(l => l.Trim()));
            // A page may hold more cloud images of each kind than this one does.
            new CloudImage();
            new CloudImageLocal();
        }

        [Fact]
        public void HoverAndPressLooks()
        {
            Session page = new Session("AlveVo");
            UserControl icon = page.Find<UserControl>("RssIcon");
            Image back = (Image)icon.FindName("ImageElementBack"), front = (Image)icon.FindName("ImageElement");
            page.Run("enter RssIcon");
            Assert.Equal(Visibility.Collapsed, front.Visibility);
            Assert.Equal(Visibility.Visible, back.Visibility);
            page.Run("down RssIcon 5 5");
            // Pressing should leave the back image 15 wide at left 3. Leaving should restore it to
            // 18 wide at left 0.
            Assert.Equal(new[] { 15.0, 3 }, new[] { back.Width, Canvas.GetLeft(back) });
            page.Run("leave RssIcon");
            Assert.Equal(new[] { 18.0, 0 }, new[] { back.Width, Canvas.GetLeft(back) });
            Assert.Equal(Visibility.Visible, front.Visibility);

            TextBlock subtitle = page.Find<TextBlock>("BlogSubTitle");
            page.Run("enter BlogSubTitle");
            Assert.Equal("#FF17AEC9", subtitle.Foreground.ToString());
            Assert.Equal(TextDecorations.Underline, subtitle.TextDecorations);
            page.Run("leave BlogSubTitle");
            Assert.Equal("#FFFFFFFF", subtitle.Foreground.ToString());
            Assert.Null(subtitle.TextDecorations);
        }
    }

    public static class Titles
    {
        public static string[] Of(ItemsControl list)
        {
            // Expects the list's only visual child to be a StackPanel of TextBlocks. Single throws
            // on zero or several children, and Cast throws on any other child type.
            return ((StackPanel)list.VisualChildren.Single()).Children.Cast<TextBlock>().Select(t => t.Text).ToArray();
        }
    }
}
