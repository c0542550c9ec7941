/*
 * A TextBox that keeps only digits and an optional leading minus sign, filtering twice. Key events
 * swallow any key except arrows, Backspace, Delete, digits, Ctrl combinations and a minus at the
 * start. Each text change then strips any invalid characters that got through, such as pasted
 * text, keeping the caret in place, and parses the rest; if that fails, the last valid number is
 * restored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace ClockAndStopper
{
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Last successfully parsed number, starting at 0, used to restore the text.
        /// </summary>
        int value;

        public NumericTextBox()
        {
            Text = "0";
            TextChanged += new TextChangedEventHandler(NumericTextBox_TextChanged);
        }

        void NumericTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            int caret = base.SelectionStart;

            bool hasInvalidChar = false;
            List<char> validatedChar = new List<char>();
            for (int i = 0; i < base.Text.Length; i++)
            {
                if (IsValidChar(base.Text[i], i))
                {
                    validatedChar.Add(base.Text[i]);
                }
                else
                {
                    // Each removed character at or before the caret moves it one place left.
                    // Typing 'a' into "12" after the 1 gives "1a2" with caret 2; index 1 is
                    // invalid, so the text becomes "12" with caret 1.
                    if (caret >= i)
                    {
                        caret--;
                    }
                    hasInvalidChar = true;
                }
            }

            if (hasInvalidChar)
            {
                // Any TextChanged this raises finds nothing left to strip.
                base.Text = new string(validatedChar.ToArray());
                base.SelectionStart = caret;
            }

            int newValue;
            // Parsing fails for empty text, a lone "-", or a number beyond Int32 range such as
            // "3000000000"; the text reverts and the caret goes to the end.
            if (!int.TryParse(base.Text, out newValue))
            {
                Text = value.ToString();
                base.SelectionStart = Text.Length;
            }
            else
            {
                value = newValue;
            }
        }

        bool IsValidChar(char c, int index)
        {
            // The index is the position in the current text, so only a minus in the first place
            // passes, and "--5" loses its second minus.
            if (c=='-' && index==0)
                return true;

            if (c != '0' 
                && c != '1' 
                && c != '2' 
                && c != '3' 
                && c != '4' 
                && c != '5' 
                && c != '6' 
                && c != '7' 
                && c != '8' 
                && c != '9' )
            return false;

            return true;
        }

        void HandleKeyEvent(KeyEventArgs e)
        {
            // Keys are swallowed by default and let through only by the checks below.
            e.Handled = true;
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            }
            if (e.Key == Key.Left ||
                e.Key == Key.Right ||
                e.Key == Key.Back ||
                e.Key == Key.Delete ||
                e.Key == Key.D0 ||
                e.Key == Key.D1 ||
                e.Key == Key.D2 ||
                e.Key == Key.D3 ||
                e.Key == Key.D4 ||
                e.Key == Key.D5 ||
                e.Key == Key.D6 ||
                e.Key == Key.D7 ||
                e.Key == Key.D8 ||
                e.Key == Key.D9 ||
                e.Key == Key.NumPad0 ||
                e.Key == Key.NumPad1 ||
                e.Key == Key.NumPad2 ||
                e.Key == Key.NumPad3 ||
                e.Key == Key.NumPad4 ||
                e.Key == Key.NumPad5 ||
                e.Key == Key.NumPad6 ||
                e.Key == Key.NumPad7 ||
                e.Key == Key.NumPad8 ||
                e.Key == Key.NumPad9)
            {
                e.Handled = false;
            }

            ///< Negative
            if(e.Key == Key.Subtract
                || ( e.Key == Key.Unknown && e.PlatformKeyCode == 189 ) //Hyphen-Minus
                )
            {
                // A minus passes only with the caret at the start and no minus already there.
                if (base.SelectionStart == 0)
                {
                    if (base.Text.Length == 0
                        || base.Text[0] != '-')
                        e.Handled = false;
                }
            }
        }

        /// <summary>
        /// The same filter is applied to both key down and key up.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            HandleKeyEvent(e);
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            HandleKeyEvent(e);
            base.OnKeyUp(e);
        }

    }
}
