/*
 * These methods mark a notification as finished in place and return the same instance for
 * chaining. Both set PercentComplete to 1, which makes IsComplete true, and only SetError makes
 * HasError true; Details is left unchanged.
 */
namespace Renlerio.Core.Notifications
{
    public static class ProgressNotificationExtensions
    {
        public static ProgressNotification SetError(this ProgressNotification notification)
        {
            notification.PercentComplete = ProgressNotification.FinalPercent;
            notification.Stage = ProgressNotification.FinalStageError;
            return notification;
        }

        public static ProgressNotification SetSuccess(this ProgressNotification notification)
        {
            notification.PercentComplete = ProgressNotification.FinalPercent;
            notification.Stage = ProgressNotification.FinalStageSuccess;
            return notification;
        }
    }
}
