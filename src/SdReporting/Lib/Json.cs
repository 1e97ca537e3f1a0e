/*
 * Sets up System.Text.Json through one shared options object. That object serializes enums as
 * strings, uses custom Type and double converters, omits nulls on write, and resolves metadata
 * with a resolver that adds registered derived types and drops two ProcessStartInfo properties.
 * Derived types are registered per base type through Add into a static concurrent map that the
 * resolver reads. The serialize and deserialize helpers default to the shared options, log any
 * failure to LogFile and rethrow it. Registrations should come before the options first resolve a
 * type, because the options cache resolved type info.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Diag.Lib
{
    public static class Json
    {
        private const string ExceptionTitle = "JSON EXCEPTION";
        /// <summary>
        /// Built once when the class initialises and shared by every helper call that is given no
        /// options.
        /// </summary>
        private static readonly JsonSerializerOptions _jsonSerializerOptions = CreateOptions();
        public static Version SystemTextJsonVersion = new Version(3, 0, 44);
        /// <summary>
        /// Maps each base type to its derived types and their discriminators; Add fills it and
        /// GetTypeInfo reads it.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, List<JsonDerivedType>> _jsonAttributes = new ConcurrentDictionary<Type, List<JsonDerivedType>>();

        /// <summary>
        /// Add support for Polymorphic types
        /// </summary>
        public class PolymorphicTypeResolver : DefaultJsonTypeInfoResolver
        {
            public override JsonTypeInfo GetTypeInfo(Type type, JsonSerializerOptions options)
            {
                JsonTypeInfo jsonTypeInfo = base.GetTypeInfo(type, options);
                if (_jsonAttributes.TryGetValue(type, out List<JsonDerivedType>? derivedTypes))
                {
                    // Registered derived types are added only when the default metadata already
                    // has polymorphism options, such as from polymorphism attributes on the type;
                    // otherwise the metadata is returned unchanged.
                    if (jsonTypeInfo.PolymorphismOptions is null)
                    {
                        return jsonTypeInfo;
                    }

                    foreach (JsonDerivedType ptype in derivedTypes)
                    {
                        jsonTypeInfo.PolymorphismOptions?.DerivedTypes.Add(ptype);
                    }
                    return jsonTypeInfo;
                }

                if (jsonTypeInfo.Type == typeof(System.Diagnostics.ProcessStartInfo))
                {
                    // Removing these two properties from the ProcessStartInfo metadata means they
                    // are neither written nor read.
                    HashSet<string> ignoreProperties = new()
                    {
                        "ErrorDialogParentHandle",
                        "Password"
                    };

                    // Iterates backwards so that RemoveAt does not shift the indices still to be
                    // visited.
                    for (int index = jsonTypeInfo.Properties.Count - 1; index >= 0; index--)
                    {
                        if (ignoreProperties.Contains(jsonTypeInfo.Properties[index].Name))
                        {
                            jsonTypeInfo.Properties.RemoveAt(index);
                        }
                    }
                }
                return jsonTypeInfo;
            }
        }


        public static void Add(this SdJsonDerivedTypeAttribute attribute)
        {
            if (_jsonAttributes.TryGetValue(attribute.RegisterFor, out List<JsonDerivedType>? derivedTypes))
            {
                // JsonDerivedType is a struct, so FirstOrDefault yields a default value with a
                // null DerivedType when nothing matches. That null means the type is not yet
                // registered, so duplicates are skipped.
                if (derivedTypes.FirstOrDefault(p => p.DerivedType == attribute.DerivedType).DerivedType == null)
                {
                    // A null discriminator is stored as an empty-string discriminator.
                    derivedTypes.Add(new JsonDerivedType(attribute.DerivedType, attribute.TypeDiscriminator?.ToString() ?? string.Empty));
                }
            }
            else
            {
                derivedTypes = new List<JsonDerivedType>()
                {
                    new JsonDerivedType(attribute.DerivedType, attribute.TypeDiscriminator?.ToString() ?? string.Empty)
                };
                _jsonAttributes.TryAdd(attribute.RegisterFor, derivedTypes);
            }
        }

        public static JsonSerializerOptions CreateOptions()
        {
            // General defaults keep property names case-sensitive and as declared. The enum
            // converter writes camelCase names and, because of the true flag, still accepts
            // integer values.
            return new JsonSerializerOptions(JsonSerializerDefaults.General)
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                Converters =
                {
                    new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, true),
                    new TypeJsonConverter(),
                    new DoubleJsonConverter()
                },

                TypeInfoResolver = new PolymorphicTypeResolver()
            };
        }

        /// <summary>
        /// Returns the shared instance rather than a copy, and once it has been used it can no
        /// longer be modified.
        /// </summary>
        public static JsonSerializerOptions CreateJsonSerializerSettings() => _jsonSerializerOptions;

        public static string ToJsonString<TValue>(this TValue value, JsonSerializerOptions? jsonSerializerOptions = null)
        {
            try
            {
                return JsonSerializer.Serialize(value, jsonSerializerOptions ?? CreateJsonSerializerSettings());
            }
            catch (JsonException jsonException)
            {
                // JSON errors and other errors are logged the same way, and both are rethrown with
                // their original stack trace.
                LogFile.Current.Write(jsonException, ExceptionTitle);
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
        }

        public static T FromJsonFile<T>(string file, JsonSerializerOptions? jsonSerializerOptions = null)
        {
            try
            {
                using StreamReader sr = File.OpenText(file);
                // Reads the whole file into memory before parsing; a JSON null comes back as null
                // despite the non-null T.
                return JsonSerializer.Deserialize<T>(sr.ReadToEnd(), jsonSerializerOptions ?? CreateJsonSerializerSettings())!;
            }
            catch (JsonException jsonException)
            {
                LogFile.Current.Write(jsonException, ExceptionTitle);
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
        }

        public static T FromJsonString<T>(this string str, Version? version = null, JsonSerializerOptions? jsonSerializerOptions = null)
        {
            try
            {
                // Trailing NUL characters are stripped because the parser would reject them as
                // invalid trailing content.
                str = str.TrimEnd('\0');
                return JsonSerializer.Deserialize<T>(str, jsonSerializerOptions ?? CreateJsonSerializerSettings())!;
            }
            catch (JsonException jsonException)
            {
                LogFile.Current.Write(jsonException, ExceptionTitle);
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
        }

        private static bool IsJsonNewtonSoft(Version? version) => false;

        public static object? FromJsonString(this string json, Type type, Version? version, JsonSerializerOptions? jsonSerializerOptions = null)
        {
            try
            {
                json = json.TrimEnd('\0');
                // The type info for the runtime type comes from the options' resolver and cache.
                return JsonSerializer.Deserialize(json, type, jsonSerializerOptions ?? CreateJsonSerializerSettings());
            }
            catch (JsonException jsonException)
            {
                LogFile.Current.Write(jsonException, ExceptionTitle);
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
        }
    }
}
