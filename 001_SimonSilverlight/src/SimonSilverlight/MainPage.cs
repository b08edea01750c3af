/*
 * Runs the page's links and install options. Icon buttons and subtitle text blocks open the
 * address held in their Tag in a new browser window through App.OpenWindow. Subtitles get a hover
 * colour and underline, which leaving clears. The install button starts out-of-browser
 * installation and is hidden at construction when the app is already installed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Simon;
using AlveVo.CustomControls;
using ZensaNoLibrary;

namespace SimonSilverlight
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
            // This is checked once, at construction, so the button stays visible if installation
            // finishes later in the same session.
            if(Application.Current.InstallState == InstallState.Installed)
                installbutton.Visibility = Visibility.Collapsed;
        }


        private void Icn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The sender's Tag carries the target address, so each control wired to this handler
            // needs a Tag set.
            App.OpenWindow(((IconImageButton)sender).Tag.ToString());
        }

        private void SubTitle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            App.OpenWindow(((TextBlock)sender).Tag.ToString());
        }

        /// <summary>
        /// SubTitle_MouseLeave undoes this styling with white text and no decoration.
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

        private void installbutton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Silverlight allows Install only from a user-initiated event such as this click.
            Application.Current.Install();
        }


        

        /// <summary>
        /// These download handlers open fixed addresses instead of reading a Tag.
        /// </summary>
        private void installwpfsimon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            App.OpenWindow("http://blog.games.example/2009/05/wpf-simon.html");
        }

        private void installwpfsimon_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            App.OpenWindow("http://www.games.example/Downloads/WPFSimon.zip");
        }

        private void InstallSurfaceBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            
            App.OpenWindow("http://www.games.example/Downloads/SurfaceSimon.zip");
        }
    }
}
