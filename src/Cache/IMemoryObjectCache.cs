namespace Renlerio.Core.Cache
{
    /// <summary>
    /// An object cache held in process memory.
    /// </summary>
    public interface IMemoryObjectCache : IObjectCache
    {
    }
}
