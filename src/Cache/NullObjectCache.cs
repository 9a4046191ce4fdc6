/*
 * A no-op object cache: writes and removals are dropped, and every read completes at once with
 * default(T), so nothing is ever stored.
 */
using System;
using System.Threading.Tasks;

namespace Renlerio.Core.Cache
{
    public class NullObjectCache : IObjectCache
    {
        public Task SetAsync<T>(string key, T value, TimeSpan expiration, bool isSliding = false)
        {
            return Task.CompletedTask;
        }

        public Task<T> GetAsync<T>(string key)
        {
            return Task.FromResult(default(T));
        }

        public Task RemoveAsync(string key)
        {
            return Task.CompletedTask;
        }
    }
}
