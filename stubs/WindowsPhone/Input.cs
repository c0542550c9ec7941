// Stand-in for the Windows Phone Silverlight runtime (System.Windows.Input): keys and gestures.
namespace System.Windows.Input
{
    /// <summary>
    /// Only these keys, with Unknown as 0; Silverlight's Key has many more and gives Unknown the
    /// value 255.
    /// </summary>
    public enum Key
    {
        Unknown,
        Back,
        Left,
        Right,
        Delete,
        D0, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        NumPad0, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
        Subtract
    }

    [Flags]
    public enum ModifierKeys
    {
        None = 0,
        Control = 2
    }

    // The phone's keyboard holds no modifier keys.
    public static class Keyboard
    {
        public static ModifierKeys Modifiers => ModifierKeys.None;
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key, int platformKeyCode)
        {
            Key = key;
            PlatformKeyCode = platformKeyCode;
        }

        public Key Key { get; }

        public int PlatformKeyCode { get; }

        public bool Handled { get; set; }
    }

    public class GestureEventArgs : RoutedEventArgs
    {
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
    }
}
