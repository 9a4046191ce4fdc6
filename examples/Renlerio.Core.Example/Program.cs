/*
 * Wires an Authorizer from CRUD options for the orders resource and a dictionary-backed scope
 * client. It then asks whether one user may read, update and create orders within a fresh
 * organization and one group. The read and update answers are printed. The create check uses the
 * guard form, and the ResourceOperationForbiddenException it throws is serialized to JSON with the
 * library's default settings and printed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renlerio.Core.Exceptions;
using Renlerio.Core.Extensions;
using Renlerio.Core.Options;
using Renlerio.Core.Security;
using Renlerio.Core.Serialization;

namespace Renlerio.Core.Example
{
    public static class Program
    {
        public static async Task Main()
        {
            var organizationId = Guid.NewGuid();
            var salesGroupId = Guid.NewGuid();

            var options = new AuthorizeOptions().AddCrud("orders", "orders");
            // Every member of the sales group gets orders:read from this client, whatever
            // organization, user or client id is asked for.
            var scopeClient = new DictionaryScopeClient(new Dictionary<Guid, IEnumerable<string>>
            {
                [salesGroupId] = new[] { "orders:read" }
            });
            var authorizer = new Authorizer(Microsoft.Extensions.Options.Options.Create(options), scopeClient);
            // The user is built with orders:update, a different value from the group's orders:read
            // grant.
            var user = new RenlerioUser(Guid.NewGuid(), "Ann", "Lee", "ann@example.com", "web-app", new[] { "orders:update" });
            var groupIds = new[] { salesGroupId };

            var canRead = await authorizer.IsAuthorizedAnyAsync(user.ClaimsPrincipal, organizationId, "orders", Operation.Read, groupIds);
            Console.WriteLine($"{user} may read orders: {canRead}");

            var canUpdate = await authorizer.IsAuthorizedAnyAsync(user.ClaimsPrincipal, organizationId, "orders", Operation.Update, groupIds);
            Console.WriteLine($"{user} may update orders: {canUpdate}");

            try
            {
                // Only ResourceOperationForbiddenException is caught; any other exception ends
                // Main.
                await authorizer.GuardAuthorizedAnyAsync(user.ClaimsPrincipal, organizationId, "orders", Operation.Create, groupIds);
            }
            catch (ResourceOperationForbiddenException exception)
            {
                Console.WriteLine(JsonConvert.SerializeObject(exception, JsonConvertDefaultSettings.Create()));
            }
        }
    }
}
