/*
 * Declares an empty public class with no members.
 */
namespace Renlerio.Core.Security
{
    public class IdentityService
    {
    }
}
