// Stand-in for the Silverlight plug-in's application model, dispatcher, mouse input and the browser's HTML bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Host")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace System.Windows
{
    /// <summary>
    /// Imitates the Silverlight application object, dispatcher, mouse input and HTML bridge so a
    /// host can run an application without a browser, with most browser actions printed as text
    /// lines through Application.Out. Layout measures and arranges the root visual and each open
    /// child window at a fixed page size. Dispatcher.Pump runs queued actions and due timers on the
    /// calling thread for a set time and passes any exception to a callback.
    /// </summary>
    public class Application
    {
        public static Application Current { get; private set; }
        internal static TextWriter Out = Console.Out;
        internal static Size PageSize = new Size(800, 600);
        private InstallState installState;

        public Application() { Current = this; }

        public UIElement RootVisual { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public InstallState InstallState { get { return installState; } internal set { installState = value; } }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator) { Markup.XamlReader.LoadComponent(component, resourceLocator); }

        public bool Install()
        {
            if (installState == InstallState.Installed) throw new InvalidOperationException("The application is already installed.");
            // Installation succeeds at once with no consent prompt and only prints a line, unlike
            // Silverlight, which asks the user before installing.
            Print("install");
            installState = InstallState.Installed;
            return true;
        }

        internal static void Print(string line) { Out.WriteLine(line); }

        internal void RaiseStartup() { if (Startup != null) Startup(this, new StartupEventArgs()); }
        internal void RaiseExit() { if (Exit != null) Exit(this, EventArgs.Empty); }

        /// <summary>As the plug-in does: an exception goes to UnhandledException; false if nothing handled it.</summary>
        internal bool Report(Exception error)
        {
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = error };
            if (UnhandledException != null) UnhandledException(this, e);
            return e.Handled;
        }

        internal static IEnumerable<FrameworkElement> Roots
        {
            get
            {
                if (Current != null && Current.RootVisual is FrameworkElement) yield return (FrameworkElement)Current.RootVisual;
                foreach (ChildWindow w in new List<ChildWindow>(ChildWindow.Open)) yield return w;
            }
        }

        /// <summary>Lays out the root at the page size and each open child window over it, then raises Loaded and SizeChanged.</summary>
        internal static void Layout()
        {
            for (int pass = 0; pass < 3; pass++)
                foreach (FrameworkElement root in Roots)
                {
                    Size size = root is ChildWindow ? new Size(double.IsNaN(root.Width) ? PageSize.Width : root.Width, double.IsNaN(root.Height) ? PageSize.Height : root.Height) : PageSize;
                    root.Measure(size);
                    root.Arrange(new Rect(0, 0, size.Width, size.Height));
                    root.RaiseLayoutEvents();
                }
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly AutoResetEvent signal = new AutoResetEvent(false);
        internal readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();
        /// <summary>
        /// Returns nothing in this stub, unlike Silverlight, whose BeginInvoke returns a
        /// DispatcherOperation.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (queue) queue.Enqueue(a);
            signal.Set();
        }

        /// <summary>Runs queued work and due timers until the time is up; errors go to the application.</summary>
        internal void Pump(int milliseconds, Action<Exception> error)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (true)
            {
                while (true)
                {
                    Action next = null;
                    lock (queue) if (queue.Count > 0) next = queue.Dequeue();
                    if (next == null) break;
                    try { next(); } catch (Exception e) { error(e); }
                }
                DateTime now = DateTime.UtcNow;
                DateTime wake = end;
                foreach (DispatcherTimer t in Timers.ToArray())
                {
                    if (t.Due <= now)
                    {
                        t.Due = now + (t.Interval > TimeSpan.Zero ? t.Interval : TimeSpan.FromMilliseconds(1));
                        try { t.RaiseTick(); } catch (Exception e) { error(e); }
                    }
                    if (t.IsEnabled && t.Due < wake) wake = t.Due;
                }
                if (now >= end) { lock (queue) if (queue.Count == 0) return; continue; }
                int ms = (int)Math.Max(0, (wake - DateTime.UtcNow).TotalMilliseconds);
                signal.WaitOne(Math.Min(ms, 50));
            }
        }
    }

    public class DispatcherTimer
    {
        internal DateTime Due;
        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; private set; }
        public event EventHandler Tick;

        public void Start()
        {
            Due = DateTime.UtcNow + Interval;
            IsEnabled = true;
            if (!Deployment.Current.Dispatcher.Timers.Contains(this)) Deployment.Current.Dispatcher.Timers.Add(this);
        }

        public void Stop()
        {
            IsEnabled = false;
            Deployment.Current.Dispatcher.Timers.Remove(this);
        }

        internal void RaiseTick() { if (Tick != null) Tick(this, EventArgs.Empty); }
    }

    /// <summary>Posts background completions (BackgroundWorker, WebClient) back to the dispatcher's thread.</summary>
    internal class DispatcherSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) { Deployment.Current.Dispatcher.BeginInvoke(delegate { d(state); }); }
    }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
        internal Point Absolute;
        public bool Handled { get; set; }
        public StylusDevice StylusDevice { get { return new StylusDevice { Absolute = Absolute }; } }
        public Point GetPosition(UIElement relativeTo) { return Relative(Absolute, relativeTo); }

        internal static Point Relative(Point absolute, UIElement relativeTo)
        {
            if (relativeTo == null) return absolute;
            Point origin = relativeTo.AbsolutePosition;
            return new Point(absolute.X - origin.X, absolute.Y - origin.Y);
        }
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
    }

    public class Cursor
    {
        internal string Name;
        public override string ToString() { return Name; }
    }

    public static class Cursors
    {
        public static readonly Cursor Arrow = new Cursor { Name = "Arrow" };
        public static readonly Cursor Hand = new Cursor { Name = "Hand" };
        public static readonly Cursor None = new Cursor { Name = "None" };
    }

    /// <summary>Raises the mouse events: down, up and move bubble to the ancestors and go to the captor if there is one.</summary>
    internal static class Mouse
    {
        internal static UIElement Captured;

        internal static void Raise(string kind, UIElement target, Point absolute)
        {
            if (kind == "enter" || kind == "leave")
            {
                MouseEventArgs e = new MouseEventArgs { Absolute = absolute };
                if (kind == "enter") target.OnMouseEnter(e); else target.OnMouseLeave(e);
                return;
            }
            if (Captured != null) target = Captured;
            MouseButtonEventArgs args = new MouseButtonEventArgs { Absolute = absolute };
            for (UIElement e = target; e != null && !args.Handled; e = e.VisualParent)
            {
                if (kind == "down") e.OnMouseLeftButtonDown(args);
                else if (kind == "up") e.OnMouseLeftButtonUp(args);
                else e.OnMouseMove(args);
            }
        }
    }
}

