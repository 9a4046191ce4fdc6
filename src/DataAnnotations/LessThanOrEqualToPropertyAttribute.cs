/*
 * Builds on IsAttribute with Operator.LessThanOrEqualTo, the named dependent property and the
 * MustBeLessThanOrEqualTo message.
 */
namespace Renlerio.Core.DataAnnotations
{
    public class LessThanOrEqualToPropertyAttribute : IsAttribute
    {
        public LessThanOrEqualToPropertyAttribute(string dependentProperty) : base(Operator.LessThanOrEqualTo, dependentProperty, CoreStrings.MustBeLessThanOrEqualTo)
        {
        }
    }
}
