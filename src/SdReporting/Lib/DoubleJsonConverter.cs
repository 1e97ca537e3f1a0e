/*
 * Reads and writes doubles as JSON strings in the invariant culture, so the text does not depend
 * on the machine's locale. Reading accepts signs, exponents, a decimal point and thousands
 * separators, so "1,234.5" gives 1234.5. Text that cannot be parsed raises JsonException.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Diag.Lib
{
    public class DoubleJsonConverter : JsonConverter<double>
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return typeof(double).IsAssignableFrom(typeToConvert);
        }

        public override double Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string? value = reader.GetString();
            if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double number))
            {
                return number;
            }

            throw new JsonException("Unable to convert value to Double: " + value);
        }

        public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options)
        {
            // Written without grouping, so 1234.5 is written as "1234.5".
            writer.WriteStringValue(value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
