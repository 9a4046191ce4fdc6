/*
 * Holds a string-to-string resource map, empty by default, whose keys compare case-sensitively.
 */
using System.Collections.Generic;

namespace Renlerio.Core.Options
{
    public class AuthorizeOptions
    {
        public Dictionary<string, string> ResourceMappings { get; set; } = new Dictionary<string, string>();
    }
}
