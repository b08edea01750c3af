// Stand-in for Silverlight's media classes: colours, brushes, transforms, geometry, images, effects, shapes, ink and animation. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Media
{
    /// <summary>
    /// Imitates Silverlight's media types as plain data holders that draw nothing, and most of them
    /// report their settings through ToString, such as a Color as #AARRGGBB hex. Storyboard.Begin
    /// finds each DoubleAnimation's target by name through Scope. It then uses reflection to set
    /// the named property straight to To.
    /// </summary>
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
        public override string ToString() { return "#" + A.ToString("X2") + R.ToString("X2") + G.ToString("X2") + B.ToString("X2"); }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Blue { get { return Color.FromArgb(255, 0, 0, 255); } }
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
        public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color LightGray { get { return Color.FromArgb(255, 211, 211, 211); } }
        public static Color Yellow { get { return Color.FromArgb(255, 255, 255, 0); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
    }

    public class Brush : DependencyObject
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() { return Color.ToString(); }
    }

    public class GradientStop : DependencyObject
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    [ContentProperty("GradientStops")]
    public class LinearGradientBrush : Brush
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public List<GradientStop> GradientStops { get; } = new List<GradientStop>();
        public override string ToString() { return "gradient"; }
    }

    public struct Matrix
    {
        public Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY) : this()
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; OffsetX = offsetX; OffsetY = offsetY;
        }
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public static Matrix Identity { get { return new Matrix(1, 0, 0, 1, 0, 0); } }
        public override string ToString() { return M11 + "," + M12 + "," + M21 + "," + M22 + "," + OffsetX + "," + OffsetY; }
    }

    public abstract class Transform : DependencyObject
    {
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
        public override string ToString() { return "translate " + X + "," + Y; }
    }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public override string ToString() { return "scale " + ScaleX + "," + ScaleY; }
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public override string ToString() { return "rotate " + Angle; }
    }

    public class MatrixTransform : Transform
    {
        public Matrix Matrix { get; set; } = Matrix.Identity;
        public override string ToString() { return "matrix " + Matrix; }
    }

    [ContentProperty("Children")]
    public class TransformGroup : Transform
    {
        public List<Transform> Children { get; } = new List<Transform>();
        public override string ToString() { return "group(" + string.Join("; ", Children) + ")"; }
    }

    /// <summary>Path data kept as its mini-language text.</summary>
    public class Geometry : DependencyObject
    {
        public string Text;
        public override string ToString() { return Text; }
    }

    public enum Stretch { None, Fill, Uniform }

    public abstract class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
        internal byte[] Bytes;
        /// <summary>
        /// Keeps the raw bytes without decoding them, unlike Silverlight, which decodes the image.
        /// The stream is rewound first, so a stream that cannot seek throws here.
        /// </summary>
        public void SetSource(Stream streamSource)
        {
            MemoryStream copy = new MemoryStream();
            streamSource.Position = 0;
            streamSource.CopyTo(copy);
            Bytes = copy.ToArray();
        }
    }

    public class BitmapImage : BitmapSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
        public override string ToString() { return UriSource != null ? UriSource.OriginalString : "png " + (Bytes == null ? 0 : Bytes.Length) + " bytes"; }
    }
}

namespace System.Windows.Media.Effects
{
    public abstract class Effect : DependencyObject
    {
        public override string ToString() { return GetType().Name; }
    }

    public class DropShadowEffect : Effect
    {
        public double Opacity { get; set; } = 1;
        public double ShadowDepth { get; set; } = 5;
        public double BlurRadius { get; set; } = 5;
        public override string ToString() { return "DropShadowEffect " + Opacity; }
    }

    public class PixelShader
    {
        public Uri UriSource { get; set; }
    }

    public class ShaderEffect : Effect
    {
        protected PixelShader PixelShader { get; set; }
        public override string ToString() { return GetType().Name + (PixelShader != null ? " " + PixelShader.UriSource : ""); }
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 1;
        public Stretch Stretch { get; set; }
        protected override Size MeasureOverride(Size availableSize) { return new Size(); }
    }

    public class Rectangle : Shape
    {
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
    }

    public class Ellipse : Shape
    {
    }

    public class Line : Shape
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
    }

    public class Path : Shape
    {
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(Geometry), typeof(Path), null);
        public Geometry Data { get { return (Geometry)GetValue(DataProperty); } set { SetValue(DataProperty, value); } }
    }
}

namespace System.Windows.Ink
{
    public class DrawingAttributes
    {
        public double Width { get; set; } = 3;
        public double Height { get; set; } = 3;
        public Color Color { get; set; }
    }

    public class Stroke
    {
        public StylusPointCollection StylusPoints { get; } = new StylusPointCollection();
        public DrawingAttributes DrawingAttributes { get; } = new DrawingAttributes();
    }

    public class StrokeCollection : Collection<Stroke>
    {
    }
}

namespace System.Windows.Input
{
    public struct StylusPoint
    {
        public StylusPoint(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class StylusPointCollection : Collection<StylusPoint>
    {
        public void Add(StylusPointCollection points) { foreach (StylusPoint p in points) Add(p); }
    }

    public class StylusDevice
    {
        internal Point Absolute;
        public StylusPointCollection GetStylusPoints(UIElement relativeTo)
        {
            Point p = MouseEventArgs.Relative(Absolute, relativeTo);
            return new StylusPointCollection { new StylusPoint(p.X, p.Y) };
        }
    }
}

namespace System.Windows.Controls
{
    public class InkPresenter : Canvas
    {
        public Ink.StrokeCollection Strokes { get; set; } = new Ink.StrokeCollection();
    }
}

namespace System.Windows.Media.Animation
{
    public struct Duration
    {
        public Duration(TimeSpan timeSpan) : this() { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; private set; }
    }

    public abstract class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
    }

    /// <summary>Animations end at once: nothing is drawn, so Begin sets each target to its final value.</summary>
    public class DoubleAnimation : Timeline
    {
        public double? To { get; set; }
    }

    [ContentProperty("Children")]
    public class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(Storyboard), null);
        public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached("TargetProperty", typeof(PropertyPath), typeof(Storyboard), null);

        public List<Timeline> Children { get; } = new List<Timeline>();

        public void Begin()
        {
            foreach (Timeline t in Children)
            {
                DoubleAnimation a = t as DoubleAnimation;
                object target = null;
                string name = (string)t.GetValue(TargetNameProperty);
                if (name != null && Scope != null) Scope.TryGetValue(name, out target);
                PropertyPath path = (PropertyPath)t.GetValue(TargetPropertyProperty);
                if (a == null || a.To == null || target == null || path == null) continue;
                string prop = path.Path.Trim('(', ')');
                target.GetType().GetProperty(prop.Substring(prop.LastIndexOf('.') + 1)).SetValue(target, a.To.Value);
            }
        }

        /// <summary>
        /// Does nothing here, because Begin has already set each final value, whereas in
        /// Silverlight Pause halts a running storyboard.
        /// </summary>
        public void Pause() { }
    }
}

namespace System.Windows
{
    public class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; private set; }
    }
}
