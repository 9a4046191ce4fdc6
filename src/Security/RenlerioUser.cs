/*
 * Wraps a ClaimsPrincipal and exposes the user's id, first and last name, email and client id as
 * properties that read and write claims on it. Its client scope permission helpers delegate to
 * claims-principal extension methods. The principal is fixed at construction, so the setters
 * change its claims, not the principal itself.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using Renlerio.Core.Extensions;

namespace Renlerio.Core.Security
{
    public class RenlerioUser
    {
        public RenlerioUser()
        {
            // The identity is built with no authentication type, so the principal reports as
            // unauthenticated.
            ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity());
        }

        public RenlerioUser(ClaimsPrincipal claimsPrincipal)
        {
            ClaimsPrincipal = claimsPrincipal;
        }

        public RenlerioUser(Guid id, string firstName, string lastName, string email) : this()
        {
            // Authentication type "Bearer" makes the identity count as authenticated. FirstName is
            // the name claim type, so Identity.Name returns the first name, and "role" is the role
            // claim type. The Claim constructor throws on a null value, so none of these strings
            // may be null.
            ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[]
            {
                new Claim(RenlerioClaimType.Id, id.ToString()),
                new Claim(RenlerioClaimType.FirstName, firstName),
                new Claim(RenlerioClaimType.LastName, lastName),
                new Claim(RenlerioClaimType.Email, email)
            }, "Bearer", RenlerioClaimType.FirstName, "role"));
        }

        public RenlerioUser(Guid id, string firstName, string lastName, string email, string clientId) : this()
        {
            // Builds the same identity as the four-field constructor, with an added client id
            // claim.
            ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[]
            {
                new Claim(RenlerioClaimType.Id, id.ToString()),
                new Claim(RenlerioClaimType.FirstName, firstName),
                new Claim(RenlerioClaimType.LastName, lastName),
                new Claim(RenlerioClaimType.Email, email),
                new Claim(RenlerioClaimType.ClientId, clientId)
            }, "Bearer", RenlerioClaimType.FirstName, "role"));
        }

        public RenlerioUser(Guid id, string firstName, string lastName, string email, string clientId, IEnumerable<string> scopePermissions) : this(id, firstName, lastName, email, clientId)
        {
            // Scopes are added only after the chained constructor has built the identity that
            // holds them.
            AddClientScopePermissions(scopePermissions);
        }

        public RenlerioUser(Guid id, string firstName, string lastName, string email, string clientId, IEnumerable<ScopePermission> scopePermissions) : this(id, firstName, lastName, email, clientId)
        {
            AddClientScopePermissions(scopePermissions);
        }

        public Guid Id
        {
            get => ClaimsPrincipal.GetClaimValue<Guid>(RenlerioClaimType.Id);
            set => ClaimsPrincipal.SetClaimValue(RenlerioClaimType.Id, value);
        }

        public string FirstName
        {
            get => ClaimsPrincipal.GetClaimValue<string>(RenlerioClaimType.FirstName);
            set => ClaimsPrincipal.SetClaimValue(RenlerioClaimType.FirstName, value);
        }

        public string LastName
        {
            get => ClaimsPrincipal.GetClaimValue<string>(RenlerioClaimType.LastName);
            set => ClaimsPrincipal.SetClaimValue(RenlerioClaimType.LastName, value);
        }

        public string Email
        {
            get => ClaimsPrincipal.GetClaimValue<string>(RenlerioClaimType.Email);
            set => ClaimsPrincipal.SetClaimValue(RenlerioClaimType.Email, value);
        }

        public string ClientId
        {
            get => ClaimsPrincipal.GetClaimValue<string>(RenlerioClaimType.ClientId);
            set => ClaimsPrincipal.SetClaimValue(RenlerioClaimType.ClientId, value);
        }

        /// <summary>
        /// Set only by the constructors; the properties above read and write its claims.
        /// </summary>
        public ClaimsPrincipal ClaimsPrincipal { get; }

        /// <summary>
        /// Delegates to the same extension the authorizer uses to skip group checks for client-only
        /// principals.
        /// </summary>
        public bool IsClientOnly()
        {
            return ClaimsPrincipal.IsClientOnly();
        }

        public bool HasClientScopePermission(string scopePermission)
        {
            return ClaimsPrincipal.HasClientScopePermission(scopePermission);
        }

        public bool HasClientScopePermission(ScopePermission scopePermission)
        {
            return ClaimsPrincipal.HasClientScopePermission(scopePermission);
        }

        public void ClearClientScopePermissions()
        {
            ClaimsPrincipal.ClearClientScopePermissions();
        }

        public void AddClientScopePermissions(IEnumerable<ScopePermission> scopePermissions)
        {
            ClaimsPrincipal.AddClientScopePermissions(scopePermissions);
        }

        public void AddClientScopePermissions(IEnumerable<string> scopePermissions)
        {
            ClaimsPrincipal.AddClientScopePermissions(scopePermissions);
        }

        public List<ScopePermission> GetClientScopePermissions()
        {
            return ClaimsPrincipal.GetClientScopePermissions();
        }

        public override string ToString()
        {
            return $"{FirstName} {LastName} ({Email})";
        }
    }
}
