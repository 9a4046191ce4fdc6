/*
 * Helpers for the Permission enum: an inclusion table in which a higher permission implies lower
 * ones, conversion to lowercase scope text, and merging of two scope-to-permission maps.
 * Unrestricted converts to empty text.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renlerio.Core.Security
{
    public static class PermissionExtensions
    {
        /// <summary>
        /// Create includes Update and Read, Update includes Read, and Read includes nothing; values
        /// missing from the table include only themselves through Includes.
        /// </summary>
        private static readonly Dictionary<Permission, IEnumerable<Permission>> IncludesLookup = new Dictionary<Permission, IEnumerable<Permission>>
        {
            { Permission.Create, new[] { Permission.Update, Permission.Read } },
            { Permission.Update, new[] { Permission.Read } },
            { Permission.Read, Enumerable.Empty<Permission>() }
        };

        public static bool Includes(this Permission permission, Permission checkPermission)
        {
            return permission == checkPermission || (IncludesLookup.TryGetValue(permission, out var includedPermissions) && includedPermissions.Contains(checkPermission));
        }

        /// <summary>
        /// Lists only the implied permissions, not the permission itself, so Create gives Update
        /// and Read.
        /// </summary>
        public static IEnumerable<Permission> ListIncludedPermissions(this Permission permission)
        {
            return IncludesLookup.TryGetValue(permission, out var includedPermissions)
                ? includedPermissions
                : Enumerable.Empty<Permission>();
        }

        public static string ToNormalizedString(this Permission permission)
        {
            // Update becomes "update", while Unrestricted becomes an empty string.
            return permission == Permission.Unrestricted ? string.Empty : permission.ToString().ToLower();
        }

        public static string ToScopeSuffix(this Permission permission)
        {
            if (permission == Permission.Unrestricted) return string.Empty;
            return $":{permission.ToNormalizedString()}";
        }

        public static string AppendToScope(this Permission permission, string scope)
        {
            if (permission == Permission.Unrestricted) return scope;
            // "orders" with Update gives "orders:update", while Unrestricted leaves the scope
            // unchanged.
            return $"{scope}:{permission.ToNormalizedString()}";
        }

        /// <summary>
        /// Changes only the target: keys present in both maps keep whichever value compares greater
        /// as an enum, and keys found only in the source are copied in.
        /// </summary>
        public static void MergeInto(this IDictionary<string, Permission> sourceScopePermissions, IDictionary<string, Permission> targetScopePermissions)
        {
            // ToList copies the entries so the target can be written to during the loop.
            foreach (var targetScopePermission in targetScopePermissions.ToList())
            {
                if (sourceScopePermissions.TryGetValue(targetScopePermission.Key, out var foundPermission) && foundPermission > targetScopePermission.Value)
                {
                    targetScopePermissions[targetScopePermission.Key] = foundPermission;
                }
            }

            foreach (var sourceScopePermission in sourceScopePermissions.Where(s => !targetScopePermissions.ContainsKey(s.Key)))
            {
                targetScopePermissions[sourceScopePermission.Key] = sourceScopePermission.Value;
            }
        }
    }
}
