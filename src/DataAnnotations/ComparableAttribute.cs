using System;
using System.ComponentModel.DataAnnotations;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Allows for comparing an object with a provided value. 
    /// </summary>
    public abstract class ComparableAttribute : ValidationAttribute
    {
        /// <summary>
        /// Receives the sign of value.CompareTo(CompareValue); subclasses pick which signs pass.
        /// </summary>
        private readonly Func<int, bool> _comparison;
        private readonly string _message;

        protected ComparableAttribute(object compareValue, string message, Func<int, bool> comparison)
        {
            _message = message;
            _comparison = comparison;
            CompareValue = compareValue;
        }

        public object CompareValue { get; set; }

        public override bool IsValid(object value)
        {
            // Null passes, so pair this with Required when a value is mandatory.
            if (value == null)
            {
                return true;
            }
            if (!(value is IComparable comparable))
            {
                // Values that are not IComparable are a usage error rather than a validation
                // failure.
                throw new ArgumentException(string.Format(CoreStrings.AttributeMustBeAppliedToIComparable, GetType().Name), nameof(value));
            }
            // For GreaterThan(5), the value 7 compares as positive and passes; 5 compares as zero
            // and fails.
            return _comparison(comparable.CompareTo(CompareValue as IComparable));
        }

        public override string FormatErrorMessage(string name)
        {
            // {0} is the member name and {1} is CompareValue.
            return string.Format(_message, name, CompareValue);
        }
    }
}
