/*
 * Checks the text that LoggingProgressReporter and ConsoleProgressReporter write for item and
 * stage progress. It also checks how ProgressNotification and ProgressRange work out completion,
 * error state and increments.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Renlerio.Core.Notifications;
using Xunit;

namespace Renlerio.Core.Tests.Notifications
{
    public class ProgressReporterTests
    {
        [Fact]
        public async Task ItemAndStageReportersWriteProgressLines()
        {
            // Invariant culture fixes the number format, so the expected strings match on any
            // machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var logger = new ListLogger<LoggingProgressReporter>();
            var reporter = new LoggingProgressReporter(logger);
            var itemId = Guid.NewGuid();

            var item = reporter.GetItemReporter("Import", itemId, "Product");
            await item.UpdateProgressAsync("download", "file 1 of 4", 0.25f);
            await item.GetStageReporter("parse").UpdateProgressAsync("row 10", 0.5f);
            await reporter.GetStageReporter("Import", itemId, "Product", "save").UpdateProgressAsync("done", 1f);

            // Each line is the fraction as a whole percent, then the stage and the message. A
            // stage reporter supplies its own name as the stage, whether it came from an item
            // reporter or straight from the reporter.
            Assert.Equal(new[] { "25 % download: file 1 of 4", "50 % parse: row 10", "100 % save: done" }, logger.Messages);

            var console = new StringWriter();
            var previous = Console.Out;
            // Output goes to a StringWriter and is restored in finally, so later tests keep the
            // real console.
            Console.SetOut(console);
            try
            {
                await new ConsoleProgressReporter().GetItemReporter("Import", itemId, "Product").UpdateProgressAsync("download", "file 2", 0.75f);
            }
            finally
            {
                Console.SetOut(previous);
            }
            Assert.Equal("75 % download: file 2" + Environment.NewLine, console.ToString());
        }

        [Fact]
        public void NotificationsCompleteWithSuccessOrError()
        {
            var running = new ProgressNotification { Stage = "parse", PercentComplete = 0.5f };
            Assert.False(running.IsComplete);

            // SetError marks the notification complete and forces PercentComplete to 1, while
            // keeping it flagged as an error.
            var failed = new ProgressNotification { Stage = "parse" }.SetError();
            Assert.True(failed.IsComplete);
            Assert.True(failed.HasError);
            Assert.Equal(1f, failed.PercentComplete);

            // SetSuccess sets the stage to the FinalStageSuccess constant.
            var done = new ProgressNotification().SetSuccess();
            Assert.True(done.IsComplete);
            Assert.False(done.HasError);
            Assert.Equal(ProgressNotification.FinalStageSuccess, done.Stage);

            // The range 0.2 to 0.6 is 0.4 wide, and four steps give 0.1 each, compared to five
            // decimal places.
            Assert.Equal(0.1f, new ProgressRange(0.2f, 0.6f).GetIncrement(4), 5);
        }
    }
}
