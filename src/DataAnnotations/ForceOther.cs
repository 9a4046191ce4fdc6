/*
 * Carries the name of another property in DependentProperty; on its own it always passes
 * validation and formats an empty error message.
 */
using System.ComponentModel.DataAnnotations;

namespace Renlerio.Core.DataAnnotations
{
    public class ForceOther : ValidationAttribute
    {
        public ForceOther(string dependentProperty)
        {
            DependentProperty = dependentProperty;
        }

        public string DependentProperty { get; set; }

        public override bool IsValid(object value)
        {
            return true;
        }

        public override string FormatErrorMessage(string name)
        {
            return string.Empty;
        }
    }
}
