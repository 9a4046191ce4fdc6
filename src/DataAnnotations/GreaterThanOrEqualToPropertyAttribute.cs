/*
 * Builds on IsAttribute with Operator.GreaterThanOrEqualTo, the named dependent property and the
 * MustBeGreaterThanOrEqualTo message.
 */
namespace Renlerio.Core.DataAnnotations
{
    public class GreaterThanOrEqualToPropertyAttribute : IsAttribute
    {
        public GreaterThanOrEqualToPropertyAttribute(string dependentProperty) : base(Operator.GreaterThanOrEqualTo, dependentProperty, CoreStrings.MustBeGreaterThanOrEqualTo)
        {
        }
    }
}
