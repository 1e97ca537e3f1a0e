using System.Text.RegularExpressions;
using System.Windows;
using Seltabex.Ui.CustomControls.TextBox;
using System.Windows.Controls;

namespace Diag.Ui.CustomControls.TextBox
{
    /// <inheritdoc />
    /// <summary>
    /// A text box that only accepts numbers. The IntValue property can be read when handling the TextChanged event.
    /// </summary>
    public class TextBoxInt : TextBoxFiltered
    {
        /// <summary>
        /// Nullable so an empty or unparsable text can be shown as null instead of a number.
        /// </summary>
        public static DependencyProperty IntValueProperty = DependencyProperty.Register("IntValue", typeof(int?), typeof(TextBoxInt));
        /// <summary>
        /// Set while one of the two properties is being updated from the other, so the change it
        /// causes is not fed back again.
        /// </summary>
        private bool _busy;

        /// <summary>
        /// The minimum valid integer.
        /// </summary>
        public int MinValue { get; set; }

        /// <summary>
        /// The maximum valid integer.
        /// </summary>
        public int MaxValue { get; set; }

        public int? IntValue
        {
            get => (int?)GetValue(IntValueProperty);
            set => SetValue(IntValueProperty, value);
        }

        public TextBoxInt()
        {
            // Defaults to the full int range until callers narrow it.
            MaxValue = int.MaxValue;
            MinValue = int.MinValue;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            if (((System.Windows.Controls.TextBox)e.Source).Text.Equals("-"))   // A lone "-" is accepted while typing and is cleared here.
                ((System.Windows.Controls.TextBox)e.Source).Text = string.Empty;
        }

        /// <summary>
        /// Return true if the string "s" is valid for this text box.
        /// </summary>
        /// <remarks>
        /// This method always returns true if the string is null or empty.
        /// </remarks>
        /// <param name="s">The text string to validate.</param>
        /// <returns>True if the string is a valid integer</returns>
        protected override bool Allowed(string s)
        {
            // The pattern refuses signs other than a leading "-", spaces and other text
            // int.TryParse would accept, such as "+5".
            var valid_pattern = new Regex("^\\-?[0-9]\\d*$");   // Allow negative integers. The pattern itself doesn't allow a lone "-".

            if (string.IsNullOrEmpty(s))
                return true;

            if (s == "-")   // Accepted because then you can type after, but when you click out it will be erased.
                return true;

            // The range check runs after parsing, so text beyond int limits fails at TryParse
            // before MinValue or MaxValue are compared.
            return valid_pattern.IsMatch(s)
                && int.TryParse(s, out var result)
                && result <= MaxValue
                && result >= MinValue;
        }

        /// <summary>
        /// Keeps IntValue and the text value in step in both directions. The _busy flag stops the
        /// loop where each update would trigger the other.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!_busy)
            {
                if (ReferenceEquals(e.Property, IntValueProperty))
                {
                    _busy = true;

                    Text = e.NewValue == null
                        ? ""
                        : e.NewValue.ToString();

                    _busy = false;
                }
                else if (ReferenceEquals(e.Property, ValueProperty))
                {
                    _busy = true;

                    int? value = null;
                    try
                    {
                        // Any text that does not parse, such as "" or a lone "-", throws here and
                        // leaves the value null.
                        value = int.Parse(e.NewValue.ToString());
                    }
                    catch
                    {
                    }

                    // SetCurrentValue keeps any binding on IntValue in place, where a plain set
                    // would replace it.
                    SetCurrentValue(IntValueProperty, value);

                    _busy = false;
                }
            }

            base.OnPropertyChanged(e);
        }
    }
}
