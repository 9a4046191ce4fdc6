/*
 * Carries one progress update to an IProgressReporter. It counts as complete when Stage equals
 * "Complete" or "Error", ignoring case, and as failed only for "Error". PercentComplete is a
 * fraction, and FinalPercent of 1 means done.
 */
using System;

namespace Renlerio.Core.Notifications
{
    public class ProgressNotification
    {
        public const string FinalStageSuccess = "Complete";
        public const string FinalStageError = "Error";
        public const float FinalPercent = 1F;

        public Guid? EventLogId { get; set; }
        public Guid ItemId { get; set; }
        public string ItemType { get; set; }
        public string Label { get; set; }
        public string Stage { get; set; }
        public string Details { get; set; }
        public float PercentComplete { get; set; }
        public bool IsComplete => string.Equals(Stage, FinalStageSuccess, StringComparison.OrdinalIgnoreCase) || string.Equals(Stage, FinalStageError, StringComparison.OrdinalIgnoreCase);
        public bool HasError => string.Equals(Stage, FinalStageError, StringComparison.OrdinalIgnoreCase);
        public string Scopes { get; set; }
    }
}
