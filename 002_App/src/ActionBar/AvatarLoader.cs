/*
 * Turns avatar URLs taken from user JSON into small round images. URLs must pass IsAllowedUrl,
 * both before download and at each redirect hop. LoadAvatarAsync shares one download task per URL
 * through a locked dictionary, and DecodeAvatar crops the bytes to a 64x64 square. Every failure
 * along this path becomes null, which DrawAvatar renders as a placeholder silhouette.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using App;
using Localization;

namespace ActionBar
{
    internal static class AvatarLoader
    {
        /// <summary>
        /// Maps each URL to its download task. Completed tasks stay in the map and act as a cache
        /// until it is cleared at 16 entries.
        /// </summary>
        private static readonly Dictionary<string, Task<byte[]>> pendingDownloads = new Dictionary<string, Task<byte[]>>();

        /// <summary>
        /// The URL must be at most 2048 characters, absolute, use the expected scheme on its
        /// default port, and have no user info or fragment. One host is allowed only under two path
        /// prefixes; four other hosts are allowed with any path.
        /// </summary>
        internal static bool IsAllowedUrl(string url) { Uri uri; return !string.IsNullOrEmpty(url) && url.Length <= 2048 && Uri.TryCreate(url, UriKind.Absolute, out uri) &&
            uri.Scheme == StringTable.hK() && uri.IsDefaultPort && uri.UserInfo.Length == 0 && uri.Fragment.Length == 0 && (uri.Host == StringTable.nV()
            ? uri.AbsolutePath.StartsWith(StringTable.nv(), StringComparison.Ordinal) || uri.AbsolutePath.StartsWith(StringTable.nW(), StringComparison.Ordinal)
            : uri.Host == StringTable.nw() || uri.Host == StringTable.nX() ||
            uri.Host == StringTable.nx() || uri.Host == StringTable.nY()); }

        private static string PickImageUrl(Dictionary<string, object> data)
        {
            if (data == null) return StringTable.CachedString3();
            // The two keys are tried in order, and the first value that passes IsAllowedUrl wins.
            foreach (string key in new[] { StringTable.ny(), StringTable.hE() })
            {
                string url = JsonReader.GetString(data, key);
                if (IsAllowedUrl(url)) return url;
            }
            return StringTable.CachedString3();
        }

        /// <summary>
        /// Prefers the picture from the list entry whose id matches provider, and falls back to the
        /// top-level object's picture when no entry matches or the matching entry has no usable
        /// URL.
        /// </summary>
        internal static string FindImageUrl(Dictionary<string, object> user, string provider)
        {
            object value;
            // A missing list, or a value that is not enumerable, skips straight to the top-level
            // fallback.
            IEnumerable entries = user != null && user.TryGetValue(StringTable.nZ(), out value) ? value as IEnumerable : null;
            if (entries != null)
                foreach (object item in entries)
                {
                    Dictionary<string, object> entry = item as Dictionary<string, object>;
                    if (entry != null && JsonReader.GetString(entry, StringTable.NQ()) == provider)
                    {
                        string url = PickImageUrl(JsonReader.GetObject(entry, StringTable.nz()));
                        // Only a non-empty URL ends the search; otherwise later entries with the
                        // same id are still tried.
                        if (url.Length > 0) return url;
                    }
                }
            return PickImageUrl(JsonReader.GetObject(user, StringTable.NR()));
        }

        internal static Image DecodeAvatar(byte[] bytes)
        {
            // The 1 MiB cap matches the limit Download enforces.
            if (bytes == null || bytes.Length == 0 || bytes.Length > 1048576) return null;
            try
            {
                using (MemoryStream stream = new MemoryStream(bytes))
                using (Image src = Image.FromStream(stream, false, true))
                {
                    // This rejects images whose sides fall outside 1 to 2048 pixels before any
                    // drawing work is done.
                    if (src.Width > 2048 || src.Height > 2048 || src.Width < 1 || src.Height < 1) return null;
                    Bitmap bmp = new Bitmap(64, 64, PixelFormat.Format32bppPArgb);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        // This takes a centered square crop, for example a 200x100 source gives
                        // side 100 and source rectangle (50, 0, 100, 100), which is scaled to
                        // 64x64.
                        float side = Math.Min(src.Width, src.Height);
                        g.DrawImage(src, new RectangleF(0f, 0f, 64f, 64f), new RectangleF((src.Width - side) / 2f, (src.Height - side) / 2f, side, side), GraphicsUnit.Pixel);
                    }
                    // The source image is disposed, but the returned bitmap belongs to the caller.
                    // Any decode exception yields null.
                    return bmp;
                }
            }
            catch { return null; }
        }

        internal static async Task<Image> LoadAvatarAsync(string url)
        {
            if (!IsAllowedUrl(url)) return null;
            Task<byte[]> loader;
            lock (pendingDownloads)
            {
                if (!pendingDownloads.TryGetValue(url, out loader))
                {
                    // This drops every entry, in-flight ones included. Callers already awaiting
                    // keep their task reference, and a later caller simply starts a new download.
                    if (pendingDownloads.Count >= 16) pendingDownloads.Clear();
                    loader = Task.Run(() => Download(url));
                    pendingDownloads[url] = loader;
                }
            }
            byte[] bytes = await loader;
            // Failed downloads are evicted so the next call retries; successful bytes stay shared.
            // Each caller decodes its own Image.
            if (bytes == null)
                lock (pendingDownloads) pendingDownloads.Remove(url);
            return DecodeAvatar(bytes);
        }

        private static byte[] Download(string url)
        {
            try
            {
                // This sets a process-wide ServicePointManager setting, not a per-request one.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // Redirects are followed by hand, at most three requests in total, so every target
                // is checked by IsAllowedUrl again. A third redirect response ends in null.
                for (int hop = 0; hop < 3; hop++)
                {
                    if (!IsAllowedUrl(url)) return null;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.AllowAutoRedirect = false;
                    // The 3.5-second limit covers both connecting and each read of the body.
                    request.Timeout = request.ReadWriteTimeout = 3500;
                    request.Credentials = null;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        int status = (int)response.StatusCode;
                        if (status == 301 || status == 302 || status == 303 || status == 307 || status == 308)
                        {
                            Uri next;
                            // A relative redirect target is resolved against the current URL
                            // before it is checked.
                            if (!Uri.TryCreate(new Uri(url), response.Headers[StringTable.OA()], out next) || !IsAllowedUrl(next.AbsoluteUri)) return null;
                            url = next.AbsoluteUri;
                            continue;
                        }
                        // ContentLength is -1 when the server does not send it, so that case
                        // passes here and the loop below enforces the cap. Error statuses usually
                        // surface as WebException from GetResponse and end in the catch.
                        if (status != 200 || response.ContentLength > 1048576) return null;
                        using (Stream stream = response.GetResponseStream())
                        using (MemoryStream body = new MemoryStream())
                        {
                            byte[] buf = new byte[8192];
                            int n;
                            while ((n = stream.Read(buf, 0, buf.Length)) > 0)
                            {
                                // For example, with 1,044,480 bytes already read, another full
                                // 8192-byte chunk would exceed 1,048,576, so the download is
                                // abandoned.
                                if (body.Length + n > 1048576) return null;
                                body.Write(buf, 0, n);
                            }
                            return body.ToArray();
                        }
                    }
                }
                return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// The image is clipped to the ellipse inscribed in bounds; a null image draws a silhouette
        /// scaled to bounds instead.
        /// </summary>
        internal static void DrawAvatar(Graphics g, Image image, RectangleF bounds)
        {
            if (image != null)
            {
                // Saving and restoring the state undoes the clip so later drawing on g is
                // unaffected.
                GraphicsState state = g.Save();
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddEllipse(bounds);
                    g.SetClip(path, CombineMode.Intersect);
                    g.DrawImage(image, bounds);
                }
                g.Restore(state);
            }
            else
            {
                // The placeholder pen width is 5.5% of the bounds, at least 1, so a 40-pixel
                // avatar draws 2.2-pixel lines. The 190° start and 160° sweep draw the upper half
                // of the shoulder ellipse.
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(38, 57, 55))) g.FillEllipse(brush, bounds);
                using (Pen pen = new Pen(Color.FromArgb(155, 184, 174), Math.Max(1f, bounds.Width * 0.055f)))
                {
                    g.DrawEllipse(pen, bounds.X + bounds.Width * .35f, bounds.Y + bounds.Height * .21f, bounds.Width * .30f, bounds.Height * .30f);
                    g.DrawArc(pen, bounds.X + bounds.Width * .21f, bounds.Y + bounds.Height * .56f, bounds.Width * .58f, bounds.Height * .46f, 190f, 160f);
                }
            }
        }
    }
}
