/*
 * Pairs a path of string segments with a value; it can be built empty and filled through setters,
 * or given both at once.
 */
using System.Collections.Generic;

namespace Renlerio.Core.Models
{
    public class ChangeOperation
    {
        public ChangeOperation() { }
        public ChangeOperation(List<string> path, object value)
        {
            this.Path = path;
            this.Value = value;
        }

        public List<string> Path { get; set; }
        public object Value { get; set; }
    }
}
