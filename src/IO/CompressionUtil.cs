/*
 * Compresses strings with bzip2 and carries the result as Base64 text, and reverses that. Text is
 * encoded with the chosen encoding, UTF-16 unless another is given, before compression, and is
 * decoded with the given encoding after decompression, so a round trip should use the same
 * encoding on both sides. Each operation has synchronous and async forms plus default-encoding
 * shortcuts. Null or empty input gives null, so an empty string comes back as null.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using SharpCompress.Compressors;
using SharpCompress.Compressors.BZip2;

namespace Renlerio.Core.IO
{
    public static class CompressionUtil
    {
        private const string DefaultEncodingStr = "UTF-16";

        public static Encoding DefaultEncoding
        {
            // The encoding is looked up by name on each access.
            get { return Encoding.GetEncoding(DefaultEncodingStr); }
        }

        public static string CompressToBase64(string input) => CompressToBase64(input, DefaultEncoding);

        public static Task<string> CompressToBase64Async(string input) => CompressToBase64Async(input, DefaultEncoding);

        public static string DecompressFromBase64(string input) => DecompressFromBase64(input, DefaultEncoding);

        public static Task<string> DecompressFromBase64Async(string input) => DecompressFromBase64Async(input, DefaultEncoding);

        public static string CompressToBase64(string input, Encoding encoding)
        {
            if (string.IsNullOrEmpty(input))
                return null;

            return Convert.ToBase64String(Compress(input, encoding));
        }

        public static async Task<string> CompressToBase64Async(string input, Encoding encoding)
        {
            if (string.IsNullOrEmpty(input))
                return null;

            return Convert.ToBase64String(await CompressAsync(input, encoding));
        }

        public static string DecompressFromBase64(string input, Encoding encoding)
        {
            if (string.IsNullOrEmpty(input))
                return null;

            // Convert.FromBase64String throws FormatException for text that is not valid Base64.
            return Decompress(Convert.FromBase64String(input), encoding);
        }

        public static Task<string> DecompressFromBase64Async(string input, Encoding encoding)
        {
            if (string.IsNullOrEmpty(input))
                return Task.FromResult<string>(null);

            // This method is not async, so a FormatException from invalid Base64 is thrown at the
            // call instead of being stored in the returned task.
            return DecompressAsync(Convert.FromBase64String(input), encoding);
        }

        static byte[] Compress(string input, Encoding encoding)
        {
            // A null encoding falls back to UTF-16, as in the other three helpers.
            if (encoding == null)
                encoding = DefaultEncoding;

            using (MemoryStream outputMemory = new MemoryStream())
            {
                using (BZip2Stream bzip2 = new BZip2Stream(outputMemory, CompressionMode.Compress, false))
                {
                    using (StreamWriter sw = new StreamWriter(bzip2, encoding))
                        sw.Write(input);
                }
                // ToArray runs only after the writer and the compressor are disposed, so the
                // flushed text and the closing bzip2 data are in the buffer; MemoryStream.ToArray
                // still works on a closed stream.
                return outputMemory.ToArray();
            }
        }

        static async Task<byte[]> CompressAsync(string input, Encoding encoding)
        {
            if (encoding == null)
                encoding = DefaultEncoding;

            using (MemoryStream outputMemory = new MemoryStream())
            {
                using (BZip2Stream bzip2 = new BZip2Stream(outputMemory, CompressionMode.Compress, false))
                {
                    using (StreamWriter sw = new StreamWriter(bzip2, encoding))
                        await sw.WriteAsync(input);
                }
                // Same order as in Compress: the bytes are taken only after both wrapping streams
                // have been disposed.
                return outputMemory.ToArray();
            }
        }

        static string Decompress(byte[] compressed, Encoding encoding)
        {
            if (encoding == null)
                encoding = DefaultEncoding;

            using (MemoryStream inputMemory = new MemoryStream(compressed))
            {
                using (BZip2Stream bzip2 = new BZip2Stream(inputMemory, CompressionMode.Decompress, false))
                {
                    // Returning inside the using blocks disposes the reader and both streams only
                    // after ReadToEnd has finished.
                    using (StreamReader sr = new StreamReader(bzip2, encoding))
                        return sr.ReadToEnd();
                }
            }
        }

        static async Task<string> DecompressAsync(byte[] compressed, Encoding encoding)
        {
            if (encoding == null)
                encoding = DefaultEncoding;

            using (MemoryStream inputMemory = new MemoryStream(compressed))
            {
                using (BZip2Stream bzip2 = new BZip2Stream(inputMemory, CompressionMode.Decompress, false))
                {
                    using (StreamReader sr = new StreamReader(bzip2, encoding))
                        return await sr.ReadToEndAsync();
                }
            }
        }
    }
}
