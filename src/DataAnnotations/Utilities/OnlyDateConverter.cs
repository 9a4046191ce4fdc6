using System.Globalization;
using Newtonsoft.Json.Converters;

namespace Renlerio.Core.DataAnnotations.Utilities
{
    public class OnlyDateConverter : IsoDateTimeConverter
    {
        public OnlyDateConverter()
        {
            // Written and read as year/month/day; no time part is written. The invariant culture
            // keeps the slashes whatever the current culture's date separator.
            DateTimeFormat = "yyyy/MM/dd";
            Culture = CultureInfo.InvariantCulture;
        }
    }
}
