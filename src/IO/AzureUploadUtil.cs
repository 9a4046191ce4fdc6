using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs.Specialized;
using Microsoft.Extensions.Logging;

namespace Renlerio.Core.IO
{
    /// <summary>
    /// Uploads a stream as an append blob in chunks, falling back to a single block blob upload,
    /// and compares an MD5 with the service hash when both exist.
    /// </summary>
    public static class AzureUploadUtil
    {
        /// <summary>
        /// The size of chunks to send to Azure.
        /// </summary>
        private const int ChunkSize = 2097152; // 2M

        /// <summary>
        /// Uploads the specified stream to Azure.
        /// </summary>
        /// <returns>The upload.</returns>
        /// <param name="containerClient">Container client.</param>
        /// <param name="inputStream">The local file.</param>
        /// <param name="blobName">The azure blob name.</param>
        /// <param name="httpHeaders">Azure HTTP headers.</param>
        /// <param name="metadata">Azure blob metadata.</param>
        /// <param name="chunkSize">The amount of data to transmit at one time.</param>
        /// <param name="deleteIfExists">Option to delete existing block.</param>
        /// <param name="logger">Logger instance.</param>
        /// <param name="progressHandler">Used to track progress on reads.</param>
        /// <param name="cancellationToken">Method cancellation.</param>
        public static async Task<BlobBaseClient> UploadAsync(
            BlobContainerClient containerClient,
            Stream inputStream,
            string blobName,
            BlobHttpHeaders httpHeaders = null,
            IDictionary<string, string> metadata = null,
            int chunkSize = ChunkSize,
            bool deleteIfExists = false,
            ILogger logger = null,
            IProgress<long> progressHandler = null,
            CancellationToken cancellationToken = new CancellationToken())
        {
            logger?.LogInformation("AzureUploadUtil beginning upload of '" + blobName + "'.");

            if (inputStream == null)
            {
                logger?.LogCritical("AzureUploadUtil.UploadAsync received empty inputStream.");
                // Only a null stream is caught; a zero-length stream creates an empty blob.
                throw new ArgumentNullException(nameof(inputStream), "inputStream is required to be non-empty in AzureUploadUtil.UploadAsync.");
            }

            byte[] md = null;
            // Compute checksum - if we can
            if (inputStream.CanSeek)
            {
                // Hashing reads to the end, so the rewind that follows is required or nothing
                // would be uploaded.
                md = MD5.HashData(inputStream);
                inputStream.Position = 0; // rewind the stream back
            }

            // Container is created private when missing; an existing container's access level is
            // left unchanged.
            await containerClient.CreateIfNotExistsAsync(PublicAccessType.None, null, null, cancellationToken).ConfigureAwait(true);

            BlobContentInfo committedBlock = null;
            BlockBlobClient blockBlob = null;
            // Access the blob and begin uploading.
            AppendBlobClient appendBlob = containerClient.GetAppendBlobClient(blobName);
            if (deleteIfExists)
            {
                await appendBlob.DeleteIfExistsAsync(cancellationToken: cancellationToken).ConfigureAwait(true);
            }

            // An existing blob's CreatedBy is carried into the new metadata before CreateAsync
            // replaces the blob.
            if (await appendBlob.ExistsAsync(cancellationToken).ConfigureAwait(true))
            {
                logger?.LogInformation($"Azure blob exists at '{appendBlob.Uri}'");
                BlobProperties props = (await appendBlob.GetPropertiesAsync(null, cancellationToken).ConfigureAwait(true)).Value;
                FixMetadata(props, ref metadata);
            }

            try
            {
                // CreateAsync on an existing append blob overwrites it, so deleteIfExists mainly
                // changes whether existing metadata is found.
                committedBlock = await appendBlob.CreateAsync(httpHeaders, metadata, null, cancellationToken).ConfigureAwait(true);
                if (committedBlock == null)
                {
                    logger?.LogCritical("Received null response from AppendBlobClient.CreateAsync");
                    throw new InvalidOperationException("Received null response from AppendBlobClient.CreateAsync");
                }

                logger?.LogInformation($"'{blobName}' created at {committedBlock.LastModified.DateTime}.");
                // Buffer is reused; each MemoryStream wraps only the first len bytes read, e.g. a
                // 5 MB stream at the 2 MB default gives appends of 2, 2 and 1 MB.
                byte[] buf = new byte[chunkSize];
                int len;
                while ((len = inputStream.Read(buf, 0, chunkSize)) > 0)
                {
                    // Upload the data in chunks according to provided chunk size.
                    await appendBlob
                        .AppendBlockAsync(new MemoryStream(buf, 0, len), null, null, progressHandler, cancellationToken)
                        .ConfigureAwait(true);
                    // Release the thread to yield for other blobs
                    Thread.Sleep(0);
                }
                buf = null;
            }
            catch (RequestFailedException cex)
            {
                // Also reached when an append fails after some chunks were sent; a seekable stream
                // is rewound for the block upload, a non-seekable one may be partly consumed.
                logger?.LogError(cex, $"AppendBlobClient.CreateAsync failed: {cex.Message}{Environment.NewLine}Retrying with BlockBlobClient");

                try
                {
                    blockBlob = containerClient.GetBlockBlobClient(blobName);
                    // Existence is checked on the append client; both clients point at the same
                    // blob name.
                    if (await appendBlob.ExistsAsync(cancellationToken).ConfigureAwait(true))
                    {
                        logger?.LogInformation($"Azure blob exists at '{appendBlob.Uri}'");
                        BlobProperties props = (await appendBlob.GetPropertiesAsync(null, cancellationToken).ConfigureAwait(true)).Value;
                        FixMetadata(props, ref metadata);
                    }
                    if (inputStream.CanSeek)
                    {
                        inputStream.Position = 0;
                    }
                    await blockBlob.UploadAsync(inputStream, httpHeaders, metadata, null, null, progressHandler, cancellationToken).ConfigureAwait(true);
                }
                catch (Exception x)
                {
                    logger?.LogCritical(x, $"BlockBlobClient.UploadAsync also failed: {x.Message}");
                    throw;
                }
            }
            catch (Exception ex)
            {
                logger?.LogCritical(ex, $"AppendBlobClient.AppendBlobClient failed to upload '{blobName}': {ex.Message}");
                throw;
            }

            // The hash is read from the uploaded blob, not from CreateAsync on the empty blob, and
            // only when there is an MD5 to compare it with; ValidateContentHash passes whenever
            // either side is null, so a non-seekable stream always passes.
            BlobProperties uploaded = md == null ? null : (await (blockBlob ?? (BlobBaseClient)appendBlob).GetPropertiesAsync(null, cancellationToken).ConfigureAwait(true)).Value;
            if (!ValidateContentHash(md, uploaded?.ContentHash))
            {
                throw new Exception("AzureUploadUtil Upload Failed. Resulting file is different.");
            }

            // Returns whichever client performed the upload, block blob if the fallback ran.
            return blockBlob ?? (BlobBaseClient)appendBlob;
        }

