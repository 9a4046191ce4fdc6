/*
 * Runs one set, get, remove and expiry scenario against a memory-backed and a distributed-backed
 * IObjectCache, both built on in-process caches. It also checks that NullObjectCache keeps
 * nothing.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Renlerio.Core.Cache;
using Xunit;

namespace Renlerio.Core.Tests.Cache
{
    public class ObjectCacheTests
    {
        public class Item
        {
            public string Name { get; set; }

            public int Count { get; set; }
        }

        public static TheoryData<string> Caches => new TheoryData<string> { "memory", "distributed" };

        private static IObjectCache Create(string kind)
        {
            // Any kind other than "memory" builds the distributed cache.
            return kind == "memory"
                ? new MemoryObjectCache(new MemoryCache(Microsoft.Extensions.Options.Options.Create(new MemoryCacheOptions())))
                : new DistributedObjectCache(new MemoryDistributedCache(Microsoft.Extensions.Options.Options.Create(new MemoryDistributedCacheOptions())));
        }

        [Theory]
        [MemberData(nameof(Caches))]
        public async Task SetGetRemoveAndExpire(string kind)
        {
            var cache = Create(kind);

            await cache.SetAsync("item", new Item { Name = "chair", Count = 2 }, TimeSpan.FromHours(1));
            // The sliding entry is read well inside its one-hour window, so it must still be
            // present after the delay.
            await cache.SetAsync("sliding", 5, TimeSpan.FromHours(1), isSliding: true);
            // The one-millisecond entries, both absolute and sliding, are expected to be gone
            // after the 200 ms delay.
            await cache.SetAsync("short", "gone", TimeSpan.FromMilliseconds(1));
            await cache.SetAsync("short-sliding", "gone", TimeSpan.FromMilliseconds(1), isSliding: true);
            await Task.Delay(200);

            // A class value must come back with its fields intact, and the distributed cache can
            // hold it only as bytes.
            var item = await cache.GetAsync<Item>("item");
            Assert.Equal("chair", item.Name);
            Assert.Equal(2, item.Count);
            Assert.Equal(5, await cache.GetAsync<int>("sliding"));
            Assert.Null(await cache.GetAsync<string>("short"));
            Assert.Null(await cache.GetAsync<string>("short-sliding"));
            // A missing key yields null instead of throwing.
            Assert.Null(await cache.GetAsync<Item>("missing"));

            await cache.RemoveAsync("item");
            Assert.Null(await cache.GetAsync<Item>("item"));
        }

        [Fact]
        public async Task NullCacheKeepsNothing()
        {
            var cache = new NullObjectCache();

            await cache.SetAsync("item", "value", TimeSpan.FromHours(1));

            Assert.Null(await cache.GetAsync<string>("item"));
            // Removing from the null cache must not throw, although nothing was stored.
            await cache.RemoveAsync("item");
        }
    }
}
