/*
 * Formats a sort as the ToPascalCase form of Selector plus DESC or ASC; JSON names Descending as
 * desc.
 */
using Renlerio.Core.Extensions;
using Newtonsoft.Json;

namespace Renlerio.Core.Models
{
    public class SortDescriptor
    {
        public string Selector { get; set; }

        [JsonProperty("desc")]
        public bool Descending { get; set; }

        public override string ToString()
        {
            return $"{Selector.ToPascalCase()} {(Descending ? "DESC" : "ASC")}";
        }
    }
}
