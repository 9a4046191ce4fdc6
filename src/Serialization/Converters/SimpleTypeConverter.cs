/*
 * Serializes Type objects as their short name and resolves them back through TypeCache when
 * reading.
 */
using System;
using Renlerio.Core.Cache;
using Newtonsoft.Json;

namespace Renlerio.Core.Serialization.Converters
{
    public class SimpleTypeConverter : JsonConverter
    {
        /// <summary>
        /// This is the concrete runtime class of Type objects; CanConvert needs it because a Type
        /// value's own type is that class, not Type itself.
        /// </summary>
        private static readonly Type RuntimeType = typeof (Type).GetType();

        /// <summary>
        /// Checks if a type is or derives from the given open generic type
        /// </summary>
        public static bool IsSubclassOfRawGeneric(Type generic, Type toCheck)
        {
            // Walks the base-class chain comparing generic definitions, so List<> checked against
            // a class deriving from List<int> gives true; interfaces are not checked, and reaching
            // object ends the walk.
            while (toCheck != null && toCheck != typeof(object))
            {
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (generic == cur)
                {
                    return true;
                }
                toCheck = toCheck.BaseType;
            }
            return false;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var type = (Type) value;
            // Name omits the namespace and generic arguments, so reading depends on TypeCache
            // resolving that short name.
            writer.WriteValue(type.Name);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var typeName = (string) reader.Value;
            return TypeCache.GetType(typeName);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == RuntimeType || objectType == typeof(Type);
        }
    }
}
