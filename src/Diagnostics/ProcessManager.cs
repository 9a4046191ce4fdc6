/*
 * Runs an external program without a window and hands each line it writes to standard output or
 * standard error to caller callbacks as the line arrives. RunAsync wires the Exited and
 * data-received handlers, starts the process, begins both asynchronous reads and then signals
 * readingBegun; the Exited handler waits for that signal and for the streams to drain before
 * completing the returned task with the exit code.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Renlerio.Core.Diagnostics
{
    public class ProcessManager : IProcessManager
    {
        public const int SuccessExitCode = 0;
        /// <summary>
        /// 600000 milliseconds is ten minutes.
        /// </summary>
        public const int DefaultProcessWait = 600000;

        public Task<int> RunAsync(string fileName, string arguments, System.Action<string> outputWriter, string workingDirectory = null, System.Action<string> errorWriter = null, int processWait = DefaultProcessWait)
        {
            // Completes with the exit code once the process has exited and every output line has
            // been handed on; processWait is not read here.
            TaskCompletionSource<int> exitCodeSource = new TaskCompletionSource<int>();
            // Set only after both reads have begun, so the Exited handler cannot call WaitForExit
            // too early.
            TaskCompletionSource<bool> readingBegun = new TaskCompletionSource<bool>();

            // Without a workingDirectory the process starts in fileName's directory, and a bare
            // name such as "dotnet" gives an empty string; EnableRaisingEvents is what makes
            // Exited fire.
            var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    FileName = fileName,
                    WorkingDirectory = workingDirectory ?? Path.GetDirectoryName(fileName),
                    Arguments = arguments
                },
                EnableRaisingEvents = true
            };

            process.Exited += (sender, args) =>
            {
                // The process may exit before reading begins; WaitForExit only waits for the
                // redirected streams to be read to their end once reading has begun.
                readingBegun.Task.Wait();
                process.WaitForExit();
                exitCodeSource.SetResult(process.ExitCode);
                // Disposed inside the handler, after ExitCode has been read.
                process.Dispose();
            };

            process.OutputDataReceived += (sender, e) =>
            {
                // A null line marks the end of the stream and is not passed on.
                if (e.Data != null)
                {
                    outputWriter(e.Data);
                }
            };

            if (errorWriter != null)
            {
                process.ErrorDataReceived += (sender, e) =>
                {
                    if (e.Data != null)
                    {
                        errorWriter(e.Data);
                    }
                };
            }
            else
            {
                // Without an errorWriter, standard error lines go to outputWriter, mixed with
                // output lines in the order they arrive.
                process.ErrorDataReceived += (sender, e) =>
                {
                    if (e.Data != null)
                    {
                        outputWriter(e.Data);
                    }
                };
            }

            // RunAsync is not async, so an exception from Start, such as for a missing file,
            // reaches the caller directly rather than through the returned task.
            process.Start();

            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            readingBegun.SetResult(true);

            return exitCodeSource.Task;
        }
    }
}
