/*
 * Extension methods that wrap any IProgressReporter in an item-level or stage-level reporter. That
 * reporter then copies the label, item id, item type and optional event log id into every
 * notification it forwards.
 */
using System;

namespace Renlerio.Core.Notifications
{
    public static class IProgressReporterExtensions
    {
        public static IItemProgressReporter GetItemReporter(this IProgressReporter reporter, string label, Guid itemId, string itemType, Guid? eventLogId = default(Guid?))
        {
            return new ItemProgressReporter(reporter, label, itemId, itemType, eventLogId);
        }

        public static IStageProgressReporter GetStageReporter(this IProgressReporter reporter, string label, Guid itemId, string itemType, string stage, Guid? eventLogId = default(Guid?))
        {
            return new StageProgressReporter(reporter, label, itemId, itemType, stage, eventLogId);
        }
    }
}
