/*
 * A WPF user control shows a grey icon that swaps to a highlighted icon while the mouse is over
 * it, and shrinks and shifts the highlighted icon while the left button is held. Two string
 * dependency properties hold image URIs, and their change callbacks load each one as a bitmap into
 * the matching Image element. The mouse handlers switch visibility between the two images. They
 * share Reset, which puts back the size, position and shadow opacity on button release or mouse
 * leave.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AlveVo.CustomControls
{
    public partial class IconImageButton : UserControl
    {
        /// <summary>
        /// Its callback loads the URI into ImageElementBack, the image shown on hover.
        /// </summary>
        public readonly static DependencyProperty HighLightImgProperty =
            DependencyProperty.Register("HighLightImg", typeof(string), typeof(IconImageButton),
            new PropertyMetadata(OnHighLightImgChanged));

        /// <summary>
        /// Its callback loads the URI into ImageElement, the image shown at rest.
        /// </summary>
        public readonly static DependencyProperty GreyImgProperty =
            DependencyProperty.Register("GreyImg", typeof(string), typeof(IconImageButton),
            new PropertyMetadata(OnGreyImgPropertyChanged));

        public IconImageButton()
        {
            InitializeComponent();
        }

        public string HighLightImg
        {
            get { return (string)GetValue(HighLightImgProperty); }
            set { SetValue(HighLightImgProperty, value); }
        }

        private static void OnHighLightImgChanged(DependencyObject DpObj, DependencyPropertyChangedEventArgs e)
        {
            var editControl = DpObj as FrameworkElement;
            if (editControl != null)
            {
                // The cast holds because the property is registered only for IconImageButton.
                IconImageButton control = (IconImageButton)editControl;
                Image image = (Image)control.FindName("ImageElementBack");
                // RelativeOrAbsolute accepts both relative resource paths and absolute URIs. A
                // null or malformed string makes the Uri constructor throw.
                image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(control.HighLightImg, UriKind.RelativeOrAbsolute));
            }
        }

        public string GreyImg
        {
            get { return (string)GetValue(GreyImgProperty); }
            set { SetValue(GreyImgProperty, value); }
        }

        private static void OnGreyImgPropertyChanged(DependencyObject DpObj, DependencyPropertyChangedEventArgs e)
        {
            var editControl = DpObj as FrameworkElement;
            if (editControl != null)
            {
                IconImageButton control = (IconImageButton)editControl;
                Image image = (Image)control.FindName("ImageElement");
                image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(control.GreyImg, UriKind.RelativeOrAbsolute));
            }
        }

        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            ImageElement.Visibility = System.Windows.Visibility.Collapsed;
            ImageElementBack.Visibility = System.Windows.Visibility.Visible;
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            // Resetting first undoes the pressed shrink when the pointer leaves with the button
            // still down, since no button-up arrives here then.
            Reset();
            ImageElement.Visibility = System.Windows.Visibility.Visible;
            ImageElementBack.Visibility = System.Windows.Visibility.Collapsed;
        }


        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The image shrinks from 18 to 15 and moves by 3 on each axis, so its right and bottom
            // edges stay at 3 + 15 = 18. The shadow is hidden while pressed.
            ImageElementBack.Width = 15;
            ImageElementBack.Height = 15;
            ImageDropShadow1.Opacity = 0;

            ImageElementBack.SetValue(Canvas.TopProperty, 3.00);
            ImageElementBack.SetValue(Canvas.LeftProperty, 3.00);
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Reset();
        }

        private void Reset()
        {
            // These are the resting values that the press handler changes: 18 by 18 at offset 0,0
            // with shadow opacity 0.7.
            ImageElementBack.Width = 18;
            ImageElementBack.Height = 18;
            ImageDropShadow1.Opacity = 0.7;

            ImageElementBack.SetValue(Canvas.TopProperty, 0.00);
            ImageElementBack.SetValue(Canvas.LeftProperty, 0.00);
        }
    }
}
