using System;
using System.ComponentModel.DataAnnotations;
using Renlerio.Core.Extensions;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Adding this attribute to a property will cause the value to be checked for not being a valid GUID.
    /// </summary>
    /// <example>
    /// This example shows how to apply the attribute to a certain property so that a provided value must not be a GUID.
    /// <code>
    /// [NotGuid]
    /// public string Code { get; set; }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotGuidAttribute : ValidationAttribute
    {
        private readonly string _message;

        /// <summary>
        /// A custom message may use {0} for the member name; null or whitespace selects
        /// DefaultErrorMessage.
        /// </summary>
        public NotGuidAttribute(string message = null)
        {
            _message = message;
        }

        /// <summary>
        /// Returns the default error message if the client has not overwritten the
        /// error message in the constructor/initializer.
        /// </summary>
        public string DefaultErrorMessage => CoreStrings.CannotBeGuid;

        public override bool IsValid(object value)
        {
            // Null, empty and whitespace pass; only a non-blank value is checked.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return true;
            }

            // Inverts IsGUID on the ToString form, so a Guid value always fails.
            return !(value.ToString().IsGUID());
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
