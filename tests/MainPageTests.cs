/*
 * Tests that start the app with Program.Start and drive it through text commands to the static
 * Device.Command ("tap", "wait", "flick"). Each command returns a screen listing, which some tests
 * search for element ids or messages. The tests read state back from the MainPage's named elements
 * and the lists bound to its list boxes. They cover the clock display, the stopper's button
 * states, timers and LoopingSelectorDataSource. Parallel test runs are turned off, so only one
 * test drives Device at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using ClockAndStopper;
using Microsoft.Phone.Controls.Primitives;
using WindowsPhone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClockAndStopper.Tests
{
    // The app started as example/ starts it, driven through the device's commands.
    public class MainPageTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts its own app.
        /// </summary>
        readonly App app = Program.Start(new string[0]);

        FrameworkElement Element(string name)
        {
            // FindName looks up the element by its x:Name on the page that the root frame
            // currently shows.
            return (FrameworkElement)((MainPage)app.RootFrame.Content).FindName(name);
        }

        string Text(string name)
        {
            return ((TextBlock)Element(name)).Text;
        }

        string Stopper()
        {
            // Joins the stopper's two text blocks into one string, which reads "00:00.000" after a
            // reset.
            return Text("StopperTime") + Text("StopperMilisecondTime");
        }

        string[] ButtonsShown()
        {
            // Keeps the order of this array, so the asserts compare ordered subsets of it.
            return new[] { "StopperStartButton", "StopperStopButton", "StopperPartTimeButton", "StopperContinueButton", "ResetButton" }
                .Where(name => Element(name).Visibility == Visibility.Visible).ToArray();
        }

        [Fact]
        public void StartsShowingMainPageWithTheClock()
        {
            Assert.IsType<MainPage>(app.RootFrame.Content);
            Assert.Same(app.RootFrame, app.RootVisual);
            Device.Command("wait 300");
            DateTime now = DateTime.Now;
            // The shown time may lag the test's clock, so it accepts now, now minus 1 s or now
            // minus 2 s in 12-hour "hh:mm:ss".
            Assert.Contains(Text("TimeTextBlock"), Enumerable.Range(0, 3).Select(s => now.AddSeconds(-s).ToString("hh:mm:ss")));
            Assert.Equal(now.ToShortDateString(), Text("DateTextBlock"));
            Assert.Equal(now.DayOfWeek.ToString(), Text("DayTextBlock"));
        }

        [Fact]
        public void StopperStartsTakesPartTimesStopsContinuesAndResets()
        {
            // A tap on a hidden button is refused, and the reply says so.
            Assert.Contains("StopperStopButton is not shown", Device.Command("tap StopperStopButton"));
            Assert.Equal(new[] { "StopperStartButton", "ResetButton" }, ButtonsShown());

            Device.Command("tap StopperStartButton");
            Assert.Equal(new[] { "StopperStopButton", "StopperPartTimeButton", "ResetButton" }, ButtonsShown());
            Device.Command("wait 200");
            Assert.NotEqual("00:00.000", Stopper());
            Device.Command("tap StopperPartTimeButton");
            Device.Command("wait 100");
            Device.Command("tap StopperPartTimeButton");
            var parts = ((IEnumerable<string>)((ListBox)Element("StopperList")).ItemsSource).ToList();
            Assert.Equal(2, parts.Count);
            // The times are zero-padded with fixed width, so an ordinal compare orders them by
            // time: "00:00.200" sorts before "00:00.300".
            Assert.True(string.CompareOrdinal(parts[0], parts[1]) < 0);

            Device.Command("tap StopperStopButton");
            string stopped = Stopper();
            Device.Command("wait 200");
            Assert.Equal(stopped, Stopper());
            Assert.Equal(new[] { "StopperContinueButton", "ResetButton" }, ButtonsShown());

            Device.Command("tap StopperContinueButton");
            Device.Command("wait 200");
            Assert.True(string.CompareOrdinal(stopped, Stopper()) < 0);

            Device.Command("tap ResetButton");
            Assert.Equal("00:00.000", Stopper());
            Assert.Empty(((ListBox)Element("StopperList")).ItemsSource);
            Assert.Equal(new[] { "StopperStartButton", "ResetButton" }, ButtonsShown());
        }

        [Fact]
        public void TimersCountDownStopAndExpire()
        {
            var timers = (IList<MyTimer>)((ListBox)Element("TimerList")).ItemsSource;
            Device.Command("tap TimerStartButton");
            // With both selectors at zero, Start adds no timer.
            Assert.Empty(timers);

            Device.Command("flick TimerSecondSelector 2");
            Device.Command("tap TimerStartButton");
            // The seconds go from 2 to 60 and wrap to 0 on the 60-item loop.
            Device.Command("flick TimerSecondSelector 58");
            // Flicking the minutes by -59 from 0 wraps to 1, which makes the second timer one
            // minute long.
            Assert.Contains("12   TextBlock 0", Device.Command("flick TimerMinuteSelector -59"));
            string screen = Device.Command("tap TimerStartButton");
            Assert.Equal(2, timers.Count);

            // The second timer (1 min) is stopped through its own Stop button.
            string stop = Regex.Matches(screen, @"^ *(\d+) +Button Stop$", RegexOptions.Multiline)[1].Groups[1].Value;
            Device.Command("tap " + stop);
            Assert.False(timers[1].StopButtonEnabled);
            string left = timers[1].ValueToString;

            // At 2.2 s the 2-second timer has run out and shows its message box. The stopped timer
            // keeps its value.
            screen = Device.Command("wait 2200");
            Assert.Contains("MessageBox: Expired a timer!", screen);
            Assert.Equal("00:00", timers[0].ValueToString);
            Assert.False(timers[0].StopButtonEnabled);
            Assert.Equal(left, timers[1].ValueToString);

            // Selected by the tap, cleared again by TimerList_SelectionChanged.
            var list = (ListBox)Element("TimerList");
            int changes = 0;
            list.SelectionChanged += (sender, e) => changes++;
            // Regex.Match takes the first ListBoxItem id in the last screen listing.
            Device.Command("tap " + Regex.Match(screen, @"^ *(\d+) +ListBoxItem$", RegexOptions.Multiline).Groups[1].Value);
            Assert.Equal(2, changes);
            Assert.Null(list.SelectedItem);
        }

        [Fact]
        public void LoopingSelectorDataSourceWrapsBothWaysAndTellsItsSelection()
        {
            // The source holds the values 0 to 59, and GetPrevious on the starting item gives 59.
            var source = new LoopingSelectorDataSource<Number>(Enumerable.Range(0, 60).Select(i => new Number(i)));
            object first = source.SelectedItem;
            object last = source.GetPrevious(first);
            Assert.Equal(59, ((Number)last).Value);
            Assert.Same(first, source.GetNext(last));
            // A new Number(0) that does not come from the source gets null from GetNext.
            Assert.Null(source.GetNext(new Number(0)));

            var seen = new List<SelectionChangedEventArgs>();
            source.SelectionChanged += (sender, e) => seen.Add(e);
            source.SelectedItem = last;
            // Setting the item that is already selected raises no second event.
            source.SelectedItem = last;
            Assert.Single(seen);
            Assert.Same(first, seen[0].RemovedItems[0]);
            Assert.Same(last, seen[0].AddedItems[0]);
        }
    }
}
