/*
 * Requires a value whenever the dependent property has one.
 */
using Renlerio.Core.DataAnnotations.BaseClasses;

namespace Renlerio.Core.DataAnnotations
{
    public class RequiredIfNotNullAttribute : ContingentValidationAttribute
    {
        public RequiredIfNotNullAttribute(string dependentProperty, string errorMessage = "") : base(dependentProperty)
        {
            ErrorMessage = errorMessage;
        }

        public override string DefaultErrorMessage => "{0} is required.";

        public override bool IsValid(object value, object dependentValue, object container)
        {
            // Fails only when this value is null and the dependent value is not; both null passes.
            return value != null || dependentValue == null;
        }
    }
}
