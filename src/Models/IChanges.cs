using System;
using System.Linq.Expressions;
using Renlerio.Core.Models.DataChanges;
using Newtonsoft.Json.Linq;

namespace Renlerio.Core.Models
{
    /// <summary>
    /// Represents a set of differences between two objects.
    /// </summary>
    public interface IChanges
    {
        /// <summary>
        /// Gets the JSON fragment of the differences.
        /// </summary>
        JObject Fragment { get; }

        /// <summary>
        /// Gets or sets the action made to the new item.
        /// </summary>
        DataAction Action { get; set; }
    }
}
