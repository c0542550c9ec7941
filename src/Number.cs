/*
 * Wraps an int as the item type for the minute and second selectors.
 */
namespace ClockAndStopper
{
    public class Number
    {
        public Number(int value)
        {
            Value = value;
        }

        public int Value
        {
            get;
            set;
        }
    }
}
