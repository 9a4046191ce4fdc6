/*
 * Requires a value that is an enumerable with at least one item; null, non-enumerable values and
 * empty collections fail.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;

namespace Renlerio.Core.DataAnnotations
{
    public class RequiredNonEmptyAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            if (!(value is IEnumerable enumerable))
            {
                return false;
            }

            // Only the first item is sought, and a string counts as a sequence of characters, so
            // "" fails and "a" passes.
            return enumerable.GetEnumerator().MoveNext();
        }

        public override string FormatErrorMessage(string name)
        {
            return string.Format(CoreStrings.RequiredNonEmpty, name);
        }
    }
}
