/*
 * Holds the group id that the authorizer treats as granting across all groups.
 */
using System;

namespace Renlerio.Core.Security
{
    public static class GlobalSecurity
    {
        public static readonly Guid GroupId = new Guid("00000000-0000-0000-0000-000000000001");
    }
}
