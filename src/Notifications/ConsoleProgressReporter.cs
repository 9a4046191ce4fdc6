/*
 * Writes each progress notification to the console as one line of percent, stage and details,
 * formatting 0.5 as a whole-number percentage, and completes synchronously.
 */
using System;
using System.Threading.Tasks;

namespace Renlerio.Core.Notifications
{
    public class ConsoleProgressReporter : IProgressReporter
    {
        public Task UpdateProgressAsync(ProgressNotification progress)
        {
            Console.WriteLine($"{progress.PercentComplete:P0} {progress.Stage}: {progress.Details}");
            return Task.CompletedTask;
        }
    }
}
