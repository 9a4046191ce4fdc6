/*
 * Binds one item's identity to a shared IProgressReporter, so callers give only stage, details and
 * percent. Each update builds a new ProgressNotification and awaits the wrapped reporter, so that
 * reporter's exceptions reach the caller. GetStageReporter passes the same reporter and identity
 * to a StageProgressReporter that also fixes the stage name.
 */
using System;
using System.Threading.Tasks;

namespace Renlerio.Core.Notifications
{
    public class ItemProgressReporter : IItemProgressReporter
    {
        private readonly IProgressReporter _reporter;

        public ItemProgressReporter(IProgressReporter reporter, string label, Guid itemId, string itemType, Guid? eventLogId = default(Guid?))
        {
            this._reporter = reporter;
            Label = label;
            ItemType = itemType;
            ItemId = itemId;
            EventLogId = eventLogId;
        }

        /// <summary>
        /// Unlike the identity properties, this one is settable. A change affects later updates and
        /// stage reporters created afterwards, because each stage reporter copies the value when it
        /// is built.
        /// </summary>
        public Guid? EventLogId { get; set; }
        public Guid ItemId { get; }
        public string ItemType { get; }
        public string Label { get; }
        public IStageProgressReporter GetStageReporter(string stage)
        {
            return new StageProgressReporter(_reporter, Label, ItemId, ItemType, stage, EventLogId);
        }

        public async Task UpdateProgressAsync(string stage, string details, float percentComplete)
        {
            await _reporter.UpdateProgressAsync(new ProgressNotification()
            {
                Label = Label,
                EventLogId = EventLogId,
                ItemId = ItemId,
                ItemType = ItemType,
                Stage = stage,
                Details = details,
                PercentComplete = percentComplete,
            });
        }
    }
}
