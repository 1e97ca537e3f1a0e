/*
 * Converts Thickness values to and from other types for TypeDescriptor-based code. A number
 * becomes a uniform thickness, and a string is split into one, two or four lengths. A Thickness is
 * written back either as four comma-separated lengths in left, top, right, bottom order, or as an
 * InstanceDescriptor that names its four-argument constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Text;

namespace Diag.Document {
    public class ThicknessConverter : TypeConverter {
        public override bool CanConvertFrom(ITypeDescriptorContext typeDescriptorContext, Type sourceType) {
            // Type.GetTypeCode reports an enum by its underlying type, so an enum backed by a
            // listed integer type also returns true here.
            switch(Type.GetTypeCode(sourceType)) {
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.String:
                    return true;
                default:
                    return false;
            }
        }

        public override bool CanConvertTo(ITypeDescriptorContext typeDescriptorContext, Type destinationType) {
            return destinationType == typeof(InstanceDescriptor) || destinationType == typeof(string);
        }

        /// <summary>
        /// Strings are parsed, a double is used directly, and other numbers are converted with the
        /// culture, so an int 5 becomes a uniform Thickness of 5.0. A null source throws.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext typeDescriptorContext, CultureInfo cultureInfo, object source) {
            if(source != null) {
                if(source is string s)
                    return FromString(s, cultureInfo);

                if(source is double d)
                    return new Thickness(d);

                return new Thickness(Convert.ToDouble(source, cultureInfo));
            }
            throw GetConvertFromException(source);
        }

        public override object ConvertTo(ITypeDescriptorContext typeDescriptorContext, CultureInfo cultureInfo, object value, Type destinationType) {
            if(value == null)
                throw new ArgumentNullException(nameof(value));

            if(destinationType == null)
                throw new ArgumentNullException(nameof(destinationType));

            if(!(value is Thickness th))
                throw new ArgumentException($"UnexpectedParameterType value.Type: {value.GetType()}, value: {value}");

            if(destinationType == typeof(string))
                return ToString(th, cultureInfo);

            if(destinationType == typeof(InstanceDescriptor)) {
                var ci = typeof(Thickness).GetConstructor(new[] { typeof(double), typeof(double), typeof(double), typeof(double) });
                // The constructor arguments follow left, top, right, bottom, the same order
                // FromString uses when it builds a Thickness.
                return new InstanceDescriptor(ci, new object[] { th.Left, th.Top, th.Right, th.Bottom });
            }

            throw new ArgumentException($"CannotConvertType: {typeof(Thickness)} to: {destinationType.FullName}");
        }

        internal static string ToString(Thickness th, CultureInfo cultureInfo) {
            // The separator is a fixed comma, while each length is formatted with the given
            // culture.
            char separator = ',';
            var sb = new StringBuilder(64);

            sb.Append(LengthConverter.ToString(th.Left, cultureInfo));
            sb.Append(separator);
            sb.Append(LengthConverter.ToString(th.Top, cultureInfo));
            sb.Append(separator);
            sb.Append(LengthConverter.ToString(th.Right, cultureInfo));
            sb.Append(separator);
            sb.Append(LengthConverter.ToString(th.Bottom, cultureInfo));

            return sb.ToString();
        }

        internal static Thickness FromString(string s, CultureInfo cultureInfo) {
            var tokenizer = new TokenizerHelper(s, cultureInfo);
            var lengths = new double[4];
            int count = 0;

            while(tokenizer.NextToken()) {
                // A fifth token sets count to 5 and stops, so more than four values reach the
                // FormatException.
                if(count >= 4) {
                    count = 5;
                    break;
                }
                lengths[count] = LengthConverter.FromString(tokenizer.GetCurrentToken(), cultureInfo);
                count++;
            }

            // One value sets all four sides. Two values give left and right, then top and bottom,
            // so "1,2" yields left 1, top 2, right 1, bottom 2. Zero, three or more than four
            // values throw.
            switch(count) {
                case 1:
                    return new Thickness(lengths[0]);
                case 2:
                    return new Thickness(lengths[0], lengths[1], lengths[0], lengths[1]);
                case 4:
                    return new Thickness(lengths[0], lengths[1], lengths[2], lengths[3]);
                default:
                    throw new FormatException("InvalidStringThickness: " + s);
            }
        }
    }
}
