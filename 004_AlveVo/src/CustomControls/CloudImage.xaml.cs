using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ZensaNoLibrary;

namespace AlveVo.CustomControls
{
    public partial class CloudImage : UserControl
    {

        // Using a DependencyProperty as the backing store for ImageSource.  This enables animation, styling, binding, etc...

        public static readonly DependencyProperty ImageSourceProperty =
             DependencyProperty.Register("ImageSource", typeof(string), typeof(CloudImage),
                 new PropertyMetadata(new PropertyChangedCallback(OnImageSourceChanged)));
        // Using a DependencyProperty as the backing store for Link.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LinkProperty =
             DependencyProperty.Register("Link", typeof(string), typeof(CloudImage),
                 new PropertyMetadata(new PropertyChangedCallback(OnLinkChanged)));

        /// <summary>
        /// Same behaviour as CloudImageLocal, except that the click uses the one-argument
        /// App.OpenWindow call. Opacity runs 0.8 idle, 0.9 hovered and 1 while pressed.
        /// </summary>
        public CloudImage()
        {
            this.InitializeComponent();
        }

        #region ImageSource

        // ImageSource is the public property which you want to bind
        public string ImageSource
        {
            get { return (string)this.GetValue(ImageSourceProperty); }
            set { this.SetValue(ImageSourceProperty, value); }
        }


        // This is the static method which will be called whenever 'ImageSource' is changed.
        private static void OnImageSourceChanged(DependencyObject DpObj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = DpObj as FrameworkElement;
            if (element != null)
            {
                CloudImage control = (CloudImage)element;

                // Looks up the XAML element by name. It has to exist and be an Image, or this line
                // throws.
                Image image = (Image)control.FindName("CloudImageElement");

                // Relative and absolute addresses are both accepted. A null or malformed
                // ImageSource throws from the Uri constructor.
                image.Source = new BitmapImage(new Uri(control.ImageSource, UriKind.RelativeOrAbsolute));
            }
        }
        #endregion

        #region Link



        // Link is the public property which you want to bind
        public string Link
        {
            get { return (string)this.GetValue(LinkProperty); }
            set { this.SetValue(LinkProperty, value); }
        }


        // This is the static method which will be called whenever 'Link' is changed.
        private static void OnLinkChanged(DependencyObject DpObj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = DpObj as FrameworkElement;
            if (element != null)
            {
            }
        }
        #endregion

        private void CloudImageElement_MouseEnter(object sender, MouseEventArgs e)
        {
            CloudImageElement.Opacity = 0.9;
        }

        private void CloudImageElement_MouseLeave(object sender, MouseEventArgs e)
        {
            CloudImageElement.Opacity = 0.8;
        }

        private void CloudImageElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Full opacity marks the pressed state until the button is released.
            CloudImageElement.Opacity = 1;
        }

        private void CloudImageElement_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CloudImageElement.Opacity = 0.9;
            // Link is read at click time, so a later change to Link takes effect on the next
            // click.
            App.OpenWindow(Link);
        }
    }
}
