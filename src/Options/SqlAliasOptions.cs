/*
 * Keeps SQL aliases in a dictionary whose keys ignore case. The setter copies entries into that
 * dictionary rather than replacing it.
 */
using System;
using System.Collections.Generic;

namespace Renlerio.Core.Options
{
    public class SqlAliasOptions
    {
        private Dictionary<string, string> _aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, string> Aliases
        {
            get => this._aliases;
            set
            {
                // Assigning the same instance is skipped, because Clear would otherwise erase the
                // source. Keys differing only in case make Add throw.
                if (!value.Equals(this._aliases))
                {
                    _aliases.Clear();

                    foreach (var key in value.Keys)
                    {
                        _aliases.Add(key, value[key]);
                    }
                }
            }
        }
    }
}
