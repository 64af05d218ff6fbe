/*
 * Wraps Azure Blob Storage for the app through one static blob client, built from a connection
 * string when the class is first used. GetBlobs pages through a container's flat listing,
 * following continuation tokens until none comes back, and keeps only the blobs of the requested
 * type. SaveBlockBlob reads a whole stream into memory with ReadFully and uploads the bytes as a
 * new block blob in a fixed container.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace City.Helpers
{
    public static class BlobStorageService
    {
        /// <summary>
        /// The CITY_STORAGE_CONNECTION environment variable takes priority; the built-in connection
        /// string is used only when that variable is unset.
        /// </summary>
        private static readonly CloudStorageAccount _cloudStorageAccount = CloudStorageAccount.Parse(Environment.GetEnvironmentVariable("CITY_STORAGE_CONNECTION") ?? "DefaultEndpointsProtocol=https;AccountName=<storage-account-name>;AccountKey=<storage-account-key>;EndpointSuffix=core.windows.net");
        private static readonly CloudBlobClient _blobClient = _cloudStorageAccount.CreateCloudBlobClient();

        public static async Task<List<T>> GetBlobs<T>(string containerName, string prefix = "", int? maxresultsPerQuery = null, BlobListingDetails blobListingDetails = BlobListingDetails.None)
            where T : ICloudBlob
        {
            CloudBlobContainer container = _blobClient.GetContainerReference(containerName);

            var items = new List<T>();
            BlobContinuationToken continuationToken = null;

            try
            {
                do
                {
                    // A flat listing returns blobs under the prefix at every depth, with no
                    // virtual directory entries; maxResults caps each page, not the total.
                    var response = await container.ListBlobsSegmentedAsync(prefix: prefix, useFlatBlobListing: true, blobListingDetails: blobListingDetails, maxResults: maxresultsPerQuery, currentToken: continuationToken, options: null, operationContext: null);
                    continuationToken = response?.ContinuationToken;
                    // OfType drops any listed item that is not a T, so asking for CloudBlockBlob
                    // skips other blob kinds.
                    foreach (var item in (response?.Results).OfType<T>())
                    {
                        items.Add(item);
                    }

                } while (continuationToken != null);
            }
            catch (Exception)
            {
                // A listing failure reaches the caller, so it is not mistaken for an empty
                // container.
                throw;
            }
            return items;
        }

        public static async Task<CloudBlockBlob> SaveBlockBlob(Stream stream)
        {
            var container = _blobClient.GetContainerReference("cityappdp");
            byte[] data = ReadFully(stream);
            // A fresh GUID name means every save creates a new blob rather than overwriting an
            // existing one.
            var blockBlob = container.GetBlockBlobReference(Guid.NewGuid().ToString());

            await blockBlob.UploadFromByteArrayAsync(data, 0, data.Length);
            return blockBlob;

        }
        /// <summary>
        /// Reads from the stream's current position until Read returns 0, in 16 KB chunks; for
        /// example, 40,000 bytes arrive as reads of 16384, 16384 and 7232, then 0.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16384];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
