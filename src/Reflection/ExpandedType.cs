using System;

namespace Renlerio.Core.Reflection
{
    /// <summary>
    /// A reusable <see cref="Type"/> descriptor.
    /// </summary>
    public class ExpandedType
    {
        /// <summary>
        /// Generic arguments are read once here. A non-generic type gives an empty array, and a
        /// null type throws.
        /// </summary>
        public ExpandedType(Type type)
        {
            this.Type = type;
            this.GenericArguments = type.GetGenericArguments();
        }

        /// <summary>
        /// Type object for this type.
        /// </summary>
        public Type Type { get; }

        /// <summary>
        /// Returns the generic type arguments of this Type object.
        /// </summary>
        public Type[] GenericArguments { get; }
    }
}
