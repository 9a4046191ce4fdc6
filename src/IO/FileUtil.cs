/*
 * Opens a file, retrying while the open fails. A one-shot timer makes each attempt and re-arms
 * itself after a failure. Meanwhile a Task.Run thread waits on a reset event until an attempt
 * succeeds or the retries run out. The first attempt runs after one interval; the defaults allow
 * up to 50 attempts 100 ms apart.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Renlerio.Core.IO
{
    public static class FileUtil
    {
        public static async Task<FileStream> OpenFileWithRetry(string filePath, FileAccess access = FileAccess.Read, int retryCount = 50, double retryIntervalMilliseconds = 100.0f)
        {
            return await Task.Run(() =>
            {
                FileStream result = null;
                Exception lastException = null;

                using (ManualResetEventSlim mre = new ManualResetEventSlim(false))
                {
                    using (Timer timer = new Timer())
                    {
                        timer.Interval = retryIntervalMilliseconds;
                        // With AutoReset off, attempts cannot overlap: the next tick is armed in
                        // the finally block only after the current attempt ends.
                        timer.AutoReset = false;

                        int iterCount = 0;
                        bool success = false;

                        timer.Elapsed += (s, e) =>
                        {
                            try
                            {
                                iterCount++;
                                // FileShare.ReadWrite lets other handles keep reading and writing
                                // while this one is open; the caller owns the returned stream.
                                result = new FileStream(filePath, FileMode.Open, access, FileShare.ReadWrite);
                                lastException = null;
                                success = true;
                            }
                            catch (Exception ex)
                            {
                                // A missing file or directory ends retrying at once by using up
                                // the count.
                                if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                                    iterCount = retryCount;

                                lastException = ex;
                                result = null;
                                success = false;
                            }
                            finally
                            {
                                // A retryCount of zero or less still allows one attempt, because
                                // iterCount is already 1 at this point.
                                if (success || iterCount >= retryCount)
                                    mre.Set();
                                else
                                    timer.Enabled = true;
                            }
                        };

                        timer.Enabled = true;
                        mre.Wait();
                    }
                }

                // Only the final attempt's exception is rethrown.
                if (lastException != null)
                    throw lastException;

                return result;
            });
        }
    }
}
