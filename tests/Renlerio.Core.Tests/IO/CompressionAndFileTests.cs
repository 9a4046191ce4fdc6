/*
 * Checks that CompressionUtil compresses strings to Base64 and back, in both synchronous and
 * asynchronous forms, and gives null for null or empty input. It also checks that
 * FileUtil.OpenFileWithRetry keeps trying while another stream holds a file exclusively, but fails
 * quickly when the file does not exist.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Renlerio.Core.IO;
using Xunit;

namespace Renlerio.Core.Tests.IO
{
    public class CompressionAndFileTests
    {
        [Fact]
        public async Task CompressionRoundTripsSyncAndAsync()
        {
            // Repeating one ten-character phrase 200 times gives 2000 characters of very
            // repetitive text, so the Base64 result should still be shorter. The non-ASCII letters
            // check that the text encoding survives the round trip.
            var text = string.Concat(System.Linq.Enumerable.Repeat("Größe 42, ", 200));

            var compressed = CompressionUtil.CompressToBase64(text);

            Assert.True(compressed.Length < text.Length);
            Assert.Equal(text, CompressionUtil.DecompressFromBase64(compressed));
            Assert.Equal(text, await CompressionUtil.DecompressFromBase64Async(await CompressionUtil.CompressToBase64Async(text)));
            Assert.Equal("abc", CompressionUtil.DecompressFromBase64(CompressionUtil.CompressToBase64("abc", Encoding.UTF8), Encoding.UTF8));
            // Null and empty input both give null in either direction, not an empty string and not
            // an exception.
            Assert.Null(CompressionUtil.CompressToBase64(""));
            Assert.Null(await CompressionUtil.CompressToBase64Async(null));
            Assert.Null(CompressionUtil.DecompressFromBase64(null));
            Assert.Null(await CompressionUtil.DecompressFromBase64Async(""));
        }

        [Fact]
        public async Task OpenFileWithRetryWaitsForTheHolder()
        {
            var path = Path.GetTempFileName();
            try
            {
                Task<FileStream> opening;
                // FileShare.None makes this holder exclusive, so the retrying open cannot succeed
                // until the using block disposes the stream.
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    opening = FileUtil.OpenFileWithRetry(path, retryIntervalMilliseconds: 50);
                    // With a 50 ms interval, 300 ms allows several failed attempts, and the task
                    // must still be pending while the holder is open.
                    await Task.Delay(300);
                    Assert.False(opening.IsCompleted);
                }

                using (var stream = await opening)
                {
                    Assert.True(stream.CanRead);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task OpenFileWithRetryFailsAtOnceForAMissingFile()
        {
            var watch = Stopwatch.StartNew();

            // A random GUID name in the temp folder is taken as a file that does not exist.
            await Assert.ThrowsAsync<FileNotFoundException>(() => FileUtil.OpenFileWithRetry(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));

            // The three-second bound shows the missing-file error comes back without waiting
            // through retries.
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(3));
        }
    }
}
