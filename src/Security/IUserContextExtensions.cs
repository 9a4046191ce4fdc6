/*
 * Adds params overloads over the IUserContext authorization checks so callers can list group ids
 * inline, and each overload forwards the collected array to the context's matching method. Calling
 * with no ids passes an empty array, not null.
 */
using System;
using System.Threading.Tasks;

namespace Renlerio.Core.Security
{
    public static class IUserContextExtensions
    {
        public static async Task<bool> IsAuthorizedAnyAsync(this IUserContext userContext, string resource, string operation, params Guid[] groupIds)
        {
            return await userContext.IsAuthorizedAnyAsync(resource, operation, groupIds);
        }

        /// <summary>
        /// Named without the Async suffix, but it still returns a task and forwards to
        /// IsAuthorizedAllAsync.
        /// </summary>
        public static async Task<bool> IsAuthorizedAll(this IUserContext userContext, string resource, string operation, params Guid[] groupIds)
        {
            return await userContext.IsAuthorizedAllAsync(resource, operation, groupIds);
        }

        public static async Task GuardAuthorizedAnyAsync(this IUserContext userContext, string resource, string operation, params Guid[] groupIds)
        {
            await userContext.GuardAuthorizedAnyAsync(resource, operation, groupIds);
        }

        public static async Task GuardAuthorizedAllAsync(this IUserContext userContext, string resource, string operation, params Guid[] groupIds)
        {
            await userContext.GuardAuthorizedAllAsync(resource, operation, groupIds);
        }
    }
}
