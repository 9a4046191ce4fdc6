/*
 * Runs a shell script that prints ten lines to standard output and one to standard error, then
 * exits with 3. The tests check how ProcessManager.RunAsync routes those lines and returns the
 * exit code.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Renlerio.Core.Diagnostics;
using Xunit;

namespace Renlerio.Core.Tests.Diagnostics
{
    public class ProcessManagerTests
    {
        private const string Script = "-c \"for i in 1 2 3 4 5 6 7 8 9 10; do echo line $i; done; echo oops 1>&2; exit 3\"";

        [Fact]
        public async Task RunAsyncDeliversEveryLineBeforeCompleting()
        {
            var manager = new ProcessManager();
            // Twenty runs guard against a race: every line must have arrived before RunAsync
            // completes.
            for (var run = 0; run < 20; run++)
            {
                var output = new ConcurrentQueue<string>();
                var errors = new ConcurrentQueue<string>();

                var exitCode = await manager.RunAsync("/bin/sh", Script, output.Enqueue, errorWriter: errors.Enqueue);

                Assert.Equal(3, exitCode);
                Assert.Equal(Enumerable.Range(1, 10).Select(i => $"line {i}"), output);
                Assert.Equal(new[] { "oops" }, errors);
            }
        }

        [Fact]
        public async Task RunAsyncSendsErrorsToOutputWithoutAnErrorWriter()
        {
            var output = new ConcurrentQueue<string>();

            var exitCode = await new ProcessManager().RunAsync("/bin/sh", Script, output.Enqueue);

            Assert.Equal(3, exitCode);
            // Without an error writer, the stderr line joins the ten stdout lines, giving 11.
            Assert.Equal(11, output.Count);
            Assert.Contains("oops", output);
        }
    }
}
