using System.Collections.Generic;

namespace Renlerio.Core.Models
{
    /// <summary>
    /// Describes a filter that supports paging, sorting, and filtering.
    /// </summary>
    public interface IPagedFilter : IFilter
    {
        /// <summary>
        /// Gets or sets the number of records to skip.
        /// </summary>
        int? Skip { get; set; }

        /// <summary>
        /// Gets or sets the number of records to take.
        /// </summary>
        int? Take { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to get the total count.
        /// </summary>
        bool RequireTotalCount { get; set; }

        /// <summary>
        /// Gets or sets a collection of sort descriptors.
        /// </summary>
        IList<SortDescriptor> Sort { get; set; }

        /// <summary>
        /// Gets or sets a collection of filter descriptors.
        /// </summary>
        IList<FilterDescriptor> Filters { get; set; }

        /// <summary>
        /// Gets or sets a collection of attribute names to include on the returning model.
        /// </summary>
        IList<string> Attributes { get; set; }
    }
}
