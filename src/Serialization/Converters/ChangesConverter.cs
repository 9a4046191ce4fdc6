/*
 * Writes a changes object as its Fragment JSON with camel-cased property names. Reading
 * Pascal-cases the object's names and passes the object to the requested type's constructor, so
 * names round-trip between the two casings.
 */
using System;
using Renlerio.Core.Extensions;
using Renlerio.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Renlerio.Core.Serialization.Converters
{
    public class ChangesConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A value that isn't IChanges is written as an empty object rather than as null.
            var item = new JObject();
            if (value is IChanges changes)
            {
                item = changes.Fragment.ToCamelCase();
            }

            item.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var item = JObject.Load(reader).ToPascalCase();
            // Creates the requested type itself, Changes<T> or a subclass of it, through its
            // constructor that takes the fragment.
            return (IChanges)Activator.CreateInstance(objectType, item);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType.IsSubclassOfRawGeneric(typeof(Changes<>));
        }
    }
}
