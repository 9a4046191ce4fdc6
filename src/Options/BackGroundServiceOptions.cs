/*
 * Settings for background queue processing: connection strings, a cancellation topic and a
 * product-sync queue. It defaults to 100 concurrent calls.
 */
namespace Renlerio.Core.Options
{
    public class BackGroundServiceOptions
    {
        public string ConnectionString { get; set; }
        public string CancellationTopicConnectionString { get; set; }
        public string CancellationTopicName { get; set; } = "sync-cancellation";
        public int MaxConcurrentCalls { get; set; } = 100;
        public string ProductSyncQueueName { get; set; } = "product-sync";
    }
}
