/*
 * Test double for IScopeClient that ignores the organization, user and client it is asked about.
 * It always answers with a new GroupScopes built from the map given at construction, so each test
 * sets the permissions directly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renlerio.Core.Security;

namespace Renlerio.Core.Tests.Security
{
    /// <summary>
    /// The caller's part: the scope strings granted per group.
    /// </summary>
    public class TestScopeClient : IScopeClient
    {
        private readonly IDictionary<Guid, IEnumerable<string>> _scopesByGroup;

        public TestScopeClient(IDictionary<Guid, IEnumerable<string>> scopesByGroup)
        {
            _scopesByGroup = scopesByGroup;
        }

        public Task<GroupScopes> ListPermissionLevelsByGroupAsync(Guid organizationId, Guid userId, string clientId)
        {
            return Task.FromResult(new GroupScopes(_scopesByGroup));
        }
    }
}
