// Stand-in for the browser page with the plug-in: the commands that the host and the tests send to an app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;
using System.Windows.Threading;

namespace Host
{
    public class Browser
    {
        private readonly TextWriter output;
        private Application app;

        public Browser(TextWriter output) { this.output = output; }

        public bool Ended { get; private set; }

        /// <summary>Loads the app's assembly, creates its App, raises Startup and lays out the root at 800x600.</summary>
        public bool Start(string name, string address = null, bool installed = false)
        {
            Application.Out = output;
            ChildWindow.Open.Clear();
            HtmlPage.Scriptable.Clear();
            Mouse.Captured = null;
            OpenFileDialog.NextFile = null;
            Deployment.Current.Dispatcher.Timers.Clear();
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            HtmlPage.Document.Address = address == null ? HtmlDocument.TestPage : new Uri(address);
            Ended = false;
            return Do(delegate
            {
                app = (Application)Activator.CreateInstance(Assembly.Load(name).GetType(name + ".App", true));
                app.InstallState = installed ? InstallState.Installed : InstallState.NotInstalled;
                app.RaiseStartup();
            });
        }

        /// <summary>Runs one command; false once the app has ended or on quit.</summary>
        public bool Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || Ended) return !Ended;
            string command = words[0];
            if (command == "quit") { Do(app.RaiseExit); return false; }
            if (command == "wait") return Do(null, int.Parse(words[1]));
            if (command == "file") { OpenFileDialog.NextFile = System.IO.Path.GetFullPath(words[1]); return true; }
            if (command == "show") { foreach (FrameworkElement root in Application.Roots) Show(root, ""); return true; }
            if (command == "script") { Script(words[1], words.Skip(2).ToArray()); return Do(null); }
            UIElement target = Find(words[1]);
            if (target == null) { output.WriteLine("no element " + words[1]); return true; }
            Point at = target.AbsolutePosition;
            if (words.Length > 3 && command != "type") at = new Point(at.X + Number(words[2]), at.Y + Number(words[3]));
            else at = new Point(at.X + target.RenderSize.Width / 2, at.Y + target.RenderSize.Height / 2);
            UIElement hit = Hit(at);
            return Do(delegate
            {
                switch (command)
                {
                    case "click": Mouse.Raise("down", hit, at); Mouse.Raise("up", hit, at); break;
                    case "down": case "up": case "move": Mouse.Raise(command, hit, at); break;
                    case "enter": case "leave": for (UIElement e = hit; e != null; e = e.VisualParent) Mouse.Raise(command, e, at); break;
                    case "type": ((TextBox)target).Text = string.Join(" ", words.Skip(2)); break;
                    case "select": ((ListBox)target).SelectedIndex = int.Parse(words[2]); break;
                    case "save": File.WriteAllBytes(words[2], ((BitmapSource)((Image)target).Source).Bytes); break;
                    default: output.WriteLine("unknown command " + command); break;
                }
            });
        }

        /// <summary>
        /// As the plug-in does: the topmost element at the point over the whole plug-in. Open child windows lie
        /// above the page, newest on top, and each one's overlay covers the whole plug-in.
        /// </summary>
        private static UIElement Hit(Point at)
        {
            FrameworkElement top = Application.Roots.Last();
            return Hit(top, at) ?? (top is ChildWindow ? top : null);
        }

        /// <summary>
        /// Collapsed and not hit-test visible elements are never hit, nor a panel or border without a background itself,
        /// nor an items control other than a list box, which draws only its items.
        /// </summary>
        private static UIElement Hit(UIElement e, Point at)
        {
            if (e.Visibility != Visibility.Visible || !e.IsHitTestVisible) return null;
            foreach (UIElement child in e.VisualChildren.OrderBy(c => (int)c.GetValue(Canvas.ZIndexProperty)).Reverse())
            {
                UIElement hit = Hit(child, at);
                if (hit != null) return hit;
            }
            Point p = e.AbsolutePosition;
            bool drawn = e is Panel ? ((Panel)e).Background != null : e is Border ? ((Border)e).Background != null : !(e is ItemsControl) || e is ListBox;
            // Every other drawn element is hit anywhere in its layout rectangle. In this stub a
            // Shape counts even where it has no fill, unlike Silverlight, which hits a shape only
            // where its geometry is filled or stroked.
            return drawn && at.X >= p.X && at.Y >= p.Y && at.X <= p.X + e.RenderSize.Width && at.Y <= p.Y + e.RenderSize.Height ? e : null;
        }

        private static double Number(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>As the plug-in does: an exception goes to UnhandledException, and one not handled there ends the app.</summary>
        private void Fail(Exception error)
        {
            if (error is TargetInvocationException && error.InnerException != null) error = error.InnerException;
            if (Ended || (app != null && app.Report(error))) return;
            output.WriteLine("app ended: " + error.GetType().Name + ": " + error.Message);
            Ended = true;
        }

        private bool Do(Action action, int wait = 0)
        {
            if (action != null) try { action(); } catch (Exception e) { Fail(e); }
            for (int pass = 0; pass < 2 && !Ended; pass++)
            {
                Deployment.Current.Dispatcher.Pump(pass == 0 ? wait : 0, Fail);
                try { Application.Layout(); } catch (Exception e) { Fail(e); }
            }
            return !Ended;
        }

        private void Script(string member, string[] args)
        {
            string[] parts = member.Split('.');
            object target;
            MethodInfo method = null;
            if (HtmlPage.Scriptable.TryGetValue(parts[0], out target))
                method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length && m.IsDefined(typeof(ScriptableMemberAttribute)));
            if (method == null) { output.WriteLine("script error: no scriptable member " + member); return; }
            try { method.Invoke(target, method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray()); }
            catch (TargetInvocationException e) { output.WriteLine("script error: " + e.InnerException.Message); }
        }

        private static IEnumerable<UIElement> Tree(UIElement e)
        {
            yield return e;
            foreach (UIElement child in e.VisualChildren.ToList())
                foreach (UIElement d in Tree(child)) yield return d;
        }

        /// <summary>An x:Name, or else the text of a button or text block; open child windows first, newest first.</summary>
        public UIElement Find(string name)
        {
            List<UIElement> all = Application.Roots.Reverse().SelectMany(Tree).ToList();
            return all.FirstOrDefault(e => ((FrameworkElement)e).Name == name)
                ?? all.FirstOrDefault(e => (e is Button && Equals(((Button)e).Content, name)) || (e is TextBlock && ((TextBlock)e).Text == name));
        }

        private void Show(UIElement e, string indent)
        {
            FrameworkElement f = (FrameworkElement)e;
            StringBuilder s = new StringBuilder(indent + e.GetType().Name);
            if (!string.IsNullOrEmpty(f.Name)) s.Append(" #" + f.Name);
            if (e is TextBlock) s.Append(" \"" + ((TextBlock)e).Text.Replace("\n", "\\n") + "\"");
            if (e is TextBox) s.Append(" \"" + ((TextBox)e).Text.Replace("\n", "\\n") + "\"");
            if (e is ChildWindow) s.Append(" title=\"" + ((ChildWindow)e).Title + "\"");
            if (e.Visibility == Visibility.Collapsed) s.Append(" collapsed");
            Point p = e.AbsolutePosition;
            s.AppendFormat(CultureInfo.InvariantCulture, " at {0:0.#},{1:0.#} size {2:0.#}x{3:0.#}", p.X, p.Y, e.RenderSize.Width, e.RenderSize.Height);
            if (e.Opacity != 1) s.Append(" opacity=" + e.Opacity.ToString(CultureInfo.InvariantCulture));
            if (e.RenderTransform != null) s.Append(" transform=" + e.RenderTransform);
            if (e.Effect != null) s.Append(" effect=" + e.Effect);
            if (f.Cursor != null) s.Append(" cursor=" + f.Cursor);
            if (e is Image && ((Image)e).Source != null) s.Append(" source=" + ((Image)e).Source);
            if (e is Shape && ((Shape)e).Fill != null) s.Append(" fill=" + ((Shape)e).Fill);
            if (e is TextBlock && ((TextBlock)e).Foreground != null) s.Append(" foreground=" + ((TextBlock)e).Foreground);
            if (e is TextBlock && ((TextBlock)e).TextDecorations != null) s.Append(" " + ((TextBlock)e).TextDecorations);
            if (e is TextBlock && ((TextBlock)e).FontSize != 11) s.Append(" fontsize=" + ((TextBlock)e).FontSize);
            if (e is Line) { Line l = (Line)e; s.AppendFormat(CultureInfo.InvariantCulture, " line {0:0.#},{1:0.#} {2:0.#},{3:0.#}", l.X1, l.Y1, l.X2, l.Y2); }
            if (e is Path && ((Path)e).Data != null) s.Append(" data=" + ((Path)e).Data);
            if (e is ListBox) s.Append(" selected=" + ((ListBox)e).SelectedIndex);
            if (e is InkPresenter) s.Append(" strokes=" + string.Join(" ", ((InkPresenter)e).Strokes.Select(k => k.StylusPoints.Count + "pt")));
            output.WriteLine(s);
            foreach (UIElement child in e.VisualChildren) Show(child, indent + "  ");
        }
    }
}
