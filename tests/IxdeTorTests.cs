/*
 * Provides a LoopbackServer, used by the page tests, together with the IxdeTor page tests. The
 * server listens on a free loopback port and makes itself WebRequest's default proxy, so every web
 * request the page makes reaches it. A background thread answers each connection with what the
 * given function returns for the requested address. Dispose stops the listener and puts the
 * earlier proxy back. The tests open IxdeTor sessions at different page addresses, run click,
 * type, select and wait commands, and check the listed samples, the child windows and the printed
 * lines.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace Tests
{
    /// <summary>A loopback server answering every request, proxied or not, with one body; with no answer, a closed port that refuses at once.</summary>
    public sealed class LoopbackServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the proxy that was in
        /// force before this server replaces it.
        /// </summary>
        private readonly IWebProxy previous = WebRequest.DefaultWebProxy;

        public LoopbackServer(Func<string, string> answer)
        {
            listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            // With no answer, the listener is stopped only after the proxy has been set. Requests
            // then go to a closed port and are refused at once rather than waiting.
            if (answer == null) { listener.Stop(); return; }
            new Thread(() =>
            {
                try
                {
                    // The loop runs until Stop makes AcceptTcpClient throw. The empty catch then
                    // ends the thread, and IsBackground keeps the thread from holding the process
                    // open.
                    while (true)
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            NetworkStream stream = client.GetStream();
                            byte[] buffer = new byte[8192];
                            // A single read of at most 8192 bytes is taken as the whole request,
                            // and only its request line is used.
                            string request = Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                            // The second word of the request line is the address. Through a proxy
                            // this is the full URL.
                            byte[] body = Encoding.UTF8.GetBytes(answer(request.Split(' ')[1]));
                            // Content-Length counts the UTF-8 bytes of the body, not its
                            // characters. Connection: close matches the client being disposed
                            // after a single answer.
                            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                            stream.Write(head, 0, head.Length);
                            stream.Write(body, 0, body.Length);
                        }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            WebRequest.DefaultWebProxy = previous;
        }
    }

    public class IxdeTorTests
    {
        private static string[] Titles(Session page)
        {
            return page.Find<ListBox>("CodeSamplesList").Items.Cast<ListBoxItem>().Select(i => ((TextBlock)i.Content).Text).ToArray();
        }

        private const string Site = "http://localhost/ixdetor/";

        [Fact]
        public void PageAddressGatesTheSamples()
        {
            Session page = new Session("IxdeTor", Site);
            Assert.Equal("v4.5.14", page.Find<TextBlock>("VersionBx").Text);
            Assert.Equal(Visibility.Collapsed, page.Find<Grid>("InstallMe").Visibility);
            Assert.Equal(new[] { "xaml 12", "binding 8", "csharp 10" }, page.Find<Panel>("TagCloudPanel").Children.Cast<TextBlock>().Select(t => t.Text + " " + t.FontSize));
            // At the site address, all four samples are listed from the start.
            Assert.Equal(4, Titles(page).Length);

            // Any other address shows the install prompt, leaves the tags and version empty, and
            // makes TestBtn list nothing.
            Session other = new Session("IxdeTor", "http://localhost/Other.html");
            Assert.Equal(Visibility.Visible, other.Find<Grid>("InstallMe").Visibility);
            Assert.Empty(other.Find<Panel>("TagCloudPanel").Children);
            Assert.Equal("", other.Find<TextBlock>("VersionBx").Text);
            other.Run("click TestBtn");
            Assert.Empty(Titles(other));
            Assert.Equal("install\n", other.Run("click InstallMeButton").Replace("\r", ""));

            // A file address with the third argument set to true hides the prompt and lists the
            // samples, just as the site does.
            Session installed = new Session("IxdeTor", "file:///apps/code.html", true);
            Assert.Equal(Visibility.Collapsed, installed.Find<Grid>("InstallMe").Visibility);
            Assert.Equal(4, Titles(installed).Length);
        }

        [Fact]
        public void SearchListsMatchingTitles()
        {
            Session page = new Session("IxdeTor", Site);
            // Three letters list four matches; two letters list none.
            page.Run("type SearchBox xam");
            Assert.Equal(new[] { "Rounded button", "Drop shadow on an image", "Fade out with a storyboard", "Bind a list to a collection" }, Titles(page));
            page.Run("type SearchBox xa");
            Assert.Empty(Titles(page));
            // Clicking a tag puts its text in the search box and searches for it.
            page.Run("click csharp");
            Assert.Equal("csharp", page.Find<TextBox>("SearchBox").Text);
            Assert.Equal(3, Titles(page).Length);
            page.Run("click ResetButton");
            Assert.Equal("", page.Find<TextBox>("SearchBox").Text);
            Assert.Empty(Titles(page));
            page.Run("click TestBtn");
            Assert.Equal(4, Titles(page).Length);
        }

        [Fact]
        public void SampleWindowShowsCodeAndWrapsAndSearchesATag()
        {
            Session page = new Session("IxdeTor", Site);
            page.Run("select CodeSamplesList 0");
            ChildWindow window = ChildWindow.Open.Single();
            Assert.Equal("Rounded button", window.Title);
            Assert.StartsWith("<Button Content=\"OK\" Width=\"80\">\n<Button.Template>\n", page.Find<TextBox>("SampleCodeBox").Text);
            Assert.Equal("xaml, button, style", string.Concat(page.Find<Panel>("TagWrapPanel").Children.Cast<TextBlock>().Select(t => t.Text)));
            // Back from the first sample wraps to the last one, and Next from the last wraps to
            // the first.
            page.Run("click BackBtn");
            Assert.Equal("Call the plug-in from page script", window.Title);
            Assert.Contains("this);\n\n// page script", page.Find<TextBox>("SampleCodeBox").Text);
            page.Run("click NextBtn");
            Assert.Equal("Rounded button", window.Title);
            page.Run("click NextBtn");
            Assert.Equal("<Image Source=\"photo.png\"><Image.Effect><DropShadowEffect ShadowDepth=\"4\" /></Image.Effect></Image>", page.Find<TextBox>("SampleCodeBox").Text.Replace("\n", ""));
            page.Run("click BackBtn");
            // Clicking a tag inside the window closes the window and searches for that tag in the
            // page.
            page.Run("click style");
            Assert.Empty(ChildWindow.Open);
            Assert.Equal("style", page.Find<TextBox>("SearchBox").Text);
            Assert.Equal(new[] { "Rounded button" }, Titles(page));
            // While the window is open, TestBtn leaves the list as it was.
            page.Run("select CodeSamplesList 0", "click TestBtn");
            Assert.Single(ChildWindow.Open);
            Assert.Equal(new[] { "Rounded button" }, Titles(page));
        }

        [Fact]
        public void HelpAndContributorsOpenAndClose()
        {
            Session page = new Session("IxdeTor", Site);
            page.Run("click HelpButton");
            Assert.IsType<IxdeTor.HelpScreen>(ChildWindow.Open.Single());
            page.Run("click CancelButton");
            Assert.Empty(ChildWindow.Open);
            page.Run("click ContributorsBox");
            Assert.Contains("Thank you", page.Run("show"));
            page.Run("click OKButton");
            Assert.Empty(ChildWindow.Open);
        }

        [Fact]
        public void LinksOpenNewWindowsAndErrorsReachThePage()
        {
            Session page = new Session("IxdeTor", Site);
            string printed = page.Run("click Logo", "click EmailLink");
            Assert.Equal("navigate http://www.codesamples.example _blank\nnavigate mailto:contact@codesamples.example?Subject=ZensaNo Code Browser New Addition _blank\n", printed.Replace("\r", ""));
            // Sample 9 raises a null reference. The error reaches the page as a single eval line
            // that throws a script Error, with its newlines escaped as \n.
            printed = page.Run("select CodeSamplesList 9");
            Assert.StartsWith("eval throw new Error(\"Unhandled Error in Silverlight Application Object reference not set", printed);
            Assert.Contains("\\n", printed);
            Assert.Single(printed.Trim().Split('\n'));
            Assert.True(page.Browser.Run("show"));
        }

        /// <summary>
        /// VersionBx shows v4.5.14, so a served 15 is a later version and shows NewVersion, while
        /// 14 leaves it hidden.
        /// </summary>
        [Theory]
        [InlineData("<v>15</v>", Visibility.Visible)]
        [InlineData("<v>14</v>", Visibility.Collapsed)]
        public void NewVersionShowsOnlyForALaterVersion(string file, Visibility expected)
        {
            string asked = null;
            using (new LoopbackServer(url => { asked = url; return file; }))
            {
                Session page = new Session("IxdeTor", Site);
                // Waits for the version request to arrive, then 300 ms more for the answer to be
                // handled.
                for (int i = 0; i < 50 && asked == null; i++) page.Run("wait 100");
                page.Run("wait 300");
                Assert.Equal("http://www.codesamples.example/hslcb.version.xml", asked);
                Assert.Equal(expected, page.Find<TextBlock>("NewVersion").Visibility);
                Assert.Equal(expected == Visibility.Visible, page.Run("click NewVersion").Contains("navigate http://www.codesamples.example/ _blank"));
            }
            using (new LoopbackServer(null))
            {
                Session unreachable = new Session("IxdeTor", Site);
                unreachable.Run("wait 300");
                Assert.Equal(Visibility.Collapsed, unreachable.Find<TextBlock>("NewVersion").Visibility);
            }
        }
    }
}
