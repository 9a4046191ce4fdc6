/*
 * Holds the message texts as constants, most of them composite format strings whose numbered
 * placeholders callers fill with string.Format.
 */
namespace Renlerio.Core
{
    /// <summary>
    /// Messages used by the library's exceptions and validation attributes.
    /// </summary>
    public static class CoreStrings
    {
        public const string AccountNotAuthenticated = "The account is not authenticated.";

        /// <summary>
        /// One placeholder; string.Format with no arguments after the format throws
        /// FormatException.
        /// </summary>
        public const string AttributeMustBeAppliedToIComparable = "{0} can only be applied to a value that implements IComparable.";

        public const string CannotBeGuid = "{0} cannot be a GUID.";

        /// <summary>
        /// The characters go in as one preformatted string in {0}.
        /// </summary>
        public const string DoesNotContainCharacters = "The value cannot contain any of these characters: {0}";

        /// <summary>
        /// StringEncryptorTests formats this with the missing key's id.
        /// </summary>
        public const string EncryptionKeyNotLoaded = "The encryption key '{0}' is not loaded.";

        public const string EncryptionKeysAreRequired = "At least one encryption key is required.";

        /// <summary>
        /// {0} is the entity name and {1} the id, so "Order" and 42 give Order '42' was not found.
        /// </summary>
        public const string EntityNotFound = "{0} '{1}' was not found.";

        /// <summary>
        /// These comparison texts take two placeholders, the same shape
        /// IsAttribute.FormatErrorMessage supplies: the property name and the joined dependent
        /// property names.
        /// </summary>
        public const string IsDivisible = "{0} must be divisible by {1}.";

        public const string MustBeGreaterThan = "{0} must be greater than {1}.";

        public const string MustBeGreaterThanOrEqualTo = "{0} must be greater than or equal to {1}.";

        public const string MustBeGuid = "{0} must be a GUID.";

        public const string MustBeLessThan = "{0} must be less than {1}.";

        public const string MustBeLessThanOrEqualTo = "{0} must be less than or equal to {1}.";

        public const string OperationForbidden = "The operation is forbidden.";

        public const string PermissionNotSupported = "The permission '{0}' is not supported.";

        public const string ProjectionDoesNotContainKey = "The projection does not contain the key '{0}'.";

        /// <summary>
        /// Property name comes first and class name second.
        /// </summary>
        public const string PropertyDoesNotExistOnClass = "The property '{0}' does not exist on class '{1}'.";

        public const string QueryableItemTypeMustHaveDefaultConstructor = "The queryable item type '{0}' must have a default constructor.";

        public const string RequiredNonEmpty = "{0} is required and cannot be empty.";

        public const string ReservedValue = "The value is reserved and cannot be used.";

        public const string ResourceMappingsAreRequired = "Resource mappings are required.";

        public const string ResourceOperationCannotBeEmpty = "A resource operation cannot be empty.";

        /// <summary>
        /// Placeholders are resource {0}, operation {1} and permission {2}, although the text names
        /// the operation first; for example, orders, Read and orders:read give The operation 'Read'
        /// on resource 'orders'.
        /// </summary>
        public const string ResourceOperationForbiddenClientScopePermissionIsRequired = "The operation '{1}' on resource '{0}' is forbidden: the client scope permission '{2}' is required.";

        public const string ResourceOperationForbiddenScopePermissionIsRequired = "The operation '{1}' on resource '{0}' is forbidden: the scope permission '{2}' is required.";

        public const string ResourceOperationInvalidFormat = "A resource operation must have the format 'resource.operation'.";

        /// <summary>
        /// The argument order is the same as in the forbidden messages: resource, then operation.
        /// </summary>
        public const string ResourceOperationMappingNotFound = "No scope permission is mapped for the operation '{1}' on resource '{0}'.";
    }
}
