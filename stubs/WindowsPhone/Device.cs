// Stand-in for the phone itself (its screen, touch and keys): reads one command a line, lets the timers that are due
// tick before each, and prints the screen after each. Not part of the Windows Phone runtime.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Phone.Controls.Primitives;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public static class Device
    {
        static readonly StringBuilder said = new StringBuilder();

        // Raises the application's Launching.
        public static void Launch()
        {
            PhoneApplicationService.Current.Launch();
        }

        // Prints the first screen, once the timers started at load have ticked, then takes commands until back
        // or the end of the input.
        public static void Run(TextReader input)
        {
            DateTime first = DispatcherTimer.NextDue(DateTime.MaxValue);
            DispatcherTimer.Run(first == DateTime.MaxValue ? DateTime.UtcNow : first);
            Console.Write(Screen());
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "back")
            {
                Console.Write(Command(line));
            }
            Command("back");
        }

        // One command (tap E, hold E MS, slide E MS, flick E K, type E TEXT, key E NAME, wait MS, back); returns what the phone shows.
        public static string Command(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault();
            int.TryParse(words.LastOrDefault(), out int number);
            try
            {
                DispatcherTimer.Run(DateTime.UtcNow);
                if (command == "back")
                {
                    PhoneApplicationService.Current.Close();
                    return "";
                }
                if (command == "wait")
                {
                    Wait(number);
                }
                else if (words.Length < 2)
                {
                    Say("commands: tap E, hold E MS, slide E MS, flick E K, type E TEXT, key E NAME, wait MS, back");
                }
                else
                {
                    Act(command, Find(words[1]), words[1], words.Length > 2 ? words[2] : "", number);
                }
            }
            catch (Exception e) when (Application.Current.Handles(e))
            {
            }
            return Screen();
        }

        static void Act(string command, FrameworkElement element, string name, string argument, int number)
        {
            if (element == null)
            {
                Say(name + " is not shown");
            }
            else if (command == "tap")
            {
                element.Tap();
            }
            else if ((command == "hold" || command == "slide") && element is Button button)
            {
                button.RaiseHold();
                Wait(number);
                button.Release(command == "hold");
            }
            else if (command == "flick" && element is LoopingSelector selector)
            {
                selector.Flick(number);
            }
            else if (command == "type" && element is TextBox box)
            {
                foreach (char c in argument)
                {
                    box.Press(c >= '0' && c <= '9' ? Key.D0 + (c - '0') : Key.Unknown, c == '-' ? 189 : 0, c);
                }
            }
            else if (command == "key" && element is TextBox keyed && Enum.TryParse(argument, out Key key))
            {
                keyed.Press(key, 0, '\0');
            }
            else
            {
                Say("can't " + command + " " + name + " " + argument);
            }
        }

        static void Wait(int milliseconds)
        {
            DispatcherTimer.Run(DateTime.UtcNow.AddMilliseconds(milliseconds));
        }

        internal static void Say(string text)
        {
            said.AppendLine(text);
        }

        // What was said since the last screen, then the screen: a numbered line per element that shows something.
        public static string Screen()
        {
            var screen = new StringBuilder(said.ToString());
            said.Clear();
            FrameworkElement top = Application.Current.RootVisual;
            screen.AppendLine("== " + ((top as ContentControl)?.Content ?? top)?.GetType().Name);
            List<(FrameworkElement Element, int Depth)> shown = Shown();
            for (int i = 0; i < shown.Count; i++)
            {
                FrameworkElement e = shown[i].Element;
                string text = string.Join(" ", new[] { e.GetType().Name, e.Name, e.Shows.Trim() }.Where(s => s != null && s != ""));
                screen.AppendLine($"{i + 1,2} {new string(' ', 2 * shown[i].Depth)}{text}");
            }
            return screen.ToString();
        }

        static FrameworkElement Find(string name)
        {
            List<(FrameworkElement Element, int Depth)> shown = Shown();
            if (int.TryParse(name, out int number))
            {
                return number >= 1 && number <= shown.Count ? shown[number - 1].Element : null;
            }
            return shown.Find(e => e.Element.Name == name).Element;
        }

        static List<(FrameworkElement, int)> Shown()
        {
            var shown = new List<(FrameworkElement, int)>();
            Walk(Application.Current.RootVisual, 0, shown);
            return shown;
        }

        static void Walk(FrameworkElement element, int depth, List<(FrameworkElement, int)> shown)
        {
            if (element == null || element.Visibility == Visibility.Collapsed)
            {
                return;
            }
            if (element.Shows != null)
            {
                shown.Add((element, depth++));
            }
            foreach (FrameworkElement inside in element.Inside)
            {
                Walk(inside, depth, shown);
            }
        }
    }
}
