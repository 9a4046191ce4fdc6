/*
 * Decides whether a principal may perform an operation on a resource, using a table that maps each
 * "resource.operation" key from the options to a required scope permission. The table is built
 * once in the constructor as resource, then operation, then permission, and both lookups ignore
 * case. Every public check starts by looking up that permission. A check then passes in two
 * stages: first the principal's own client scopes must hold the permission, then, unless the
 * principal is client-only, the per-group scopes fetched from the scope client must grant it.
 * "Any" checks need one granting group, "All" checks need every listed group, and the global group
 * counts for both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Renlerio.Core.Exceptions;
using Renlerio.Core.Extensions;
using Renlerio.Core.Options;
using Microsoft.Extensions.Options;

namespace Renlerio.Core.Security
{
    public class Authorizer : IAuthorizer
    {
        /// <summary>
        /// Index of the resource part after splitting a "resource.operation" key on dots.
        /// </summary>
        private const int ResourceIndex = 0;

        /// <summary>
        /// Minimum number of dot-separated parts a mapping key must have.
        /// </summary>
        private const int ResourceOperationLength = 2;

        /// <summary>
        /// Index of the operation part, so "orders.read" yields resource "orders" and operation
        /// "read".
        /// </summary>
        private const int OperationIndex = 1;

        /// <summary>
        /// Parsed once from the options this instance was given.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, ScopePermission>> _resourceMappings;

        private readonly IScopeClient _scopeClient;

        public Authorizer(IOptions<AuthorizeOptions> options, IScopeClient scopeClient)
        {
            _scopeClient = scopeClient;
            // Because parsing happens here, a missing, empty or malformed mapping table throws
            // when the authorizer is constructed rather than on the first check.
            _resourceMappings = ParseResourceMappings(options.Value.ResourceMappings);
        }

        public async Task<bool> IsAuthorizedAnyAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation, IEnumerable<Guid> groupIds)
        {
            // Throws if the pair is unmapped, so an unknown resource or operation fails with an
            // exception instead of returning false.
            var scopePermission = GetScopePermission(resource, operation);
            return await IsAuthorizedAnyAsync(user, scopePermission, organizationId, groupIds);
        }

        public async Task<bool> IsAuthorizedAllAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation, IEnumerable<Guid> groupIds)
        {
            var scopePermission = GetScopePermission(resource, operation);
            return await IsAuthorizedAllAsync(user, scopePermission, organizationId, groupIds);
        }

        public async Task GuardAuthorizedAnyAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation, IEnumerable<Guid> groupIds)
        {
            // The client scope check runs here so that its failure can throw a message naming the
            // required permission.
            var requiredPermission = GetScopePermission(resource, operation);

            if (!user.HasClientScopePermission(requiredPermission))
            {
                var foundPermission = requiredPermission ?? ScopePermission.UnMapped;
                throw new ResourceOperationForbiddenException(string.Format(CoreStrings.ResourceOperationForbiddenClientScopePermissionIsRequired, resource, operation, foundPermission), resource, operation, foundPermission);
            }

            // Passing true skips the client scope check already done above, and a failure here
            // throws without the client scope message.
            if (!await IsAuthorizedAnyAsync(user, requiredPermission, organizationId, groupIds, true))
            {
                throw new ResourceOperationForbiddenException(resource, operation, requiredPermission ?? ScopePermission.UnMapped);
            }
        }

        public async Task GuardAuthorizedAllAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation, IEnumerable<Guid> groupIds)
        {
            var requiredPermission = GetScopePermission(resource, operation);

            if (!user.HasClientScopePermission(requiredPermission))
            {
                var foundPermission = requiredPermission ?? ScopePermission.UnMapped;
                throw new ResourceOperationForbiddenException(string.Format(CoreStrings.ResourceOperationForbiddenClientScopePermissionIsRequired, resource, operation, foundPermission), resource, operation, foundPermission);
            }

            // Same two-stage order as the Any guard, but every listed group must grant the
            // permission unless the global group does.
            if (!await IsAuthorizedAllAsync(user, requiredPermission, organizationId, groupIds, true))
            {
                throw new ResourceOperationForbiddenException(resource, operation, requiredPermission ?? ScopePermission.UnMapped);
            }
        }

        public async Task<IEnumerable<Guid>> GetAuthorizedGroupsAsync(ClaimsPrincipal user, Guid organizationId, string resource, string operation)
        {
            var scopePermission = GetScopePermission(resource, operation);
            // A client lacking the scope gets an empty result without any call to the scope
            // client.
            if (!user.HasClientScopePermission(scopePermission)) return Enumerable.Empty<Guid>();

            var scopes = await _scopeClient.ListPermissionLevelsByGroupAsync(organizationId, user.GetId(), user.GetClientId());

            // Selects every group holding a scope that includes the permission, including the
            // global group when it is present; ToArray runs the query before returning.
            var authorizedGroupIds = scopes
                .Where(g => g.Value.Any(s => s.Includes(scopePermission)))
                .Select(g => g.Key);

            return authorizedGroupIds.ToArray();
        }

        public ScopePermission GetScopePermission(string resource, string operation)
        {
            // Both lookups ignore case, so "Orders" with "READ" finds the "orders.read" mapping; a
            // missing resource or operation throws a plain Exception.
            if (!_resourceMappings.TryGetValue(resource, out var operations) || !operations.TryGetValue(operation, out var scopePermission))
            {
                throw new Exception(string.Format(CoreStrings.ResourceOperationMappingNotFound, resource, operation));
            }

            return scopePermission;
        }

        public bool IsClientAuthorized(ClaimsPrincipal user, string resource, string operation)
        {
            var scopePermission = GetScopePermission(resource, operation);
            return user.HasClientScopePermission(scopePermission);
        }

        private static Dictionary<string, Dictionary<string, ScopePermission>> ParseResourceMappings(Dictionary<string, string> mappings)
        {
            // An empty table is rejected, so every authorizer has at least one mapping.
            if (mappings == null || !mappings.Any())
            {
                throw new Exception(CoreStrings.ResourceMappingsAreRequired);
            }

            // Grouping by resource, ignoring case, builds the inner dictionary per resource; two
            // operations of one resource differing only by case throw on duplicate.
            return mappings
                .Select(m => new {Resource = ParseResourceOperation(m.Key, out var operation), Operation = operation, ScopePermission = ScopePermission.Parse(m.Value)})
                .GroupBy(m => m.Resource, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(m => m.Key,
                    m => m.ToDictionary(x => x.Operation, x => x.ScopePermission, StringComparer.OrdinalIgnoreCase),
                    StringComparer.OrdinalIgnoreCase);
        }

        private static bool HasGlobalPermission(GroupScopes groupScopes, ScopePermission scopePermission)
        {
            // The global group is looked up like any other group id in the fetched scopes.
            return HasGroupPermission(groupScopes, GlobalSecurity.GroupId, scopePermission);
        }

        /// <summary>
        /// True when the group holds a scope including the permission.
        /// </summary>
        private static bool HasGroupPermission(GroupScopes groupScopes, Guid groupId, ScopePermission scopePermission)
        {
            // Includes lets a broader scope grant a narrower one, and a group absent from the
            // scopes grants nothing.
            return groupScopes.TryGetValue(groupId, out var permissions) &&
                   permissions.Any(s => s.Includes(scopePermission));
        }

        private static string ParseResourceOperation(string resourceOperation, out string operation)
        {
            if (string.IsNullOrWhiteSpace(resourceOperation))
            {
                throw new Exception(CoreStrings.ResourceOperationCannotBeEmpty);
            }

            // Parts after the second are ignored, so "a.b.c" maps resource "a" and operation "b".
            var split = resourceOperation.Split('.');
            if (split.Length < ResourceOperationLength)
            {
                throw new Exception(CoreStrings.ResourceOperationInvalidFormat);
            }

            operation = split[OperationIndex];
            return split[ResourceIndex];
        }

        private async Task<bool> IsAuthorizedAnyAsync(ClaimsPrincipal user, ScopePermission requiredPermission, Guid organizationId, IEnumerable<Guid> groupIds, bool skipClientCheck = false)
        {
            var authorized = false;
            // Public Any checks arrive here with the client check enabled; the guards pass
            // skipClientCheck so the check is not done twice.
            if (!skipClientCheck && !user.HasClientScopePermission(requiredPermission))
            {
                return false;
            }

            // A client-only principal is authorized by its client scope alone, without fetching
            // group scopes.
            if (user.IsClientOnly())
            {
                authorized = true;
            }
            else
            {
                var scopes = await _scopeClient.ListPermissionLevelsByGroupAsync(organizationId, user.GetId(), user.GetClientId());
                // Passes when the global group or any requested group holds an including scope;
                // with no requested groups, only the global group can grant.
                authorized = scopes
                    .Where(g =>
                        g.Key == GlobalSecurity.GroupId ||
                        groupIds.Contains(g.Key)
                    )
                    .Any(g =>
                        g.Value.Any(s => s.Includes(requiredPermission))
                    );
            }

            return authorized;
        }

        /// <summary>
        /// Global permission short-circuits to true; otherwise every listed group must grant the
        /// scope, and no listed group gives false.
        /// </summary>
        private async Task<bool> IsAuthorizedAllAsync(ClaimsPrincipal user, ScopePermission requiredPermission, Guid organizationId, IEnumerable<Guid> groupIds, bool skipClientCheck = false)
        {
            var authorized = false;
            if (!skipClientCheck && !user.HasClientScopePermission(requiredPermission))
            {
                return false;
            }

            // As in the Any check, a client-only principal needs only the client scope.
            if (user.IsClientOnly())
            {
                authorized = true;
            }
            else
            {
                var scopes = await _scopeClient.ListPermissionLevelsByGroupAsync(organizationId, user.GetId(), user.GetClientId());
                if (HasGlobalPermission(scopes, requiredPermission))
                {
                    return true;
                }

                // If groups A and B are requested and A is granted but B is missing from the
                // scopes, the result is false; an empty list also gives false because of the Any()
                // test, although All over nothing alone would be true.
                authorized = groupIds.Any() && groupIds.All(id => HasGroupPermission(scopes, id, requiredPermission));
            }

            return authorized;
        }
    }
}
