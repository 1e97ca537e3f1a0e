/*
 * Serializes and deserializes with System.Text.Json through one shared options instance, whose
 * resolver adds derived types registered at runtime and strips sensitive ProcessStartInfo members.
 * Add records derived types per base type in a static map that PolymorphicTypeResolver reads when
 * it builds a type's contract. Registrations have to come before a type is first handled with the
 * shared options, because options cache the contracts they build. Each helper falls back to the
 * shared instance when no options are passed, logs any exception to LogFile.Current under a fixed
 * title and rethrows it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Diag.Lib
{
    public static class Json
    {
        public class PolymorphicTypeResolver : DefaultJsonTypeInfoResolver
        {
            public override JsonTypeInfo GetTypeInfo(Type type, JsonSerializerOptions options)
            {
                var baseJsonTypeInfo = base.GetTypeInfo(type, options);

                // Registered base types get their extra derived types and return here, skipping
                // the ProcessStartInfo filter below.
                if (_jsonAttributes.TryGetValue(type, out var derivedTypes))
                {
                    // Derived types can only be added when the base type already has polymorphism
                    // configured through its own attributes; otherwise the contract is returned
                    // unchanged.
                    if (baseJsonTypeInfo.PolymorphismOptions == null)
                    {
                        return baseJsonTypeInfo;
                    }

                    foreach (var derivedType in derivedTypes)
                    {
                        baseJsonTypeInfo.PolymorphismOptions?.DerivedTypes.Add(derivedType);
                    }

                    return baseJsonTypeInfo;
                }

                //Keep ProcessStartInfo passwords and window handles out of the JSON

                if (baseJsonTypeInfo.Type == typeof(System.Diagnostics.ProcessStartInfo))
                {
                    HashSet<string> friendWhitelist = new HashSet<string>(["ErrorDialogParentHandle", "Password"]);
                    // Walks backwards so RemoveAt does not shift the indexes still to be visited.
                    for (int i = baseJsonTypeInfo.Properties.Count - 1; i >= 0; i--)
                    {
                        if (friendWhitelist.Contains(baseJsonTypeInfo.Properties[i].Name))
                        {
                            baseJsonTypeInfo.Properties.RemoveAt(i);
                        }
                    }
                }

                return baseJsonTypeInfo;
            }
        }
        private const string ExceptionTitle = "JSON EXCEPTION";
        private static readonly JsonSerializerOptions _jsonSerializerOptions = CreateOptions();
        public static Version SystemTextJsonVersion = new Version(3, 0, 44);
        /// <summary>
        /// Keyed by base type; each list holds the derived types to add to that base type's
        /// contract.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, List<JsonDerivedType>> _jsonAttributes = new();
        public static void Add(this SdJsonDerivedTypeAttribute attribute)
        {
            if (_jsonAttributes.TryGetValue(attribute.RegisterFor, out var derivedTypes))
            {
                // JsonDerivedType is a struct, so FirstOrDefault yields a default with a null
                // DerivedType when nothing matches; only then is the type appended, which keeps
                // each derived type once per base.
                if (derivedTypes.FirstOrDefault(p => p.DerivedType == attribute.DerivedType).DerivedType == null)
                {
                    // Int and string discriminators are both stored in string form, so 1 and "1"
                    // register identically.
                    derivedTypes.Add(new(attribute.DerivedType, attribute.TypeDiscriminator?.ToString() ?? string.Empty));
                }
            }
            else
            {
                derivedTypes = new()
                {
                    new (attribute.DerivedType, attribute.TypeDiscriminator?.ToString() ?? string.Empty)
                };
                _jsonAttributes.TryAdd(attribute.RegisterFor, derivedTypes);
            }
        }
        /// <summary>
        /// Returns a new instance on each call; enums are written as camel-case strings, and the
        /// true flag also accepts integer values when reading.
        /// </summary>
        public static JsonSerializerOptions CreateOptions()
        {
            return new JsonSerializerOptions
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, true), new TypeJsonConverter(), new DoubleJsonConverter() },
                TypeInfoResolver = new PolymorphicTypeResolver()
            };
        }

        /// <summary>
        /// Returns the same shared instance on every call, and it is the default for all helpers
        /// here.
        /// </summary>
        public static JsonSerializerOptions CreateJsonSerializerSettings()
        {
            return _jsonSerializerOptions;
        }
        public static string ToJsonString<TValue>(TValue value, JsonSerializerOptions jsonSerializerOptions = null)
        {
            try
            {
                return JsonSerializer.Serialize(value, jsonSerializerOptions ?? CreateJsonSerializerSettings());
            }
            catch (JsonException ex)
            {
                // Logged and rethrown unchanged, so callers still see the original exception.
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
        }

        public static T FromJsonFile<T>(string file, JsonSerializerOptions jsonSerializerOptions = null)
        {
            try
            {
                string logContent;
                // The whole file is read into memory as text before parsing begins.
                using (var reader = File.OpenText(file))
                {
                    logContent = reader.ReadToEnd();
                }

                return JsonSerializer.Deserialize<T>(logContent, jsonSerializerOptions ?? CreateJsonSerializerSettings());
            }
            catch (JsonException ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
        }

        public static T FromJsonString<T>(string str, Version? version = null, JsonSerializerOptions jsonSerializerOptions = null)
        {
            try
            {
                // Trailing NUL characters are trimmed because the parser would otherwise reject
                // them as content after the JSON value.
                str = str.TrimEnd('\0');
                return JsonSerializer.Deserialize<T>(str, jsonSerializerOptions ?? CreateJsonSerializerSettings());
            }
            catch (JsonException ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
                throw;
            }
        }

        private static bool IsJsonNewtonSoft(Version? version)
        {
            return false;
        }

        public static object FromJsonString(string json, Type type, Version version,
                                                JsonSerializerOptions jsonSerializerOptions = null)
        {
            try
            {
                // Same NUL trimming as the generic overload.
                json = json.TrimEnd('\0');
                // Resolves the type through the options, as the generic overload does.
                return JsonSerializer.Deserialize(json, type, jsonSerializerOptions ?? CreateJsonSerializerSettings());
            }
            catch (JsonException ex)
            {
                LogFile.Current.Write(ex, ExceptionTitle);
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
