/*
 * The wire shape for group scopes: each group's index list points into the shared Scopes strings.
 */
using System;
using System.Collections.Generic;

namespace Renlerio.Core.Serialization.Converters
{
    internal class CondensedGroupScopes
    {
        public List<string> Scopes { get; set; }
        public Dictionary<Guid, List<int>> GroupScopeLookup { get; set; }
    }
}
