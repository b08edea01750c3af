/*
 * Builds the main page of a code sample browser: tag cloud, tag search, and a list that opens
 * samples by title. The constructor decides from the install state and page address whether to
 * start the page at all; MakeWork hides the install prompt and hooks Loaded, where the version
 * label, default search text and tag cloud are set up and an asynchronous version check is
 * started. BuildTagCloud and SearchBox_SelectionChanged both read SourceCodeLibrary, and each list
 * item carries its sample title so CodeSamplesList_SelectionChanged can open it in a MyCodeBlock
 * window. Help and contributor windows are opened at the page's current size.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using System.Windows.Browser;
using System.IO.IsolatedStorage;

namespace IxdeTor
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Kept as a string but parsed with int.Parse in DownloadCompleted, so it must stay a plain
        /// integer; if it does not, the check throws, the error is swallowed and the new-version
        /// notice never appears.
        /// </summary>
        public string ThisVersion = "14";
        public string ThisVersionPrefix = "v4.5.";
        public string DefaultSearch = "XAML";

        /// <summary>
        /// Each item's Tags feed the tag cloud and the search, and its Title is the key that
        /// MyCodeBlock uses to find the sample again.
        /// </summary>
        public HSLCollection SourceCodeLibrary = new HSLCollection();
        /// <summary>
        /// Filled only by BuildTagCloud, which adds a tag in lowercase the first time it is seen
        /// and counts repeats in Occurence.
        /// </summary>
        public ObservableCollection<CodeTag> TagsForTagCloud = new ObservableCollection<CodeTag>();


        public MainPage()
        {
            InitializeComponent();

            // Any exception while reading the page address or install state still ends in
            // MakeWork, so a failure here never leaves the page empty.
            try
            {
                string myURL = System.Windows.Browser.HtmlPage.Document.DocumentUri.AbsoluteUri;

                // MakeWork runs when the app is installed and loaded from a non-http address, or
                // when the page address contains "ixdetor" in any case; otherwise the install
                // prompt stays visible and nothing is loaded.
                if ((Application.Current.InstallState == System.Windows.InstallState.Installed) && (myURL.IndexOf("http") == -1))
                {
                    MakeWork();
                    //Don't run it if we're not in installed form
                }
                else
                {
                    if (myURL.ToLower().IndexOf("ixdetor") > -1)
                    {
                        MakeWork();
                        //Don't run it if we're running the other website
                    }
                }
            }
            catch (Exception error)
            {
                MakeWork();
                //Do it anyway if there's an error
            }

        }

        /// <summary>
        /// Called from the constructor before the page is loaded, so attaching the Loaded handler
        /// here still catches the first Loaded event; without this call the version label, default
        /// search and tag cloud are never set up.
        /// </summary>
        private void MakeWork()
        {
            InstallMe.Visibility = Visibility.Collapsed;
            Loaded += new RoutedEventHandler(MainPage_Loaded);
        }

        void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            VersionBx.Text = ThisVersionPrefix +  ThisVersion;
            SearchBox.Text = DefaultSearch;

            BuildTagCloud();

            // Runs after the tag cloud is built; DownloadCompleted fires later, and any failure
            // there only leaves the new-version notice hidden.
            WebClient client = new WebClient();
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(DownloadCompleted);
            client.DownloadStringAsync(new Uri("http://www.codesamples.example/hslcb.version.xml"));
        }

        /// <summary>
        /// Reading e.Result throws when the download failed, which the catch ignores. The number
        /// must be the text between the first '&gt;' and the next '&lt;': "&lt;v&gt;15&lt;/v&gt;"
        /// splits to "15&lt;/v" and then "15", and 15 &gt; 14 shows the notice. Any other layout
        /// fails int.Parse and is ignored.
        /// </summary>
        private void DownloadCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(e.Result) == false)
                {
                    string tmpStr = e.Result;
                    tmpStr = tmpStr.Split('>')[1];
                    tmpStr = tmpStr.Split('<')[0];

                    int newver;
                    int curver;

                    newver = int.Parse(tmpStr);
                    curver = int.Parse(ThisVersion);

                    //only report if the new version is greater then the current version
                    if (newver > curver)
                    {
                        NewVersion.Visibility = Visibility.Visible;
                    }
                }

            }
            catch (Exception error)
            {
                //ignore all errors
            }
        }

        /// <summary>
        /// First pass counts tags without regard to case. Because a tag is only added in lowercase
        /// when no match exists, each lowercase form appears once, so the inner loop finds at most
        /// one match. An empty Tags string splits into one empty tag.
        /// </summary>
        private void BuildTagCloud()
        {
            for (int i = 0; i < SourceCodeLibrary.Collection.Count; i++)
            {
                string[] TmpTags = SourceCodeLibrary.Collection[i].Tags.Split('~');
                for (int j = 0; j < TmpTags.Length; j++)
                {
                    bool exists = false;
                    for (int k = 0; k < TagsForTagCloud.Count; k++)
                    {
                        if (TmpTags[j].ToLower() == TagsForTagCloud[k].Tag.ToLower())
                        {
                            TagsForTagCloud[k].Occurence = TagsForTagCloud[k].Occurence + 1;
                            exists = true;
                        }
                    }
                    if (!exists)
                    {
                        TagsForTagCloud.Add(new CodeTag(TmpTags[j].ToLower()));
                    }
                }
            }

            // Second pass shows only tags with more than one occurrence. Font size is Occurence *
            // 2 + 4, capped at 24: 3 gives 10, 10 gives 24, and 11 gives 26, which is cut back to
            // 24.
            for (int i = 0; i < TagsForTagCloud.Count; i++)
            {
                if (TagsForTagCloud[i].Occurence > 1)
                {
                    TextBlock ThisTagText = new TextBlock();
                    ThisTagText.Text = TagsForTagCloud[i].Tag;
                    ThisTagText.FontSize = (TagsForTagCloud[i].Occurence * 2) + 4;
                    ThisTagText.Margin = new Thickness(5, 0, 5, 0);
                    if (ThisTagText.FontSize > 24)
                    {
                        ThisTagText.FontSize = 24;
                    }
                    ThisTagText.Foreground = new SolidColorBrush(Color.FromArgb(250, 250, 250, 250));
                    ThisTagText.MouseLeftButtonDown += new MouseButtonEventHandler(ThisTagText_MouseLeftButtonDown);
                    TagCloudPanel.Children.Add(ThisTagText); 
                }
            }

            TagCloudPanel.InvalidateArrange();
        }

        /// <summary>
        /// The cloud text is already lowercase, so this puts the same tag into SearchBox for
        /// SearchBox_SelectionChanged to match.
        /// </summary>
        private void ThisTagText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock tmpTB = sender as TextBlock;
            SearchBox.Text = tmpTB.Text.ToLower();
        }

        private void InstallMeButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //LETS ADD THE INSTALL!!!!

            if(Application.Current.InstallState != InstallState.Installed)
            {
                // Silverlight only allows Install from a user-initiated event, which this mouse
                // handler provides.
                Application.Current.Install();
            }

        }

        /// <summary>
        /// Rebuilds the list from scratch on each change and needs at least three characters: "xa"
        /// lists nothing, while "xam" lists every sample whose Tags contains "xam", such as
        /// "xaml~c#". The match is a plain substring of the whole '~'-joined string, and only the
        /// query is lowercased, so only lowercase text in Tags can match.
        /// </summary>
        private void SearchBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            CodeSamplesList.Items.Clear();

            string TmpLower = SearchBox.Text.ToLower();

            if (TmpLower.Length > 2)
            {
                for (int i = 0; i < SourceCodeLibrary.Collection.Count; i++)
                {
                    if (SourceCodeLibrary.Collection[i].Tags.IndexOf(TmpLower) > -1)
                    {
                        ListBoxItem tmpLBI = new ListBoxItem();
                        TextBlock tmpLBITextBlock = new TextBlock();
                        tmpLBITextBlock.Text = SourceCodeLibrary.Collection[i].Title;
                        tmpLBITextBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        tmpLBI.Content = tmpLBITextBlock;
                        // The title is stored on the item because MyCodeBlock looks the sample up
                        // by exact title.
                        tmpLBI.Tag = SourceCodeLibrary.Collection[i].Title;
                        CodeSamplesList.Items.Add(tmpLBI);


                    }
                }
            }
        }

        /// <summary>
        /// MyCodeBlock calls this through Application.Current.RootVisual when a tag in the sample
        /// window is clicked.
        /// </summary>
        public void PresentTagSearch(string Tag)
        {
            SearchBox.Text = Tag;
        }

        private void ResetButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SearchBox.Text = "";
        }

        private void TestBtn_Click(object sender, RoutedEventArgs e)
        {
            SearchBox.Text = "xaml";
        }

        private void CodeSamplesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // After a new search has emptied the list there is nothing to open, so the window is
            // not shown.
            if (CodeSamplesList.Items.Count > 0)
            {
                ListBoxItem tmpLBI = CodeSamplesList.SelectedItem as ListBoxItem;
                string tmpStr = tmpLBI.Tag.ToString();

                // The page width is passed so the tag panel in the sample window can be sized from
                // it.
                MyCodeBlock MyBlock = new MyCodeBlock(tmpStr, ActualWidth);
                MyBlock.Height = ActualHeight;
                MyBlock.Width = ActualWidth;
                MyBlock.Show();
            }
            
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MyHyperLink MyLink = new MyHyperLink("http://www.codesamples.example");
        }

        private void ContributorsBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Contributors MyContributors = new Contributors();
            MyContributors.Height = ActualHeight;
            MyContributors.Width = ActualWidth;
            MyContributors.Show();

        }

        private void HelpButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HelpScreen MyHelpScreen = new HelpScreen();

            MyHelpScreen.Height = ActualHeight;
            MyHelpScreen.Width = ActualWidth;


            MyHelpScreen.Show();
        }

        private void EmailLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MyHyperLink MyLink = new MyHyperLink("mailto:contact@codesamples.example?Subject=ZensaNo Code Browser New Addition");
        }

        private void NewVersion_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MyHyperLink MyLink = new MyHyperLink("http://www.codesamples.example/");
        }
    }
}
