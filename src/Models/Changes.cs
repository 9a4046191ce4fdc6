using Renlerio.Core.Models.DataChanges;
using Newtonsoft.Json.Linq;

namespace Renlerio.Core.Models
{
    /// <summary>
    /// The changed fields of a model, held as a JSON fragment keyed by property name.
    /// </summary>
    public class Changes<TModel> : IChanges where TModel : class
    {
        public Changes(JObject fragment)
        {
            Fragment = fragment;
        }

        public JObject Fragment { get; }

        public DataAction Action { get; set; }
    }
}
