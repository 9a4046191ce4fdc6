/*
 * Lists comparison operators, plus a divisibility test, for comparing values.
 */
using System.ComponentModel.DataAnnotations;

namespace Renlerio.Core.DataAnnotations
{
    public enum Operator
    {
        EqualTo,
        GreaterThan,
        LessThan,
        GreaterThanOrEqualTo,
        LessThanOrEqualTo,
        IsDivisible
    }
}
