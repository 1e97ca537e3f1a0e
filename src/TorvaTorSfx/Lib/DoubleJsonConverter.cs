/*
 * Serializes doubles as JSON strings in invariant culture and parses them back from strings. A
 * value written by Write therefore reads back through Read the same way whatever the machine's
 * locale.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Globalization;

namespace Diag.Lib {
    public class DoubleJsonConverter : JsonConverter<double> {
        public override bool CanConvert(Type typeToConvert) {
            return typeof(double).IsAssignableFrom(typeToConvert);
        }

        public override double Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
            // Expects a string token. With AllowThousands, "1,234.5" parses to 1234.5, and text
            // that fails to parse raises JsonException with the text included.
            var str = reader.GetString();
            if (double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var value))
                return value;
            throw new JsonException("Unable to convert value to Double: " + str);
        }

        public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options) {
            writer.WriteStringValue(value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
