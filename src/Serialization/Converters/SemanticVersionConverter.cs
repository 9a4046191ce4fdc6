/*
 * Converts SemanticVersion values to and from JSON strings using their text form.
 */
using System;
using Newtonsoft.Json;

namespace Renlerio.Core.Serialization.Converters
{
    public class SemanticVersionConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A null value writes JSON null.
            writer.WriteValue(value?.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var value = (string)reader.Value;

            // Null, empty or whitespace JSON strings read back as null instead of a version.
            return string.IsNullOrWhiteSpace(value) ? null : new SemanticVersion(value);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(SemanticVersion);
        }
    }
}
