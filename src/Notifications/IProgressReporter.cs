using System.Threading.Tasks;

namespace Renlerio.Core.Notifications
{
    /// <summary>
    /// Reports progress as a whole notification object.
    /// </summary>
    public interface IProgressReporter
    {
        /// <summary>
        /// Updates the progress for the current stage and the overall work.
        /// </summary>
        /// <param name="progress">The progress notification.</param>
        /// <returns>The task of the progress update.</returns>
        Task UpdateProgressAsync(ProgressNotification progress);
    }
}
