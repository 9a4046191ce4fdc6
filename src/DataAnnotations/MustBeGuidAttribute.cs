using System;
using System.ComponentModel.DataAnnotations;
using Renlerio.Core.Extensions;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Adding this attribute to a property will cause the value to be checked for producing a valid GUID.
    /// </summary>
    /// <example>
    /// This example shows how to apply the attribute to a certain property so that a provided value must be a GUID.
    /// <code>
    /// [MustBeGuid]
    /// public Guid? SpecialInstructionsTypeId { get; set; }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Property)]
    public class MustBeGuidAttribute : ValidationAttribute
    {
        private readonly string _message;

        /// <summary>
        /// A custom message may use {0} for the member name; null or whitespace selects
        /// DefaultErrorMessage.
        /// </summary>
        public MustBeGuidAttribute(string message = null)
        {
            _message = message;
        }

        /// <summary>
        /// Returns the default error message if the client has not overwritten the
        /// error message in the constructor/initializer.
        /// </summary>
        public string DefaultErrorMessage => CoreStrings.MustBeGuid;

        public override bool IsValid(object value)
        {
            // Null, empty and whitespace pass, so an optional field is not forced to hold a GUID.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return true;
            }

            // ToString lets this accept both Guid values and strings.
            return value.ToString().IsGUID();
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
