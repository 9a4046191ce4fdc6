using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Renlerio.Core.Diagnostics
{
    /// <summary>
    /// Runs external processes and streams their output through callbacks.
    /// </summary>
    public interface IProcessManager
    {
        /// <summary>
        /// Runs a process.
        /// </summary>
        /// <param name="fileName">The name of the executable.</param>
        /// <param name="arguments">The process arguments.</param>
        /// <param name="outputWriter">A task that writes the process output to a stream.</param>
        /// <param name="workingDirectory">An optional working directory. This defaults to the current executing assembly's folder.</param>
        /// <param name="processWait">The duration to wait for the process to exit (default 600 seconds).</param>
        /// <returns>The exit code of the process.</returns>
        Task<int> RunAsync(string fileName, string arguments, Action<string> outputWriter, string workingDirectory = null, Action<string> errorWriter = null, int processWait = ProcessManager.DefaultProcessWait);
    }
}
