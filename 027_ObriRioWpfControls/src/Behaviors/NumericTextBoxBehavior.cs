/*
 * Limits a TextBox to whole numbers in two stages: a PreviewKeyDown filter blocks keys outside a
 * fixed list, and a LostFocus handler replaces empty, unparsable or out-of-range text with
 * MinValue or MaxValue. Whenever it replaces the text, the handler pushes the change straight to
 * the binding source.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Input;

namespace ObriRio.WpfControls.Behaviors
{
    public class NumericTextBoxBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// These are the keys allowed while typing: top-row and keypad digits, Backspace, Tab and
        /// the left and right arrows. No minus sign is listed, so only non-negative digits can be
        /// typed.
        /// </summary>
        private static readonly Key[] NUMERICKEYS = new Key[] { Key.NumPad0 , Key.D0,
                                                            Key.NumPad1 , Key.D1,
                                                            Key.NumPad2 , Key.D2,
                                                            Key.NumPad3 , Key.D3,
                                                            Key.NumPad4 , Key.D4,
                                                            Key.NumPad5 , Key.D5,
                                                            Key.NumPad6 , Key.D6,
                                                            Key.NumPad7 , Key.D7,
                                                            Key.NumPad8 , Key.D8,
                                                            Key.NumPad9 , Key.D9,
                                                            Key.Back, Key.Tab, Key.Left, Key.Right};
        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public NumericTextBoxBehavior()
        {
            // With these defaults the range is unbounded, so empty text on losing focus becomes
            // int.MinValue.
            MinValue = int.MinValue;
            MaxValue = int.MaxValue;
        }

        protected override void OnAttached()
        {
            AssociatedObject.PreviewKeyDown += (sender, e) =>
                {
                    // Marking the event handled stops any key not in the list from reaching the
                    // TextBox.
                    if(NUMERICKEYS.Contains(e.Key))
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                };

            AssociatedObject.LostFocus += (sender, e) =>
                {
                    var textbox = e.Source as TextBox;
                    // With MinValue 1 and MaxValue 10, empty text or "abc" becomes "1", "25"
                    // becomes "10", and "7" is left unchanged.
                    if(string.IsNullOrWhiteSpace(textbox.Text))
                    {
                        textbox.Text = MinValue.ToString();
                        // UpdateSource writes the replaced text to the source at once; this
                        // expects Text to be bound, since GetBindingExpression returns null
                        // otherwise.
                        textbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    }
                    else
                    {
                        int val;
                        // TryParse also fails on numbers beyond the int range, and such text then
                        // falls to MinValue.
                        if(int.TryParse(textbox.Text, out val))
                        {
                            if (val < MinValue)
                            {
                                textbox.Text = MinValue.ToString();
                                textbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                            }
                            else if (val > MaxValue)
                            {
                                textbox.Text = MaxValue.ToString();
                                textbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                            }
                        }
                        else
                        {
                            textbox.Text = MinValue.ToString();
                            textbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                        }
                    }
                };
            base.OnAttached();
        }
    }
}
