/*
 * Reads and changes the claims of a ClaimsPrincipal: typed claim lookup, client-only detection,
 * and the scope claims that hold a client's permissions. GetClaimValue underlies the Id and
 * ClientId readers. Scope claims are written as strings and parsed back into ScopePermission
 * values when they are checked. The write methods change the primary identity in place, casting
 * Identity to ClaimsIdentity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Renlerio.Core.Security;
using MoreLinq;

namespace Renlerio.Core.Extensions
{
    public static class ClaimsPrincipalExtensions
    {
        public static Guid GetId(this ClaimsPrincipal user)
        {
            return user.GetClaimValue<Guid>(RenlerioClaimType.Id);
        }

        public static string GetClientId(this ClaimsPrincipal user)
        {
            return user.GetClaimValue<string>(RenlerioClaimType.ClientId);
        }

        public static bool IsClientOnly(this ClaimsPrincipal user)
        {
            // A client-only caller is authenticated, has an Id of Guid.Empty (which GetId also
            // returns when the claim is missing) and carries a non-blank client id.
            return user.Identity != null && user.Identity.IsAuthenticated && user.GetId() == Guid.Empty && !string.IsNullOrWhiteSpace(user.GetClientId());
        }

        public static void ClearClientScopePermissions(this ClaimsPrincipal user)
        {
            // The cast throws when Identity is not a ClaimsIdentity; ToList snapshots the matching
            // claims so they can be removed without changing the sequence being enumerated.
            ClaimsIdentity identity = (ClaimsIdentity)user.Identity;

            user
            .FindAll(c => string.Equals(c.Type, RenlerioClaimType.Scope, StringComparison.OrdinalIgnoreCase))
            .ToList()
            .ForEach(c => identity.RemoveClaim(c));
        }

        public static void AddClientScopePermissions(this ClaimsPrincipal user, IEnumerable<ScopePermission> scopePermissions)
        {
            ((ClaimsIdentity)user.Identity).AddClaims(scopePermissions.Select(s => new Claim(RenlerioClaimType.Scope, s.ToString())));
        }

        public static void AddClientScopePermissions(this ClaimsPrincipal user, IEnumerable<string> scopePermissions)
        {
            ((ClaimsIdentity)user.Identity).AddClaims(scopePermissions.Select(s => new Claim(RenlerioClaimType.Scope, s)));
        }

        public static bool HasClientScopePermission(this ClaimsPrincipal user, string scopePermission)
        {
            return HasClientScopePermission(user, ScopePermission.Parse(scopePermission));
        }

        public static bool HasClientScopePermission(this ClaimsPrincipal user, ScopePermission scopePermission)
        {
            // Granted when any held scope claim includes the requested one according to
            // ScopePermission.Includes; a principal with no scope claims gets false.
            return user.GetClientScopePermissions().Any(s => s.Includes(scopePermission));
        }

        public static List<ScopePermission> GetClientScopePermissions(this ClaimsPrincipal user)
        {
            return user.FindAll(c => string.Equals(c.Type, RenlerioClaimType.Scope, StringComparison.OrdinalIgnoreCase)).Select(c => ScopePermission.Parse(c.Value)).ToList();
        }

        public static T GetClaimValue<T>(this ClaimsPrincipal user, string claimType)
        {
            Claim claim = user.FindFirst(claimType);

            // A missing claim yields default(T), so GetId returns Guid.Empty and GetClientId
            // returns null.
            if (claim == null)
                return default(T);

            return claim.Value.ConvertTo<T>();
        }

        public static void SetClaimValue<T>(this ClaimsPrincipal user, string claimType, T value)
        {
            var identity = user.Identity as ClaimsIdentity;
            // Every existing claim of the type is removed first, so at most one remains
            // afterwards; without a ClaimsIdentity the method does nothing.
            identity?.FindAll(claimType).ToList().ForEach(c => identity.RemoveClaim(c));
            // A null value leaves no claim of the type, so it reads back as the default.
            if (value != null)
            {
                identity?.AddClaim(new Claim(claimType, value.ToString()));
            }
        }
    }
}
