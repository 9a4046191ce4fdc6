/*
 * Extends the paged filter options with identifiers of type TId to exclude.
 */
using System.Collections.Generic;

#nullable enable

namespace Renlerio.Core.Models {
  public class PagedFilterWithExclusions<TId> : PagedFilter, IExcludeFilter<TId> {
    public IEnumerable<TId>? ExcludeIds { get; set; }
  }
}
