/*
 * Serializes Type values as "FullName, AssemblyName" strings and resolves them again only for a
 * fixed set of assembly names. Resolved types are cached by their full string in a static map
 * shared by all instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Diag.Lib
{
    /// <summary>
    /// Writes a type as "FullName, AssemblyName" and resolves it again only if that assembly name
    /// is in the allowed set (on .NET the mscorlib types are written as System.Private.CoreLib).
    /// </summary>
    public class TypeJsonConverter : JsonConverter<Type>
    {
        private static readonly ConcurrentDictionary<string, Type> _typeMap = new();
        private static readonly Dictionary<string, bool> _whiteListAssemblies = new() {{"SdReporting", true}, {"Shared", true}, {"mscorlib", true}, {"System.Private.CoreLib", true}};

        public override bool CanConvert(Type typeToConvert)
        {
            return typeof(Type).IsAssignableFrom(typeToConvert);
        }

        public override Type Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string? typeFullName = reader.GetString();
            if (typeFullName == null)
            {
                return null;
            }

            string[] parts = typeFullName!.Split(',');

            // parts[1] is the trimmed text after the first comma, compared case-sensitively, so
            // "A.B, Shared" passes while "A.B, shared" throws before any lookup.
            if (!_whiteListAssemblies.ContainsKey(parts[1].Trim()))
            {
                throw new Exception($"Assembly '{parts[1]}' is not whitelisted");
            }

            if (_typeMap.TryGetValue(typeFullName, out var type))
            {
                return type;
            }

            // A type that cannot be found comes back null, and that null is cached too.
            type = Type.GetType(typeFullName);
            _typeMap.TryAdd(typeFullName, type);
            return type;
        }

        public override void Write(Utf8JsonWriter writer, Type value, JsonSerializerOptions options)
        {
            // A type without a FullName, such as a generic parameter, is written as JSON null,
            // which Read maps back to null.
            var result = value?.FullName == null ? null : $"{value.FullName}, {value.Assembly.GetName().Name}";
            writer.WriteStringValue(result);
        }
    }
}
