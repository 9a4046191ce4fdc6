/*
 * Base for validation attributes that need a second property's value. The two-argument IsValid
 * looks up DependentProperty on the container by reflection through PropertyCache and passes the
 * value, that property's value and the container to the abstract overload.
 */
using Renlerio.Core.Cache;

namespace Renlerio.Core.DataAnnotations.BaseClasses
{
    /// <summary>
    /// Validates a value together with the value of another property of the same object.
    /// </summary>
    public abstract class ContingentValidationAttribute : ModelAwareValidationAttribute
    {
        protected ContingentValidationAttribute(string dependentProperty)
        {
            DependentProperty = dependentProperty;
        }

        public string DependentProperty { get; }

        public abstract bool IsValid(object value, object dependentValue, object container);

        public override bool IsValid(object value, object container)
        {
            return IsValid(value, GetPropertyValue(container, DependentProperty), container);
        }

        protected static object GetPropertyValue(object container, string propertyName)
        {
            // An unknown property name reaches the subclass as a null dependent value instead of
            // throwing; a null container throws on GetType.
            return PropertyCache.GetProperty(container.GetType(), propertyName)?.GetValue(container);
        }
    }
}
