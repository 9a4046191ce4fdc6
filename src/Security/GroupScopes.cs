/*
 * Maps group ids to the scope permissions held in each group, in the form the authorizer reads
 * them. The constructors can parse string scopes with ScopePermission.Parse, and string keys with
 * the Guid constructor, which throws on a malformed key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlerio.Core.Security
{
    public class GroupScopes : Dictionary<Guid, List<ScopePermission>>
    {
        public GroupScopes() { }

        public GroupScopes(int capacity) : base(capacity) { }

        public GroupScopes(IDictionary<Guid, List<ScopePermission>> data) : base(data) { }

        public GroupScopes(IDictionary<Guid, IEnumerable<string>> data) : base(
            data.ToDictionary(
                x => x.Key,
                x => x.Value.Select(ScopePermission.Parse).ToList())
        ) {}

        public GroupScopes(IDictionary<string, IEnumerable<string>> data) : base(
            data.ToDictionary(
                x => new Guid(x.Key),
                x => x.Value.Select(ScopePermission.Parse).ToList())
        ) {}

        public IEnumerable<ScopePermission> GetUniqueScopes()
        {
            // Flattens the scopes of all groups, drops duplicates using ScopePermission's default
            // equality, and returns an array snapshot.
            return Values.SelectMany(v => v).Distinct().ToArray();
        }
    }
}
