/*
 * Passes when CompareTo against CompareValue gives zero or a negative result, so equal values
 * pass.
 */
namespace Renlerio.Core.DataAnnotations
{
    public class LessThanOrEqualToAttribute : ComparableAttribute
    {
        public LessThanOrEqualToAttribute(object compareValue) : base(compareValue, CoreStrings.MustBeLessThanOrEqualTo, value => value <= 0)
        {
        }
    }
}
