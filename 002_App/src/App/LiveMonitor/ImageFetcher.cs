/*
 * Loads 64×64 thumbnails only from three allowed hosts, sharing a single download per URL through
 * a static cache of tasks. Concurrent callers for the same URL await the same task. A failed
 * download is evicted so that a later call retries it.
 */
namespace App.LiveMonitor {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    public static class ImageFetcher {
        /// <summary>
        /// Requires an absolute URI with the expected scheme, the default port, no user info and an
        /// allowed host; null or malformed input returns false.
        /// </summary>
        public static bool IsValidImageUrl(string url) {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Scheme != Localization.StringTable.hK() || !uri.IsDefaultPort || uri.UserInfo.Length > 0) {
                return false;
            }
            return uri.Host == Localization.StringTable.IC() || uri.Host == Localization.StringTable.Ic() || uri.Host == Localization.StringTable.ID();
        }

        public static async Task<Image> LoadThumbnailAsync(string url) {
            if (!IsValidImageUrl(url)) {
                return null;
            }

            Task<byte[]> download;
            // The cache stores tasks, not bytes, so a caller arriving mid-download reuses it; at
            // 64 entries the whole cache is cleared.
            lock (cache) {
                if (!cache.TryGetValue(url, out download)) {
                    if (cache.Count >= 64) {
                        cache.Clear();
                    }
                    download = FetchBytesAsync(url);
                    cache[url] = download;
                }
            }

            byte[] bytes = await download;
            // Null marks a failed download, so the entry is removed and a later call retries.
            if (bytes == null) {
                lock (cache) {
                    cache.Remove(url);
                }
                return null;
            }
            try {
                using (MemoryStream stream = new MemoryStream(bytes))
                using (Image image = Image.FromStream(stream)) {
                    // Images larger than 2048 pixels in either dimension are rejected; others are
                    // copied into a new 64×64 Bitmap that outlives the disposed stream. Decode
                    // errors return null.
                    return image.Width > 2048 || image.Height > 2048 ? null : new Bitmap(image, 64, 64);
                }
            }
            catch {
                return null;
            }
        }

        private static readonly Dictionary<string, Task<byte[]>> cache = new Dictionary<string, Task<byte[]>>();

        /// <summary>
        /// Turns every download error into null, so a cached task never faults.
        /// </summary>
        private static async Task<byte[]> FetchBytesAsync(string url) {
            try {
                return await WebFetcher.DownloadAsync(url, 262144, System.Threading.CancellationToken.None);
            }
            catch {
                return null;
            }
        }
    }
}
