/*
 * Builds on IsAttribute with Operator.GreaterThan, the named dependent property and the
 * MustBeGreaterThan message.
 */
namespace Renlerio.Core.DataAnnotations
{
    public class GreaterThanPropertyAttribute : IsAttribute
    {
        public GreaterThanPropertyAttribute(string dependentProperty) : base(Operator.GreaterThan, dependentProperty, CoreStrings.MustBeGreaterThan)
        {
        }
    }
}
