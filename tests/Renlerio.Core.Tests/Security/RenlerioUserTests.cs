/*
 * Checks RenlerioUser, whose properties read and write claims on its ClaimsPrincipal. The tests
 * cover reading back set values, removing a claim by setting it to null, managing client scope
 * permissions and detecting client-only callers. They also check the IUserContext extension
 * methods that take group ids as params, through RecordingUserContext, which logs each call as
 * text and returns a fixed result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Renlerio.Core.Extensions;
using Renlerio.Core.Security;
using Xunit;

namespace Renlerio.Core.Tests.Security
{
    public class RenlerioUserTests
    {
        [Fact]
        public void PropertiesReadBackWhatIsSet()
        {
            var id = Guid.NewGuid();
            var user = new RenlerioUser(id, "Ann", "Lee", "ann@example.com", "web");

            Assert.Equal(id, user.Id);
            // ToString gives the first and last name, followed by the email in parentheses.
            Assert.Equal("Ann Lee (ann@example.com)", user.ToString());
            Assert.Equal("web", user.ClaimsPrincipal.GetClientId());

            var newId = Guid.NewGuid();
            user.FirstName = "Bob";
            user.Id = newId;
            user.ClientId = "mobile";

            Assert.Equal("Bob", user.FirstName);
            // Setting Id is read back through the principal's claims.
            Assert.Equal(newId, user.ClaimsPrincipal.GetId());
            Assert.Equal("mobile", user.ClientId);
            // Setting FirstName replaces the given_name claim instead of adding a second one.
            Assert.Single(user.ClaimsPrincipal.FindAll("given_name"));
        }

        [Fact]
        public void SettingAClaimToNullRemovesIt()
        {
            var user = new RenlerioUser(Guid.NewGuid(), "Ann", "Lee", "ann@example.com", "web");

            user.LastName = null;

            Assert.Null(user.LastName);
            // Null removes the family_name claim altogether, and the other claims stay.
            Assert.Empty(user.ClaimsPrincipal.FindAll("family_name"));
            Assert.Equal("Ann", user.FirstName);
        }

        [Fact]
        public void ClientScopesAddListCheckAndClear()
        {
            var user = new RenlerioUser(Guid.NewGuid(), "Ann", "Lee", "ann@example.com", "web", new[] { "orders:update" });
            user.AddClientScopePermissions(new[] { new ScopePermission("users", Permission.Read) });

            // Scopes given as strings and as ScopePermission objects end up in one list, in the
            // order they were added.
            Assert.Equal(new[] { "orders:update", "users:read" }, user.GetClientScopePermissions().Select(s => s.ToString()));
            // orders:update covers orders:read, but users:read does not cover users:update.
            Assert.True(user.HasClientScopePermission("orders:read"));
            Assert.False(user.HasClientScopePermission("users:update"));

            user.ClearClientScopePermissions();

            Assert.Empty(user.GetClientScopePermissions());
            // After clearing, even a permission that was covered before is refused.
            Assert.False(user.HasClientScopePermission(new ScopePermission("orders", Permission.Read)));
        }

        [Fact]
        public void ClientOnlyNeedsAuthenticatedClientWithoutUserId()
        {
            // Built from an existing principal that has a client_id claim, an authentication type
            // and no user id.
            var client = new RenlerioUser(new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("client_id", "worker") }, "Bearer")));

            Assert.True(client.IsClientOnly());
            Assert.False(new RenlerioUser(Guid.NewGuid(), "Ann", "Lee", "ann@example.com", "web").IsClientOnly());
            // A default RenlerioUser has no client and an empty Id.
            Assert.False(new RenlerioUser().IsClientOnly());
            Assert.Equal(Guid.Empty, new RenlerioUser().Id);
        }

        [Fact]
        public async Task UserContextExtensionsHandOnTheListedIds()
        {
            var context = new RecordingUserContext();
            var first = Guid.NewGuid();
            var second = Guid.NewGuid();

            // The params overloads pass the ids on in the order given. The results come from
            // RecordingUserContext, which returns true for Any and false for All.
            Assert.True(await context.IsAuthorizedAnyAsync("orders", "Read", first, second));
            Assert.False(await context.IsAuthorizedAll("orders", "Update", second));
            await context.GuardAuthorizedAnyAsync("orders", "Create", first);
            // The guards finish without throwing because the recording context never throws.
            await context.GuardAuthorizedAllAsync("orders", "Delete", first, second);

            Assert.Equal(new[]
            {
                $"Any orders.Read {first},{second}",
                $"All orders.Update {second}",
                $"GuardAny orders.Create {first}",
                $"GuardAll orders.Delete {first},{second}"
            }, context.Calls);
        }

        /// <summary>
        /// The caller's part: a user context that records the calls it receives.
        /// </summary>
        private class RecordingUserContext : IUserContext
        {
            /// <summary>
            /// One entry per call, in call order: the kind of check, resource.operation, and the
            /// group ids joined by commas.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();

            public RenlerioUser User { get; set; }

            public Guid OrganizationId { get; set; }

            public Guid UserId => Guid.Empty;

            public Task<bool> IsAuthorizedAnyAsync(string resource, string operation, IEnumerable<Guid> groupIds) => Record("Any", resource, operation, groupIds, true);

            public Task<bool> IsAuthorizedAllAsync(string resource, string operation, IEnumerable<Guid> groupIds) => Record("All", resource, operation, groupIds, false);

            public Task GuardAuthorizedAnyAsync(string resource, string operation, IEnumerable<Guid> groupIds) => Record("GuardAny", resource, operation, groupIds, true);

            public Task GuardAuthorizedAllAsync(string resource, string operation, IEnumerable<Guid> groupIds) => Record("GuardAll", resource, operation, groupIds, true);

            /// <summary>
            /// Only the four checks are recorded; this member throws and the others return fixed
            /// values.
            /// </summary>
            public Task<IEnumerable<Guid>> GetAuthorizedGroupsAsync(string resource, string operation) => throw new NotSupportedException();

            public bool IsClientOnly() => false;

            public bool IsClientAuthorized(string resource, string operation) => false;

            public bool IsCurrentUser(Guid userId) => false;

            /// <summary>
            /// Shared by all four checks: it records the call, then returns the given result as a
            /// completed task.
            /// </summary>
            private Task<bool> Record(string check, string resource, string operation, IEnumerable<Guid> groupIds, bool result)
            {
                Calls.Add($"{check} {resource}.{operation} {string.Join(",", groupIds)}");
                return Task.FromResult(result);
            }
        }
    }
}
