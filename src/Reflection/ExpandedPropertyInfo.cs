using System.Reflection;

namespace Renlerio.Core.Reflection
{
    /// <summary>
    /// A reusable <see cref="PropertyInfo"/> descriptor.
    /// </summary>
    public class ExpandedPropertyInfo
    {
        /// <summary>
        /// The type descriptor is built once here; a null propertyInfo throws at construction.
        /// </summary>
        public ExpandedPropertyInfo(PropertyInfo propertyInfo)
        {
            this.PropertyInfo = propertyInfo;
            this.ExpandedType = new ExpandedType(propertyInfo.PropertyType);
        }

        /// <summary>
        /// The property itself.
        /// </summary>
        public PropertyInfo PropertyInfo { get; }

        /// <summary>
        /// A subsettable information about relevant, extractable generic or primitive types.
        /// </summary>
        public ExpandedType ExpandedType { get; }

        public override string ToString()
        {
            // Null-propagation keeps ToString from throwing when PropertyInfo is null.
            return PropertyInfo?.ToString();
        }
    }
}
