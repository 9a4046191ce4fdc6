/*
 * Pairs one page of results with an optional total count, both set only in the constructor, since
 * neither property has a setter.
 */
using System.Collections.Generic;

#nullable enable

namespace Renlerio.Core.Models {
  public class PagedList<TModel> : IPagedList<TModel>
     where TModel : class {
    public PagedList(List<TModel> data, int? totalCount) {

      Data = data;

      TotalCount = totalCount;

    }

    public int? TotalCount { get; }


    public List<TModel> Data { get; }
  }
}
