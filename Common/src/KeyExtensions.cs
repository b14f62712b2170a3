using System.Windows.Input;

namespace Common
{
    public static class KeyExtensions
    {
        /// <summary>Ctrl, Alt, Shift or a Windows key (either side).</summary>
        public static bool IsModifier(this Key key)
        {
            switch (key)
            {
                case Key.LeftCtrl:
                case Key.RightCtrl:
                case Key.LeftAlt:
                case Key.RightAlt:
                case Key.LeftShift:
                case Key.RightShift:
                case Key.LWin:
                case Key.RWin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Left, Right, Up or Down.</summary>
        public static bool IsArrow(this Key key)
        {
            return key == Key.Left || key == Key.Right || key == Key.Up || key == Key.Down;
        }

        /// <summary>True when Alt is among the pressed modifiers.</summary>
        public static bool HasAlt(this ModifierKeys modifiers)
        {
            return (modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
        }
    }
}