namespace System.Windows.Browser
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public class ScriptableMemberAttribute : Attribute
    {
    }

    public class ScriptObject
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
        public void SetProperty(string name, object value) { Properties[name] = value; }
    }

    public class HtmlElement : ScriptObject
    {
        internal string TagName;
        public void SetAttribute(string name, string value) { Properties[name] = value; }

        /// <summary>Prints the text of an inserted script; the stand-in browser runs no JavaScript.</summary>
        public void AppendChild(HtmlElement element)
        {
            // Elements other than scripts are not added to the page, unlike the real HTML bridge,
            // which inserts any element into the DOM.
            if (element.TagName == "script") Application.Print("script " + element.Properties["text"]);
        }
    }

    public class HtmlDocument : ScriptObject
    {
        internal static readonly Uri TestPage = new Uri("http://localhost/TestPage.html");
        internal Uri Address = TestPage;
        public Uri DocumentUri { get { return Address; } }
        public HtmlElement DocumentElement { get; } = new HtmlElement { TagName = "html" };
        public HtmlElement CreateElement(string tagName) { return new HtmlElement { TagName = tagName }; }
    }

    public class HtmlWindow : ScriptObject
    {
        /// <summary>
        /// Navigation only prints the address and target, and the page is never left, unlike in a
        /// browser.
        /// </summary>
        public void Navigate(Uri navigateToUri) { Application.Print("navigate " + navigateToUri.OriginalString + " _self"); }
        public void Navigate(Uri navigateToUri, string target) { Application.Print("navigate " + navigateToUri.OriginalString + " " + target); }
        public void NavigateToBookmark(string bookmark) { Application.Print("navigate #" + bookmark); }
        /// <summary>
        /// No script is run and the result is always null, unlike Silverlight, which evaluates the
        /// code in the browser and returns its value.
        /// </summary>
        public object Eval(string code) { Application.Print("eval " + code); return null; }
        /// <summary>
        /// Only prints the text, with no dialog shown and nothing blocked, unlike the browser's
        /// alert.
        /// </summary>
        public void Alert(string alertText) { Application.Print("alert " + alertText); }
    }

    public static class HtmlPage
    {
        internal static readonly Dictionary<string, object> Scriptable = new Dictionary<string, object>();
        public static HtmlWindow Window { get; } = new HtmlWindow();
        public static HtmlDocument Document { get; } = new HtmlDocument();
        public static void RegisterScriptableObject(string scriptKey, object instance) { Scriptable[scriptKey] = instance; }
    }
}
