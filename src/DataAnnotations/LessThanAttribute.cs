/*
 * Passes when CompareTo against CompareValue gives a negative result, that is, strictly less.
 */
namespace Renlerio.Core.DataAnnotations
{
    public class LessThanAttribute : ComparableAttribute
    {
        public LessThanAttribute(object compareValue) : base(compareValue, CoreStrings.MustBeLessThan, value => value < 0)
        {
        }
    }
}
