/*
 * Builds on IsAttribute with Operator.IsDivisible, the IsDivisible message and any number of
 * dependent property names.
 */
namespace Renlerio.Core.DataAnnotations
{
    public class DivisibleByPropertyAttribute : IsAttribute
    {
        public DivisibleByPropertyAttribute(params string[] dependentProperties) : base(Operator.IsDivisible, CoreStrings.IsDivisible, dependentProperties)
        {
        }
    }
}
