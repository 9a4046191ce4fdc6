/*
 * Stores group scopes compactly. Each distinct scope string is written once in a list, and each
 * group maps to the sorted positions of its scopes in that list. Reading reverses this by parsing
 * the string found at each position. For example, if the unique list is [x, y, z], a group holding
 * z and x is written as [0, 2].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlerio.Core.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Renlerio.Core.Serialization.Converters
{
    public class GroupScopesConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is GroupScopes groupScopes)
            {
                var uniqueScopes = groupScopes.GetUniqueScopes();
                var scopeIndexes = GetScopeIndexes(uniqueScopes);
                // Groups keyed by Guid.Empty are left out of the output.
                var groupScopeLookup = groupScopes
                    .Where(e => e.Key != Guid.Empty)
                    .ToDictionary(
                        e => e.Key,
                        e => GetScopeIndexList(e, scopeIndexes));

                var condensed = new CondensedGroupScopes
                {
                    Scopes = uniqueScopes.Select(s => s.ToString()).ToList(),
                    GroupScopeLookup = groupScopeLookup
                };

                // The condensed object is serialized with JsonConvert's global defaults instead of
                // the serializer passed in, and is written into the output unchanged.
                writer.WriteRawValue(JsonConvert.SerializeObject(condensed, Formatting.None));
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            GroupScopes result = null;
            // A JSON null reads as a null GroupScopes.
            var item = reader.TokenType == JsonToken.Null ? null : JObject.Load(reader);
            if (item != null)
            {
                var condensed = item.ToObject<CondensedGroupScopes>();

                result = new GroupScopes(condensed.GroupScopeLookup.Count);

                foreach (var entry in condensed.GroupScopeLookup)
                {
                    // An index outside the Scopes list throws.
                    result[entry.Key] = entry.Value
                        .Select(i => ScopePermission.Parse(condensed.Scopes[i]))
                        .ToList();
                }
            }

            return result;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(GroupScopes);
        }

        private static Dictionary<string, int> GetScopeIndexes(IEnumerable<ScopePermission> scopes)
        {
            // Keys ignore case, so two scopes whose strings differ only in case both map to the
            // later one's index.
            var dict = new Dictionary<string, int>(scopes.Count(), StringComparer.OrdinalIgnoreCase);
            var index = 0;
            foreach (var scope in scopes)
            {
                dict[scope.ToString()] = index;
                index++;
            }
            return dict;
        }

        private static List<int> GetScopeIndexList(
            KeyValuePair<Guid, List<ScopePermission>> groupScopes,
            IDictionary<string, int> scopeIndexes)
        {
            // Because of the sort, a group's scope order isn't kept across a round trip.
            return groupScopes
                .Value
                .Select(s => scopeIndexes[s.ToString()])
                .OrderBy(i => i)
                .ToList();
        }
    }
}
