namespace Renlerio.Core.Models
{
    /// <summary>
    /// Describes a base filter.
    /// </summary>
    public interface IFilter
    {
        /// <summary>
        /// Gets or sets a free-text search parameter.
        /// </summary>
        string Search { get; set; }
    }
}
