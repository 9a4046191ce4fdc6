/*
 * Carries paging, sorting, filtering, search and attribute-selection options for a list query; all
 * properties are virtual so subclasses can override them.
 */
using System.Collections.Generic;

#nullable enable

namespace Renlerio.Core.Models {
  public class PagedFilter : IPagedFilter {
    public virtual int? Skip { get; set; }
    public virtual int? Take { get; set; }
    public virtual bool RequireTotalCount { get; set; }
    public virtual string? Search { get; set; }
    public virtual IList<SortDescriptor>? Sort { get; set; }
    public virtual IList<FilterDescriptor>? Filters { get; set; }
    public virtual IList<string>? Attributes { get; set; }
  }
}
