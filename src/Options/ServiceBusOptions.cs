/*
 * Service Bus connection string, product-sync queue name and the settings for the cancellation
 * topic and subscription.
 */
namespace Renlerio.Core.Options
{
    public class ServiceBusOptions
    {
        public string ConnectionString { get; set; }
        public string ProductSyncQueueName { get; set; }
        public ProductSyncCancellation ProductSyncCancellation { get; set; }
    }
}
