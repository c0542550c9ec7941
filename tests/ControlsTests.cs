/*
 * Starts the demo's controls screen and drives it through Device.Command, just as typed command
 * lines would. Each test then checks either the printed screen or the controls' own properties.
 */
using System.Windows.Controls;
using ClockAndStopper;
using WindowsPhone;
using Xunit;

namespace ClockAndStopper.Tests
{
    // The controls as `example -- controls` shows them: an UpDown (1 to 3 on the screen) and a NumericTextBox (4).
    public class ControlsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh App. The App
        /// constructor clears every running DispatcherTimer, so a repeat left running by one test
        /// cannot tick in the next.
        /// </summary>
        readonly StackPanel controls = (StackPanel)Program.Start(new[] { "controls" }).RootVisual;

        [Fact]
        public void UpDownCountsWithinItsBoundsAndRepeatsWhileHeld()
        {
            var upDown = (UpDown)controls.Children[0];
            for (int i = 0; i < 3; i++)
                Device.Command("tap UpButton");
            // After three taps, the second screen line, the UpDown's TextBlock named Text, must
            // read 3.
            Assert.Contains(" 2 TextBlock Text 3", Device.Screen());
            for (int i = 0; i < 4; i++)
                Device.Command("tap DownButton");
            // Four taps down from 3 end at 0, not -1, so the lower bound holds.
            Assert.Equal(0, upDown.Value);

            // The hold repeats; the release counts one more and stops the repeat.
            Device.Command("hold UpButton 1000");
            int held = upDown.Value;
            // The wide range allows for how far the real-time sleeps in the dispatcher loop drift
            // during one held second.
            Assert.InRange(held, 3, 12);
            Device.Command("wait 300");
            Assert.Equal(held, upDown.Value);
            // With the maximum set to the value just reached, a further hold must stop there.
            upDown.MaxValue = held;
            Device.Command("hold UpButton 300");
            Assert.Equal(upDown.MaxValue, upDown.Value);

            // A finger slid off before it lifts clicks nothing, and the repeat stops all the same.
            Device.Command("slide DownButton 300");
            held = upDown.Value;
            Device.Command("wait 300");
            Assert.Equal(held, upDown.Value);
        }

        [Fact]
        public void NumericTextBoxKeepsAnInteger()
        {
            var box = (NumericTextBox)controls.Children[1];
            Device.Command("tap 4");
            Device.Command("type 4 12a3");
            // The tap puts the caret after the box's 0, so 1, 2 and 3 follow it and the a is
            // refused.
            Assert.Equal("0123", box.Text);

            Device.Command("type 4 -");
            Device.Command("key 4 Left");
            Device.Command("type 4 -");
            // A minus is refused at the end and one place in from it.
            Assert.Equal("0123", box.Text);
            for (int i = 0; i < 3; i++)
                Device.Command("key 4 Left");
            Device.Command("type 4 -");
            Device.Command("key 4 Left");
            Device.Command("type 4 -");
            // Three more Lefts bring the caret to 0, where the minus goes in. A second minus typed
            // there is refused.
            Assert.Equal("-0123", box.Text);

            box.Text = "4x-2";
            // Text set from code is filtered too, so the x and the inner minus go.
            Assert.Equal("42", box.Text);
            Device.Command("tap 4");
            Device.Command("key 4 Back");
            Device.Command("key 4 Back");
            Assert.Equal("4", box.Text);
        }
    }
}
