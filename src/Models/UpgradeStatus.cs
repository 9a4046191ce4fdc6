/*
 * Enumerates three upgrade states, numbered 0 to 2 in declared order.
 */
namespace Renlerio.Core.Models
{
    public enum UpgradeStatus
    {
        Current,
        Available,
        Required
    }
}
