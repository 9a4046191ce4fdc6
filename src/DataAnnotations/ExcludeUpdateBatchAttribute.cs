using System;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Properties with this annotation will be excluded from update batch.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExcludeUpdateBatchAttribute : Attribute
    {
    }
}
