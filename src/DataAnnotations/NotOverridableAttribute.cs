using System;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Properties with this attribute can not be overridden from mappings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotOverridableAttribute : Attribute
    {
    }
}
