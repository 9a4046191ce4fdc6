using System;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Properties with this annotation will be defaulted for full create validation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultForCreateAttribute : Attribute
    {
    }
}
