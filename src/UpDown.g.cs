// What the phone SDK's markup compiler writes for UpDown.xaml: a field per x:Name, and InitializeComponent().
using System;
using System.Windows;
using System.Windows.Controls;

namespace ClockAndStopper
{
    public partial class UpDown
    {
        internal Grid LayoutRoot;
        internal Button UpButton;
        internal TextBlock Text;
        internal Button DownButton;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ClockAndStopper;component/UpDown.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            UpButton = (Button)FindName("UpButton");
            Text = (TextBlock)FindName("Text");
            DownButton = (Button)FindName("DownButton");
        }
    }
}
