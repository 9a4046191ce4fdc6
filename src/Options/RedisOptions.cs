/*
 * Turns configured endpoint strings, client name and password into a StackExchange.Redis
 * ConfigurationOptions. Enabled defaults to true, but GetConfiguration does not read it.
 */
using StackExchange.Redis;
using System.Collections.Generic;

namespace Renlerio.Core.Options
{
    public class RedisOptions
    {
        const int RedisDefaultPort = 6379;

        public bool Enabled { get; set; } = true;
        public List<string> Endpoints { get; set; } = new List<string>();
        public string ClientName { get; set; }
        public string Password { get; set; }
        public ConfigurationOptions GetConfiguration()
        {
            var options = new ConfigurationOptions()
            {
                ClientName = this.ClientName,
                Password = this.Password,
            };
            Endpoints?.ForEach(e =>
            {
                var port = RedisDefaultPort;
                // Each entry is host or host:port, so "cache:6380" adds cache at 6380 and "cache"
                // falls back to 6379. A non-numeric port makes int.Parse throw.
                var parts = e.Split(':');
                var hostname = parts[0];
                if (parts.Length > 1)
                {
                    port = int.Parse(parts[1]);
                }
                options.EndPoints.Add(hostname, port);
            });
            return options;
        }
    }
}
