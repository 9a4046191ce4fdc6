/*
 * Allows only letters, digits and the given characters; with "_." the pattern is ^[a-zA-Z0-9_.]*$,
 * which the error message quotes.
 */
using System.ComponentModel.DataAnnotations;

namespace Renlerio.Core.DataAnnotations
{
    public class EntityIdRegularExpressionAttribute : RegularExpressionAttribute
    {
        public EntityIdRegularExpressionAttribute(string allowedSpecialCharacters) : base($@"^[a-zA-Z0-9{allowedSpecialCharacters}]*$")
        {
            ErrorMessage = "The value can only contain " + Pattern;
        }
    }
}
