// Stand-in for the Windows Phone Silverlight runtime (System.Windows.Threading): DispatcherTimer and the one
// dispatcher loop, on one thread, by real time.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        internal static readonly List<DispatcherTimer> Running = new List<DispatcherTimer>();
        DateTime due;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            due = DateTime.UtcNow + Interval;
            if (!Running.Contains(this))
            {
                Running.Add(this);
            }
        }

        public void Stop()
        {
            Running.Remove(this);
        }

        // The first time a running timer is due, or the given time when none is due before it.
        internal static DateTime NextDue(DateTime until)
        {
            return Running.Select(timer => timer.due).Append(until).Min();
        }

        // The dispatcher loop: each timer that is due ticks, until the given time has come.
        internal static void Run(DateTime until)
        {
            while (true)
            {
                foreach (DispatcherTimer timer in Running.ToArray())
                {
                    if (timer.due <= DateTime.UtcNow && Running.Contains(timer))
                    {
                        timer.due = DateTime.UtcNow + timer.Interval;
                        timer.Tick?.Invoke(timer, EventArgs.Empty);
                    }
                }
                DateTime now = DateTime.UtcNow;
                if (now >= until)
                {
                    return;
                }
                Thread.Sleep(TimeSpan.FromMilliseconds(Math.Max(1, (NextDue(until) - now).TotalMilliseconds)));
            }
        }
    }
}
