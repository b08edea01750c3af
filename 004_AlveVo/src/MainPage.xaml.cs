/*
 * Hosts the page's feed lists, link widgets and the 3D panel. The constructor starts two
 * asynchronous string downloads; each completion handler parses the text with SyndicationFeed and
 * binds the first five items to its own list, swallowing any failure so that list stays as it was.
 * Icon and subtitle clicks open the address stored in the sender's Tag through App.OpenWindow.
 * Mouse movement over Panel3D retargets and restarts a storyboard that animates the panel's camera
 * toward the pointer.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel.Syndication;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml;
using AlveVo.CustomControls;
using ZensaNoLibrary;

namespace AlveVo
{
    public partial class MainPage : UserControl
    {
        private string RSSFeedUrl = "http://www.blogfeed.example/proxy.asp";
        private string TweetFeedUrl = "http://www.blogfeed.example/twitter.asp";

        public MainPage()
        {
            InitializeComponent();
            // The two downloads run independently and may complete in either order; this catch
            // covers only errors raised while starting them, not failures reported later to the
            // handlers.
            try
            {
                WebClient Client = new WebClient();
                Client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(DownloadCompleted);
                Client.DownloadStringAsync(new Uri(RSSFeedUrl));

                WebClient Client2 = new WebClient();
                Client2.DownloadStringCompleted += new DownloadStringCompletedEventHandler(TweetDownloadCompleted);
                Client2.DownloadStringAsync(new Uri(TweetFeedUrl));

            }
            catch (Exception e)
            {

            }
        }

        #region rss and tweet loading
        private void TweetDownloadCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                // Reading e.Result throws when the download failed or was cancelled, so that case
                // also lands in the empty catch and TwitterList keeps its previous ItemsSource.
                if (!string.IsNullOrEmpty(e.Result))
                {
                    XmlReader reader = XmlReader.Create(new StringReader(e.Result));
                    SyndicationFeed feed = SyndicationFeed.Load(reader);

                    // Take(5) is lazy, so the list enumerates the items when it binds; a feed with
                    // fewer than five entries just yields fewer.
                    TwitterList.ItemsSource = feed.Items.Take(5);

                }
            }
            catch (Exception r)
            {
                
            }
            
        }

        private void DownloadCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                // Load the feed

                if (!string.IsNullOrEmpty(e.Result))
                {
                    XmlReader reader = XmlReader.Create(new StringReader(e.Result));
                    SyndicationFeed feed = SyndicationFeed.Load(reader);

                    // Same flow as the tweet handler, feeding rssList instead.
                    rssList.ItemsSource = feed.Items.Take(5);

                }
            }
            catch (Exception r)
            {
               
            }
        }
        #endregion
        #region Icon button Click
        private void Icn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The cast and Tag.ToString() require the sender to be an IconImageButton with a
            // non-null Tag; otherwise the exception escapes this handler.
            App.OpenWindow(((IconImageButton)sender).Tag.ToString());
        }



        #endregion

        #region Sub Title
        private void SubTitle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            App.OpenWindow(((TextBlock)sender).Tag.ToString());
        }

        /// <summary>
        /// Hover styling: highlight colour and underline on enter, reset to white with no
        /// decoration on leave.
        /// </summary>
        private void SubTitle_MouseEnter(object sender, MouseEventArgs e)
        {
            ((TextBlock)sender).Foreground = new SolidColorBrush(Tools.GetColor("#FF17AEC9"));
            ((TextBlock)sender).TextDecorations = TextDecorations.Underline;
        }

        private void SubTitle_MouseLeave(object sender, MouseEventArgs e)
        {
            ((TextBlock)sender).Foreground = new SolidColorBrush(Colors.White);
            ((TextBlock)sender).TextDecorations = null;
        }

        #endregion

        private void Panel3D_MouseMove(object sender, MouseEventArgs e)
        {
            // Pausing before changing the To values lets the running animation be retargeted;
            // Begin then restarts it toward the new pointer-derived camera position, using the
            // same centre-relative mapping as ViewPanel3D.SetViewPort.
            ChangePointPanel3D.Pause();
            PointAnimY.To = (e.GetPosition(Panel3D).Y - Panel3D.ActualHeight / 2);
            PointAnimX.To = -1 * (e.GetPosition(Panel3D).X - this.ActualWidth / 2);
            ChangePointPanel3D.Begin();
        }

        private void Panel3D_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        #region Simon
        private void RealSimonBox_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void Simon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens a fixed page instead of reading a Tag like the other link handlers.
            App.OpenWindow("http://www.blogfeed.example/Simon.html");
        }

        #endregion

       
    }
}
