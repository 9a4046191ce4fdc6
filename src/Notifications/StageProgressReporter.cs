/*
 * Fixes an item's identity and one stage name around a shared IProgressReporter, so each call
 * supplies only details and a percent. Every call creates a new ProgressNotification and awaits
 * the wrapped reporter, so exceptions from that reporter surface to the caller.
 */
using System;
using System.Threading.Tasks;

namespace Renlerio.Core.Notifications
{
    public class StageProgressReporter : IStageProgressReporter
    {
        private readonly IProgressReporter _reporter;

        public StageProgressReporter(IProgressReporter reporter, string label, Guid itemId, string itemType, string stage, Guid? eventLogId = default(Guid?))
        {
            this._reporter = reporter;
            Label = label;
            ItemType = itemType;
            ItemId = itemId;
            Stage = stage;
            EventLogId = eventLogId;
        }

        /// <summary>
        /// This is the only settable member; changing it alters the event log id of later
        /// notifications from this instance.
        /// </summary>
        public Guid? EventLogId { get; set; }
        public Guid ItemId { get; }
        public string ItemType { get; }
        public string Label { get; }
        public string Stage { get; }

        public async Task UpdateProgressAsync(string details, float percentComplete)
        {
            await _reporter.UpdateProgressAsync(new ProgressNotification()
            {
                Label = Label,
                EventLogId = EventLogId,
                ItemId = ItemId,
                ItemType = ItemType,
                Stage = Stage,
                Details = details,
                PercentComplete = percentComplete
            });
        }
    }
}
