namespace Renlerio.Core.Security
{
    /// <summary>
    /// Available claim types.
    /// </summary>
    public static class RenlerioClaimType
    {
        /// <summary>
        /// Claim type for the unique identifier for a user (JWT: sub).
        /// </summary>
        public const string Id = "sub";

        /// <summary>
        /// Claim type for the first name of a user (JWT: given_name).
        /// </summary>
        public const string FirstName = "given_name";

        /// <summary>
        /// Claim type for the last or family name of a user (JWT: family_name).
        /// </summary>
        public const string LastName = "family_name";

        /// <summary>
        /// Claim type for the email of a user (JWT: email).
        /// </summary>
        public const string Email = "email";

        /// <summary>
        /// Client ID for client only access.
        /// </summary>
        public const string ClientId = "client_id";

        /// <summary>
        /// Client Scopes for additional client permissions.
        /// </summary>
        public const string Scope = "scope";
    }
}
