/*
 * An integer spinner kept between MinValue and MaxValue, showing its value in the Text element. A
 * tap on a button steps once; holding a button starts a 100 ms repeat timer that keeps stepping
 * until the finger lifts or the click arrives. Value is read-only from outside and starts at 0.
 */
using System;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ClockAndStopper
{
    public partial class UpDown : UserControl
    {
        int _value;
        int _minValue;
        int _maxValue;

        DispatcherTimer _upTimer;
        DispatcherTimer _downTimer;

        public int Value
        {
            get
            {
                return _value;
            }
        }

        public int MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
            }
        }

        public int MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;
            }
        }

        /// <summary>
        /// Defaults allow 0 to 100; each timer steps ten times a second while held.
        /// </summary>
        public UpDown()
        {
            InitializeComponent();

            _minValue = 0;
            _maxValue = 100;

            _upTimer = new DispatcherTimer();
            _upTimer.Tick += new EventHandler(UpTimer_Tick);
            _upTimer.Interval = TimeSpan.FromMilliseconds(100);

            _downTimer = new DispatcherTimer();
            _downTimer.Tick += new EventHandler(DownTimer_Tick);
            _downTimer.Interval = TimeSpan.FromMilliseconds(100);
        }

        void Up()
        {
            // The step is skipped when it would leave the range, so at MaxValue 100 with value 100
            // the value stays 100, but the text is refreshed either way.
            if ((_value + 1) <= _maxValue)
            {
                _value++;
            }
            Text.Text = Value.ToString();
        }

        void Down()
        {
            // Bounds are checked only against the next value, so a MinValue raised above the
            // current value does not move it.
            if ((_value-1) >= _minValue)
            {
                _value--;
            }
            Text.Text = Value.ToString();
        }

        void UpButton_Click(object sender, RoutedEventArgs e)
        {
            // Stopping the repeat here ends a hold that finishes with a click, and the click
            // itself adds one more step.
            _upTimer.Stop();
            Up();
        }

        void DownButton_Click(object sender, RoutedEventArgs e)
        {
            _downTimer.Stop();
            Down();
        }

        void UpButton_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            _upTimer.Start();
        }

        void DownButton_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            _downTimer.Start();
        }

        // The finger lifts, on the button or slid off it (then no click comes): the repeat ends.
        void Button_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _upTimer.Stop();
            _downTimer.Stop();
        }

        void UpTimer_Tick(object sender, EventArgs e)
        {
            Up();
        }

        void DownTimer_Tick(object sender, EventArgs e)
        {
            Down();
        }

    }
}
