using Renlerio.Core.DataAnnotations.BaseClasses;
using Newtonsoft.Json;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    ///  Allows to set validation on a property to ensure it is not null when the value of the dependentProperty is equal to expectedValue
    /// </summary>
    public class RequiredIfAttribute : ContingentValidationAttribute
    {
        public RequiredIfAttribute(string dependentProperty, object expectedValue, string errorMessage = "") : base(dependentProperty)
        {
            ExpectedValue = expectedValue;
            ErrorMessage = errorMessage;
        }

        public object ExpectedValue { get; }

        /// <summary>
        /// Returns the default error message if the client has not overwritten the
        /// error message in the constructor/initializer.
        /// </summary>
        public override string DefaultErrorMessage => "{0} is required.";

        /// <summary>
        /// Only enforced when the dependent value equals ExpectedValue.
        /// </summary>
        public override bool IsValid(object value, object dependentValue, object container)
        {
            // Static Equals treats two nulls as equal, and boxed types must match: int 1 and long
            // 1 differ.
            if (!Equals(dependentValue, ExpectedValue))
            {
                return true;
            }

            // Only null fails; an empty string still counts as provided.
            if (value == null)
            {
                return false;
            }

            return true;
        }
    }
}
