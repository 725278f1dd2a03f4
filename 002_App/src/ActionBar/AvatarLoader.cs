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
    /// <summary>
    /// Downloads and caches avatar images from a fixed set of allowed hosts and draws them clipped
    /// to a circle, with a drawn placeholder when no image is available.
    /// </summary>
    internal static class AvatarLoader
    {
        /// <summary>
        /// In-flight or finished downloads keyed by URL, so concurrent requests for one URL share a
        /// single task. Guard every access with a lock on this dictionary.
        /// </summary>
        private static readonly Dictionary<string, Task<byte[]>> pendingDownloads = new Dictionary<string, Task<byte[]>>();

        /// <summary>
        /// Accepts only absolute URLs of at most 2048 characters with the expected scheme, the
        /// default port, no user info and no fragment. One host is further limited to two path
        /// prefixes; the others are allowed on any path.
        /// </summary>
        internal static bool IsAllowedUrl(string c) { Uri d; return !string.IsNullOrEmpty(c) && c.Length <= 2048 && Uri.TryCreate(c, UriKind.Absolute, out d) &&
            d.Scheme == StringTable.hK() && d.IsDefaultPort && d.UserInfo.Length == 0 && d.Fragment.Length == 0 && (d.Host == StringTable.nV()
            ? d.AbsolutePath.StartsWith(StringTable.nv(), StringComparison.Ordinal) || d.AbsolutePath.StartsWith(StringTable.nW(), StringComparison.Ordinal)
            : d.Host == StringTable.nw() || d.Host == StringTable.nX() ||
            d.Host == StringTable.nx() || d.Host == StringTable.nY()); }

        private static string PickImageUrl(Dictionary<string, object> c)
        {
            if (c == null) return StringTable.CachedString3();
            // Keys are tried in order, so the first key's URL wins when both are allowed.
            foreach (string e in new[] { StringTable.ny(), StringTable.hE() })
            {
                string m = JsonReader.GetString(c, e);
                if (IsAllowedUrl(m)) return m;
            }
            // Returns an empty result rather than null when nothing qualifies, so callers can test
            // Length.
            return StringTable.CachedString3();
        }

        /// <summary>
        /// Prefers the picture from the list entry whose id matches d, and falls back to the
        /// top-level object's picture when no entry matches or the matching entry has no usable
        /// URL.
        /// </summary>
        internal static string FindImageUrl(Dictionary<string, object> c, string d)
        {
            object v;
            IEnumerable f = c != null && c.TryGetValue(StringTable.nZ(), out v) ? v as IEnumerable : null;
            if (f != null)
                foreach (object e in f)
                {
                    Dictionary<string, object> g = e as Dictionary<string, object>;
                    if (g != null && JsonReader.GetString(g, StringTable.NQ()) == d)
                    {
                        string u = PickImageUrl(JsonReader.GetObject(g, StringTable.nz()));
                        if (u.Length > 0) return u;
                    }
                }
            return PickImageUrl(JsonReader.GetObject(c, StringTable.NR()));
        }

        internal static Image DecodeAvatar(byte[] c)
        {
            // Rejects empty input and anything over 1 MiB before handing bytes to the image
            // decoder.
            if (c == null || c.Length == 0 || c.Length > 1048576) return null;
            try
            {
                using (MemoryStream s = new MemoryStream(c))
                using (Image src = Image.FromStream(s, false, true))
                {
                    // Bounds the source to 1..2048 pixels per side so oversized or degenerate
                    // images are never scaled.
                    if (src.Width > 2048 || src.Height > 2048 || src.Width < 1 || src.Height < 1) return null;
                    Bitmap bmp = new Bitmap(64, 64, PixelFormat.Format32bppPArgb);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        // Crops the largest centred square before scaling to 64x64; for a 300x200
                        // source the crop starts at (50, 0) and is 200x200.
                        float side = Math.Min(src.Width, src.Height);
                        g.DrawImage(src, new RectangleF(0f, 0f, 64f, 64f), new RectangleF((src.Width - side) / 2f, (src.Height - side) / 2f, side, side), GraphicsUnit.Pixel);
                    }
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
                    // Clearing everything at 16 entries keeps memory bounded; tasks already being
                    // awaited still complete for their callers.
                    if (pendingDownloads.Count >= 16) pendingDownloads.Clear();
                    loader = Task.Run(() => Download(url));
                    pendingDownloads[url] = loader;
                }
            }
            byte[] bytes = await loader;
            // Failed downloads are evicted so a later call can retry instead of reusing the cached
            // null.
            if (bytes == null)
                lock (pendingDownloads) pendingDownloads.Remove(url);
            return DecodeAvatar(bytes);
        }

        private static byte[] Download(string c)
        {
            try
            {
                // Assigning this process-wide setting replaces any other protocols enabled
                // elsewhere in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // Redirects are followed by hand, at most three requests in total, so each target
                // is re-checked against the allowed list.
                for (int hop = 0; hop < 3; hop++)
                {
                    if (!IsAllowedUrl(c)) return null;
                    HttpWebRequest r = (HttpWebRequest)WebRequest.Create(c);
                    r.AllowAutoRedirect = false;
                    r.Timeout = r.ReadWriteTimeout = 3500;
                    r.Credentials = null;
                    using (HttpWebResponse w = (HttpWebResponse)r.GetResponse())
                    {
                        int status = (int)w.StatusCode;
                        if (status == 301 || status == 302 || status == 303 || status == 307 || status == 308)
                        {
                            Uri next;
                            // Relative Location values are resolved against the current URL; an
                            // unparsable or disallowed target aborts the download.
                            if (!Uri.TryCreate(new Uri(c), w.Headers[StringTable.OA()], out next) || !IsAllowedUrl(next.AbsoluteUri)) return null;
                            c = next.AbsoluteUri;
                            continue;
                        }
                        // ContentLength is -1 when unknown, so the streamed size check below is
                        // still needed.
                        if (status != 200 || w.ContentLength > 1048576) return null;
                        using (Stream s = w.GetResponseStream())
                        using (MemoryStream m = new MemoryStream())
                        {
                            byte[] buf = new byte[8192];
                            int n;
                            while ((n = s.Read(buf, 0, buf.Length)) > 0)
                            {
                                // Stops as soon as the body would exceed 1 MiB, even when the
                                // server declared no length.
                                if (m.Length + n > 1048576) return null;
                                m.Write(buf, 0, n);
                            }
                            return m.ToArray();
                        }
                    }
                }
                return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// The image is clipped to the ellipse inscribed in e; a null image draws a silhouette
        /// scaled to e instead.
        /// </summary>
        internal static void DrawAvatar(Graphics c, Image d, RectangleF e)
        {
            if (d != null)
            {
                // Saving and restoring the state undoes the clip so later drawing on c is
                // unaffected.
                GraphicsState state = c.Save();
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddEllipse(e);
                    c.SetClip(path, CombineMode.Intersect);
                    c.DrawImage(d, e);
                }
                c.Restore(state);
            }
            else
            {
                using (SolidBrush b = new SolidBrush(Color.FromArgb(38, 57, 55))) c.FillEllipse(b, e);
                // Stroke width scales with size but never drops below one pixel.
                using (Pen p = new Pen(Color.FromArgb(155, 184, 174), Math.Max(1f, e.Width * 0.055f)))
                {
                    c.DrawEllipse(p, e.X + e.Width * .35f, e.Y + e.Height * .21f, e.Width * .30f, e.Height * .30f);
                    c.DrawArc(p, e.X + e.Width * .21f, e.Y + e.Height * .56f, e.Width * .58f, e.Height * .46f, 190f, 160f);
                }
            }
        }
    }
}
