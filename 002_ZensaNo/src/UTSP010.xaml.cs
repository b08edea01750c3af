/*
 * Shows one of three generated pictures in this control, each in its own image element: animated
 * color noise, a color gradient, or a Mandelbrot set rendered on a background worker. A fourth
 * button loads a PNG file and shows it in grayscale. HideAll runs before each mode, so a new mode
 * stops the noise timer and collapses every picture. The Mandelbrot view is drawn from the
 * complex-plane window held in `_xmin`, `_ymin`, `_xmax` and `_ymax`; dragging a box over that
 * picture narrows the window and renders it again. Resizing the sizing rectangle stores the new
 * size and redraws whichever picture is showing.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Browser;
using System.Windows.Media.Imaging;
using ZensaNoLibrary;
using System.ComponentModel;

namespace ZensaNo
{
    public partial class UTSP010 : UserControl
    {
        /// <summary>
        /// Created once by ShowNoise and reused; each tick redraws the noise, and HideAll stops it.
        /// </summary>
        DispatcherTimer _dt = null;
        /// <summary>
        /// Noise buffer of a fixed 128 by 128 pixels, allocated on the first tick and overwritten
        /// by every later tick.
        /// </summary>
        EditableImage _ei = null;
        /// <summary>
        /// Size of the sizing rectangle, set by Control_SizeChanged; the gradient uses both values,
        /// and the Mandelbrot image takes only its height from here.
        /// </summary>
        int _height;
        int _width;
        /// <summary>
        /// Complex-plane window the Mandelbrot image covers. The x range is 3.1 wide and the y
        /// range 2.6 tall, and each zoom replaces these values with a smaller window.
        /// </summary>
        double _xmin = -2.1;
        double _ymin = -1.3;
        double _xmax = 1.0;
        double _ymax = 1.3;
        /// <summary>
        /// True between a press and a release on the Mandelbrot image, so MouseMove resizes the
        /// selection box only during a drag.
        /// </summary>
        bool _captured = false;
        /// <summary>
        /// Color table of 256 entries, built on the first render and kept for every later one.
        /// </summary>
        Color[] _map = null;

        public UTSP010()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //show a noise pattern on startup
            ShowNoise();
        }

        /// <summary>
        /// draw a random color noise pattern into an image control
        /// </summary>
        void dt_Tick(object sender, EventArgs e)
        {
            // Random gives values from 0 to 254 for each channel; alpha is always opaque.
            BitmapImage bi = new BitmapImage();
            Random r = new Random();
            int width = 128;
            int height = 128;
            if (null == _ei)
            {
                _ei = new EditableImage(width, height);
            }

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    _ei.SetPixel(col, row, (byte)r.Next(255), (byte)r.Next(255), (byte)r.Next(255), 0xFF);
                }
            }

            bi.SetSource(_ei.GetStream());
            img.Source = bi;
        }


        private void DoBackgroundWork()
        {
            HideAll();
            wait.Visibility = Visibility.Visible;
            BackgroundWorker bw = new BackgroundWorker();
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BW_RunWorkerCompleted);
            bw.DoWork += new DoWorkEventHandler(DoMandelbrot);
            bw.RunWorkerAsync();
        }

        private void DoMandelbrot(object sender, DoWorkEventArgs e)
        {
            int height = _height;
            // Width keeps the window's aspect ratio. With the starting window and a height of 260,
            // width is 260 × 3.1 / 2.6 = 310.
            int width = (int)(_height * ((_xmax - _xmin) / (_ymax - _ymin)));
            EditableImage ei = new EditableImage(width, height);
            int n = 0;
            double x0;
            double colWid = 0;
            double y0 = 0;
            double rowWid;

            //compute mandelbrot set
            if( null == _map)
            {
                // This runs on the worker thread, so the table is built here on the first render.
                _map = GenerateColorMap();
            }
            colWid = (_xmax - _xmin) / width;
            rowWid = (_ymax - _ymin) / height;   
            x0 = _xmin;
            // Columns step x0 from _xmin and rows step y0 from _ymin, so row 0 of the image is the
            // smallest imaginary value.
            for (int col = 0; col < width; col++)
            {
                y0 = _ymin;
                for (n = 0; n < height; n++)
                {
                    double x = 0;
                    double y = 0;
                    double newx;
                    int iter = 0;
                    // Iterates z = z² + c from zero until |z| reaches 2 or 100 iterations pass;
                    // points that never escape end on 100.
                    while (iter < 100 && Math.Sqrt(x * x + y * y) < 2)
                    {
                        iter++;
                        newx = x * x - y * y + x0;
                        y = 2 * x * y + y0;
                        x = newx;
                    }
                    double c = (double)iter / 100;
                    // Maps the iteration count onto the 0 to 255 table. For example, 50 iterations
                    // gives 0.5 and index 127, and 100 iterations gives index 255, the table's
                    // last entry.
                    int cidx = (int)(c * 255);
                    ei.SetPixel(col, n, _map[cidx]);
                    y0 += rowWid;
                }
                x0 += colWid;
            }
            // The image goes back through the worker result, and BW_RunWorkerCompleted shows it on
            // the UI thread.
            e.Result = ei;
        }


        private void ShowNoise()
        {
            HideAll();
            // The timer is created once; later calls only restart it, at a 100 ms interval.
            if (null == _dt)
            {
                _dt = new DispatcherTimer();
                _dt.Interval = new TimeSpan(0, 0, 0, 0, 100);
                _dt.Tick += dt_Tick;
            }
            this.img.Visibility = Visibility.Visible;
            _dt.Start();
        }

        private void ShowGradient()
        {
            HideAll();
            BitmapImage bi = new BitmapImage();
            EditableImage ei;
            Random r = new Random();
            // One random blue value holds for the whole gradient, so each call gives a different
            // tint.
            byte color = (byte)r.Next(255);

            ei = new EditableImage(this._width, this._height);

            bi = new BitmapImage();
            for (int row = 0; row < this._height; row++)
            {
                for (int col = 0; col < this._width; col++)
                {
                    // Red grows down the rows and green across the columns. For example, the
                    // middle row of a 200-pixel-high area gets red 100 × 255 / 200 = 127.
                    ei.SetPixel(col, row,
                        (byte)(row * 255 / this._height),
                        (byte)(col * 255 / this._width),
                        color, 0xFF);
                }
            }
            bi.SetSource(ei.GetStream());
            this.img2.Source = bi;
            this.img2.Visibility = Visibility.Visible;
        }

        private Color[] GenerateColorMap()
        {
            Color[] map = new Color[256];
            Color c = new Color();

            for (int i = 0; i < 256; i++)
            {
                c.A = 0xFF;
                c.R = 0;
                c.B = 0;
                // The map goes in three bands. Below 124, green rises twice as fast as red. From
                // 124 to 247, green falls from 178 while blue rises. From 248 up, green is near
                // 136 with red and blue at 10. For example, index 127 gives G = 240 − 63 = 177 and
                // B = 31.
                if (i < 124)
                {
                    c.G = (byte)(i * 2);
                    c.R = (byte)i;
                }
                else if (i < 248)
                {
                    c.G = (byte)(240 - i / 2);
                    c.B = (byte)(i / 4);
                }
                else
                {
                    c.G = (byte)(260 - i / 2);
                    c.R = 10;
                    c.B = 10;
                }
                map[i] = c;
            }
            return map;
        }

        private void HideAll()
        {
            if(null != _dt)
            {
                this._dt.Stop();
            }
            this.img.Visibility = Visibility.Collapsed;
            this.img2.Visibility = Visibility.Collapsed;
            // The wait indicator is not touched here; the Mandelbrot path shows it and hides it
            // itself.
            this.img3.Visibility = Visibility.Collapsed;            
        }

        private void BW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A render that failed has no result; the error is reported as a failed image is.
            if (e.Error != null)
            {
                wait.Visibility = Visibility.Collapsed;
                HtmlPage.Window.Alert(e.Error.Message);
                return;
            }
            BitmapImage bi = new BitmapImage();
            // The worker's result is the EditableImage that DoMandelbrot built.
            bi.SetSource((e.Result as EditableImage).GetStream());
            img3.Source = bi;
            wait.Visibility = Visibility.Collapsed;
            img3.Visibility = Visibility.Visible;
            this.Cursor = Cursors.Arrow;
        }

        private void img_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            HtmlPage.Window.Alert(e.ErrorException.Message);
        }



        private void Noise_Click(object sender, RoutedEventArgs e)
        {
            ShowNoise();
        }

        private void Gradient_Click(object sender, RoutedEventArgs e)
        {
            ShowGradient();
        }

        private void GrayScale_Click(object sender, RoutedEventArgs e)
        {
            HideAll();
            BitmapImage bi = new BitmapImage();
            EditableImage ei = new EditableImage(this._width, this._height);
            EditableImage tmpImg = new EditableImage(this._width, this._height);
            //First, we need an image
            OpenFileDialog oDlg = new OpenFileDialog();
            oDlg.Filter = "PNG|*.png";
            Stream stream = null;
            // A cancelled dialog leaves the stream null, and the method returns with every picture
            // already hidden.
            if ((bool)(oDlg.ShowDialog()))
            {
                foreach (FileDialogFileInfo fileInfo in oDlg.SelectedFiles)
                {
                    stream = fileInfo.OpenRead();
                    break; //just the first one, just once
                }
            }
            if (null == stream)
            {
                return;
            }
            // The file is decoded, so the picture comes out at its own size whatever the control's.
            BigGustave.Png png = BigGustave.Png.Open(stream);
            stream.Close();
            tmpImg = new EditableImage(png.Width, png.Height);
            ei = new EditableImage(png.Width, png.Height);
            // Walks the decoded pixels in row-major order: `i % Width` is the column and `i /
            // Width` the row.
            for (int i = 0; i < png.Width * png.Height; i++)
            {
                BigGustave.Pixel p = png.GetPixel(i % png.Width, i / png.Width);
                tmpImg.SetPixel(i % png.Width, i / png.Width, p.R, p.G, p.B, p.A);
            }

            for (int row = 0; row < png.Height; row++)
            {
                for (int col = 0; col < png.Width; col++)
                {
                    Color pixel = tmpImg.GetPixel(col, row);
                    Color gray = MakeGrayscale(pixel);
                    ei.SetPixel(col, row, gray);
                }
            }
            bi.SetSource(ei.GetStream());
            this.img2.Source = bi;
            this.img2.Visibility = Visibility.Visible;
        }

        private Color MakeGrayscale(Color pixel)
        {
            // Weights sum to 1.0, so white stays at 255 and the cast cannot overflow. For example,
            // (100, 200, 50) gives 30 + 118 + 5.5, which truncates to 153.
            byte c = (byte)(0.3 * pixel.R + 0.59 * pixel.G + 0.11 * pixel.B);
            return Color.FromArgb(pixel.A, c, c, c);
        }

        private void Mandelbrot_Click(object sender, RoutedEventArgs e)
        {
            DoBackgroundWork();
        }

        private void Control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The handler is attached to a Rectangle, whose size becomes the drawing area.
            Rectangle r = sender as Rectangle;
            this._height = (int)(r.ActualHeight);
            this._width = (int)(r.ActualWidth);
            // Only the picture still visible is regenerated, at the new size.
            if (this.img.Visibility == Visibility.Visible)
            {
                this.ShowNoise();
            }
            else if (this.img2.Visibility == Visibility.Visible)
            {
                this.ShowGradient();
            }
            else if (this.img3.Visibility == Visibility.Visible)
            {
                this.DoBackgroundWork();
            }
        }

        private void img3_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Image i = sender as Image;
            Point p = e.GetPosition(i);

            // The translate transform anchors the selection box at the press point.
            xlat.X = p.X;
            xlat.Y = p.Y;
            select.Width = 0;
            select.Height = 0;
            select.Visibility = Visibility.Visible;

            _captured = true;
            i.CaptureMouse();
        }

        private void img3_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Image i = sender as Image;
            i.ReleaseMouseCapture();
            _captured = false;
            select.Visibility = Visibility.Collapsed;
            // A click without a drag marks no box, and a box with no size would collapse the range.
            if (select.Width == 0 || select.Height == 0)
            {
                return;
            }

            double xdelta = this._xmax - this._xmin;
            double ydelta = this._ymax - this._ymin;
            // A negative scale means the box was dragged left or up and is mirrored back from the
            // anchor, so the anchor minus the size gives its real left or top edge.
            double newX = scale.ScaleX < 0 ? xlat.X - select.Width : xlat.X;
            double newY = scale.ScaleY < 0 ? xlat.Y - select.Height : xlat.Y;
            // Converts the box to fractions of the image, so the zoom does not depend on the pixel
            // size.
            double rx = newX / i.ActualWidth;
            double ry = newY / i.ActualHeight;
            double rdx = select.Width / i.ActualWidth;
            double rdy = select.Height / i.ActualHeight;

            _xmin = _xmin + xdelta * rx;
            _ymin = _ymin + ydelta * ry;
            // `_xmin` is already updated, so the new maximum is measured from it. For example,
            // with the range −2.1 to 1.0 and an image 310 wide, a box at x 155 that is 31 wide
            // gives rx 0.5 and rdx 0.1, which makes the new x range −0.55 to −0.24.
            _xmax = _xmin + xdelta * rdx;
            _ymax = _ymin + ydelta * rdy;
            DoBackgroundWork();
        }

        private void img3_MouseMove(object sender, MouseEventArgs e)
        {
            Image i = sender as Image;
            Point p = e.GetPosition(i);
            if (_captured)
            {
                // The box size is always positive; the scale sign then flips the box to the side
                // the mouse is on.
                select.Width = Math.Abs(p.X - xlat.X);
                select.Height = Math.Abs(p.Y - xlat.Y);
                scale.ScaleX = p.X > xlat.X ? 1 : -1;
                scale.ScaleY = p.Y > xlat.Y ? 1 : -1;
            }
        }
    }
}
