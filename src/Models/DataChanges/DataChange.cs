namespace Renlerio.Core.Models.DataChanges
{
    /// <summary>
    /// Notice that a record of Entity changed, identified by Reference rather than carrying the
    /// data.
    /// </summary>
    public class DataChange
    {
        public string Entity { get; set; }

        public DataAction Action { get; set; }

        // Reference or Keys <- object is json so can contain any shape and composite values
        public object Reference { get; set; }


        /// <summary>
        /// Marks a change meant to be applied without normal notification.
        /// </summary>
        public bool IsSilent { get; set; }
    }
}
