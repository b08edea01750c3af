/*
 * Shows one code sample in a child window and lets the user step through the whole library. The
 * constructor finds the sample by exact title, shows its code through FormatCode and its tags
 * through SetTags, and keeps the index in CurrentPosition. Back and Next move that index with
 * wrap-around, and LoadCodeBlock redraws the title, code and tags. Clicking a tag sends it to the
 * MainPage search and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;


namespace IxdeTor
{
    public partial class MyCodeBlock : ChildWindow
    {
        /// <summary>
        /// This window's own HSLCollection instance; CurrentPosition is an index into its
        /// Collection.
        /// </summary>
        private HSLCollection SourceCodeLibrary = new HSLCollection();
        private int CurrentPosition = 0;

        public MyCodeBlock(string ThisTitle, double ThisWidth)
        {
            InitializeComponent();

            
            Title = ThisTitle;

            TagWrapPanel.Width = ThisWidth - 100;

            CurrentPosition = 0;

            // Stops at the first exact title match and leaves CurrentPosition there. With no match
            // the loop ends at Count and the code box stays empty; Next then wraps to 0 and Back
            // to Count - 1.
            for (; CurrentPosition < SourceCodeLibrary.Collection.Count; CurrentPosition++)
            {
                
                if (SourceCodeLibrary.Collection[CurrentPosition].Title == ThisTitle)
                {
                    SampleCodeBox.Text = FormatCode(SourceCodeLibrary.Collection[CurrentPosition].Block);

    
                    SetTags(SourceCodeLibrary.Collection[CurrentPosition].Tags.Split('~'));
                    return;
                }
            }
        }

        /// <summary>
        /// Puts ", " before every tag except the first, because ThisChar is empty only on the first
        /// pass: ["xaml", "c#"] gives "xaml", ", ", "c#". Each tag is clickable; the separators are
        /// not.
        /// </summary>
        private void SetTags(string[] MyTags)
        {

            string ThisChar = string.Empty;
            TagWrapPanel.Children.Clear();

            for (int i = 0; i < MyTags.Length; i++)
            {
                if (ThisChar != string.Empty)
                {
                    TextBlock ThisSeparator = new TextBlock();
                    ThisSeparator.Text = ThisChar;
                    ThisSeparator.Margin = new Thickness(0.0, 2, 2, 2);
                    TagWrapPanel.Children.Add(ThisSeparator);
                }
                TextBlock ThisText = new TextBlock();
                ThisText.Text = MyTags[i];
                ThisText.MouseLeftButtonDown += new MouseButtonEventHandler(ATag_MouseLeftButtonDown);
                ThisText.Margin = new Thickness(2, 2, 2, 2);
                ThisText.Cursor = Cursors.Hand;

                TagWrapPanel.Children.Add(ThisText);
                ThisChar = ", ";
            }
        }

        void ATag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock ThisTextBlock = sender as TextBlock;

            // App sets RootVisual to a MainPage at startup, which is what this cast relies on.
            MainPage tmpMP = Application.Current.RootVisual as MainPage;
            tmpMP.PresentTagSearch(ThisTextBlock.Text);
            DialogResult = true;
        }


        /// <summary>
        /// Only adds line breaks for display, and the order of the replacements matters. "}"
        /// becomes "\n}" first, so "}public" is still intact for the later "}\n\npublic" step. "int
        /// a;int b;" becomes "int a;\nint b;\n".
        /// </summary>
        private string FormatCode(string InputCode)
        {
            InputCode = InputCode.Replace("/>", "/>\n");
            InputCode = InputCode.Replace(";", ";\n");
            InputCode = InputCode.Replace("//", "\n//");
            InputCode = InputCode.Replace(" : ", " : \n");
            InputCode = InputCode.Replace("}", "\n}");
            InputCode = InputCode.Replace("{", "\n{\n");
            InputCode = InputCode.Replace("<Image.", "\n<Image.");
            InputCode = InputCode.Replace("><", ">\n<");
            InputCode = InputCode.Replace(">public", ">\n\npublic");
            InputCode = InputCode.Replace("}public", "}\n\npublic");
            InputCode = InputCode.Replace("}set", "}\nset");

            return InputCode;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Stepping back from index 0 wraps to the last sample.
        /// </summary>
        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            CurrentPosition--;
            if (CurrentPosition < 0)
            {
                CurrentPosition = SourceCodeLibrary.Collection.Count - 1;
            }
            LoadCodeBlock();
            
        }

        /// <summary>
        /// Stepping past the last sample wraps to index 0.
        /// </summary>
        private void NextBtn_Click(object sender, RoutedEventArgs e)
        {
            CurrentPosition++;
            if (!(CurrentPosition < SourceCodeLibrary.Collection.Count))
            {
               CurrentPosition = 0;
            }
            LoadCodeBlock();
        }

        private void LoadCodeBlock()
        {
            SampleCodeBox.Text = FormatCode(SourceCodeLibrary.Collection[CurrentPosition].Block);
            this.Title = SourceCodeLibrary.Collection[CurrentPosition].Title;
            SetTags(SourceCodeLibrary.Collection[CurrentPosition].Tags.Split('~'));
        }
    }
}
