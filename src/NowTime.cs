/*
 * Wraps a DateTime for data binding and announces a change of its formatted string whenever the
 * stored value changes.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace ClockAndStopper
{
    public class NowTime : INotifyPropertyChanged
    {
        DateTime nowTimeValue;
        public DateTime NowTimeValue
        {
            get
            {
                return nowTimeValue;
            }

            set
            {
                // Setting an equal value raises nothing.
                if (nowTimeValue != value)
                {
                    nowTimeValue = value;
                    if(PropertyChanged!=null)
                        PropertyChanged(this, new PropertyChangedEventArgs("NowTimeString"));
                }
            }
        }

        public string NowTimeString
        {
            get
            {
                // The hh part is the 12-hour clock with no AM/PM, so 15:04:09 shows as 03:04:09.
                return NowTimeValue.ToString("hh:mm:ss");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

}
