/*
 * Downloads images from URLs that match a regex and turns them into 64x64 thumbnails, sharing one
 * download per URL among callers. LoadThumbnail finds or starts a background Download task under a
 * lock on the cache, awaits it, then decodes the bytes. Download limits time and size and returns
 * null on any error. LoadThumbnail returns null for a rejected URL, a failed download, undecodable
 * data or an image wider or taller than 1024 pixels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Collections.Generic;
using Localization;

namespace ActionBar
{
    internal static class ImageLoader
    {
        /// <summary>
        /// Holds tasks rather than bytes, so concurrent callers for one URL await the same
        /// download; every access is under lock(cache).
        /// </summary>
        private static readonly Dictionary<string, Task<byte[]>> cache = new Dictionary<string, Task<byte[]>>();
        public static bool IsValidUrl(string url) => Regex.IsMatch(url ?? StringTable.CachedString3(), StringTable.CachedString1221());
        public static async Task<Image> LoadThumbnail(string url)
        {
            if (!IsValidUrl(url)) return null;
            Task<byte[]> download;
            lock (cache)
            {
                if (!cache.TryGetValue(url, out download))
                {
                    // Bounds memory by dropping every entry once 64 are held, instead of evicting
                    // one at a time.
                    if (cache.Count >= 64) cache.Clear();
                    download = Task.Run(() => Download(url));
                    cache[url] = download;
                }
            }
            var bytes = await download;
            // Evicts the failed task so a later call retries the URL.
            if (bytes == null) { lock (cache) cache.Remove(url); return null; }
            try { using (var stream = new MemoryStream(bytes)) using (var image = Image.FromStream(stream)) { if (image.Width > 1024 || image.Height > 1024) return null; return new Bitmap(image, 64, 64); } }
            catch { return null; }
        }

        private static byte[] Download(string url)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 2500; request.ReadWriteTimeout = 2500; request.AllowAutoRedirect = false;
                using (var response = request.GetResponse()) using (var stream = response.GetResponseStream()) using (var buffer = new MemoryStream())
                {
                    byte[] chunk = new byte[4096]; int read;
                    // Aborts past 262144 bytes: with 260000 bytes buffered, a further 4096-byte
                    // read makes 264096 and returns null.
                    while ((read = stream.Read(chunk, 0, chunk.Length)) > 0) { if (buffer.Length + read > 262144) return null; buffer.Write(chunk, 0, read); }
                    return buffer.ToArray();
                }
            }
            catch { return null; }
        }
    }
}
