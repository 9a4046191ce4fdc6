namespace Renlerio.Core.Security
{
    /// <summary>
    /// An array of numeric value for scope permissions.
    /// </summary>
    public enum Permission : byte
    {
        /// <summary>
        /// The enumeration for the read permission (1).
        /// </summary>
        Read = 1,

        /// <summary>
        /// The enumeration for the update permission (2).
        /// </summary>
        Update = 2,

        /// <summary>
        /// The enumeration for the create permission (3).
        /// </summary>
        Create = 3,

        /// <summary>
        /// The enumeration for the unrestricted permission (10).
        /// </summary>
        Unrestricted = 10
    }
}
