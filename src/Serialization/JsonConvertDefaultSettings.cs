/*
 * Builds the shared Json.NET settings: the custom resolver, the set of converters, skipping of
 * nulls and reference loops, and UTC dates, with CustomConfigure applied last.
 */
using System;
using Renlerio.Core.Serialization.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Renlerio.Core.Serialization
{
    public static class JsonConvertDefaultSettings
    {
        public static Action<JsonSerializerSettings> CustomConfigure { get; set; }

        public static JsonSerializerSettings Create()
        {
            return Configure(new JsonSerializerSettings());
        }

        public static JsonSerializerSettings Configure(JsonSerializerSettings settings)
        {
            settings.ContractResolver = new CamelCaseExceptDictionaryKeysResolver();
            // Converters are appended without a check, so configuring the same settings twice
            // lists each converter twice.
            settings.Converters.Add(new StringEnumConverter());
            settings.Converters.Add(new SimpleTypeConverter());
            settings.Converters.Add(new SemanticVersionConverter());
            settings.Converters.Add(new ChangesConverter());
            settings.Converters.Add(new ScopePermissionConverter());
            settings.Converters.Add(new ApiExceptionConverter());
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            settings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;

            // Runs after the defaults so it can override them. It must leave an
            // ApiExceptionConverter in place, because that converter builds its own serializer
            // from Create and removes one.
            CustomConfigure?.Invoke(settings);

            return settings;
        }
    }
}
