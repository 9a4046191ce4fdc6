using Newtonsoft.Json.Converters;

namespace Renlerio.Core.DataAnnotations.Utilities
{
    public class OnlyDateConverter : IsoDateTimeConverter
    {
        public OnlyDateConverter()
        {
            // Written and read as year/month/day; no time part is written.
            DateTimeFormat = "yyyy/MM/dd";
        }
    }
}
