/*
 * Serializes Type values as "FullName, AssemblyName" strings and reads them back only when the
 * assembly name is in a fixed allow list. Resolved types are cached in a static concurrent map
 * shared by all converter instances and keyed by the exact JSON string.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Diag.Lib;

public class TypeJsonConverter: JsonConverter<Type>
{
  private static readonly ConcurrentDictionary<string, Type> _typeMap = new ConcurrentDictionary<string, Type>();

  private static readonly Dictionary<string, bool> _whiteListAssemblies = new Dictionary<string, bool>
  {
    { "ElnoVel", true },
    { "Shared", true },
     { "mscorlib", true }
  };

  public override bool CanConvert(Type typeToConvert)
  {
    return typeof(Type).IsAssignableFrom(typeToConvert);
  }

  public override Type Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
  {
    var value = reader.GetString();

    if (value == null)
    {
      return null;
    }

    var val2 = value.Split(',');
    // The text after the first comma, trimmed, must match a listed assembly name exactly;
    // otherwise reading throws before any type lookup.
    if (_whiteListAssemblies.ContainsKey(val2[1].Trim()) == false)
    {
      throw new Exception($"Assembly '{val2[1]}' is not whitelisted");
    }

    if (_typeMap.TryGetValue(value, out var type))
    {
      return type;
    }

    type = Type.GetType(value);
    _typeMap.TryAdd(value, type);
    return type;
  }

  public override void Write(Utf8JsonWriter writer, Type value, JsonSerializerOptions options)
  {
    // A null Type, or one without a FullName, is written as JSON null.
    var val = value?.FullName == null ? null : $"{value.FullName}, {value.Assembly.GetName().Name}";
    writer.WriteStringValue(val);
  }
}
