using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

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
            // and fails. CompareValue is first converted to the value's type, so GreaterThan(5)
            // also compares with a long or decimal value.
            var compareValue = CompareValue is IConvertible ? Convert.ChangeType(CompareValue, value.GetType(), CultureInfo.InvariantCulture) : CompareValue;
            return _comparison(comparable.CompareTo(compareValue as IComparable));
        }

        public override string FormatErrorMessage(string name)
        {
            // {0} is the member name and {1} is CompareValue.
            return string.Format(_message, name, CompareValue);
        }
    }
}
