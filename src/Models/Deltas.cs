namespace Renlerio.Core.Models
{
    /// <summary>
    /// The changes applied to a model.
    /// </summary>
    public class Deltas<TModel>
    {
    }
}
