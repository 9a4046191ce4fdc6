/*
 * Stores objects in an IDistributedCache as the UTF-8 bytes of their Newtonsoft JSON and reads
 * them back. SetAsync picks the expiry kind and hands off to SetInternalAsync, which serializes
 * and writes; GetAsync reverses the encoding, and RemoveAsync passes straight through.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;
using Newtonsoft.Json;

namespace Renlerio.Core.Cache
{
    public class DistributedObjectCache : IObjectCache
    {
        private readonly IDistributedCache _internalCache;

        public DistributedObjectCache(IDistributedCache internalCache)
        {
            _internalCache = internalCache;
        }

        public async Task SetAsync<T>(string key, T value, TimeSpan expiration, bool isSliding = false)
        {
            // A sliding expiry is renewed each time the entry is read; otherwise the entry ends
            // the given span after this write, for example 10 minutes from now.
            await SetInternalAsync(key, value, isSliding
                ? new DistributedCacheEntryOptions { SlidingExpiration = expiration }
                : new DistributedCacheEntryOptions { AbsoluteExpirationRelativeToNow = expiration });
        }

        public async Task<T> GetAsync<T>(string key)
        {
            T value = default(T);

            var serializedData = await _internalCache.GetAsync(key);
            // A missing key returns default(T), so for an int a miss and a stored 0 both give 0.
            if (serializedData != null)
            {
                var data = Encoding.UTF8.GetString(serializedData);
                value = JsonConvert.DeserializeObject<T>(data);
            }

            return value;
        }

        public async Task RemoveAsync(string key)
        {
            await _internalCache.RemoveAsync(key);
        }

        private async Task SetInternalAsync<T>(string key, T value, DistributedCacheEntryOptions options)
        {
            string dataString = JsonConvert.SerializeObject(value);
            var data = Encoding.UTF8.GetBytes(dataString);

            await _internalCache.SetAsync(key, data, options);
        }
    }
}
