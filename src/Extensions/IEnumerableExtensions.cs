/*
 * Keeps the first item for each distinct selected value, in order of first appearance, by grouping
 * the items and taking the head of each group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlerio.Core.Extensions
{
    public static class IEnumerableExtensions
    {
        public static IEnumerable<TItem> DistinctBy<TItem, TValue>(this IEnumerable<TItem> source, Func<TItem, TValue> valueSelector)
        {
            return source.GroupBy(valueSelector).Select(g => g.First());
        }
    }
}
