/*
 * Names the topic and subscription used for product-sync cancellation; neither has a default.
 */
namespace Renlerio.Core.Options
{
    public class ProductSyncCancellation
    {
        public string TopicName { get; set; }
        public string SubscriptionName { get; set; }
    }
}
