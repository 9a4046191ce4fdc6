using System.Threading.Tasks;

namespace Renlerio.Core.Notifications
{
    /// <summary>
    /// Reporter already bound to one stage, so callers pass only the details and the percentage.
    /// </summary>
    public interface IStageProgressReporter
    {
        /// <summary>
        /// Updates the progress for the current stage and the overall work.
        /// </summary>
        /// <param name="details">The stage details.</param>
        /// <param name="percentComplete">The progress percentage.</param>
        /// <returns>The task of the progress update.</returns>
        Task UpdateProgressAsync(string details, float percentComplete);
    }
}
