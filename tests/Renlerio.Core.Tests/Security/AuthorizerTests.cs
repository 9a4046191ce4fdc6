/*
 * Checks Authorizer decisions, which need both a client scope on the caller and a group permission
 * for the organisation. The helpers build an Authorizer from AuthorizeOptions and a
 * TestScopeClient made from a map of group id to scope strings, plus a user principal carrying
 * given client scopes. The tests cover any-versus-all group checks, the global group, client-only
 * callers, guard messages, listing the granting groups, and how resource mappings are registered
 * and looked up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Renlerio.Core.Exceptions;
using Renlerio.Core.Extensions;
using Renlerio.Core.Options;
using Renlerio.Core.Security;
using Xunit;

namespace Renlerio.Core.Tests.Security
{
    public class AuthorizerTests
    {
        /// <summary>
        /// New ids on every run; only their identity matters.
        /// </summary>
        private static readonly Guid OrganizationId = Guid.NewGuid();
        private static readonly Guid ReadGroup = Guid.NewGuid();
        private static readonly Guid UpdateGroup = Guid.NewGuid();

        private static Authorizer CreateAuthorizer(IDictionary<Guid, IEnumerable<string>> scopesByGroup, AuthorizeOptions options = null)
        {
            // By default the orders resource maps each CRUD operation to an orders scope, so Read
            // gives orders:read and Update gives orders:update.
            options = options ?? new AuthorizeOptions().AddCrud("orders", "orders");
            return new Authorizer(Microsoft.Extensions.Options.Options.Create(options), new TestScopeClient(scopesByGroup));
        }

        private static ClaimsPrincipal CreateUser(params string[] clientScopes)
        {
            return new RenlerioUser(Guid.NewGuid(), "Ann", "Lee", "ann@example.com", "web", clientScopes).ClaimsPrincipal;
        }

        private static Dictionary<Guid, IEnumerable<string>> TwoGroups()
        {
            return new Dictionary<Guid, IEnumerable<string>>
            {
                [ReadGroup] = new[] { "orders:read" },
                [UpdateGroup] = new[] { "orders:update" }
            };
        }

        [Fact]
        public async Task ExampleAllowsOneCheckAndRefusesAnother()
        {
            var authorizer = CreateAuthorizer(new Dictionary<Guid, IEnumerable<string>> { [ReadGroup] = new[] { "orders:read" } });
            var user = CreateUser("orders:update");

            // The client scope orders:update also covers Read, so Read passes on the group's
            // orders:read. Update fails because the group grants only read.
            Assert.True(await authorizer.IsAuthorizedAnyAsync(user, OrganizationId, "orders", Operation.Read, new[] { ReadGroup }));
            Assert.False(await authorizer.IsAuthorizedAnyAsync(user, OrganizationId, "orders", Operation.Update, new[] { ReadGroup }));
        }

        [Fact]
        public async Task AllNeedsEveryListedGroupWhileAnyNeedsOne()
        {
            var authorizer = CreateAuthorizer(TwoGroups());
            var user = CreateUser("orders:update");
            var both = new[] { ReadGroup, UpdateGroup };

            // Any passes because UpdateGroup grants update, but All fails because ReadGroup does
            // not. For Read both groups pass, since orders:update also covers read.
            Assert.True(await authorizer.IsAuthorizedAnyAsync(user, OrganizationId, "orders", Operation.Update, both));
            Assert.False(await authorizer.IsAuthorizedAllAsync(user, OrganizationId, "orders", Operation.Update, both));
            Assert.True(await authorizer.IsAuthorizedAllAsync(user, OrganizationId, "orders", Operation.Read, both));
            // An empty group list fails All instead of passing vacuously.
            Assert.False(await authorizer.IsAuthorizedAllAsync(user, OrganizationId, "orders", Operation.Read, new Guid[0]));
            await Assert.ThrowsAsync<ResourceOperationForbiddenException>(() => authorizer.GuardAuthorizedAllAsync(user, OrganizationId, "orders", Operation.Update, both));
            // The Any guard returns normally when the check passes.
            await authorizer.GuardAuthorizedAnyAsync(user, OrganizationId, "orders", Operation.Update, both);
        }

        [Fact]
        public async Task GlobalGroupGrantsEveryGroup()
        {
            // Scopes granted to GlobalSecurity.GroupId count for every listed group, even groups
            // the scope client has no entry for.
            var authorizer = CreateAuthorizer(new Dictionary<Guid, IEnumerable<string>> { [GlobalSecurity.GroupId] = new[] { "orders:update" } });
            var user = CreateUser("orders:update");
            var groups = new[] { ReadGroup, UpdateGroup };

            Assert.True(await authorizer.IsAuthorizedAnyAsync(user, OrganizationId, "orders", Operation.Update, groups));
            Assert.True(await authorizer.IsAuthorizedAllAsync(user, OrganizationId, "orders", Operation.Update, groups));
        }

        [Fact]
        public async Task ClientOnlyCallerPassesOnClientScopes()
        {
            var authorizer = CreateAuthorizer(new Dictionary<Guid, IEnumerable<string>>());
            // A principal with a client_id claim, an authentication type and no user id counts as
            // client-only.
            var client = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("client_id", "worker") }, "Bearer"));
            client.AddClientScopePermissions(new[] { "orders:update" });

            Assert.True(client.IsClientOnly());
            // A client-only caller is judged on its client scopes alone, with no group scopes at
            // all: orders:update covers Read and Update, but not Create.
            Assert.True(await authorizer.IsAuthorizedAllAsync(client, OrganizationId, "orders", Operation.Read, new[] { ReadGroup }));
            Assert.True(authorizer.IsClientAuthorized(client, "orders", Operation.Update));
            Assert.False(await authorizer.IsAuthorizedAnyAsync(client, OrganizationId, "orders", Operation.Create, new[] { ReadGroup }));
        }

        [Fact]
        public async Task GuardMessagesTellClientScopeFromGroupPermission()
        {
            var authorizer = CreateAuthorizer(TwoGroups());

            // A caller without the client scope gets the client-scope message, while one with the
            // client scope but no granting group gets the group message. Both messages name the
            // resource, the operation and the required scope.
            var clientMissing = await Assert.ThrowsAsync<ResourceOperationForbiddenException>(() =>
                authorizer.GuardAuthorizedAnyAsync(CreateUser("orders:read"), OrganizationId, "orders", Operation.Update, new[] { UpdateGroup }));
            Assert.Equal(string.Format(CoreStrings.ResourceOperationForbiddenClientScopePermissionIsRequired, "orders", "Update", "orders:update"), clientMissing.Message);

            var groupMissing = await Assert.ThrowsAsync<ResourceOperationForbiddenException>(() =>
                authorizer.GuardAuthorizedAnyAsync(CreateUser("orders:update"), OrganizationId, "orders", Operation.Update, new[] { ReadGroup }));
            Assert.Equal(string.Format(CoreStrings.ResourceOperationForbiddenScopePermissionIsRequired, "orders", "Update", "orders:update"), groupMissing.Message);
            // The exception also carries the required ScopePermission and the resource.
            Assert.Equal(new ScopePermission("orders", Permission.Update), groupMissing.ScopePermission);
            Assert.Equal("orders", groupMissing.Resource);
        }

        [Fact]
        public async Task GetAuthorizedGroupsListsGrantingGroups()
        {
            var authorizer = CreateAuthorizer(TwoGroups());

            var groups = await authorizer.GetAuthorizedGroupsAsync(CreateUser("orders:update"), OrganizationId, "orders", Operation.Update);
            // Without the client scope no group counts, so the list is empty even though
            // UpdateGroup grants the permission.
            var noClientScope = await authorizer.GetAuthorizedGroupsAsync(CreateUser("orders:read"), OrganizationId, "orders", Operation.Update);

            Assert.Equal(new[] { UpdateGroup }, groups);
            Assert.Empty(noClientScope);
        }

        [Fact]
        public void EachAuthorizerUsesItsOwnMappings()
        {
            var orders = CreateAuthorizer(TwoGroups());
            // Each instance keeps the mappings from its own options, so this invoices authorizer
            // has no orders mapping.
            var invoices = CreateAuthorizer(TwoGroups(), new AuthorizeOptions().Add("invoices.Read", "billing:read"));

            // Lookups of resource and operation ignore case.
            Assert.Equal("orders:read", orders.GetScopePermission("ORDERS", "read").ToString());
            Assert.Equal("billing:read", invoices.GetScopePermission("invoices", "Read").ToString());
            Assert.Throws<Exception>(() => invoices.GetScopePermission("orders", "Read"));
            // Options with no resource mappings are refused when the Authorizer is built.
            var noMappings = Assert.Throws<Exception>(() => CreateAuthorizer(TwoGroups(), new AuthorizeOptions()));
            Assert.Equal(CoreStrings.ResourceMappingsAreRequired, noMappings.Message);
        }

        [Fact]
        public void OneResourceInTwoCasingsMapsTogether()
        {
            // Orders.Execute joins the orders resource created by AddCrud despite the different
            // casing.
            var authorizer = CreateAuthorizer(TwoGroups(), new AuthorizeOptions().AddCrud("orders", "orders").Add("Orders.Execute", "orders:create"));

            Assert.Equal("orders:create", authorizer.GetScopePermission("orders", "Execute").ToString());
            Assert.Equal("orders:read", authorizer.GetScopePermission("ORDERS", "read").ToString());
            // Two keys that differ only in case count as a duplicate and are refused with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => CreateAuthorizer(TwoGroups(), new AuthorizeOptions().Add("orders.Run", "orders:read").Add("orders.RUN", "orders:read")));
        }
    }
}
