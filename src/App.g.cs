// What the phone SDK's markup compiler writes for App.xaml.
using System;
using System.Windows;

namespace ClockAndStopper
{
    public partial class App
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ClockAndStopper;component/App.xaml", UriKind.Relative));
        }
    }
}
