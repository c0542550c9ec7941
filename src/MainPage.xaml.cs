/*
 * Runs a phone page with three tools: a live clock, a stopwatch with lap times and a list of
 * countdown timers. The constructor builds each tool's timers and collections and binds them to
 * named controls. The clock's DispatcherTimer pushes DateTime.Now into a NowTime object, and the
 * bound text updates through its change notification. The stopwatch pairs a Stopwatch, which keeps
 * the real elapsed time, with a faster DispatcherTimer that only repaints it, while button clicks
 * switch between three button visibility states. Countdown entries are MyTimer objects built from
 * two 0–59 selectors and kept in an observable list shown by TimerList.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Threading;

namespace ClockAndStopper
{
    public partial class MainPage : PhoneApplicationPage
    {
        #region Clock
        /// <summary>
        /// Ticks every 100 ms once the page has loaded, and each tick refreshes time.
        /// </summary>
        DispatcherTimer clockTimer;
        NowTime time;
        #endregion

        #region Stopper
        /// <summary>
        /// Holds the true elapsed time, and stopperTimer only reads it for display, so display lag
        /// never affects the measurement.
        /// </summary>
        Stopwatch stopwatch;
        ObservableCollection<String> partTimeList;
        DispatcherTimer stopperTimer;
        #endregion

        #region Timer
        ObservableCollection<MyTimer> timerList;
        LoopingSelectorDataSource<Number> timerMinuteList;
        LoopingSelectorDataSource<Number> timerSecondList;
        
        #endregion

        // Constructor
        public MainPage()
        {
            // Must run first, because the initializers below assign to controls it creates.
            InitializeComponent();

            InitializeClockComponents();
            InitializeStopperComponents();
            InitializeTimerComponent();
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            clockTimer.Start();

            // Date and weekday are set only here and are not refreshed by clock ticks.
            DateTextBlock.Text = DateTime.Now.ToShortDateString();
            DayTextBlock.Text = DateTime.Now.DayOfWeek.ToString();
        }

        #region Clock
        private void InitializeClockComponents()
        {
            clockTimer = new DispatcherTimer();
            clockTimer.Interval = TimeSpan.FromMilliseconds(100);
            clockTimer.Tick += new EventHandler(ClockTimer_Tick);

            time = new NowTime();
            TimeTextBlock.DataContext = time;
        }

        private void ClockTimer_Tick(object sender, EventArgs e)
        {
            time.NowTimeValue = DateTime.Now;
        }
        #endregion

        #region Stopper
        void InitializeStopperComponents()
        {
            partTimeList = new ObservableCollection<string>();
            stopwatch = new Stopwatch();
            stopperTimer = new DispatcherTimer();
            stopperTimer.Interval = TimeSpan.FromMilliseconds(30);
            stopperTimer.Tick += new EventHandler(stopperTimer_Tick);

            StopperList.ItemsSource = partTimeList;
        }
        void stopperTimer_Tick(object sender, EventArgs e)
        {
            // The mm part is only the minutes component, so hours are dropped; for 1 min 5.237 s
            // this shows "01:05." here and "237" below.
            StopperTime.Text = stopwatch.Elapsed.ToString(@"mm':'ss'.'");
            StopperMilisecondTime.Text = stopwatch.Elapsed.ToString(@"fff");
        }

        void StopperStartButton_Click(object sender, RoutedEventArgs e)
        {
            stopwatch.Start();
            stopperTimer.Start();
            StartButtonsVisibility();
        }

        void StopperStopButton_Click(object sender, RoutedEventArgs e)
        {
            stopwatch.Stop();
            stopperTimer.Stop();
            StopButtonsVisibility();
        }

        void StopperContinueButton_Click(object sender, RoutedEventArgs e)
        {
            stopwatch.Start();
            stopperTimer.Start();
            StartButtonsVisibility();
        }

        void StopperPartTimeButton_Click(object sender, RoutedEventArgs e)
        {
            // Laps keep four fractional digits, e.g. "01:05.2370", unlike the three shown live.
            partTimeList.Add(stopwatch.Elapsed.ToString(@"mm':'ss'.'ffff"));
        }

        void StopperResetButton_Click(object sender, RoutedEventArgs e)
        {
            // The text is reset by hand because the stopped display timer will not repaint it.
            stopwatch.Reset();
            stopperTimer.Stop();
            partTimeList.Clear();
            StopperTime.Text = "00:00.";
            StopperMilisecondTime.Text = "000";
            ResetButtonsVisibility();
        }

        /// <summary>
        /// Running state: Stop and lap buttons show, Start and Continue hide.
        /// </summary>
        void StartButtonsVisibility()
        {
            StopperStartButton.Visibility = Visibility.Collapsed;
            StopperContinueButton.Visibility = Visibility.Collapsed;
            StopperStopButton.Visibility = Visibility.Visible;
            StopperPartTimeButton.Visibility = Visibility.Visible;
        }

        void ResetButtonsVisibility()
        {
            StopperStartButton.Visibility = Visibility.Visible;
            StopperContinueButton.Visibility = Visibility.Collapsed;
            StopperStopButton.Visibility = Visibility.Collapsed;
            StopperPartTimeButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Paused state: only Continue shows, so no lap can be taken while stopped.
        /// </summary>
        void StopButtonsVisibility()
        {
            StopperStartButton.Visibility = Visibility.Collapsed;
            StopperContinueButton.Visibility = Visibility.Visible;
            StopperStopButton.Visibility = Visibility.Collapsed;
            StopperPartTimeButton.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Timer
        void InitializeTimerComponent()
        {
            timerList = new ObservableCollection<MyTimer>();
            TimerList.ItemsSource = timerList;

            // Both selectors offer 0 to 59, each with its own source so their selections stay
            // independent.
            timerMinuteList = new LoopingSelectorDataSource<Number>(Enumerable.Range(0, 60).Select(i => new Number(i)));
            timerSecondList = new LoopingSelectorDataSource<Number>(Enumerable.Range(0, 60).Select(i => new Number(i)));

            TimerMinuteSelector.DataSource = timerMinuteList;
            TimerSecondSelector.DataSource = timerSecondList;
        }

        void TimerStartButton_Click(object sender, RoutedEventArgs e)
        {
            // A 0:00 choice is ignored, so each created timer has a positive duration; 0 min 5 s
            // passes, 0 min 0 s does not.
            if (((Number)timerMinuteList.SelectedItem).Value > 0 ||
                ((Number)timerSecondList.SelectedItem).Value > 0)
            {
                MyTimer t = new MyTimer(((Number)timerMinuteList.SelectedItem).Value, ((Number)timerSecondList.SelectedItem).Value);
                timerList.Add(t);
                t.Start();
                t.Expired += Timer_Expired;
            }
        }

        /// <summary>
        /// The sender is the expired MyTimer, and disabling its stop button leaves its row in the
        /// list.
        /// </summary>
        void Timer_Expired(object sender, EventArgs e)
        {
            MessageBox.Show("Expired a timer!");
            (sender as MyTimer).StopButtonEnabled = false;
        }

        void TimerStopButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if(button == null)
                return;
            
            // Each row's button inherits that row's MyTimer as DataContext, which is how the click
            // finds its timer.
            var timer = button.DataContext as MyTimer;
            timer.Stop();
            timer.StopButtonEnabled = false;
        }

        void TimerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection at once keeps tapped rows from staying selected.
            TimerList.SelectedItem = null;
        }

        #endregion
    }
}
