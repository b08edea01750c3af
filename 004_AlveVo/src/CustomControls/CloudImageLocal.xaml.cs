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
    public partial class CloudImageLocal : UserControl
    {

        // Using a DependencyProperty as the backing store for ImageSource.  This enables animation, styling, binding, etc...

        public static readonly DependencyProperty ImageSourceProperty =
             DependencyProperty.Register("ImageSource", typeof(string), typeof(CloudImageLocal),
                 new PropertyMetadata(new PropertyChangedCallback(OnImageSourceChanged)));
        // Using a DependencyProperty as the backing store for Link.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LinkProperty =
             DependencyProperty.Register("Link", typeof(string), typeof(CloudImageLocal),
                 new PropertyMetadata(new PropertyChangedCallback(OnLinkChanged)));

        /// <summary>
        /// Clickable image that shows ImageSource and opens Link on release. Opacity steps are 0.8
        /// at rest, 0.9 hovered and 1 pressed.
        /// </summary>
        public CloudImageLocal()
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
                CloudImageLocal control = (CloudImageLocal)element;
                
                // The XAML must name an Image "CloudImageElement", or this cast fails.
                Image image = (Image)control.FindName("CloudImageElement");

                // RelativeOrAbsolute accepts both a path inside the package and a full web
                // address. A null ImageSource makes the Uri constructor throw.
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
            // Back to the resting opacity of 0.8.
            CloudImageElement.Opacity = 0.8;
        }

        private void CloudImageElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CloudImageElement.Opacity = 1;
        }

        private void CloudImageElement_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Drops from the pressed 1 to the hover level, since the pointer is still over the
            // image.
            CloudImageElement.Opacity = 0.9;
            // Passes "_Top" as the window target, unlike CloudImage, which calls the one-argument
            // form.
            App.OpenWindow(Link, "_Top");
        }
    }
}
