/*
 * Checks that options classes bind from configuration sections named after them and keep class
 * defaults for keys that are missing. It also checks that RedisOptions builds a Redis connection
 * configuration from host or host:port endpoints, and that SQL aliases are found regardless of
 * case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.Extensions.Configuration;
using Renlerio.Core.Encryption;
using Renlerio.Core.Extensions;
using Renlerio.Core.Options;
using Xunit;

namespace Renlerio.Core.Tests.Options
{
    public class OptionsTests
    {
        [Fact]
        public void ConfigurationBindsEachOptionsSection()
        {
            var keyId = Guid.NewGuid();
            // Keys take the form Section:Property, with : for nesting and numeric indexes for list
            // items. Each section name is the options class name without its Options suffix.
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["Database:MaxRetryCount"] = "9",
                ["ServiceBus:ConnectionString"] = "Endpoint=sb://bus/",
                ["ServiceBus:ProductSyncCancellation:TopicName"] = "cancel",
                ["BackGroundService:MaxConcurrentCalls"] = "4",
                ["StringEncryptor:EncryptionKeys:0:Id"] = keyId.ToString(),
                ["StringEncryptor:EncryptionKeys:0:Value"] = "a2V5",
                ["Authorize:ResourceMappings:orders.Read"] = "orders:read"
            }).Build();

            var database = configuration.GetFromSection<DatabaseOptions>();
            Assert.Equal(9, database.MaxRetryCount);
            // MaxRetryDelay is not configured, so 20 seconds is the class default, and the same
            // holds for the product sync queue name below.
            Assert.Equal(TimeSpan.FromSeconds(20), database.MaxRetryDelay);

            Assert.Equal("cancel", configuration.GetFromSection<ServiceBusOptions>().ProductSyncCancellation.TopicName);
            // GetSectionFor returns the raw section, so a key can be read as a string without
            // binding.
            Assert.Equal("Endpoint=sb://bus/", configuration.GetSectionFor<ServiceBusOptions>()["ConnectionString"]);

            var background = configuration.GetFromSection<BackGroundServiceOptions>();
            Assert.Equal(4, background.MaxConcurrentCalls);
            Assert.Equal("product-sync", background.ProductSyncQueueName);

            Assert.Equal(keyId, configuration.GetFromSection<StringEncryptorOptions>().EncryptionKeys.Single().Id);
            // The dictionary key keeps its dot, so resource and operation form a single key.
            Assert.Equal("orders:read", configuration.GetFromSection<AuthorizeOptions>().ResourceMappings["orders.Read"]);
        }

        [Fact]
        public void RedisAndSqlAliasOptions()
        {
            var redis = new RedisOptions { Endpoints = new List<string> { "cache", "cache:6380" }, ClientName = "api", Password = "pw" }.GetConfiguration();

            // An endpoint with no port gets 6379, while an explicit port is kept, and both
            // endpoints resolve to the host "cache".
            Assert.Equal(new[] { 6379, 6380 }, redis.EndPoints.Cast<DnsEndPoint>().Select(e => e.Port));
            Assert.All(redis.EndPoints.Cast<DnsEndPoint>(), e => Assert.Equal("cache", e.Host));
            Assert.Equal("api", redis.ClientName);
            Assert.Equal("pw", redis.Password);

            var aliases = new SqlAliasOptions { Aliases = new Dictionary<string, string> { ["Main"] = "Server=db" } };
            // Alias lookup ignores case, so MAIN finds the entry added as Main.
            Assert.Equal("Server=db", aliases.Aliases["MAIN"]);
        }
    }
}
