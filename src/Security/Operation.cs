namespace Renlerio.Core.Security
{
    /// <summary>
    /// Array of operation permissions (aka. Actions) available in the system.
    /// </summary>
    public static class Operation
    {
        /// <summary>
        /// The operation read action.
        /// </summary>
        public const string Read = "Read";

        /// <summary>
        /// The operation update action.
        /// </summary>
        public const string Update = "Update";

        /// <summary>
        /// The operation create action.
        /// </summary>
        public const string Create = "Create";

        /// <summary>
        /// The operation delete action.
        /// </summary>
        public const string Delete = "Delete";

        /// <summary>
        /// The operation execute action.
        /// </summary>
        public const string Execute = "Execute";
    }
}
