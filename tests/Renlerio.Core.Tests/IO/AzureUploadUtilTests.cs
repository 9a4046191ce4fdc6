/*
 * Uploads random bytes to blob storage with AzureUploadUtil.UploadAsync, downloads them back and
 * compares. The tests cover chunked append uploads through the container and service overloads,
 * and names derived from a path. They also cover the block blob fallback when an append fails, and
 * how replacing a blob keeps its creator metadata. Each test uses a container name with a fresh
 * Guid, so runs do not collide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using Renlerio.Core.IO;
using Xunit;

namespace Renlerio.Core.Tests.IO
{
    /// <summary>
    /// Runs against Azurite, which test.sh starts; AZURITE_CONNECTION_STRING points at it.
    /// </summary>
    public class AzureUploadUtilTests
    {
        /// <summary>
        /// Falls back to the development storage shortcut when the variable is unset.
        /// </summary>
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("AZURITE_CONNECTION_STRING") ?? "UseDevelopmentStorage=true";
        private static readonly BlobServiceClient ServiceClient = new BlobServiceClient(ConnectionString);

        /// <summary>
        /// Refuses the second append request, as a service error would.
        /// </summary>
        private class FailSecondAppendPolicy : HttpPipelineSynchronousPolicy
        {
            /// <summary>
            /// The count lasts as long as the policy, which is attached to one client, so it spans
            /// every upload through that client.
            /// </summary>
            private int _appends;

            public override void OnSendingRequest(HttpMessage message)
            {
                // Append requests are recognised by the comp=appendblock query; the throw happens
                // before sending, so the second chunk never reaches storage.
                if (message.Request.Uri.Query.Contains("comp=appendblock") && ++_appends == 2)
                {
                    throw new RequestFailedException(500, "Append refused by the test.");
                }
            }
        }

        private static byte[] CreateData(int length)
        {
            var data = new byte[length];
            // Seeding with the length makes the same length always give the same bytes.
            new Random(length).NextBytes(data);
            return data;
        }

        private static async Task<byte[]> DownloadAsync(BlobBaseClient blob)
        {
            using (var stream = new MemoryStream())
            {
                await blob.DownloadToAsync(stream);
                // ToArray copies the whole buffer regardless of the stream's position.
                return stream.ToArray();
            }
        }

        [Fact]
        public async Task UploadsInChunksThroughBothOverloads()
        {
            var data = CreateData(5000);
            var containerClient = ServiceClient.GetBlobContainerClient("uploads-" + Guid.NewGuid().ToString("N"));

            // 5000 bytes in 1024-byte chunks gives four full chunks and one of 904 bytes, hence 5
            // committed blocks.
            var blob = await AzureUploadUtil.UploadAsync(containerClient, new MemoryStream(data), "report.bin", chunkSize: 1024);

            Assert.IsType<AppendBlobClient>(blob);
            Assert.Equal(data, await DownloadAsync(blob));
            Assert.Equal(5, (await ((AppendBlobClient)blob).GetPropertiesAsync()).Value.BlobCommittedBlockCount);

            var name = "upload-" + Guid.NewGuid().ToString("N");
            // With the service overload and a plain name, the name is expected to become the
            // container name.
            var serviceBlob = await AzureUploadUtil.UploadAsync(ServiceClient, new MemoryStream(data), name, chunkSize: 2000);

            Assert.Equal(name, serviceBlob.BlobContainerName);
            Assert.Equal(data, await DownloadAsync(serviceBlob));

            // The first path segment becomes the container name, lowercased, and the rest,
            // 2026/Q1.bin, becomes the blob name.
            var pathBlob = await AzureUploadUtil.UploadAsync(ServiceClient, new MemoryStream(data), "Reports-" + name + "/2026/Q1.bin");

            Assert.Equal("reports-" + name, pathBlob.BlobContainerName);
            Assert.Equal("2026/Q1.bin", pathBlob.Name);
            Assert.Equal(data, await DownloadAsync(pathBlob));
        }

        [Fact]
        public async Task AFailedAppendFallsBackToABlockBlobOfTheWholeStream()
        {
            var options = new BlobClientOptions();
            // A PerCall policy runs once per operation, before retries, so the counter counts
            // append calls and not retried attempts.
            options.AddPolicy(new FailSecondAppendPolicy(), HttpPipelinePosition.PerCall);
            var containerClient = new BlobServiceClient(ConnectionString, options).GetBlobContainerClient("uploads-" + Guid.NewGuid().ToString("N"));
            var data = CreateData(3000);

            // 3000 bytes in 1024-byte chunks needs three appends, and the second is refused; the
            // fallback must still upload all 3000 bytes, including the chunk already appended.
            var blob = await AzureUploadUtil.UploadAsync(containerClient, new MemoryStream(data), "retry.bin", chunkSize: 1024);

            Assert.IsType<BlockBlobClient>(blob);
            Assert.Equal(data, await DownloadAsync(blob));
        }

        [Fact]
        public async Task ReplacingABlobKeepsItsCreator()
        {
            var containerClient = ServiceClient.GetBlobContainerClient("uploads-" + Guid.NewGuid().ToString("N"));
            var creator = Guid.NewGuid();
            var modifier = Guid.NewGuid();
            var data = CreateData(300);

            // The first upload records its user as CreatedBy.
            await AzureUploadUtil.UploadAsync(containerClient, new MemoryStream(CreateData(100)), "notes.bin", metadata: new Dictionary<string, string> { ["CreatedBy"] = creator.ToString() });
            // The second upload to the same name also passes CreatedBy; the stored CreatedBy is
            // expected to stay the creator, with this user placed in ModifiedBy.
            var blob = await AzureUploadUtil.UploadAsync(containerClient, new MemoryStream(data), "notes.bin", metadata: new Dictionary<string, string> { ["CreatedBy"] = modifier.ToString() });

            var metadata = (await blob.GetPropertiesAsync()).Value.Metadata;
            Assert.Equal(creator.ToString(), metadata["CreatedBy"]);
            Assert.Equal(modifier.ToString(), metadata["ModifiedBy"]);
            Assert.Equal(data, await DownloadAsync(blob));

            // A null stream throws ArgumentNullException.
            await Assert.ThrowsAsync<ArgumentNullException>(() => AzureUploadUtil.UploadAsync(containerClient, null, "empty.bin"));
        }
    }
}
