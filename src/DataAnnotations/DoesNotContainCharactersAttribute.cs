/*
 * Rejects strings containing any character of a given set by building the negated character class
 * ^[^set]+$, escaping only ']'. For set "<>", "a<b" fails.
 */
using System.ComponentModel.DataAnnotations;

namespace Renlerio.Core.DataAnnotations
{
    public class DoesNotContainCharactersAttribute : RegularExpressionAttribute
    {
        public DoesNotContainCharactersAttribute(string excludedCharacterSet)
            : base(@"^[^" + excludedCharacterSet.Replace("]", @"\]") + @"]+$")
        {
            ExcludedCharacters = excludedCharacterSet;
        }

        public string ExcludedCharacters { get; }

        public override string FormatErrorMessage(string name)
        {
            return string.Format(CoreStrings.DoesNotContainCharacters, ExcludedCharacters);
        }
    }
}
