/*
 * Passes when CompareTo against CompareValue gives a positive result, that is, strictly greater.
 */
namespace Renlerio.Core.DataAnnotations
{
    public class GreaterThanAttribute : ComparableAttribute
    {
        public GreaterThanAttribute(object compareValue) : base(compareValue, CoreStrings.MustBeGreaterThan, value => value > 0)
        {
        }
    }
}
