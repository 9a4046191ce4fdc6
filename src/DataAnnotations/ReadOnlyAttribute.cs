using System;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Adding this attribute to a property marks as a readonly property that should not be
    /// included as part of requests.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ReadOnlyAttribute : Attribute
    {
    }
}
