using System;
using System.Threading.Tasks;

namespace Renlerio.Core.Security
{
    /// <summary>
    /// Application service interface to provide scopes client functionality.
    /// </summary>
    public interface IScopeClient
    {
        /// <summary>
        /// Gets the permission levels by user groups.
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>The permission levels by user groups.</returns>
        Task<GroupScopes> ListPermissionLevelsByGroupAsync(Guid organizationId, Guid userId, string clientId);
    }
}
