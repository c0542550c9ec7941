// Stand-in for the Windows Phone Silverlight runtime: its XAML reader and one-way data binding.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    static class Xaml
    {
        internal const string X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static XElement Read(Assembly assembly, string path)
        {
            Stream stream = assembly.GetManifestResourceStream(path);
            return stream == null ? null : XElement.Load(stream);
        }

        // Sets the element's attributes on the object and adds its content; names and events go to the root.
        internal static void Fill(object target, XElement xaml, object root)
        {
            foreach (XAttribute attribute in xaml.Attributes())
            {
                if (attribute.Name == XName.Get("Name", X))
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                    ((FrameworkElement)root).Register(attribute.Value, target);
                }
                else if (attribute.Name.Namespace == XNamespace.None)
                {
                    Set(target, attribute.Name.LocalName, attribute.Value, root);
                }
            }
            foreach (XElement element in xaml.Elements())
            {
                string name = element.Name.LocalName;
                if (!name.Contains('.'))
                {
                    if (target is Panel panel)
                        panel.Children.Add((FrameworkElement)Create(element, root));
                    else
                        ((ContentControl)target).Content = Create(element, root);
                    continue;
                }
                // A property element: passed over when the stand-in has no such member.
                PropertyInfo property = target.GetType().GetProperty(name.Substring(name.IndexOf('.') + 1));
                foreach (XElement value in property == null ? Enumerable.Empty<XElement>() : element.Elements())
                {
                    if (property.GetValue(target) is IList list)
                        list.Add(Create(value, root));
                    else
                        property.SetValue(target, Create(value, root));
                }
            }
        }

        internal static object Create(XElement xaml, object root)
        {
            Type type = TypeOf(xaml.Name);
            if (type == typeof(DataTemplate))
            {
                return new DataTemplate(xaml.Elements().First(), root);
            }
            object created = Activator.CreateInstance(type);
            Fill(created, xaml, root);
            return created;
        }

        static Type TypeOf(XName name)
        {
            string space = name.NamespaceName;
            string[] spaces = space.StartsWith("clr-namespace:")
                ? new[] { space.Substring(14).Split(';')[0] }
                : new[] { "System.Windows.Controls", "System.Windows" };
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => spaces.Select(s => assembly.GetType(s + "." + name.LocalName)))
                .FirstOrDefault(type => type != null)
                ?? throw new InvalidOperationException("No element type " + name);
        }

        static void Set(object target, string name, string value, object root)
        {
            EventInfo handler = target.GetType().GetEvent(name);
            if (handler != null)
            {
                MethodInfo method = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new InvalidOperationException(root.GetType().Name + " has no method " + value);
                handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, method));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name);
            // An attribute that names no property or event of the type is passed over here,
            // whereas Silverlight's XAML parser throws a XamlParseException for it.
            if (property == null)
            {
                return;
            }
            if (value.StartsWith("{Binding "))
            {
                // The text after "{Binding " is taken whole as one property name on the
                // DataContext; Silverlight's Binding also takes dotted paths, Mode, Converter and
                // other settings.
                var binding = new Binding((FrameworkElement)target, property, value.Substring(9).TrimEnd('}').Trim());
                ((FrameworkElement)target).Bindings.Add(binding);
                binding.Update();
            }
            else if (!value.StartsWith("{"))
            {
                property.SetValue(target, To(value, property.PropertyType));
            }
        }

        internal static object To(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            return type.IsEnum ? Enum.Parse(type, value.ToString()) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    // One way, source to target: the source is the target's DataContext.
    class Binding
    {
        readonly FrameworkElement target;
        readonly PropertyInfo property;
        readonly string path;
        object source;

        internal Binding(FrameworkElement target, PropertyInfo property, string path)
        {
            this.target = target;
            this.property = property;
            this.path = path;
        }

        internal void Update()
        {
            object context = target.DataContext;
            if (context != source)
            {
                if (source is INotifyPropertyChanged old)
                    old.PropertyChanged -= SourceChanged;
                if (context is INotifyPropertyChanged now)
                    now.PropertyChanged += SourceChanged;
                source = context;
            }
            PropertyInfo read = context?.GetType().GetProperty(path);
            if (read != null)
            {
                property.SetValue(target, Xaml.To(read.GetValue(context), property.PropertyType));
            }
        }

        void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == path)
            {
                Update();
            }
        }
    }
}
