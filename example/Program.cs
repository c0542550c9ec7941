// The start: does the phone's part and no more. Creates the App, raises Launching, shows MainPage (or, with the
// argument "controls", an UpDown and a NumericTextBox) and hands over to the device.
using System;
using System.Windows.Controls;
using WindowsPhone;

namespace ClockAndStopper
{
    public static class Program
    {
        public static App Start(string[] args)
        {
            var app = new App();
            Device.Launch();
            if (args.Length > 0 && args[0] == "controls")
                app.RootVisual = new StackPanel { Children = { new UpDown(), new NumericTextBox() } };
            else
                app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            return app;
        }

        static void Main(string[] args)
        {
            Start(args);
            Device.Run(Console.In);
        }
    }
}
