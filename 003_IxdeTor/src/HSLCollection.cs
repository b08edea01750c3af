/*
 * Fills a list with seven fixed code samples when the object is made, in the order of the Add
 * calls. Each sample is built from a title, a '~'-joined tag string and the code text. The list is
 * a public field, so readers get the samples by index or by enumeration and can change the list
 * afterwards.
 */
using System.Collections.Generic;

namespace IxdeTor
{
    /// <summary>
    /// The code samples: each has a title, its tags in lower case joined by '~', and its code.
    /// </summary>
    public class HSLCollection
    {
        /// <summary>
        /// Public and mutable: callers can add, remove or reorder samples after construction.
        /// </summary>
        public List<HSLItem> Collection = new List<HSLItem>();

        public HSLCollection()
        {
            // The HSLItem arguments go title, tags, code; the markup is one line with its double
            // quotes escaped.
            Collection.Add(new HSLItem("Rounded button", "xaml~button~style",
                "<Button Content=\"OK\" Width=\"80\"><Button.Template><ControlTemplate TargetType=\"Button\"><Border CornerRadius=\"8\" Background=\"Gray\"><ContentPresenter /></Border></ControlTemplate></Button.Template></Button>"));
            Collection.Add(new HSLItem("Drop shadow on an image", "xaml~image~effect",
                "<Image Source=\"photo.png\"><Image.Effect><DropShadowEffect ShadowDepth=\"4\" /></Image.Effect></Image>"));
            Collection.Add(new HSLItem("Fade out with a storyboard", "xaml~animation~storyboard",
                "<Storyboard x:Name=\"FadeOut\"><DoubleAnimation Storyboard.TargetName=\"Box\" Storyboard.TargetProperty=\"Opacity\" To=\"0\" Duration=\"0:0:1\" /></Storyboard>"));
            // The "binding" tag appears here and in the dependency-property sample, and "xaml" and
            // "csharp" recur across samples, so any per-tag count sees these tags more than once.
            Collection.Add(new HSLItem("Bind a list to a collection", "xaml~binding~listbox",
                "<ListBox ItemsSource=\"{Binding}\"><ListBox.ItemTemplate><DataTemplate><TextBlock Text=\"{Binding Title}\" /></DataTemplate></ListBox.ItemTemplate></ListBox>"));
            // The C# samples are whole statements run together on one line, with no line breaks
            // between them.
            Collection.Add(new HSLItem("Read a web feed", "csharp~webclient~xml",
                "WebClient client = new WebClient();client.DownloadStringCompleted += (s, e) => { XDocument feed = XDocument.Parse(e.Result);};client.DownloadStringAsync(new Uri(address));"));
            Collection.Add(new HSLItem("A dependency property", "csharp~dependencyproperty~binding",
                "public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(\"Caption\", typeof(string), typeof(Card), null);public string Caption { get { return (string)GetValue(CaptionProperty); }set { SetValue(CaptionProperty, value); } }"));
            // "// page script: ..." is part of the sample's text, not a comment in this file.
            Collection.Add(new HSLItem("Call the plug-in from page script", "csharp~javascript~browser",
                "HtmlPage.RegisterScriptableObject(\"Page\", this);// page script: plugin.Content.Page.Notify(\"hello\");[ScriptableMember()]public void Notify(string text) { Status.Text = text; }"));
        }
    }
}
