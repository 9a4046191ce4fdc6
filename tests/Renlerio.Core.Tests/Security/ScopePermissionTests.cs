/*
 * Checks ScopePermission, the scope-plus-permission value parsed from strings such as
 * "orders:read", along with the Permission extension methods and GroupScopes. The tests cover
 * parsing and formatting, the Create, Update, Read inclusion chain, ordering, equality that
 * ignores scope case, merging permission maps and removing duplicate scopes across groups. Each
 * test builds its own inputs, so the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlerio.Core.Security;
using Xunit;

namespace Renlerio.Core.Tests.Security
{
    public class ScopePermissionTests
    {
        [Fact]
        public void ParseTrimsLowerCasesAndRoundTrips()
        {
            // The surrounding spaces and mixed case show that Parse trims the input and
            // lower-cases both halves; ToString then rebuilds "scope:permission".
            var parsed = ScopePermission.Parse(" Orders:READ ");

            Assert.Equal("orders", parsed.Scope);
            Assert.Equal(Permission.Read, parsed.Permission);
            Assert.Equal("orders:read", parsed.ToString());
            // A scope with no ':' part parses as unrestricted and prints back with no suffix.
            Assert.Equal("orders", ScopePermission.Parse("orders").ToString());
            // GetScopeOnly returns the text before ':' and keeps its case, unlike Parse.
            Assert.Equal("Orders", ScopePermission.GetScopeOnly("Orders:read"));
            // Blank input makes Parse return null rather than throw.
            Assert.Null(ScopePermission.Parse(" "));
            Assert.True(ScopePermission.TryParse("orders:update", out var tried));
            Assert.Equal(new ScopePermission("orders", Permission.Update), tried);
        }

        [Fact]
        public void UnknownPermissionThrowsOnParseAndFailsTryParse()
        {
            // An unknown permission word makes Parse throw NotSupportedException, with the
            // PermissionNotSupported format filled with that word as its message; TryParse returns
            // false and leaves its out value null instead.
            var exception = Assert.Throws<NotSupportedException>(() => ScopePermission.Parse("orders:delete"));

            Assert.Equal(string.Format(CoreStrings.PermissionNotSupported, "delete"), exception.Message);
            Assert.False(ScopePermission.TryParse("orders:delete", out var scopePermission));
            Assert.Null(scopePermission);
        }

        [Fact]
        public void IncludesFollowsCreateUpdateRead()
        {
            var create = ScopePermission.Parse("orders:create");
            var read = ScopePermission.Parse("orders:read");
            var unrestricted = ScopePermission.Parse("orders");

            // Create includes Update and Read, and the scope match ignores case; Read does not
            // include the higher Update.
            Assert.True(create.Includes("orders:update"));
            Assert.True(create.Includes("ORDERS:read"));
            Assert.False(read.Includes("orders:update"));
            // Inclusion never crosses scopes, whatever the permission.
            Assert.False(create.Includes("invoices:read"));
            // Unrestricted is not a top level here: it includes only the bare scope, and a
            // permission-bearing scope never includes the bare one.
            Assert.True(unrestricted.Includes("orders"));
            Assert.False(unrestricted.Includes("orders:read"));
            Assert.False(read.Includes("orders"));
            // ListIncludedScopes yields the lower permissions of the same scope, highest first,
            // and leaves out the permission itself.
            Assert.Equal(new[] { "orders:update", "orders:read" }, create.ListIncludedScopes().Select(s => s.ToString()));
        }

        [Fact]
        public void CompareToOrdersByScopeBeforePermission()
        {
            var aCreate = new ScopePermission("a", Permission.Create);
            var bRead = new ScopePermission("b", Permission.Read);
            var bUpdate = new ScopePermission("B", Permission.Update);

            // Scope is compared first, ignoring case ("B" ties with "b"), and then permission, so
            // Read sorts below Update within the same scope.
            Assert.True(aCreate < bRead);
            Assert.True(bRead < bUpdate);
            // A null scope sorts after any named scope.
            Assert.True(new ScopePermission(null, Permission.Read) > bUpdate);
            // OrderBy uses the same comparison, so the shuffled array comes back as a:create,
            // b:read, B:update.
            Assert.Equal(new[] { aCreate, bRead, bUpdate }, new[] { bUpdate, aCreate, bRead }.OrderBy(s => s));
        }

        [Fact]
        public void EqualityIgnoresScopeCase()
        {
            var upper = new ScopePermission("Orders", Permission.Read);
            var lower = new ScopePermission("orders", Permission.Read);

            // Both == and the hash code ignore scope case, so the two instances act as one
            // dictionary key.
            Assert.True(upper == lower);
            Assert.Equal(upper.GetHashCode(), lower.GetHashCode());
            Assert.True(upper != new ScopePermission("orders", Permission.Update));
            // Equals(null) returns false rather than throwing.
            Assert.False(upper.Equals(null));
        }

        [Fact]
        public void PermissionExtensionsIncludeMergeAndAppend()
        {
            var target = new Dictionary<string, Permission> { ["orders"] = Permission.Read, ["invoices"] = Permission.Create };
            var source = new Dictionary<string, Permission> { ["orders"] = Permission.Update, ["invoices"] = Permission.Read, ["users"] = Permission.Read };

            // MergeInto keeps the higher permission for each key. The orders entry rises from Read
            // to Update, and invoices stays Create because Read is lower. The users entry, which
            // the target lacks, is added.
            source.MergeInto(target);

            Assert.Equal(Permission.Update, target["orders"]);
            Assert.Equal(Permission.Create, target["invoices"]);
            Assert.Equal(Permission.Read, target["users"]);
            Assert.True(Permission.Create.Includes(Permission.Read));
            Assert.False(Permission.Update.Includes(Permission.Create));
            // Unrestricted includes no permission level.
            Assert.False(Permission.Unrestricted.Includes(Permission.Read));
            Assert.Equal("orders:create", Permission.Create.AppendToScope("orders"));
            // AppendToScope adds the ":permission" suffix, but Unrestricted adds nothing.
            Assert.Equal("orders", Permission.Unrestricted.AppendToScope("orders"));
        }

        [Fact]
        public void GroupScopesListUniqueScopes()
        {
            var first = Guid.NewGuid();
            // Once parsed, "Orders:Read" in the second group matches "orders:read" in the first,
            // so GetUniqueScopes lists it only once.
            var groupScopes = new GroupScopes(new Dictionary<string, IEnumerable<string>>
            {
                [first.ToString()] = new[] { "orders:read", "users" },
                [Guid.NewGuid().ToString()] = new[] { "Orders:Read" }
            });

            Assert.Equal(new[] { "orders:read", "users" }, groupScopes.GetUniqueScopes().Select(s => s.ToString()));
            // The indexer takes a Guid, although the dictionary passed in was keyed by the Guid's
            // string, and the first group still holds both of its scopes.
            Assert.Equal(2, groupScopes[first].Count);
        }
    }
}
