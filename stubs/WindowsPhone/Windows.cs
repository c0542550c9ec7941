// Stand-in for the Windows Phone Silverlight runtime (System.Windows): the application, elements, data templates and
// the message box, with the members that ClockAndStopper calls. Not the real runtime: no layout, styles or rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Linq;
using WindowsPhone;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class Application
    {
        public Application()
        {
            // A new application is a new process: no timer of an earlier one runs on.
            Current = this;
            DispatcherTimer.Running.Clear();
        }

        public static Application Current { get; private set; }

        public FrameworkElement RootVisual { get; set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Xaml.Fill(component, Xaml.Read(Assembly.Load(parts[0]), parts[1]), component);
        }

        // An exception thrown out of a handler: true when the application's handler marks it handled.
        internal bool Handles(Exception exception)
        {
            var e = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public static class MessageBox
    {
        // The device prints the text and answers OK.
        public static void Show(string messageBoxText)
        {
            Device.Say("MessageBox: " + messageBoxText + " [OK]");
        }
    }

    public class FrameworkElement
    {
        object dataContext;
        internal readonly List<Binding> Bindings = new List<Binding>();
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public string Name { get; set; }

        public FrameworkElement Parent { get; private set; }

        public Visibility Visibility { get; set; }

        public event RoutedEventHandler Loaded;

        // Inherited from the parent when not set here.
        public object DataContext
        {
            get
            {
                return dataContext ?? Parent?.DataContext;
            }
            set
            {
                dataContext = value;
                Refresh();
            }
        }

        public object FindName(string name)
        {
            return names.TryGetValue(name, out object element) ? element : null;
        }

        internal void Register(string name, object element)
        {
            names[name] = element;
        }

        // The elements shown inside this one, in tree order.
        internal virtual IEnumerable<FrameworkElement> Inside => Enumerable.Empty<FrameworkElement>();

        // What the device prints on this element's line; null when it shows nothing of its own.
        internal virtual string Shows => null;

        internal virtual void Tap()
        {
        }

        internal void Adopt(object child)
        {
            if (child is FrameworkElement element)
            {
                element.Parent = this;
                element.Refresh();
            }
        }

        // Re-reads the bindings here and below, as the DataContext they see may have changed.
        internal void Refresh()
        {
            foreach (Binding binding in Bindings)
            {
                binding.Update();
            }
            foreach (FrameworkElement element in Inside)
            {
                element.Refresh();
            }
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    // Keeps the XAML of its content and builds a fresh tree from it for each item, its events hooked to the same root.
    public class DataTemplate
    {
        readonly XElement content;
        readonly object root;

        internal DataTemplate(XElement content, object root)
        {
            this.content = content;
            this.root = root;
        }

        internal FrameworkElement LoadContent()
        {
            return (FrameworkElement)Xaml.Create(content, root);
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}
