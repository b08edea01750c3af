/*
 * Shows an image button that swaps a grey icon for a highlighted icon while the mouse is over it,
 * and makes the highlighted icon look pressed on click. Two string dependency properties, GreyImg
 * and HighLightImg, hold relative image paths. Their change callbacks load each path as a
 * BitmapImage into the named ImageElement and ImageElementBack elements. The mouse handlers switch
 * which of the two images is visible. The press handler shrinks and shifts the back image, and
 * Reset restores its size, position and shadow when the button is released or the mouse leaves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;


namespace AlveVo.CustomControls
{
    public partial class IconImageButton : UserControl
    {

        /// <summary>
        /// Registered with a change callback, so every new HighLightImg value, including one set in
        /// XAML, is loaded into ImageElementBack by OnHighLightImgChanged.
        /// </summary>
        public static readonly System.Windows.DependencyProperty HighLightImgProperty = System.Windows.DependencyProperty.Register(

           "HighLightImg",                                        // name of the property
           typeof(string),                                    // type of the property
           typeof(IconImageButton),                                 // owner type
           new PropertyMetadata(OnHighLightImgChanged));        // Callback for the changed property


        public IconImageButton()
        {

            InitializeComponent();

        }

        public string HighLightImg
        {

            get
            {

                // retrieve the provided value
                return (string)GetValue(HighLightImgProperty);

            }


            set
            {

                // set the current value
                SetValue(HighLightImgProperty, value);

            }

        }


        private static void OnHighLightImgChanged(
          DependencyObject DpObj,
          DependencyPropertyChangedEventArgs e)
        {

            if (DpObj is FrameworkElement)
            {

                IconImageButton b = (IconImageButton)DpObj;
                

                // The callback is static and receives only the DependencyObject, so the target
                // image is found by its XAML name.
                Image i = (Image)b.FindName("ImageElementBack");

                // The path is read back through the property, which already holds the new value,
                // and it must be relative, because UriKind.Relative rejects an absolute URI
                // string.
                i.Source = new BitmapImage(new Uri(b.HighLightImg, UriKind.Relative));



            }
        }


         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "Dependency property get/set must be this type.")]
        public string GreyImg
        {
            get { return (string)GetValue(GreyImgProperty); }
            set { SetValue(GreyImgProperty, value); }
        }


         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "Dependency property get/set must be this type.")]
        public static readonly System.Windows.DependencyProperty GreyImgProperty = System.Windows.DependencyProperty.Register(
              "GreyImg",
              typeof(string),
              typeof(IconImageButton),
              new PropertyMetadata(OnGreyImgPropertyChanged));

        /// <summary>
        /// Follows the same pattern as OnHighLightImgChanged, but loads into ImageElement, the icon
        /// shown when the mouse is not over the control.
        /// </summary>
        private static void OnGreyImgPropertyChanged(
          DependencyObject DpObj,
          DependencyPropertyChangedEventArgs e)
        {

            if (DpObj is FrameworkElement)
            {

                IconImageButton s = (IconImageButton)DpObj;


                Image i = (Image)s.FindName("ImageElement");

                i.Source = new BitmapImage(new Uri(s.GreyImg,UriKind.Relative));
               
            }
        }

        /// <summary>
        /// Image_MouseEnter reveals the highlighted image
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">MouseEventArgs</param>
        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering hides the grey icon and reveals the highlighted one stacked with it.
            ImageElement.Visibility = Visibility.Collapsed;
            ImageElementBack.Visibility = System.Windows.Visibility.Visible;
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            // Resetting first undoes a press that left the control without a button-up, so the
            // back image is not left shrunk.
            Reset();
            ImageElement.Visibility = System.Windows.Visibility.Visible;
            ImageElementBack.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // make the back image look as if it was pressed
            ImageElementBack.Width = 15;
            ImageElementBack.Height = 15;
            ImageDropShadow1.Opacity = 0;
            // Shrinking from 18 to 15 frees 3 pixels, and moving Top and Left by 3 keeps the
            // bottom-right corner at 18,18. With the shadow hidden, the icon seems pushed down and
            // inward.
            ImageElementBack.SetValue(Canvas.TopProperty, 3.0);
            ImageElementBack.SetValue(Canvas.LeftProperty, 3.0);
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// These values are the un-pressed counterparts of those set in Image_MouseLeftButtonDown,
        /// so the two methods must be changed together.
        /// </summary>
        private void Reset() {
            ImageElementBack.Width = 18;
            ImageElementBack.Height = 18;
            ImageDropShadow1.Opacity = 0.7;
            ImageElementBack.SetValue(Canvas.TopProperty, 0.0);
            ImageElementBack.SetValue(Canvas.LeftProperty, 0.0);
        }


    }
}
