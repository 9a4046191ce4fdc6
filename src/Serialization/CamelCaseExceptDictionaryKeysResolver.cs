/*
 * Keeps the camel-cased property names of the base resolver but writes dictionary keys unchanged.
 * The exception is a dictionary whose type is an Expander or whose full type name contains
 * "Projection"; its keys go through ToCamelCase.
 */
using System;
using Renlerio.Core.Extensions;
using Renlerio.Core.Models;
using Newtonsoft.Json.Serialization;

namespace Renlerio.Core.Serialization
{
    public class CamelCaseExceptDictionaryKeysResolver : CamelCasePropertyNamesContractResolver
    {
        protected override JsonDictionaryContract CreateDictionaryContract(Type objectType)
        {
            var contract = base.CreateDictionaryContract(objectType);
            var isExpander = typeof(Expander).IsAssignableFrom(objectType);
            var isProjection = objectType.FullName.Contains("Projection");
            if (isExpander || isProjection)
            {
                contract.DictionaryKeyResolver = propertyName => propertyName.ToCamelCase();
            }
            else
            {
                // This replaces the base resolver's camel-casing of keys, so a key "UserId" stays
                // "UserId".
                contract.DictionaryKeyResolver = propertyName => propertyName;
            }

            return contract;
        }
    }
}
