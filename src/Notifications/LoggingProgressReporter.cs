/*
 * Sends each progress notification to the injected logger at Information level as one line of
 * percent, stage and details. Item id, label and the other fields are not written.
 */
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace Renlerio.Core.Notifications
{
    public class LoggingProgressReporter : IProgressReporter
    {
        private readonly ILogger<LoggingProgressReporter> _logger;

        public LoggingProgressReporter(ILogger<LoggingProgressReporter> logger)
        {
            this._logger = logger;
        }

        public Task UpdateProgressAsync(ProgressNotification progress)
        {
            _logger.LogInformation($"{progress.PercentComplete:P0} {progress.Stage}: {progress.Details}");
            return Task.CompletedTask;
        }
    }
}
