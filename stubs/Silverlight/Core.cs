// Stand-in for Silverlight's core: dependency properties, elements, layout and routed mouse events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }
}

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);
    public delegate void ExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) { DefaultValue = defaultValue; }
        public PropertyMetadata(PropertyChangedCallback callback) { Callback = callback; }
        internal object DefaultValue;
        internal PropertyChangedCallback Callback;
    }

    public class DependencyPropertyChangedEventArgs
    {
        public DependencyProperty Property { get; internal set; }
    }

    public class DependencyProperty
    {
        internal static readonly Dictionary<string, DependencyProperty> All = new Dictionary<string, DependencyProperty>();
        internal string Name;
        internal Type PropertyType;
        internal PropertyMetadata Metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            // A name is registered once for an owner type; registering it again throws.
            string key = ownerType.AssemblyQualifiedName + "." + name;
            if (All.ContainsKey(key))
                throw new ArgumentException("'" + name + "' property was already registered by '" + ownerType.Name + "'.");
            DependencyProperty dp = new DependencyProperty { Name = name, PropertyType = propertyType, Metadata = typeMetadata };
            All[key] = dp;
            return dp;
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }

        internal object Default
        {
            get
            {
                if (Metadata != null && Metadata.DefaultValue != null) return Metadata.DefaultValue;
                return PropertyType.IsValueType ? Activator.CreateInstance(PropertyType) : null;
            }
        }

        internal static DependencyProperty Find(Type owner, string name)
        {
            for (Type t = owner; t != null; t = t.BaseType)
            {
                DependencyProperty dp;
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                if (All.TryGetValue(t.AssemblyQualifiedName + "." + name, out dp)) return dp;
            }
            return null;
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        internal Dictionary<string, object> Scope;

        public object GetValue(DependencyProperty dp)
        {
            object v;
            return values.TryGetValue(dp, out v) ? v : dp.Default;
        }

        /// <summary>
        /// Only double properties are type-checked in this stub. Silverlight rejects a value of the
        /// wrong type for any property.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            if (value != null && dp.PropertyType == typeof(double) && !(value is double))
                throw new ArgumentException("The value is not of the property's type: " + dp.Name);
            object old = GetValue(dp);
            values[dp] = value;
            if (!Equals(old, value))
            {
                DependencyPropertyChangedEventArgs e = new DependencyPropertyChangedEventArgs { Property = dp };
                OnValueChanged(e);
                if (dp.Metadata != null && dp.Metadata.Callback != null) dp.Metadata.Callback(this, e);
            }
        }

        internal virtual void OnValueChanged(DependencyPropertyChangedEventArgs e) { }
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public override string ToString() { return X + "," + Y; }
    }

    public struct Size
    {
        /// <summary>
        /// A negative width or height is stored as given here, while Silverlight's Size constructor
        /// throws for it.
        /// </summary>
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public Rect(Point a, Point b) : this(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y)) { }
        public Rect(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height) { }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextWrapping { NoWrap, Wrap }

    public class TextDecorationCollection
    {
        internal string Name;
        public override string ToString() { return Name; }
    }

    public static class TextDecorations
    {
        public static readonly TextDecorationCollection Underline = new TextDecorationCollection { Name = "Underline" };
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ExceptionRoutedEventArgs : RoutedEventArgs
    {
        public Exception ErrorException { get; internal set; }
    }

    public class SizeChangedEventArgs : RoutedEventArgs
    {
    }

    public class DataTemplate : DependencyObject
    {
        internal Func<object, UIElement> Build;
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    /// <summary>Elements, layout and mouse routing.</summary>
    public abstract class UIElement : DependencyObject
    {
        internal UIElement VisualParent;
        internal Point Offset;
        internal bool WasLoaded;

        public Size DesiredSize { get; private set; }
        public Size RenderSize { get; internal set; }
        public double Opacity { get; set; } = 1.0;
        public bool IsHitTestVisible { get; set; } = true;
        public Effect Effect { get; set; }
        public Point RenderTransformOrigin { get; set; }
        public Transform RenderTransform { get; set; }
        public Visibility Visibility { get; set; }

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;

        public void Measure(Size availableSize)
        {
            DesiredSize = Visibility == Visibility.Collapsed ? new Size() : MeasureCore(availableSize);
        }

        public void Arrange(Rect finalRect)
        {
            if (Visibility == Visibility.Collapsed) { RenderSize = new Size(); return; }
            ArrangeCore(finalRect);
        }

        internal abstract Size MeasureCore(Size availableSize);
        internal abstract void ArrangeCore(Rect finalRect);
        internal virtual IEnumerable<UIElement> VisualChildren { get { yield break; } }

        /// <summary>
        /// Both methods do nothing in this stub. In Silverlight, they mark the element so that a
        /// new layout pass measures or arranges it again.
        /// </summary>
        public void InvalidateMeasure() { }
        public void InvalidateArrange() { }

        /// <summary>
        /// This always takes the capture and returns true. Silverlight's CaptureMouse can refuse
        /// and return false, for example when another element already holds the capture.
        /// </summary>
        public bool CaptureMouse() { Mouse.Captured = this; return true; }
        public void ReleaseMouseCapture() { if (Mouse.Captured == this) Mouse.Captured = null; }

        internal Point AbsolutePosition
        {
            get
            {
                Point p = new Point();
                for (UIElement e = this; e != null; e = e.VisualParent) { p.X += e.Offset.X; p.Y += e.Offset.Y; }
                return p;
            }
        }

        internal void SetParent(UIElement parent)
        {
            if (parent != null && VisualParent != null && VisualParent != parent)
                throw new InvalidOperationException("Element is already the child of another element.");
            VisualParent = parent;
        }

        internal virtual void OnMouseLeftButtonDown(MouseButtonEventArgs e) { if (MouseLeftButtonDown != null) MouseLeftButtonDown(this, e); }
        internal virtual void OnMouseLeftButtonUp(MouseButtonEventArgs e) { if (MouseLeftButtonUp != null) MouseLeftButtonUp(this, e); }
        internal virtual void OnMouseMove(MouseEventArgs e) { if (MouseMove != null) MouseMove(this, e); }
        internal void OnMouseEnter(MouseEventArgs e) { if (MouseEnter != null) MouseEnter(this, e); }
        internal void OnMouseLeave(MouseEventArgs e) { if (MouseLeave != null) MouseLeave(this, e); }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), null);
        internal List<KeyValuePair<string, string>> Bindings;
        private Size oldSize;

        public FrameworkElement() { Width = double.NaN; Height = double.NaN; }

        public double Width { get; set; }
        public double Height { get; set; }
        public double ActualWidth { get { return RenderSize.Width; } }
        public double ActualHeight { get { return RenderSize.Height; } }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;
        public string Name { get; set; }
        public object Tag { get; set; }
        public Cursor Cursor { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public DependencyObject Parent { get { return VisualParent; } }
        /// <summary>
        /// This getter returns only the element's own value. Silverlight's DataContext returns the
        /// value inherited from the nearest ancestor that sets one, which here only
        /// InheritedDataContext does.
        /// </summary>
        public object DataContext { get { return GetValue(DataContextProperty); } set { SetValue(DataContextProperty, value); } }

        public event RoutedEventHandler Loaded;
        public event SizeChangedEventHandler SizeChanged;

        public object FindName(string name)
        {
            for (DependencyObject e = this; e != null; e = (e as UIElement) == null ? null : ((UIElement)e).VisualParent)
            {
                object found;
                if (e.Scope != null) return e.Scope.TryGetValue(name, out found) ? found : null;
            }
            return null;
        }

        internal object InheritedDataContext
        {
            get
            {
                for (UIElement e = this; e != null; e = e.VisualParent)
                {
                    object v = e.GetValue(DataContextProperty);
                    if (v != null) return v;
                }
                return null;
            }
        }

        internal void RefreshBindings()
        {
            if (Bindings != null)
            {
                object source = InheritedDataContext;
                foreach (KeyValuePair<string, string> b in Bindings)
                    Markup.XamlReader.ApplyBinding(this, b.Key, b.Value, source);
            }
            foreach (UIElement child in VisualChildren)
                if (child is FrameworkElement && child.GetValue(DataContextProperty) == null) ((FrameworkElement)child).RefreshBindings();
        }

        internal override void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == DataContextProperty) RefreshBindings();
        }

        internal override Size MeasureCore(Size available)
        {
            Thickness m = Margin;
            Size inner = new Size(Math.Max(0, available.Width - m.Left - m.Right), Math.Max(0, available.Height - m.Top - m.Bottom));
            if (!double.IsNaN(Width)) inner.Width = Width;
            if (!double.IsNaN(Height)) inner.Height = Height;
            Size d = MeasureOverride(inner);
            if (!double.IsNaN(Width)) d.Width = Width;
            if (!double.IsNaN(Height)) d.Height = Height;
            return new Size(d.Width + m.Left + m.Right, d.Height + m.Top + m.Bottom);
        }

        internal override void ArrangeCore(Rect slot)
        {
            Thickness m = Margin;
            double w = Math.Max(0, slot.Width - m.Left - m.Right), h = Math.Max(0, slot.Height - m.Top - m.Bottom);
            double dw = Math.Max(0, DesiredSize.Width - m.Left - m.Right), dh = Math.Max(0, DesiredSize.Height - m.Top - m.Bottom);
            double aw = !double.IsNaN(Width) ? Width : HorizontalAlignment == HorizontalAlignment.Stretch ? Math.Max(w, dw) : dw;
            double ah = !double.IsNaN(Height) ? Height : VerticalAlignment == VerticalAlignment.Stretch ? Math.Max(h, dh) : dh;
            double x = HorizontalAlignment == HorizontalAlignment.Left ? 0 : HorizontalAlignment == HorizontalAlignment.Right ? w - aw : (w - aw) / 2;
            double y = VerticalAlignment == VerticalAlignment.Top ? 0 : VerticalAlignment == VerticalAlignment.Bottom ? h - ah : (h - ah) / 2;
            Offset = new Point(slot.X + m.Left + Math.Max(0, x), slot.Y + m.Top + Math.Max(0, y));
            RenderSize = ArrangeOverride(new Size(aw, ah));
        }

        protected virtual Size MeasureOverride(Size availableSize)
        {
            Size d = new Size();
            foreach (UIElement child in VisualChildren)
            {
                child.Measure(availableSize);
                d.Width = Math.Max(d.Width, child.DesiredSize.Width);
                d.Height = Math.Max(d.Height, child.DesiredSize.Height);
            }
            return d;
        }

        protected virtual Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in VisualChildren) child.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
            return finalSize;
        }

        /// <summary>Raises Loaded on elements newly in the tree and SizeChanged where layout changed a size.</summary>
        internal void RaiseLayoutEvents()
        {
            if (!WasLoaded)
            {
                WasLoaded = true;
                if (Loaded != null) Loaded(this, new RoutedEventArgs());
            }
            if (oldSize.Width != RenderSize.Width || oldSize.Height != RenderSize.Height)
            {
                oldSize = RenderSize;
                if (SizeChanged != null) SizeChanged(this, new SizeChangedEventArgs());
            }
            foreach (UIElement child in new List<UIElement>(VisualChildren))
                if (child is FrameworkElement) ((FrameworkElement)child).RaiseLayoutEvents();
        }
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; internal set; }
        public bool Handled { get; set; }
    }

    public enum InstallState { NotInstalled, Installed }

    public class Deployment
    {
        public static readonly Deployment Current = new Deployment();
        public Threading.Dispatcher Dispatcher { get; } = new Threading.Dispatcher();
    }
}
