using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Renlerio.Core.Security
{
    /// <summary>
    /// Describe a user context.
    /// </summary>
    public interface IUserContext
    {
        /// <summary>
        /// Gets the current user. May be assigned through http context by an authenticated request.
        /// </summary>
        RenlerioUser User { get; set; }

        /// <summary>
        /// Gets the current organization id. May be assigned through http context by an authenticated request.
        /// </summary>
        Guid OrganizationId { get; set; }

        /// <summary>
        /// Gets the current user id. May be assigned through http context by an authenticated request.
        /// </summary>
        Guid UserId { get; }

        /// <summary>
        /// Determines whether the specified operation permission on a resource is authorized for the current context user.
        /// </summary>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action.</param>
        /// <param name="groupIds">The specific group ids to filter by.</param>
        /// <returns>
        ///     <c>true</c> if the principal is authorized for at least one of the enumerated groups; otherwise, <c>false</c>.
        /// </returns>
        Task<bool> IsAuthorizedAnyAsync(string resource, string operation, IEnumerable<Guid> groupIds);

        /// <summary>
        /// Determines whether the specified operation permission on a resource is authorized for the current context user.
        /// </summary>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <param name="groupIds">The specific group ids to filter by.</param>
        /// <returns>
        ///     <c>true</c> if the principal is authorized for all of the enumerated groups; otherwise, <c>false</c>.
        /// </returns>
        Task<bool> IsAuthorizedAllAsync(string resource, string operation, IEnumerable<Guid> groupIds);

        /// <summary>
        /// Guards that the specified operation permission on a resource is authorized for the current context user; otherwise throws an exception.
        /// </summary>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <param name="groupIds">The specific group ids to filter by.</param>
        /// <returns>The task of the authorization guard.</returns>
        Task GuardAuthorizedAnyAsync(string resource, string operation, IEnumerable<Guid> groupIds);

        /// <summary>
        /// Guards that the specified operation permission on a resource is authorized for the current context user; otherwise throws an exception.
        /// </summary>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <param name="groupIds">The specific group ids to filter by.</param>
        /// <returns>The task of the authorization guard.</returns>
        Task GuardAuthorizedAllAsync(string resource, string operation, IEnumerable<Guid> groupIds);

        /// <summary>
        /// Gets authorized groups for the current user.
        /// </summary>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <returns>The resource group ids.</returns>
        Task<IEnumerable<Guid>> GetAuthorizedGroupsAsync(string resource, string operation);

        /// <summary>
        /// Determines whether the principal is a client permission only.
        /// </summary>
        /// <returns>True if the principal is a client permission only; otherwise, false.</returns>
        bool IsClientOnly();

        /// <summary>
        /// Determines whether the specified operation permission on a resource is authorized for the current context client.
        /// </summary>
        /// <param name="resource">The resource type or name.</param>
        /// <param name="operation">The operation action type.</param>
        /// <returns>
        ///     <c>true</c> if the principal is authorized for the current client; otherwise, <c>false</c>.
        /// </returns>
        bool IsClientAuthorized(string resource, string operation);

        /// <summary>
        /// Determines whether the specified user id is the current user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>True, if the specified user id is the current user.</returns>
        bool IsCurrentUser(Guid userId);
    }
}
