/*
 * Checks for, downloads and verifies signed application releases, and prepares a handoff request
 * for installing one. CheckAsync loads a cached signed envelope and the online feed, passes each
 * through Verify, picks the newest with Newest, and saves the winner's envelope to disk.
 * DownloadAsync re-verifies that envelope, streams the installer through CopyBounded into a fresh
 * work directory, checks it with VerifyBinary, then writes request.json next to it. The release's
 * Envelope string carries the signed JSON between these steps, so every stage trusts only what
 * Verify accepted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

internal static class PayloadInfo
{
    internal const string Sha256 = "EB8A71F7179436733A1352ED9F4241BD6DB50DE4256B28D13E8C2A8056D0ED61";
}

namespace VelbeNor
{
    public static class ReleaseKey
    {
        /// <summary>
        /// RSA public key in the XML form that RSACryptoServiceProvider.FromXmlString reads; Verify
        /// checks every release signature against it.
        /// </summary>
        public const string PublicXml = "<RSAKeyValue><Modulus>zQiJS/Jmg5WmRz6yA7+Rg11AqJe+eT2KYIQ9ENFk8/EPgJTE/4n4Gx0h6doRG9a0wbwXi2hsACJqJanZweAAFwtdYwzLsQpnO+A8Jbg6SkMpaw5YjYhNMJBSVevSMzn+airTRskaD2f0WvuEPo2IA9SsucCw9MPRKccgH0VmKP/i4YRqYTPQ1NsREDk0rNCqE96cqbALNUlSrp6kNkZRhikh0SrDDnlYBdmDXfC8ExcUUO4zA7BI8MU5XI5DaNugMYyeRuroZgUj0W4pFeFy1IwjOO6hqh4USbmVwk6qfAUdgfc0dJ+yLZZq1Z8rvBdqgZtluHnfQu1+3r27NE2QPprKrM04cddz5ybbO3MG5FvoKsnsxpdg4gHjmLHsHyZWJnSvocdvv5jmrZrRsBX2K+fB54O6ngIU02n9TylwCmDb7ThtbCVIoLaP2d9ZDnuO9/14KrcNOLcPlSHF3QySZHn0ulYxFxusG01KkHqZjx2IadcBxxamY/u1cTjEVU19</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    }

    internal static class ReleaseProtocol
    {
        internal const string AppId = "lyra-windows";
        internal const string Storage = "https://releases.example/storage/v1/object/public/lyra-releases/";
        internal const string Feed = "https://releases.example/storage/v1/object/public/lyra-releases/latest.json";
        /// <summary>
        /// Limit of 32 KiB (32,768), applied to character counts of metadata text read from disk or
        /// the network.
        /// </summary>
        const int MaximumMetadataBytes = 32 * 1024;
        /// <summary>
        /// Upper bound of 50 MiB (52,428,800 bytes) on the installer size a release may declare.
        /// </summary>
        const long MaximumBootstrapArtifactBytes = 50L * 1024 * 1024;

        internal static string DataDirectory
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData), "VelbeNor");
            }
        }

        internal static string InstalledPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData), "Programs", "VelbeNor", "LYRA.exe");
            }
        }

        /// <summary>
        /// Compares two paths after resolving them to full paths, ignoring case; returns false
        /// instead of throwing when either path cannot be resolved.
        /// </summary>
        internal static bool SamePath(string first, string second)
        {
            try
            {
                return String.Equals(Path.GetFullPath(first), Path.GetFullPath(second),
                    StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts metadata only if the base64 payload carries a valid RSA SHA-256 signature and
        /// the decoded release passes every field rule; anything else throws, and malformed base64
        /// throws FormatException from Convert.
        /// </summary>
        internal static LyraRelease Verify(string json)
        {
            if (String.IsNullOrWhiteSpace(json) || json.Length > MaximumMetadataBytes)
            {
                throw new InvalidDataException("Update metadata is invalid.");
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Trim removes byte order mark characters from both ends, since a BOM left in the text
            // would stop the serializer parsing it.
            ReleaseEnvelope envelope = serializer.Deserialize<ReleaseEnvelope>(json.Trim('\uFEFF'));
            if (envelope == null || envelope.payload == null || envelope.signature == null)
            {
                throw new InvalidDataException("Update signature is missing.");
            }
            byte[] payload = Convert.FromBase64String(envelope.payload);
            byte[] signature = Convert.FromBase64String(envelope.signature);
            // The signature must be exactly 384 bytes and the payload at most 16 KiB.
            if (payload.Length > 16 * 1024 || signature.Length != 384)
            {
                throw new InvalidDataException("Update signature is invalid.");
            }
            using (RSACryptoServiceProvider key = new RSACryptoServiceProvider())
            {
                key.PersistKeyInCsp = false;
                key.FromXmlString(ReleaseKey.PublicXml);
                // The signature covers the raw payload bytes, so the inner JSON is only parsed
                // after it has been authenticated.
                if (!key.VerifyData(payload, CryptoConfig.MapNameToOID("SHA256"), signature))
                {
                    throw new InvalidDataException("Update signature is invalid.");
                }
            }
            LyraRelease release = serializer.Deserialize<LyraRelease>(Encoding.UTF8.GetString(payload));
            Version version;
            Uri url;
            if (release == null || release.appId != AppId ||
                !Version.TryParse(release.version, out version) || version.Revision < 0 || version.Major < 0 ||
                !release.mandatory || release.size < 1024 || release.size > MaximumBootstrapArtifactBytes ||
                !Regex.IsMatch(release.sha256 ?? "", "^[a-f0-9]{64}$") ||
                !Uri.TryCreate(release.url, UriKind.Absolute, out url) || url.Scheme != "https" ||
                url.Host != "releases.example" || url.Port != 443 || !String.IsNullOrEmpty(url.UserInfo) ||
                !String.IsNullOrEmpty(url.Query) || !String.IsNullOrEmpty(url.Fragment) ||
                url.AbsoluteUri != Storage + "LYRA-Setup-" + version.ToString(3) + ".exe")
            {
                throw new InvalidDataException("Update metadata is invalid.");
            }
            // Keeps the original signed text so it can be cached and verified again later.
            release.Envelope = json;
            return release;
        }

        /// Picks the newer of the cached and online releases, if it is newer than the installed version.
        internal static LyraRelease Newest(Version installed, LyraRelease cached, LyraRelease online)
        {
            LyraRelease result = online;
            if (cached != null && (result == null || new Version(cached.version) > new Version(result.version)))
            {
                result = cached;
            }
            return result != null && new Version(result.version) > installed ? result : null;
        }

        internal static HttpWebRequest Request(string url, int timeout = 15000)
        {
            // ServicePointManager settings are process-wide, so this forces TLS 1.2 on later
            // connections too.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.UserAgent = "LYRA-Updater/1";
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;
            // With redirects off, a redirect comes back as a non-OK status, which both callers
            // reject.
            request.AllowAutoRedirect = false;
            request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
            return request;
        }

        internal static string ReadMetadata(string url)
        {
            // Metadata uses a shorter 5-second timeout than the 15-second default used for the
            // download.
            using (HttpWebResponse response = (HttpWebResponse)Request(url, 5000).GetResponse())
            {
                if (response.StatusCode != HttpStatusCode.OK) { throw new InvalidDataException(); }
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    StringBuilder builder = new StringBuilder();
                    char[] buffer = new char[2048];
                    int read;
                    while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Rejects the stream as soon as the accumulated text would pass 32,768
                        // characters, before appending the chunk.
                        if (builder.Length + read > MaximumMetadataBytes) { throw new InvalidDataException(); }
                        builder.Append(buffer, 0, read);
                    }
                    return builder.ToString();
                }
            }
        }

        /// Verify signed metadata off the UI thread; returns a newer signed release or null.
        internal static async Task<LyraRelease> CheckAsync(Version installed)
        {
            return await Task.Run<LyraRelease>(delegate
            {
                LyraRelease newer = null;
                LyraRelease local = null;
                // The cached envelope lets a known required release still be offered when the feed
                // is unreachable.
                string metadataPath = Path.Combine(DataDirectory, "required-release.json");
                try
                {
                    if (File.Exists(metadataPath) && new FileInfo(metadataPath).Length <= MaximumMetadataBytes)
                    {
                        // A cached file that fails verification is ignored, leaving local null.
                        local = Verify(File.ReadAllText(metadataPath));
                    }
                }
                catch { }
                LyraRelease release;
                try
                {
                    // The ticks query string makes each request URL unique so intermediaries
                    // cannot serve a stale copy.
                    release = Verify(ReadMetadata(Feed + "?check=" + DateTime.UtcNow.Ticks));
                }
                catch
                {
                    // With neither source usable there is nothing to offer; with only a cached
                    // release, Newest decides using it alone.
                    if (local == null) { return null; }
                    release = null;
                }
                newer = Newest(installed, local, release);
                if (newer != null)
                {
                    Directory.CreateDirectory(DataDirectory);
                    // Writing to a temporary file and then replacing or moving it means the cached
                    // file is swapped whole rather than left half written; errors here propagate
                    // out of the task.
                    string temporary = metadataPath + ".tmp";
                    File.WriteAllText(temporary, newer.Envelope, new UTF8Encoding(false));
                    if (File.Exists(metadataPath)) { File.Replace(temporary, metadataPath, null); }
                    else { File.Move(temporary, metadataPath); }
                }
                return newer;
            });
        }

        internal static void VerifyBinary(string path, LyraRelease release)
        {
            // Three checks run in order: exact length, lowercase hex SHA-256 matching the signed
            // value, then assembly identity.
            if (new FileInfo(path).Length != release.size) { throw new InvalidDataException("Update file length does not match."); }
            string hash;
            using (SHA256 digest = SHA256.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                hash = BitConverter.ToString(digest.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            }
            if (hash != release.sha256) { throw new InvalidDataException("Update file failed its integrity check."); }
            // GetAssemblyName throws for a file that is not a .NET assembly; the name and full
            // four-part version must both match the release.
            AssemblyName identity = AssemblyName.GetAssemblyName(path);
            if (identity.Name != "LYRA-Setup" || identity.Version != new Version(release.version))
            {
                throw new InvalidDataException("Update file belongs to another application or version.");
            }
        }

        /// <summary>
        /// Copies input to output while enforcing an exact byte count, reporting progress after
        /// each written chunk.
        /// </summary>
        internal static async Task CopyBounded(Stream input, Stream output, long expected, Action<long, long> progress,
            CancellationToken cancel)
        {
            long total = 0;
            byte[] buffer = new byte[64 * 1024];
            int received;
            while ((received = await input.ReadAsync(buffer, 0, buffer.Length, cancel)) > 0)
            {
                total += received;
                // Example: expected 100,000 with 65,536-byte reads fails when the total reaches
                // 131,072, before that second chunk is written.
                if (total > expected)
                {
                    throw new InvalidDataException("Update download is larger than expected.");
                }
                await output.WriteAsync(buffer, 0, received, cancel);
                if (progress != null) { progress(total, expected); }
            }
            // A stream that ends early, such as at 65,536 of 100,000 bytes, fails here.
            if (total != expected) { throw new InvalidDataException("Update download is incomplete."); }
        }

        /// Download and verify the release, then write the handoff request; cancellation aborts the request.
        internal static async Task<string> DownloadAsync(LyraRelease release, string[] arguments, Action<long, long> progress,
            CancellationToken cancel)
        {
            // Re-verifying the envelope ensures the URL, size and hash used below come from signed
            // data rather than from fields altered in memory.
            release = Verify(release.Envelope);
            // A fresh random directory per attempt keeps separate downloads from sharing files.
            string workDirectory = Path.Combine(DataDirectory, "updates", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workDirectory);
            string file = Path.Combine(workDirectory, "LYRA-Setup.exe");
            try
            {
                HttpWebRequest request = Request(release.url);
                // Abort only this update transport so ordinary runtime traffic remains independent.
                using (cancel.Register(() => request.Abort()))
                {
                    // The token only stops GetResponse from being scheduled; once it runs, the
                    // registered Abort is what interrupts it.
                    using (HttpWebResponse response = (HttpWebResponse)await Task.Run(() => request.GetResponse(), cancel))
                    {
                        if (response.StatusCode != HttpStatusCode.OK) { throw new InvalidDataException(); }
                        using (Stream source = response.GetResponseStream())
                        using (FileStream target = File.Create(file))
                        {
                            await CopyBounded(source, target, release.size, progress, cancel);
                        }
                    }
                }
                VerifyBinary(file, release);
                using (Process currentProcess = Process.GetCurrentProcess())
                {
                    // The parent's process id and UTC start ticks together identify this exact
                    // process instance for whatever reads the request.
                    var updateRequest = new UpdateApplyRequest
                    {
                        target = InstalledPath,
                        parentPid = currentProcess.Id,
                        parentStarted = currentProcess.StartTime.ToUniversalTime().Ticks,
                        envelope = release.Envelope,
                        arguments = SafeArguments(arguments)
                    };
                    File.WriteAllText(Path.Combine(workDirectory, "request.json"),
                        new JavaScriptSerializer().Serialize(updateRequest), new UTF8Encoding(false));
                }
                // Returns the verified installer path; request.json sits in the same directory.
                return file;
            }
            catch
            {
                // Leave no partial download or handoff request behind after a failed update.
                try { Directory.Delete(workDirectory, true); } catch { }
                throw;
            }
        }

        /// <summary>
        /// Keeps only the three recognised flags, each once, in first-seen order. Example:
        /// ["--settings", "x", "--settings", "--background"] gives ["--settings", "--background"];
        /// null gives an empty array.
        /// </summary>
        internal static string[] SafeArguments(string[] values)
        {
            if (values == null) { return new string[0]; }
            List<string> result = new List<string>();
            foreach (string value in values)
            {
                if (value == "--background" || value == "--settings" || value == "--connects")
                {
                    if (!result.Contains(value)) { result.Add(value); }
                }
            }
            return result.ToArray();
        }
    }
}
