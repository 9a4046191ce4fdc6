/*
 * Builds on IsAttribute with Operator.LessThan, the named dependent property and the
 * MustBeLessThan message.
 */
namespace Renlerio.Core.DataAnnotations
{
    public class LessThanPropertyAttribute : IsAttribute
    {
        public LessThanPropertyAttribute(string dependentProperty) : base(Operator.LessThan, dependentProperty, CoreStrings.MustBeLessThan)
        {
        }
    }
}
