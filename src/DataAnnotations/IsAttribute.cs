/*
 * Implements the comparison behind IsAttribute. Ordering and equality operators use only the first
 * dependent property, which the base class resolves. IsDivisible reads and checks every listed
 * property.
 */
using System;
using System.Linq;
using Renlerio.Core.DataAnnotations.BaseClasses;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Compares the value with the value of one or more sibling properties by its Operator. A
    /// null on either side passes.
    /// </summary>
    public class IsAttribute : ContingentValidationAttribute
    {
        public IsAttribute(Operator @operator, string dependentProperty, string message)
            : this(@operator, message, new[] { dependentProperty })
        {
        }

        /// <summary>
        /// The base receives only the first name, or null when the array is empty.
        /// </summary>
        public IsAttribute(Operator @operator, string message, params string[] dependentProperties)
            : base(dependentProperties.FirstOrDefault())
        {
            Operator = @operator;
            DependentProperties = dependentProperties;
            ErrorMessage = message;
        }

        public Operator Operator { get; }

        public string[] DependentProperties { get; }

        public override bool IsValid(object value, object dependentValue, object container)
        {
            if (Operator == Operator.IsDivisible)
            {
                // dependentValue is ignored here, and every divisor must divide the value: 12 with
                // 3 and 4 passes, while 12 with 3 and 5 fails.
                return DependentProperties.All(p => IsDivisible(value, GetPropertyValue(container, p)));
            }

            if (value == null || dependentValue == null)
            {
                return true;
            }

            // value must implement IComparable or the cast throws; built-in CompareTo also throws
            // ArgumentException when the types differ, such as an int against a long.
            var compared = ((IComparable)value).CompareTo(dependentValue);
            switch (Operator)
            {
                case Operator.GreaterThan:
                    return compared > 0;
                case Operator.LessThan:
                    return compared < 0;
                case Operator.GreaterThanOrEqualTo:
                    return compared >= 0;
                case Operator.LessThanOrEqualTo:
                    return compared <= 0;
                // Any operator not listed above is treated as equality.
                default:
                    return compared == 0;
            }
        }

        public override string FormatErrorMessage(string name)
        {
            // The message gets the property name as {0} and all dependent names joined by ", " as
            // {1}, for example "Start, End".
            return string.Format(ErrorMessageString, name, string.Join(", ", DependentProperties));
        }

        private static bool IsDivisible(object value, object divisor)
        {
            if (value == null || divisor == null)
            {
                return true;
            }

            var divisorValue = Convert.ToDecimal(divisor);
            // A zero divisor fails instead of throwing; working in decimal lets fractions pass, so
            // 7.5 % 2.5 is 0.
            return divisorValue != 0 && Convert.ToDecimal(value) % divisorValue == 0;
        }
    }
}
