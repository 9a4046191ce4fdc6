/*
 * Passes when CompareTo against CompareValue gives zero or a positive result, so equal values
 * pass.
 */
namespace Renlerio.Core.DataAnnotations
{
    public class GreaterThanOrEqualToAttribute : ComparableAttribute
    {
        public GreaterThanOrEqualToAttribute(object compareValue) : base(compareValue, CoreStrings.MustBeGreaterThanOrEqualTo, value => value >= 0)
        {
        }
    }
}
