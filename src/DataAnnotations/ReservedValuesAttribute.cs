using System.ComponentModel.DataAnnotations;

namespace Renlerio.Core.DataAnnotations
{
    /// <summary>
    /// Adding this attribute to a property validates that the value is not one of a set of reserved values.
    /// </summary>
    public class ReservedValuesAttribute : RegularExpressionAttribute
    {
        /// <summary>
        /// Values are joined unescaped, so regex metacharacters act as patterns. {"admin","root"}
        /// rejects "admin" but accepts "admins". Empty strings are skipped by the base attribute.
        /// </summary>
        public ReservedValuesAttribute(string[] reservedValues) : base($"^(?!({string.Join("|", reservedValues)})$).+$")
        {
        }

        public override string FormatErrorMessage(string name)
        {
            // A fixed message that does not mention the member name.
            return CoreStrings.ReservedValue;
        }
    }
}
