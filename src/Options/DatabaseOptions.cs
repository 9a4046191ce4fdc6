/*
 * Database retry and timeout settings, defaulting to 5 retries, a 20-second maximum retry delay
 * and a 60-second command timeout.
 */
using System;

namespace Renlerio.Core.Options
{
    public class DatabaseOptions
    {
        public int MaxRetryCount { get; set; } = 5;
        public TimeSpan MaxRetryDelay { get; set; } = TimeSpan.FromSeconds(20);
        public TimeSpan CommandTimeout { get; set; } = TimeSpan.FromSeconds(60);
    }
}
