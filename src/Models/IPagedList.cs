using System.Collections.Generic;

namespace Renlerio.Core.Models
{
    /// <summary>
    /// Describes a paged list.
    /// </summary>
    /// <typeparam name="TModel">The model for the view / services layer.</typeparam>
    public interface IPagedList<TModel> where TModel : class
    {
        /// <summary>
        /// Gets the total count of the filtered records.
        /// </summary>
        int? TotalCount { get; }

        /// <summary>
        /// Gets the filtered data.
        /// </summary>
        List<TModel> Data { get; }
    }
}
