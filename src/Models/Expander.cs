using System.Collections.Generic;

namespace Renlerio.Core.Models
{
    /// <summary>
    /// Named values expanded onto a model; its keys are camel-cased when serialized.
    /// </summary>
    public class Expander : Dictionary<string, object>
    {
    }
}
