using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Renlerio.Core.Extensions
{
    public static class JObjectExtensions
    {
        /// <summary>
        /// Returns a copy whose property names, in nested objects and arrays too, are camel-cased;
        /// the source is left as it was.
        /// </summary>
        public static JObject ToCamelCase(this JObject source)
        {
            return (JObject)RenameProperties(source, StringExtensions.ToCamelCase);
        }

        /// <summary>
        /// Returns a copy whose property names, in nested objects and arrays too, are
        /// Pascal-cased; the source is left as it was.
        /// </summary>
        public static JObject ToPascalCase(this JObject source)
        {
            return (JObject)RenameProperties(source, StringExtensions.ToPascalCase);
        }

        private static JToken RenameProperties(JToken token, Func<string, string> rename)
        {
            switch (token)
            {
                case JObject item:
                    return new JObject(item.Properties().Select(p => new JProperty(rename(p.Name), RenameProperties(p.Value, rename))));
                case JArray array:
                    return new JArray(array.Select(t => RenameProperties(t, rename)));
                default:
                    return token.DeepClone();
            }
        }
    }
}
