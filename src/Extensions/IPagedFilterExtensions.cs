using Renlerio.Core.Models;
using System.Linq;

namespace Renlerio.Core.Extensions
{
    public static class IPagedFilterExtensions
    {
        public static bool HasAttributes(this IPagedFilter filter)
        {
            // True only when at least one attribute name is non-blank; null filter or list gives
            // false.
            return filter?.Attributes?.Any(a => !string.IsNullOrWhiteSpace(a)) == true;
        }
    }
}
