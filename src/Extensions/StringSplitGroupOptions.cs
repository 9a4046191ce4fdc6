/*
 * Bit flags, so values combine; for example, 3 sets both options.
 */
using System;
using System.Security.Cryptography;

namespace Renlerio.Core.Extensions
{
    [Flags]
    public enum StringSplitGroupOptions
    {
        None = 0,
        IncludeNonMatches = 1,
        RemoveEmptyEntries = 2
    }
}
