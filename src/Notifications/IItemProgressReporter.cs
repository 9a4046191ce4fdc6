using System.Threading.Tasks;

namespace Renlerio.Core.Notifications
{
    /// <summary>
    /// Reports progress for work split into named stages, and hands out reporters bound to a single
    /// stage.
    /// </summary>
    public interface IItemProgressReporter
    {
        /// <summary>
        /// Updates the progress for the current stage and the overall work.
        /// </summary>
        /// <param name="stage">The current stage.</param>
        /// <param name="details">The stage details.</param>
        /// <param name="percentComplete">The progress percentage.</param>
        /// <returns>The task of the progress update.</returns>
        Task UpdateProgressAsync(string stage, string details, float percentComplete);

        /// <summary>
        /// Gets a new stage reporter.
        /// </summary>
        /// <param name="stage">The stage to report on.</param>
        /// <returns>The reporter for the stage.</returns>
        IStageProgressReporter GetStageReporter(string stage);
    }
}
