/*
 * Writes a ScopePermission as its ToString text and reads it back through ScopePermission.Parse.
 * It matches only that exact type.
 */
using System;
using Renlerio.Core.Security;
using Newtonsoft.Json;

namespace Renlerio.Core.Serialization.Converters
{
    public class ScopePermissionConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The token's value is cast to string, so a token that is neither a string nor null
            // throws an InvalidCastException.
            return ScopePermission.Parse((string)reader.Value);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ScopePermission);
        }
    }
}
