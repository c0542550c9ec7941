/*
 * Counts down from a fixed duration and exposes the remaining time for data binding. A Stopwatch
 * measures elapsed time, while a DispatcherTimer polls it and publishes the remaining time as
 * Value and as separate hour, minute and second properties, each raising change notification only
 * when it differs. When the elapsed time reaches the full duration, both timers stop, Value
 * becomes zero and Expired is raised. Stop pauses without resetting the Stopwatch, so Start
 * resumes from the time already used.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;

namespace ClockAndStopper
{
    public class MyTimer : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public delegate void MyTimerEventHandler(object sender, System.EventArgs e);
        public event MyTimerEventHandler Expired;

        // Timer
        TimeSpan _fullTime;
        DispatcherTimer _updaterTimer;
        Stopwatch _timer;

        // Contents
        int _seconds;
        int _minutes;
        int _hours;
        TimeSpan _value;
        bool _stopButtonEnabled;

        public int Seconds
        {
            get
            {
                return _seconds;
            }

            set
            {
                if (_seconds != value)
                {
                    _seconds = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Seconds"));
                        PropertyChanged(this, new PropertyChangedEventArgs("SecondsToString"));
                    }
                }
            }
        }

        public string SecondsToString
        {
            get
            {
                return _seconds.ToString();
            }
        }

        public int Minutes
        {
            get
            {
                return _minutes;
            }

            set
            {
                if (_minutes != value)
                {
                    _minutes = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Minutes"));
                        PropertyChanged(this, new PropertyChangedEventArgs("MinutesToString"));
                    }
                }
            }
        }

        public string MinutesToString
        {
            get
            {
                return Minutes.ToString();
            }
        }

        public int Hours
        {
            get
            {
                return _hours;
            }

            set
            {
                if (_hours != value)
                {
                    _hours = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Hours"));
                        PropertyChanged(this, new PropertyChangedEventArgs("HoursToString"));
                    }
                }
            }
        }

        public string HoursToString
        {
            get
            {
                return Hours.ToString();
            }
        }

        public TimeSpan Value
        {
            get
            {
                return _value;
            }

            set
            {
                if (_value != value)
                {
                    _value = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                        PropertyChanged(this, new PropertyChangedEventArgs("ValueToString"));
                    }
                }
            }
        }

        public string ValueToString
        {
            get
            {
                // Only minutes and seconds are shown, so 1:02:03 left displays as "02:03".
                return _value.ToString("mm':'ss");
            }
        }

        public bool StopButtonEnabled
        {
            get
            {
                return _stopButtonEnabled;
            }

            set
            {
                if (_stopButtonEnabled != value)
                {
                    _stopButtonEnabled = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("StopButtonEnabled"));
                    }
                }
            }
        }
        
        public MyTimer(int hour, int minute, int second)
        {
            // A negative duration makes the first tick expire at once, since elapsed time is never
            // below it.
            _fullTime = new TimeSpan(hour, minute, second);

            _updaterTimer = new DispatcherTimer();
            _updaterTimer.Tick += new EventHandler(UpdaterTimer_Tick);
            // This TimeSpan is 100 ticks of 100 ns, which is 10 microseconds, so the refresh runs
            // as often as the dispatcher allows.
            _updaterTimer.Interval = new TimeSpan(100);

            _timer = new Stopwatch();

            // Nothing in this class changes this flag after it is set here.
            _stopButtonEnabled = true;
        }

        public MyTimer(int minute, int second)
            : this(0, minute, second)
        {

        }

        void UpdaterTimer_Tick(object sender, EventArgs e)
        {
            // With a full time of 1:30 and 20.5 s elapsed, Value becomes 1:09.5, giving Minutes 1
            // and Seconds 9.
            if (_fullTime > _timer.Elapsed)
            {
                Value = _fullTime.Subtract(_timer.Elapsed);
            }
            else
            {
                _timer.Stop();
                _updaterTimer.Stop();
                Value = TimeSpan.Zero;
                // Expired handlers run before the lines below, so they still see the previous
                // Hours, Minutes and Seconds.
                if (Expired != null)
                    Expired(this, new EventArgs());
            }

            // These are set on every tick, but their setters only notify when the whole unit
            // changes, about once per second for Seconds.
            Hours = Value.Hours;
            Minutes = Value.Minutes;
            Seconds = Value.Seconds;
        }

        /// <summary>
        /// After expiry the Stopwatch still holds the full time, so starting again expires on the
        /// first tick.
        /// </summary>
        public void Start()
        {
            _timer.Start();
            _updaterTimer.Start();
        }
        
        public void Stop()
        {
            _timer.Stop();
            _updaterTimer.Stop();
        }

    }
}
