using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renlerio.Core.Security;

namespace Renlerio.Core.Example
{
    /// <summary>
    /// The caller's part: scope strings granted per group, the same for every user.
    /// </summary>
    public class DictionaryScopeClient : IScopeClient
    {
        private readonly IDictionary<Guid, IEnumerable<string>> _scopesByGroup;

        public DictionaryScopeClient(IDictionary<Guid, IEnumerable<string>> scopesByGroup)
        {
            _scopesByGroup = scopesByGroup;
        }

        public Task<GroupScopes> ListPermissionLevelsByGroupAsync(Guid organizationId, Guid userId, string clientId)
        {
            return Task.FromResult(new GroupScopes(_scopesByGroup));
        }
    }
}
