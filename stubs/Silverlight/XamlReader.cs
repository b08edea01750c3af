// Stand-in for Silverlight's XAML parser: builds a component from its embedded XAML by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    /// <summary>
    /// Silverlight's XamlReader has a public Load(string) that parses XAML text; this stub has none
    /// and reads XAML only from an assembly's embedded resource through LoadComponent.
    /// </summary>
    public static class XamlReader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static Dictionary<string, Type> silverlightTypes;

        private class Context
        {
            public Dictionary<string, object> Scope = new Dictionary<string, object>();
            public object Component;
            public Assembly Assembly;
            public List<object> Building = new List<object>();
        }

        internal static void LoadComponent(object component, Uri address)
        {
            string text = address.OriginalString;
            string assemblyName = text.TrimStart('/').Split(';')[0];
            Assembly assembly = Assembly.Load(assemblyName);
            XElement root;
            using (var stream = assembly.GetManifestResourceStream(text))
            {
                if (stream == null) throw new ArgumentException("No XAML at " + text);
                root = XElement.Load(stream);
            }
            Context context = new Context { Component = component, Assembly = assembly };
            if (component is DependencyObject) ((DependencyObject)component).Scope = context.Scope;
            Apply(component, root, context);
        }

        private static Type Resolve(XName name, Context context)
        {
            string ns = name.NamespaceName;
            if (ns.StartsWith("clr-namespace:"))
            {
                string[] parts = ns.Substring(14).Split(';');
                string full = parts[0] + "." + name.LocalName;
                if (parts.Length > 1) return Assembly.Load(parts[1].Substring(parts[1].IndexOf('=') + 1)).GetType(full, true);
                return context.Assembly.GetType(full, true);
            }
            if (silverlightTypes == null)
            {
                silverlightTypes = new Dictionary<string, Type>();
                foreach (Type t in typeof(UIElement).Assembly.GetExportedTypes()) silverlightTypes[t.Name] = t;
            }
            Type found;
            // An unknown element name throws ArgumentException here, while Silverlight's XAML
            // parser reports it as a XamlParseException.
            if (!silverlightTypes.TryGetValue(name.LocalName, out found)) throw new ArgumentException("Unknown XAML type " + name.LocalName);
            return found;
        }

        private static object Build(XElement element, Context context)
        {
            Type type = Resolve(element.Name, context);
            if (type == typeof(DataTemplate))
            {
                XElement content = element.Elements().FirstOrDefault();
                DataTemplate template = new DataTemplate();
                template.Build = delegate(object item)
                {
                    Context inner = new Context { Component = context.Component, Assembly = context.Assembly, Scope = new Dictionary<string, object>(), Building = new List<object>(context.Building) };
                    FrameworkElement built = (FrameworkElement)Build(content, inner);
                    built.Scope = inner.Scope;
                    built.DataContext = item;
                    return built;
                };
                return template;
            }
            object target = Activator.CreateInstance(type);
            Apply(target, element, context);
            return target;
        }

        private static void Apply(object target, XElement element, Context context)
        {
            context.Building.Add(target);
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration) continue;
                string local = attribute.Name.LocalName;
                if (attribute.Name.Namespace == X || (attribute.Name.Namespace != XNamespace.None && !attribute.Name.NamespaceName.StartsWith("clr-namespace:") && !local.Contains(".")))
                {
                    if (attribute.Name == X + "Name") Register(target, attribute.Value, context);
                    continue;
                }
                if (local == "Name") Register(target, attribute.Value, context);
                if (local.Contains("."))
                {
                    string[] parts = local.Split('.');
                    XNamespace ns = attribute.Name.Namespace == XNamespace.None ? element.GetDefaultNamespace() : attribute.Name.Namespace;
                    DependencyProperty dp = DependencyProperty.Find(Resolve(ns + parts[0], context), parts[1]);
                    ((DependencyObject)target).SetValue(dp, Convert(attribute.Value, dp.PropertyType, context));
                    continue;
                }
                EventInfo evt = target.GetType().GetEvent(local);
                if (evt != null)
                {
                    MethodInfo handler = context.Component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, context.Component, handler));
                    continue;
                }
                string value = attribute.Value;
                if (value.StartsWith("{Binding"))
                {
                    FrameworkElement fe = (FrameworkElement)target;
                    if (fe.Bindings == null) fe.Bindings = new List<KeyValuePair<string, string>>();
                    // Only the path is kept, taken from {Binding X} or {Binding Path=X}.
                    // Silverlight's Binding extension also takes settings such as Mode, Converter
                    // or ElementName, and those are not split off here.
                    string path = value.Substring(8).TrimEnd('}').Trim();
                    if (path.StartsWith("Path=")) path = path.Substring(5);
                    fe.Bindings.Add(new KeyValuePair<string, string>(local, path));
                    continue;
                }
                PropertyInfo property = Property(target.GetType(), local);
                property.SetValue(target, value.StartsWith("{StaticResource") ? Lookup(value.Substring(15).TrimEnd('}').Trim(), context) : Convert(value, property.PropertyType, context));
            }
            foreach (XElement child in element.Elements())
            {
                string local = child.Name.LocalName;
                if (local.Contains("."))
                {
                    string name = local.Substring(local.IndexOf('.') + 1);
                    PropertyInfo property = Property(target.GetType(), name, false);
                    object current = property == null ? null : property.GetValue(target);
                    if (property == null)
                        ((DependencyObject)target).SetValue(DependencyProperty.Find(Resolve(child.Name.Namespace + local.Split('.')[0], context), name), Build(child.Elements().First(), context));
                    else if (current is IDictionary)
                        foreach (XElement item in child.Elements())
                        {
                            object built = Build(item, context);
                            string key = (string)item.Attribute(X + "Key") ?? (string)item.Attribute(X + "Name");
                            ((IDictionary)current)[key] = built;
                        }
                    else if (current is IList && !(current is UIElement))
                        foreach (XElement item in child.Elements()) ((IList)current).Add(Build(item, context));
                    else
                        property.SetValue(target, Build(child.Elements().First(), context));
                }
                else
                    SetContent(target, Build(child, context));
            }
            context.Building.Remove(target);
        }

        private static void Register(object target, string name, Context context)
        {
            context.Scope[name] = target;
            if (target is FrameworkElement) ((FrameworkElement)target).Name = name;
            if (target is Storyboard) ((Storyboard)target).Scope = context.Scope;
        }

        private static void SetContent(object target, object content)
        {
            ContentPropertyAttribute attribute = (ContentPropertyAttribute)Attribute.GetCustomAttribute(target.GetType(), typeof(ContentPropertyAttribute));
            PropertyInfo property = Property(target.GetType(), attribute.Name);
            object current = property.GetValue(target);
            if (current is IList && !(content is IList)) ((IList)current).Add(content);
            else property.SetValue(target, content);
        }

        private static PropertyInfo Property(Type type, string name, bool required = true)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null) return p;
            }
            if (!required) return null;
            throw new ArgumentException("No property " + name + " on " + type.Name);
        }

        private static object Lookup(string key, Context context)
        {
            for (int i = context.Building.Count - 1; i >= 0; i--)
            {
                FrameworkElement fe = context.Building[i] as FrameworkElement;
                if (fe != null && fe.Resources.ContainsKey(key)) return fe.Resources[key];
            }
            return Application.Current.Resources[key];
        }

        internal static void ApplyBinding(FrameworkElement target, string property, string path, object source)
        {
            object value = source;
            foreach (string part in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
                value = value == null ? null : value.GetType().GetProperty(part).GetValue(value);
            PropertyInfo p = Property(target.GetType(), property);
            if (value is string && p.PropertyType != typeof(string) && p.PropertyType != typeof(object)) value = Convert((string)value, p.PropertyType, null);
            p.SetValue(target, value);
        }

        private static double Number(string s) { return s == "Auto" ? double.NaN : double.Parse(s, CultureInfo.InvariantCulture); }

        private static double[] Numbers(string s) { return s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray(); }

        internal static object Convert(string s, Type type, object context)
        {
            if (type == typeof(string) || type == typeof(object)) return s;
            if (type == typeof(double)) return Number(s);
            if (type == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(s);
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type == typeof(Thickness))
            {
                double[] n = Numbers(s);
                return n.Length == 1 ? new Thickness(n[0]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(Point)) { double[] n = Numbers(s); return new Point(n[0], n[1]); }
            if (type == typeof(Color))
            {
                if (!s.StartsWith("#")) return typeof(Colors).GetProperty(s).GetValue(null);
                uint v = uint.Parse(s.Substring(1), NumberStyles.HexNumber);
                return Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            }
            if (type == typeof(Brush)) return new SolidColorBrush((Color)Convert(s, typeof(Color), context));
            if (type == typeof(ImageSource)) return new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
            // The path markup is stored as plain text, whereas Silverlight parses it into a
            // PathGeometry made of figures.
            if (type == typeof(Geometry)) return new Geometry { Text = s };
            if (type == typeof(Cursor)) return typeof(Cursors).GetField(s).GetValue(null);
            if (type == typeof(GridLength))
                return s == "Auto" ? new GridLength(0, false, true) : s.EndsWith("*") ? new GridLength(s == "*" ? 1 : Number(s.TrimEnd('*')), true) : new GridLength(Number(s));
            if (type == typeof(Duration)) return new Duration(TimeSpan.Parse(s, CultureInfo.InvariantCulture));
            if (type == typeof(PropertyPath)) return new PropertyPath(s);
            throw new ArgumentException("Cannot convert '" + s + "' to " + type.Name);
        }
    }
}
