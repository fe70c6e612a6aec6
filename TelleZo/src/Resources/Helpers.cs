using System.Windows.Input;

namespace TelleZo.Resources
{
    /// <summary>
    /// Key filters for the text boxes' KeyDown handlers: a key the filter rejects is marked handled
    /// by the caller, so it never reaches the text box. Editing and moving keys always pass.
    /// </summary>
    public static class Helpers
    {
        /// <summary>Digits (main row and keypad) and the editing keys.</summary>
        public static bool IsValidNumberKey(KeyEventArgs e)
        {
            return IsDigit(e.Key) || IsEditingKey(e.Key);
        }

        /// <summary>A number key: digits, decimal separators and the minus sign, and the editing keys.</summary>
        public static bool IsValidKey(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Decimal:
                case Key.OemComma:
                case Key.OemPeriod:
                case Key.Subtract:
                case Key.OemMinus:
                    return true;
            }
            return IsValidNumberKey(e);
        }

        /// <summary>Letters (with the keyboard's accented letters), the space and the editing keys.</summary>
        public static bool IsValidLetterKey(KeyEventArgs e)
        {
            if (e.Key >= Key.A && e.Key <= Key.Z) return true;
            switch (e.Key)
            {
                case Key.Space:
                case Key.Oem1:
                case Key.Oem3:
                case Key.Oem7:
                    return true;
            }
            return IsEditingKey(e.Key);
        }

        private static bool IsDigit(Key key)
        {
            return (key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9);
        }

        private static bool IsEditingKey(Key key)
        {
            switch (key)
            {
                case Key.Back:
                case Key.Delete:
                case Key.Tab:
                case Key.Left:
                case Key.Right:
                case Key.Home:
                case Key.End:
                case Key.Return:
                    return true;
            }
            return false;
        }
    }
}
