/*
 * A marker attribute with no members, allowed only on properties.
 */
using System;

namespace Renlerio.Core.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IncludeChildPropertiesAttribute : Attribute
    {
        
    }
}
