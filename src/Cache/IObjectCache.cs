using System;
using System.Threading.Tasks;

namespace Renlerio.Core.Cache
{
    /// <summary>
    /// A basic object cache.
    /// </summary>
    public interface IObjectCache
    {
        /// <summary>
        /// Asynchronously sets an object in the cache.
        /// </summary>
        /// <typeparam name="T">The type of the object being cached.</typeparam>
        /// <param name="key">The key by which the object will be referenced.</param>
        /// <param name="value">The object being cached.</param>
        /// <param name="expiration">The duration after which the key will expire.</param>
        /// <param name="isSliding">Indicates whether the expiration is sliding or absolute. Sliding is relative to last access.</param>
        /// <returns>The <see cref="Task"/> with the result of the caching operation.</returns>
        Task SetAsync<T>(string key, T value, TimeSpan expiration, bool isSliding = false);

        /// <summary>
        /// Asynchronously gets an object from the cache.
        /// </summary>
        /// <typeparam name="T">The type of the object being cached.</typeparam>
        /// <param name="key">The key by which the object is referenced.</param>
        /// <returns>The <see cref="Task"/> with a singleton result of the requested object. This will return the default value of <typeparamref name="T"/> if there is no cached value under the given key.</returns>
        Task<T> GetAsync<T>(string key);

        /// <summary>
        /// Asynchronously removes an object from the cache.
        /// </summary>
        /// <param name="key">The key by which the object is referenced.</param>
        /// <returns>The <see cref="Task"/> with the result of the removal operation.</returns>
        Task RemoveAsync(string key);
    }
}
