/*
 * Wraps an IMemoryCache behind asynchronous object-cache methods. Each call runs synchronously
 * against the wrapped cache and returns a task that has already completed.
 */
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Threading.Tasks;

namespace Renlerio.Core.Cache
{
    public class MemoryObjectCache : IMemoryObjectCache
    {
        readonly IMemoryCache _internalCache;

        public MemoryObjectCache(IMemoryCache internalCache)
        {
            _internalCache = internalCache;
        }

        public Task SetAsync<T>(string key, T value, TimeSpan expiration, bool isSliding = false)
        {
            // A sliding expiration restarts each time the entry is read. Otherwise the entry
            // expires a fixed span after this call, for example 10 minutes from now however often
            // it is read.
            var entryOptions = isSliding ?
                new MemoryCacheEntryOptions { SlidingExpiration = expiration } :
                new MemoryCacheEntryOptions { AbsoluteExpirationRelativeToNow = expiration };

            _internalCache.Set(key, value, entryOptions);

            return Task.CompletedTask;
        }

        public Task<T> GetAsync<T>(string key)
        {
            return Task.FromResult(_internalCache.Get<T>(key));
        }

        public Task RemoveAsync(string key)
        {
            _internalCache.Remove(key);

            return Task.CompletedTask;
        }
    }
}