        /// <summary>
        /// Uploads the specified stream to Azure.
        /// </summary>
        /// <returns>Returns the Uri to the new file in Azure Blob Storage.</returns>
        /// <param name="blobServiceClient">Azure Blob storage service client.</param>
        /// <param name="inputStream">The local file.</param>
        /// <param name="blobName">The azure blob name.</param>
        /// <param name="httpHeaders">Azure HTTP headers.</param>
        /// <param name="metadata">Azure blob metadata.</param>
        /// <param name="chunkSize">Size of chunks in bytes.</param>
        /// <param name="deleteIfExists">Option to delete existing block.</param>
        /// <param name="logger">Logger instance.</param>
        /// <param name="progressHandler">Used to track progress on reads.</param>
        /// <param name="cancellationToken">Method cancellation token.</param>
        public static async Task<BlobBaseClient> UploadAsync(
            BlobServiceClient blobServiceClient,
            Stream inputStream,
            string blobName,
            BlobHttpHeaders httpHeaders = null,
            IDictionary<string, string> metadata = null,
            int chunkSize = ChunkSize,
            bool deleteIfExists = false,
            ILogger logger = null,
            IProgress<long> progressHandler = null,
            CancellationToken cancellationToken = new CancellationToken())
        {
            // The first segment of blobName names the container, in lowercase as container names
            // must be: "Reports/2026/q1.pdf" is blob "2026/q1.pdf" in container "reports". A name
            // without a slash is used as both the container name and the blob name.
            var separator = blobName.IndexOf('/');
            var containerName = (separator > 0 ? blobName.Substring(0, separator) : blobName).ToLowerInvariant();
            var name = separator > 0 ? blobName.Substring(separator + 1) : blobName;
            return await UploadAsync(blobServiceClient.GetBlobContainerClient(containerName), inputStream, name, httpHeaders, metadata,
                chunkSize, deleteIfExists, logger, progressHandler, cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Keeps the existing blob's CreatedBy when it parses as a Guid; any CreatedBy supplied by
        /// the caller is moved to ModifiedBy. Does nothing otherwise.
        /// </summary>
        private static void FixMetadata(BlobProperties properties, ref IDictionary<string, string> newMetadata)
        {
            if (properties?.Metadata != null && properties.Metadata.TryGetValue("CreatedBy", out string createdBy) && Guid.TryParse(createdBy, out Guid createdByGuid))
            {
                if (newMetadata == null)
                {
                    // Normalised via Guid.ToString, so stored casing or braces become lowercase
                    // hyphenated form.
                    newMetadata = new Dictionary<string, string> { ["CreatedBy"] = createdByGuid.ToString() };
                }
                else
                {
                    if (newMetadata.TryGetValue("CreatedBy", out string newCreatedBy))
                    {
                        newMetadata["ModifiedBy"] = newCreatedBy;
                    }
                    newMetadata["CreatedBy"] = createdByGuid.ToString();
                }
            }
        }

        /// <summary>
        /// Returns true when either hash is missing; otherwise compares bytes through their Base64
        /// text.
        /// </summary>
        private static bool ValidateContentHash(byte[] hash, byte[] contentHash)
        {
            return (hash == null)
                || (contentHash == null)
                || Convert.ToBase64String(hash).Equals(Convert.ToBase64String(contentHash));
        }
    }
}
