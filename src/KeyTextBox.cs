/*
 * A TextBox that records one key combination instead of typed text. Every key press is caught
 * before normal input handling. The current modifier set and key are checked against a fixed table
 * of allowed combinations. The text is then replaced with a string such as "CTRL+SHIFT+F5", or
 * emptied when the combination is not allowed. The helper predicates test ranges of the WPF Key
 * enumeration that have consecutive values, and KeyToString supplies the upper-case key name that
 * follows the modifier prefix.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    #region [assembly]

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    #endregion

    /// <summary>
    /// Summary description for KeyTextBox.
    /// </summary>
    class KeyTextBox : TextBox
    {
        /// <summary>
        /// Starts true and can only be changed inside the class; while it is false,
        /// OnPreviewKeyDown accepts nothing and every key press empties the box.
        /// </summary>
        public bool                 IsAccelerator { get; private set; } = true;
        public bool                 IsOverride { get { return !IsAccelerator; } }

        /// <summary>
        /// Relies on D0–D9 and on A–Z each having consecutive values in the Key enumeration; the
        /// numeric pad digits are separate values and fail this test.
        /// </summary>
        private bool Is0_9OrA_Z(System.Windows.Input.Key keyCode)
        {
            if ((Key.D0 <= keyCode && Key.D9 >= keyCode) || (Key.A <= keyCode && Key.Z >= keyCode))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// NumPad0–NumPad9 are consecutive values, distinct from the main-row digits, and are named
        /// "NUMPAD0" to "NUMPAD9".
        /// </summary>
        private bool IsNumPad0_9(System.Windows.Input.Key keyCode)
        {
            if (Key.NumPad0 <= keyCode && Key.NumPad9 >= keyCode)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only F1 through F12 pass, because the range ends at F12.
        /// </summary>
        private bool IsF1_F12(System.Windows.Input.Key keyCode)
        {
            if (Key.F1 <= keyCode && Key.F12 >= keyCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts the navigation and editing keys: the seven keys from PAGE DOWN to DOWN, plus
        /// PAGE UP, INSERT and DELETE.
        /// </summary>
        private bool IsValidSpecialKey(System.Windows.Input.Key keyCode)
        {
            // In the Key enumeration, the values from Next (PAGE DOWN) to Down cover PAGE DOWN,
            // END, HOME and the four arrow keys.
            if (Key.Next <= keyCode && Key.Down >= keyCode)
            {
                return true;
            }

            // PAGE UP, INS, DEL
            if (Key.Prior == keyCode || Key.Insert == keyCode || Key.Delete == keyCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string for any key without a case. Every key that passes the filters in
        /// OnPreviewKeyDown has a case, so a modifier prefix is always followed by a name.
        /// </summary>
        private string KeyToString(System.Windows.Input.Key key)
        {
            string str = "";

            switch (key)
            {
                case Key.D0:
                    str = "0";
                    break;
                case Key.D1:
                    str = "1";
                    break;
                case Key.D2:
                    str = "2";
                    break;
                case Key.D3:
                    str = "3";
                    break;
                case Key.D4:
                    str = "4";
                    break;
                case Key.D5:
                    str = "5";
                    break;
                case Key.D6:
                    str = "6";
                    break;
                case Key.D7:
                    str = "7";
                    break;
                case Key.D8:
                    str = "8";
                    break;
                case Key.D9:
                    str = "9";
                    break;
                case Key.NumPad0:
                    str = "NUMPAD0";
                    break;
                case Key.NumPad1:
                    str = "NUMPAD1";
                    break;
                case Key.NumPad2:
                    str = "NUMPAD2";
                    break;
                case Key.NumPad3:
                    str = "NUMPAD3";
                    break;
                case Key.NumPad4:
                    str = "NUMPAD4";
                    break;
                case Key.NumPad5:
                    str = "NUMPAD5";
                    break;
                case Key.NumPad6:
                    str = "NUMPAD6";
                    break;
                case Key.NumPad7:
                    str = "NUMPAD7";
                    break;
                case Key.NumPad8:
                    str = "NUMPAD8";
                    break;
                case Key.NumPad9:
                    str = "NUMPAD9";
                    break;
                case Key.F1:
                    str = "F1";
                    break;
                case Key.F2:
                    str = "F2";
                    break;
                case Key.F3:
                    str = "F3";
                    break;
                case Key.F4:
                    str = "F4";
                    break;
                case Key.F5:
                    str = "F5";
                    break;
                case Key.F6:
                    str = "F6";
                    break;
                case Key.F7:
                    str = "F7";
                    break;
                case Key.F8:
                    str = "F8";
                    break;
                case Key.F9:
                    str = "F9";
                    break;
                case Key.F10:
                    str = "F10";
                    break;
                case Key.F11:
                    str = "F11";
                    break;
                case Key.F12:
                    str = "F12";
                    break;
                case Key.F13:
                    str = "F13";
                    break;
                case Key.F14:
                    str = "F14";
                    break;
                case Key.F15:
                    str = "F15";
                    break;
                case Key.F16:
                    str = "F16";
                    break;
                case Key.F17:
                    str = "F17";
                    break;
                case Key.F18:
                    str = "F18";
                    break;
                case Key.F19:
                    str = "F19";
                    break;
                case Key.F20:
                    str = "F20";
                    break;
                case Key.F21:
                    str = "F21";
                    break;
                case Key.F22:
                    str = "F22";
                    break;
                case Key.F23:
                    str = "F23";
                    break;
                case Key.F24:
                    str = "F24";
                    break;
                case Key.A:
                    str = "A";
                    break;
                case Key.B:
                    str = "B";
                    break;
                case Key.C:
                    str = "C";
                    break;
                case Key.D:
                    str = "D";
                    break;
                case Key.E:
                    str = "E";
                    break;
                case Key.F:
                    str = "F";
                    break;
                case Key.G:
                    str = "G";
                    break;
                case Key.H:
                    str = "H";
                    break;
                case Key.I:
                    str = "I";
                    break;
                case Key.J:
                    str = "J";
                    break;
                case Key.K:
                    str = "K";
                    break;
                case Key.L:
                    str = "L";
                    break;
                case Key.M:
                    str = "M";
                    break;
                case Key.N:
                    str = "N";
                    break;
                case Key.O:
                    str = "O";
                    break;
                case Key.P:
                    str = "P";
                    break;
                case Key.Q:
                    str = "Q";
                    break;
                case Key.R:
                    str = "R";
                    break;
                case Key.S:
                    str = "S";
                    break;
                case Key.T:
                    str = "T";
                    break;
                case Key.U:
                    str = "U";
                    break;
                case Key.V:
                    str = "V";
                    break;
                case Key.W:
                    str = "W";
                    break;
                case Key.X:
                    str = "X";
                    break;
                case Key.Y:
                    str = "Y";
                    break;
                case Key.Z:
                    str = "Z";
                    break;
                case Key.Insert:
                    str = "INSERT";
                    break;
                case Key.Delete:
                    str = "DELETE";
                    break;
                case Key.Home:
                    str = "HOME";
                    break;
                case Key.End:
                    str = "END";
                    break;
                // Prior and Next are the enumeration's names for PAGE UP and PAGE DOWN, which is
                // why these strings differ from the case labels.
                case Key.Prior:
                    str = "PAGE UP";
                    break;
                case Key.Next:
                    str = "PAGE DOWN";
                    break;
                case Key.Left:
                    str = "LEFT";
                    break;
                case Key.Right:
                    str = "RIGHT";
                    break;
                case Key.Up:
                    str = "UP";
                    break;
                case Key.Down:
                    str = "DOWN";
                    break;
                case Key.Escape:
                    str = "ESCAPE";
                    break;
            }
            return str;
        }

        /// <summary>
        /// Builds the combination afresh on each key press, so the box holds either one allowed
        /// combination or nothing. Each modifier test compares the whole modifier set, so holding
        /// Ctrl and Shift matches only the Ctrl+Shift branch and never the Ctrl branch. Pressing a
        /// modifier on its own, such as Ctrl alone, matches no key filter and empties the box.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            string keys = "";
            // WPF reports a key held with Alt, and F10, as Key.System, with the real key in
            // SystemKey.
            Key key = Key.System == e.Key ? e.SystemKey : e.Key;
            if (IsAccelerator)
            {
                if (ModifierKeys.Control == Keyboard.Modifiers)
                {
                    // With Ctrl alone, the box accepts digits, letters, numeric pad digits and the
                    // navigation and editing keys; for example Ctrl+Home gives "CTRL+HOME".
                    if (Is0_9OrA_Z(key) || IsNumPad0_9(key) || IsValidSpecialKey(key))
                    {
                        keys = "CTRL+" + KeyToString(key);
                    }
                    else if (IsF1_F12(key) && (Key.F1 != key && Key.F4 != key && Key.F6 != key && Key.F10 != key))
                    {
                        keys = "CTRL+" + KeyToString(key);
                    }
                }
                else if (ModifierKeys.Alt == Keyboard.Modifiers)
                {
                    // With Alt alone, only numeric pad digits qualify, giving for example
                    // "ALT+NUMPAD3".
                    if (IsNumPad0_9(key))
                    {
                        keys = "ALT+" + KeyToString(key);
                    }
                }
                else if (ModifierKeys.Shift == Keyboard.Modifiers)
                {
                    // Shift alone accepts digits, letters and F1–F12, but not numeric pad or
                    // navigation keys.
                    if (Is0_9OrA_Z(key) || IsF1_F12(key))
                    {
                        keys = "SHIFT+" + KeyToString(key);
                    }
                }
                else if ((ModifierKeys.Alt | ModifierKeys.Control) == Keyboard.Modifiers)
                {
                    // Ctrl+Alt accepts digits, letters, numeric pad digits and F1–F12 with no
                    // exceptions.
                    if (Is0_9OrA_Z(key) || IsNumPad0_9(key) || IsF1_F12(key))
                    {
                        keys = "CTRL+ALT+" + KeyToString(key);
                    }
                    else if (IsValidSpecialKey(key) && key != Key.Delete)
                    {
                        keys = "CTRL+ALT+" + KeyToString(key);
                    }
                }
                else if ((ModifierKeys.Control | ModifierKeys.Shift) == Keyboard.Modifiers)
                {
                    if (IsF1_F12(key) || IsValidSpecialKey(key))
                    {
                        keys = "CTRL+SHIFT+" + KeyToString(key);
                    }
                    else if (Is0_9OrA_Z(key) && Key.D0 != key)
                    {
                        keys = "CTRL+SHIFT+" + KeyToString(key);
                    }
                }
                else if ((ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift) == Keyboard.Modifiers)
                {
                    // With all three modifiers, every key group the filters know is accepted:
                    // digits, letters, numeric pad, F1–F12 and the navigation and editing keys.
                    if (Is0_9OrA_Z(key) || IsNumPad0_9(key) || IsF1_F12(key) || IsValidSpecialKey(key))
                    {
                        // The prefix order here is CTRL, SHIFT, ALT, unlike the CTRL+ALT order of
                        // the two-modifier branch; KeysEditControl passes these strings to
                        // KeyCommandMap exactly as built.
                        keys = "CTRL+SHIFT+ALT+" + KeyToString(key);
                    }
                }
                else if (0 == Keyboard.Modifiers)
                {
                    // Without modifiers, only F1–F12, ESCAPE and numeric pad digits are accepted;
                    // plain letters and digits empty the box.
                    if (IsF1_F12(key) || (Key.Escape == key) || IsNumPad0_9(key))
                    {
                        keys = KeyToString(key);
                    }
                }
            }

            // Assigning Text raises TextChanged, and that is how the owning KeysEditControl
            // refreshes the assigned-command display; the caret is then moved to the start.
            Text = keys;
            SelectionStart = 0;
            // Marking the event handled keeps the key out of normal text input, so typing never
            // inserts characters; the base call still runs after the text is set.
            e.Handled = true;
            base.OnPreviewKeyDown(e);
        }
    }
}
