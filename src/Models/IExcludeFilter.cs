using System.Collections.Generic;

namespace Renlerio.Core.Models
{
    /// <summary>
    /// Describes a filter that includes an exclude property.
    /// </summary>
    /// <typeparam name="TId">The type of the id to exclude.</typeparam>
    public interface IExcludeFilter<TId>
    {
        /// <summary>
        /// Gets or sets a list of ids to exclude.
        /// </summary>
        IEnumerable<TId> ExcludeIds { get; set; }
    }
}
