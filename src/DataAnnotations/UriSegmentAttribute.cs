using System;
using System.ComponentModel.DataAnnotations;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Adding this attribute to a property validates that it can be used as a single path segment in URI
    /// </summary>
    /// <example>
    /// This example shows how to apply the attribute to a certain property so that just one single path segment is permitted
    /// <code>
    /// [UriSegment]
    /// public string LookUpKey { get; set; }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Property)]
    public class UriSegmentAttribute : RegularExpressionAttribute
    {
        /// <summary>
        /// Lowercase letters and digits, with single hyphens only between runs. "order-42" passes;
        /// "Order", "-a" and "a--b" fail. Empty is skipped by the base attribute.
        /// </summary>
        public UriSegmentAttribute() : base("^[a-z0-9]+(-[a-z0-9]+)*$")
        {
        }
    }
}
