namespace Renlerio.Core.Models.DataChanges
{
    /// <summary>
    /// Describes the action to be taken on a data item.
    /// </summary>
    public enum DataAction
    {
        /// <summary>
        /// When the data action is set to create an entry.
        /// </summary>
        Create = 1,

        /// <summary>
        /// When the data action is set to update an entry.
        /// </summary>
        Update = 2,

        /// <summary>
        /// When the data action is set to delete a record.
        /// </summary>
        Delete = 3
    }
}
