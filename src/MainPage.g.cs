// What the phone SDK's markup compiler writes for MainPage.xaml: a field per x:Name, and InitializeComponent().
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls.Primitives;

namespace ClockAndStopper
{
    public partial class MainPage
    {
        internal Grid LayoutRoot;
        internal TextBlock TimeTextBlock;
        internal TextBlock DateTextBlock;
        internal TextBlock DayTextBlock;
        internal Grid StopperContainer;
        internal TextBlock StopperTime;
        internal TextBlock StopperMilisecondTime;
        internal Button StopperStartButton;
        internal Button StopperStopButton;
        internal Button StopperPartTimeButton;
        internal Button StopperContinueButton;
        internal Button ResetButton;
        internal ListBox StopperList;
        internal Grid TimerContainer;
        internal LoopingSelector TimerMinuteSelector;
        internal LoopingSelector TimerSecondSelector;
        internal ListBox TimerList;
        internal Button TimerStartButton;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ClockAndStopper;component/MainPage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            TimeTextBlock = (TextBlock)FindName("TimeTextBlock");
            DateTextBlock = (TextBlock)FindName("DateTextBlock");
            DayTextBlock = (TextBlock)FindName("DayTextBlock");
            StopperContainer = (Grid)FindName("StopperContainer");
            StopperTime = (TextBlock)FindName("StopperTime");
            StopperMilisecondTime = (TextBlock)FindName("StopperMilisecondTime");
            StopperStartButton = (Button)FindName("StopperStartButton");
            StopperStopButton = (Button)FindName("StopperStopButton");
            StopperPartTimeButton = (Button)FindName("StopperPartTimeButton");
            StopperContinueButton = (Button)FindName("StopperContinueButton");
            ResetButton = (Button)FindName("ResetButton");
            StopperList = (ListBox)FindName("StopperList");
            TimerContainer = (Grid)FindName("TimerContainer");
            TimerMinuteSelector = (LoopingSelector)FindName("TimerMinuteSelector");
            TimerSecondSelector = (LoopingSelector)FindName("TimerSecondSelector");
            TimerList = (ListBox)FindName("TimerList");
            TimerStartButton = (Button)FindName("TimerStartButton");
        }
    }
}
