using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Renlerio.Core.Security
{
    /// <summary>
    /// Application service interface to provide Authorizing for various services.
    /// </summary>
    public interface IAuthorizer
    {
        /// <summary>
        /// Determines whether the specified operation permission on a resource is authorized for the current context user.
        /// </summary>
        /// <param name="user">The claim principal to check authorization.</param>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action.</param>
        /// <param name="groupIds">The specific group ids to filter by.</param>
        /// <returns>
        ///     <c>true</c> if the principal is authorized for at least one of the enumerated groups; otherwise, <c>false</c>.
        /// </returns>
        Task<bool> IsAuthorizedAnyAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation, IEnumerable<Guid> groupIds);

        /// <summary>
        /// Determines whether the specified operation permission on a resource is authorized for the current context user.
        /// </summary>
        /// <param name="user">The claim principal to check authorization.</param>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <param name="groupIds">The specific group ids to filter by.</param>
        /// <returns>
        ///     <c>true</c> if the principal is authorized for all of the enumerated groups; otherwise, <c>false</c>.
        /// </returns>
        Task<bool> IsAuthorizedAllAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation, IEnumerable<Guid> groupIds);

        /// <summary>
        /// Guards that the specified operation permission on a resource is authorized for the current context user; otherwise throws an exception.
        /// </summary>
        /// <param name="user">The claim principal to check authorization.</param>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <param name="groupIds">The specific group ids to filter by.</param>
        /// <returns>The task of the authorization guard.</returns>
        Task GuardAuthorizedAnyAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation, IEnumerable<Guid> groupIds);

        /// <summary>
        /// Guards that the specified operation permission on a resource is authorized for the current context user; otherwise throws an exception.
        /// </summary>
        /// <param name="user">The claim principal to check authorization.</param>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <param name="groupIds">The specific group ids to filter by.</param>
        /// <returns>The task of the authorization guard.</returns>
        Task GuardAuthorizedAllAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation, IEnumerable<Guid> groupIds);

        /// <summary>
        /// Gets authorized groups for the current user.
        /// </summary>
        /// <param name="user">The claim principal to check authorization.</param>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <returns>The resource group ids.</returns>
        Task<IEnumerable<Guid>> GetAuthorizedGroupsAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation);

        /// <summary>
        /// Gets the permission level (scope policy) for the specified resource operation.
        /// </summary>
        /// <param name="resource">The resource name or type.</param>
        /// <param name="operation">The operation action type.</param>
        /// <returns>The scope permission for the specified resource operation.</returns>
        ScopePermission GetScopePermission(string resource, string operation);

        /// <summary>
        /// Determines whether the specified operation permission on a resource is authorized for the current context client.
        /// </summary>
        /// <param name="user">The claim principal to check authorization.</param>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <returns>
        ///     <c>true</c> if the principal is authorized for the current client; otherwise, <c>false</c>.
        /// </returns>
        bool IsClientAuthorized(ClaimsPrincipal user, string resource, string operation);
    }
}
