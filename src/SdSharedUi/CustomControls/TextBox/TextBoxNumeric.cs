/*
 * Generic base for text boxes that keep a nullable numeric dependency property in step with the
 * inherited ValueProperty. Each subclass supplies the numeric property, a Parse routine, a default
 * maximum and its own Allowed filter. OnPropertyChanged mirrors a change on either side into the
 * other, and _busy stops that mirroring from feeding back into itself.
 */
using System.Windows;
using Seltabex.Ui.CustomControls.TextBox;

namespace Diag.Ui.CustomControls.TextBox
{
    /// <inheritdoc />
    /// <summary>
    /// A text box that only accepts numbers. The NumericValue property can be read when handling the TextChanged event.
    /// </summary>
    public abstract class TextBoxNumeric<T> : TextBoxFiltered where T : struct
    {
        /// <summary>
        /// Set while one side is being written from the other, so the notification this raises is
        /// not mirrored back again.
        /// </summary>
        private bool _busy;

        /// <summary>
        /// Only the subclasses' Allowed checks this upper bound. The constructor sets it to the
        /// type's maximum, so by default only the parse range limits input.
        /// </summary>
        public T MaxValue { get; set; }
        protected abstract DependencyProperty NumericValueProperty { get; }

        /// <summary>
        /// May throw on bad text, because OnPropertyChanged catches the exception and stores null.
        /// </summary>
        protected abstract T Parse(string string_value);

        protected TextBoxNumeric(T default_max)
        {
            MaxValue = default_max;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!_busy)
            {
                // When code sets the numeric property, for example to 42, Text becomes "42"; null
                // gives empty text.
                if (ReferenceEquals(e.Property, NumericValueProperty))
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

                    // Starts as null so that text which can't be parsed clears the numeric
                    // property. For example, "" makes Parse throw, and a null NewValue throws on
                    // ToString inside the try.
                    T? value = null;
                    try
                    {
                        value = Parse(e.NewValue.ToString());
                    }
                    catch
                    {
                    }
                    // SetCurrentValue changes the value without replacing any binding on the
                    // numeric property.
                    SetCurrentValue(NumericValueProperty, value);

                    _busy = false;
                }
            }

            // Runs in every case, including re-entrant calls, so normal property notification
            // continues.
            base.OnPropertyChanged(e);
        }
    }

    /// <summary>
    /// A text box that only accepts unsigned integers. The UIntValue property can be read when handling the TextChanged event.
    /// </summary>
    public class TextBoxUInt : TextBoxNumeric<uint>
    {
        public TextBoxUInt()
            : base(uint.MaxValue)
        {
        }

        public static DependencyProperty UIntValueProperty = DependencyProperty.Register("UIntValue", typeof(uint?), typeof(TextBoxUInt));

        public uint? UIntValue
        {
            get => (uint?)GetValue(UIntValueProperty);
            set => SetValue(UIntValueProperty, value);
        }

        protected override DependencyProperty NumericValueProperty => UIntValueProperty;

        /// <summary>
        /// Throws on empty, non-numeric or out-of-range text such as "4294967296", which the base
        /// turns into null.
        /// </summary>
        protected override uint Parse(string string_value) => uint.Parse(string_value);

        protected override bool Allowed(string s)
        {
            // Empty text is accepted so the user can clear the box.
            if (string.IsNullOrEmpty(s))
                return true;

            // TryParse fails for anything outside the uint range, such as "-1". With the default
            // MaxValue, the second test always passes.
            return uint.TryParse(s, out var result) && result <= MaxValue;
        }
    }

    /// <summary>
    /// A text box that only accepts unsigned long integers. The ULongValue property can be read when handling the TextChanged event.
    /// </summary>
    public class TextBoxULong : TextBoxNumeric<ulong>
    {
        public TextBoxULong() 
            : base(ulong.MaxValue)
        {
        }

        public static DependencyProperty ULongValueProperty = DependencyProperty.Register("ULongValue", typeof(ulong?), typeof(TextBoxULong));

        public ulong? ULongValue
        {
            get => (ulong?)GetValue(ULongValueProperty);
            set => SetValue(ULongValueProperty, value);
        }

        protected override DependencyProperty NumericValueProperty => ULongValueProperty;

        /// <summary>
        /// Behaves like the uint version; "18446744073709551616" overflows and throws.
        /// </summary>
        protected override ulong Parse(string string_value) => ulong.Parse(string_value);

        protected override bool Allowed(string s)
        {
            if (string.IsNullOrEmpty(s))
                return true;

            // Rejects text outside the ulong range. A smaller MaxValue tightens the limit, so with
            // MaxValue 100, "101" is refused.
            return ulong.TryParse(s, out var result) && result <= MaxValue;
        }
    }
}
