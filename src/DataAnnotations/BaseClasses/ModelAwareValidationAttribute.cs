/*
 * Base for property validators that need the whole object as well as the property's value. The
 * framework's IsValid(value, context) passes context.ObjectInstance to the abstract IsValid(value,
 * container), and on failure returns a result naming the member.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Renlerio.Core.DataAnnotations.BaseClasses
{
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class ModelAwareValidationAttribute : ValidationAttribute
    {
        public abstract bool IsValid(object value, object container);

        /// <summary>
        /// Returns the default error message if the client has not overwritten the
        /// error message in the constructor/initializer.
        /// </summary>
        public virtual string DefaultErrorMessage => "{0} is invalid.";

        public override string FormatErrorMessage(string name)
        {
            // The fallback is stored in ErrorMessage, so later calls skip this branch; for display
            // name "Start Date" it yields "Start Date is invalid."
            if (string.IsNullOrEmpty(ErrorMessageResourceName) && string.IsNullOrEmpty(ErrorMessage))
            {
                ErrorMessage = DefaultErrorMessage;
            }

            return base.FormatErrorMessage(name);
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (IsValid(value, validationContext.ObjectInstance))
            {
                return ValidationResult.Success;
            }

            return new ValidationResult(FormatErrorMessage(validationContext.DisplayName), new[] { validationContext.MemberName });
        }
    }
}
