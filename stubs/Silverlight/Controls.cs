// Stand-in for Silverlight's controls and panels, with a plain layout and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement owner;
        internal UIElementCollection(UIElement owner) { this.owner = owner; }
        protected override void InsertItem(int index, UIElement item) { item.SetParent(owner); base.InsertItem(index, item); }
        protected override void RemoveItem(int index) { this[index].VisualParent = null; base.RemoveItem(index); }
        protected override void ClearItems() { foreach (UIElement e in this) e.VisualParent = null; base.ClearItems(); }
        protected override void SetItem(int index, UIElement item) { this[index].VisualParent = null; item.SetParent(owner); base.SetItem(index, item); }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
        internal override IEnumerable<UIElement> VisualChildren { get { return Children; } }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty ZIndexProperty = DependencyProperty.RegisterAttached("ZIndex", typeof(int), typeof(Canvas), null);

        public static void SetLeft(UIElement element, double length) { element.SetValue(LeftProperty, length); }
        public static void SetTop(UIElement element, double length) { element.SetValue(TopProperty, length); }
        public static double GetLeft(UIElement element) { return (double)element.GetValue(LeftProperty); }
        public static double GetTop(UIElement element) { return (double)element.GetValue(TopProperty); }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in Children) child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in Children)
                child.Arrange(new Rect(GetLeft(child), GetTop(child), child.DesiredSize.Width, child.DesiredSize.Height));
            return finalSize;
        }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }

        protected override Size MeasureOverride(Size availableSize)
        {
            bool across = Orientation == Orientation.Horizontal;
            Size d = new Size();
            foreach (UIElement child in Children)
            {
                child.Measure(across ? new Size(double.PositiveInfinity, availableSize.Height) : new Size(availableSize.Width, double.PositiveInfinity));
                if (across) { d.Width += child.DesiredSize.Width; d.Height = Math.Max(d.Height, child.DesiredSize.Height); }
                else { d.Height += child.DesiredSize.Height; d.Width = Math.Max(d.Width, child.DesiredSize.Width); }
            }
            return d;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double at = 0;
            foreach (UIElement child in Children)
            {
                if (Orientation == Orientation.Horizontal) { child.Arrange(new Rect(at, 0, child.DesiredSize.Width, finalSize.Height)); at += child.DesiredSize.Width; }
                else { child.Arrange(new Rect(0, at, finalSize.Width, child.DesiredSize.Height)); at += child.DesiredSize.Height; }
            }
            return finalSize;
        }
    }

    public class GridLength
    {
        public GridLength(double value, bool star = false, bool auto = false) { Value = value; IsStar = star; IsAuto = auto; }
        public double Value { get; private set; }
        public bool IsStar { get; private set; }
        public bool IsAuto { get; private set; }
    }

    public class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; } = new GridLength(1, true);
    }

    public class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; } = new GridLength(1, true);
    }

    /// <summary>Rows and columns sized in pixels, Auto (their content) or * (shares of what is left).</summary>
    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty RowSpanProperty = DependencyProperty.RegisterAttached("RowSpan", typeof(int), typeof(Grid), new PropertyMetadata(1));
        public static readonly DependencyProperty ColumnSpanProperty = DependencyProperty.RegisterAttached("ColumnSpan", typeof(int), typeof(Grid), new PropertyMetadata(1));

        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
        private double[] rows, columns;

        private static double[] Sizes(List<GridLength> defs, double available, IEnumerable<KeyValuePair<int, double>> content)
        {
            double[] sizes = new double[defs.Count];
            double stars = 0, fixedTotal = 0;
            for (int i = 0; i < defs.Count; i++)
            {
                if (defs[i].IsStar) { stars += defs[i].Value; continue; }
                sizes[i] = defs[i].IsAuto ? content.Where(c => c.Key == i).Select(c => c.Value).DefaultIfEmpty(0).Max() : defs[i].Value;
                fixedTotal += sizes[i];
            }
            for (int i = 0; i < defs.Count; i++)
                if (defs[i].IsStar)
                    sizes[i] = double.IsInfinity(available) ? content.Where(c => c.Key == i).Select(c => c.Value).DefaultIfEmpty(0).Max()
                        : Math.Max(0, available - fixedTotal) * defs[i].Value / stars;
            return sizes;
        }

        private void Cell(UIElement child, out int row, out int column, out int rowSpan, out int columnSpan)
        {
            row = Math.Min((int)child.GetValue(RowProperty), rows.Length - 1);
            column = Math.Min((int)child.GetValue(ColumnProperty), columns.Length - 1);
            rowSpan = Math.Max(1, Math.Min((int)child.GetValue(RowSpanProperty), rows.Length - row));
            columnSpan = Math.Max(1, Math.Min((int)child.GetValue(ColumnSpanProperty), columns.Length - column));
        }

        private void Lay(Size size, bool measure)
        {
            List<GridLength> rowDefs = RowDefinitions.Select(r => r.Height).DefaultIfEmpty(new GridLength(1, true)).ToList();
            List<GridLength> colDefs = ColumnDefinitions.Select(c => c.Width).DefaultIfEmpty(new GridLength(1, true)).ToList();
            rows = new double[rowDefs.Count];
            columns = new double[colDefs.Count];
            List<KeyValuePair<int, double>> heights = new List<KeyValuePair<int, double>>(), widths = new List<KeyValuePair<int, double>>();
            int r, c, rs, cs;
            foreach (UIElement child in Children)
            {
                Cell(child, out r, out c, out rs, out cs);
                if (measure) child.Measure(new Size(colDefs[c].IsStar ? size.Width : double.PositiveInfinity, rowDefs[r].IsStar ? size.Height : double.PositiveInfinity));
                if (rs == 1) heights.Add(new KeyValuePair<int, double>(r, child.DesiredSize.Height));
                if (cs == 1) widths.Add(new KeyValuePair<int, double>(c, child.DesiredSize.Width));
            }
            rows = Sizes(rowDefs, size.Height, heights);
            columns = Sizes(colDefs, size.Width, widths);
            foreach (UIElement child in Children)
            {
                Cell(child, out r, out c, out rs, out cs);
                Rect cell = new Rect(columns.Take(c).Sum(), rows.Take(r).Sum(), columns.Skip(c).Take(cs).Sum(), rows.Skip(r).Take(rs).Sum());
                if (measure) child.Measure(new Size(cell.Width, cell.Height)); else child.Arrange(cell);
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Lay(availableSize, true);
            return new Size(columns.Sum(), rows.Sum());
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Lay(finalSize, false);
            return finalSize;
        }
    }

    public class Control : FrameworkElement
    {
        public double FontSize { get; set; } = 11;
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        private object content;
        private UIElement presenter;

        public object Content
        {
            get { return content; }
            set
            {
                if (presenter != null) presenter.VisualParent = null;
                content = value;
                presenter = value as UIElement ?? (value == null ? null : new TextBlock { Text = value.ToString() });
                if (presenter != null) presenter.SetParent(this);
            }
        }

        internal override IEnumerable<UIElement> VisualChildren { get { if (presenter != null) yield return presenter; } }
    }

    public class UserControl : ContentControl
    {
    }

    public class Button : ContentControl
    {
        private bool pressed;
        public event RoutedEventHandler Click;

        /// <summary>
        /// Pressing does not capture the mouse in this stub, whereas Silverlight's button captures
        /// it on press. Click is raised only when both the press and the release reach this same
        /// button.
        /// </summary>
        internal override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            pressed = true;
            e.Handled = true;
            base.OnMouseLeftButtonDown(e);
        }

        internal override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            e.Handled = true;
            if (pressed && Click != null) { pressed = false; Click(this, new RoutedEventArgs()); }
            pressed = false;
        }
    }

    public class ListBoxItem : ContentControl
    {
    }

    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        private UIElement child;
        public UIElement Child { get { return child; } set { if (child != null) child.VisualParent = null; child = value; if (value != null) value.SetParent(this); } }
        public Brush Background { get; set; }
        public Thickness Padding { get; set; }
        internal override IEnumerable<UIElement> VisualChildren { get { if (child != null) yield return child; } }

        protected override Size MeasureOverride(Size availableSize)
        {
            Thickness p = Padding;
            Size d = base.MeasureOverride(new Size(Math.Max(0, availableSize.Width - p.Left - p.Right), Math.Max(0, availableSize.Height - p.Top - p.Bottom)));
            return new Size(d.Width + p.Left + p.Right, d.Height + p.Top + p.Bottom);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Thickness p = Padding;
            if (child != null) child.Arrange(new Rect(p.Left, p.Top, Math.Max(0, finalSize.Width - p.Left - p.Right), Math.Max(0, finalSize.Height - p.Top - p.Bottom)));
            return finalSize;
        }

    }

    public enum ScrollBarVisibility { Auto }

    /// <summary>Text measured by a plain estimate from its font size.</summary>
    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public double FontSize { get; set; } = 11;
        public Brush Foreground { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public TextDecorationCollection TextDecorations { get; set; }

        /// <summary>
        /// Silverlight measures text with the font's glyphs, but this stub estimates it. The width
        /// is the longest line's character count × font size × 0.55, and the height is the line
        /// count × font size × 1.3. When wrapping, each full available width that the text
        /// overflows adds one line. For example, "abcd" at size 10 gives 4 × 10 × 0.55 = 22 wide
        /// and 13 high. With wrap on at width 10, 22 / 10 adds 2 lines, so the result is 10 wide
        /// and 39 high.
        /// </summary>
        internal static Size Estimate(string text, double fontSize, double width, bool wrap)
        {
            string[] lines = (text ?? "").Split('\n');
            double w = lines.Max(l => l.Length) * fontSize * 0.55;
            int count = lines.Length;
            if (wrap && w > width && width > 0) { count += (int)(w / width); w = width; }
            return new Size(w, count * fontSize * 1.3);
        }

        protected override Size MeasureOverride(Size availableSize) { return Estimate(Text, FontSize, availableSize.Width, TextWrapping == TextWrapping.Wrap); }
    }

    public class TextBox : Control
    {
        private string text = "";
        public event RoutedEventHandler SelectionChanged;
        public bool AcceptsReturn { get; set; }
        public bool IsReadOnly { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                if (SelectionChanged != null) SelectionChanged(this, new RoutedEventArgs());
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Size d = TextBlock.Estimate(text, FontSize, availableSize.Width, TextWrapping == TextWrapping.Wrap);
            return new Size(d.Width + 8, d.Height + 8);
        }
    }

    /// <summary>Shows Items, or ItemsSource through ItemTemplate, one under another.</summary>
    [ContentProperty("Items")]
    public class ItemsControl : FrameworkElement
    {
        private IEnumerable itemsSource;
        private readonly StackPanel host = new StackPanel();

        public ItemsControl()
        {
            host.SetParent(this);
            Items.CollectionChanged += delegate { Generate(); };
        }

        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
        public DataTemplate ItemTemplate { get; set; }
        public Brush Background { get; set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (itemsSource is INotifyCollectionChanged) ((INotifyCollectionChanged)itemsSource).CollectionChanged -= SourceChanged;
                itemsSource = value;
                if (value is INotifyCollectionChanged) ((INotifyCollectionChanged)value).CollectionChanged += SourceChanged;
                Generate();
            }
        }

        private void SourceChanged(object sender, NotifyCollectionChangedEventArgs e) { Generate(); }

        /// <summary>
        /// When ItemsSource is set, it silently takes precedence and Items is ignored. Silverlight
        /// instead throws if Items is used while ItemsSource is in use.
        /// </summary>
        internal IEnumerable<object> Shown { get { return itemsSource != null ? itemsSource.Cast<object>() : Items; } }

        internal virtual void Generate()
        {
            host.Children.Clear();
            foreach (object item in Shown.ToList())
            {
                UIElement container = item as UIElement;
                if (container == null && ItemTemplate != null) container = ItemTemplate.Build(item) as UIElement;
                if (container == null) container = new TextBlock { Text = item == null ? "" : item.ToString() };
                container.VisualParent = null;
                host.Children.Add(container);
            }
        }

        internal override IEnumerable<UIElement> VisualChildren { get { yield return host; } }
    }

    /// <summary>
    /// Items are not wrapped in ListBoxItem, and clicking one selects nothing in this stub, while a
    /// click in Silverlight's list box selects the item. Selection here changes only through
    /// SelectedIndex.
    /// </summary>
    public class ListBox : ItemsControl
    {
        private int selectedIndex = -1;
        public event SelectionChangedEventHandler SelectionChanged;
        public object SelectedItem { get { return selectedIndex >= 0 && selectedIndex < Shown.Count() ? Shown.ElementAt(selectedIndex) : null; } }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex) return;
                selectedIndex = value;
                if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs());
            }
        }

        internal override void Generate()
        {
            base.Generate();
            if (selectedIndex >= Shown.Count()) SelectedIndex = -1;
        }
    }

    /// <summary>
    /// No picture is loaded or drawn here. The element measures as empty unless Width or Height is
    /// set, and ImageFailed is never raised. Silverlight sizes an Image from its source and raises
    /// ImageFailed when loading fails.
    /// </summary>
    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; } = Stretch.Uniform;
        public event ExceptionRoutedEventHandler ImageFailed;
    }

    /// <summary>A window over the page; open ones are laid out over the root and searched first by the host.</summary>
    public class ChildWindow : ContentControl
    {
        internal static readonly List<ChildWindow> Open = new List<ChildWindow>();
        private bool? dialogResult;

        public object Title { get; set; }

        public bool? DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; Open.Remove(this); }
        }

        public void Show()
        {
            if (!Open.Contains(this)) Open.Add(this);
        }
    }

    public class FileDialogFileInfo
    {
        private readonly string path;
        internal FileDialogFileInfo(string path) { this.path = path; }
        public Stream OpenRead() { return File.OpenRead(path); }
    }

    /// <summary>Returns the file the host was given with its file command.</summary>
    public class OpenFileDialog
    {
        internal static string NextFile;
        public string Filter { get; set; }
        public IEnumerable<FileDialogFileInfo> SelectedFiles { get; private set; } = new FileDialogFileInfo[0];

        /// <summary>
        /// No dialog is shown and Filter is ignored. Silverlight's ShowDialog lets the user pick a
        /// file. Here the file handed over through NextFile is returned once and then cleared, so
        /// the next call gives false until another file is set.
        /// </summary>
        public bool? ShowDialog()
        {
            if (NextFile == null) return false;
            SelectedFiles = new[] { new FileDialogFileInfo(NextFile) };
            NextFile = null;
            return true;
        }
    }
}
