/*
 * Fills ResourceMappings, which maps resource-operation keys to scope permission strings; writes
 * go through the indexer, so any existing key is overwritten, and the same options are returned
 * for chaining.
 */
using Renlerio.Core.Options;

namespace Renlerio.Core.Extensions
{
    public static class AuthorizeOptionsExtensions
    {
        public static AuthorizeOptions AddCrud(this AuthorizeOptions authorizeOptions, string resource, string scope)
        {
            // AddCrud("Order", "orders") maps Order.Read to orders:read and Order.Update to
            // orders:update; Create and Delete get the bare scope, or an empty string when scope
            // is null.
            authorizeOptions.ResourceMappings[$"{resource}.Read"] = $"{scope}:read";
            authorizeOptions.ResourceMappings[$"{resource}.Update"] = $"{scope}:update";
            authorizeOptions.ResourceMappings[$"{resource}.Create"] = scope ?? "";
            authorizeOptions.ResourceMappings[$"{resource}.Delete"] = scope ?? "";

            return authorizeOptions;
        }

        public static AuthorizeOptions Add(this AuthorizeOptions authorizeOptions, string resourceOperation, string scopePermission)
        {
            authorizeOptions.ResourceMappings[resourceOperation] = scopePermission;
            return authorizeOptions;
        }
    }
}
