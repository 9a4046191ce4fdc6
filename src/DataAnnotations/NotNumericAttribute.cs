using System;
using System.ComponentModel.DataAnnotations;
using Renlerio.Core.Extensions;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Adding this attribute to a property will cause the value to be checked for not being numeric.
    /// </summary>
    /// <example>
    /// This example shows how to apply the attribute to a certain property so that a provided value must not be numeric.
    /// <code>
    /// [NotNumeric]
    /// public string HouseNumber { get; set; }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotNumericAttribute : ValidationAttribute
    {
        private readonly string _message;

        /// <summary>
        /// A custom message may use {0} for the member name; null or whitespace selects
        /// DefaultErrorMessage.
        /// </summary>
        public NotNumericAttribute(string message = null)
        {
            _message = message;
        }

        /// <summary>
        /// Returns the default error message if the client has not overwritten the
        /// error message in the constructor/initializer.
        /// </summary>
        public string DefaultErrorMessage => "{0} cannot be a numeric value.";

        public override bool IsValid(object value)
        {
            // Null, empty and whitespace pass; only a non-blank value is checked.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return true;

            // Inverts IsNumeric on the ToString form, so a boxed number is tested as its text.
            return !(value.ToString().IsNumeric());
        }

        public override string FormatErrorMessage(string name)
        {
            if (string.IsNullOrWhiteSpace(_message))
            {
                // {0} receives the member name.
                return (string.Format(DefaultErrorMessage, name));
            }

            return (string.Format(_message, name));
        }
    }
}
