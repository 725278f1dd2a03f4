/*
 * Checks for, downloads and stages application updates that are described by RSA-signed JSON
 * manifests. CheckForUpdateAsync reads a cached manifest from the install folder and fetches a
 * remote one, validating both through ParseSignedManifest. It picks the newer release above the
 * installed version and writes that release's envelope back to the cache file.
 * DownloadReleaseAsync then re-parses the envelope, streams the package into a new staging folder
 * with bounded copying, and checks its size, SHA-256 hash and assembly identity before writing a
 * relaunch request beside it. The Envelope string carries the release between these steps and is
 * verified again before any download.
 */
using Microsoft.Win32;

using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading;

namespace App.Core
{
    internal static class UpdateManager
    {
	/// <summary>
	/// Lets the request's Abort and GetResponse be passed as delegates; the request field must be
	/// set before either is called.
	/// </summary>
	private sealed class CancellableRequest
	{
	    public System.Net.HttpWebRequest request; public CancellableRequest() {}

	    public void Abort() { request.Abort(); }

	    public System.Net.WebResponse GetResponse() { return request.GetResponse(); }
	}

	internal const string PlatformName = "lyra-windows";
        internal const string ReleaseBaseUrl = "https://releases.example/storage/v1/object/public/lyra-releases/";
        internal const string LatestManifestUrl = "https://releases.example/storage/v1/object/public/lyra-releases/latest.json";
                internal static string GetInstallRoot() { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Localization.StringTable.Fl()); }
                internal static string GetStagingRoot() { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Localization.StringTable.rr(), Localization.StringTable.Fl(), Localization.StringTable.rS()); }
        /// <summary>
        /// Any exception from GetFullPath, such as one for a null or malformed path, yields false
        /// instead of propagating.
        /// </summary>
        internal static bool PathsEqual(string first, string second) { try { return string.Equals(Path.GetFullPath(first), Path.GetFullPath(second), StringComparison.OrdinalIgnoreCase); } catch { return false; } }
        /// <summary>
        /// Checks run in order: the raw text length, the wrapper shape, base64 decoding, the
        /// payload and signature sizes, the RSA signature, and then the payload fields. Any failure
        /// throws, mostly InvalidDataException, though bad base64 surfaces as FormatException from
        /// Convert.
        /// </summary>
        internal static UpdatePackage ParseSignedManifest(string c)
        {
            if (string.IsNullOrWhiteSpace(c) || c.Length > 32768) throw new System.IO.InvalidDataException(Localization.StringTable.rs());
                        // A leading or trailing byte-order-mark character is trimmed so it cannot
                        // break deserialization.
                        var wrapper = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<SignedPayload>(c.Trim('\uFEFF'));
                        if (wrapper == null || wrapper.payload == null || wrapper.signature == null) throw new System.IO.InvalidDataException(Localization.StringTable.rT());
                        var payload = Convert.FromBase64String(wrapper.payload);
                        var signature = Convert.FromBase64String(wrapper.signature);
                        // An RSA signature is as long as the key modulus, so exactly 384 bytes
                        // matches a 3072-bit key.
                        if (payload.Length > 16384 || signature.Length != 384) throw new System.IO.InvalidDataException(Localization.StringTable.rt());
                        using (var rsa=new System.Security.Cryptography.RSACryptoServiceProvider())
                        {
                                // The imported public key is kept only in memory for this block
                                // and is never stored in a key container.
                                rsa.PersistKeyInCsp = false;
                                rsa.FromXmlString(Localization.StringTable.rU());
                                // The signature is checked over the raw payload bytes before any
                                // parsing, so unverified JSON never becomes an UpdatePackage.
                                if (!rsa.VerifyData(payload, System.Security.Cryptography.CryptoConfig.MapNameToOID(Localization.StringTable.ru()), signature)) throw new System.IO.InvalidDataException(Localization.StringTable.rt());
                        }
                        var r = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<UpdatePackage>(System.Text.Encoding.UTF8.GetString(payload));
                        Version version; Uri download;
                        // All conditions must pass. For example, "1.2.3" parses with Revision -1
                        // and is rejected, so four-part versions are required. The size must lie
                        // between 1024 and 52,428,800 bytes, and mandatory must be true. The URL
                        // must use port 443, have no user info, query or fragment, and equal a
                        // fixed prefix plus version.ToString(3) plus a fixed suffix.
                        if (r == null || r.appId != Localization.StringTable.rV() || !Version.TryParse(r.version, out version) || version.Revision < 0 || version.Major < 0
                                || !r.mandatory || r.size < 1024 || r.size > 50 * 1024 * 1024
                                || !System.Text.RegularExpressions.Regex.IsMatch(r.sha256 ?? Localization.StringTable.CachedString3(), Localization.StringTable.rv())
                                || !Uri.TryCreate(r.url, UriKind.Absolute, out download) || download.Scheme != Localization.StringTable.hK() || download.Host != Localization.StringTable.rW() || download.Port != 443
                                || !string.IsNullOrEmpty(download.UserInfo) || !string.IsNullOrEmpty(download.Query) || !string.IsNullOrEmpty(download.Fragment)
                                || download.AbsoluteUri != Localization.StringTable.rw() + version.ToString(3) + Localization.StringTable.ke())
                                throw new System.IO.InvalidDataException(Localization.StringTable.rs());
                        // The original text is kept so the manifest can be written to the cache
                        // and verified again before download.
                        r.Envelope = c;
                        return r;
        }
        internal static UpdatePackage SelectNewerRelease(Version installed, UpdatePackage cached, UpdatePackage remote)
        {
            var best = remote;
            if (cached!=null) { if(best==null || new Version(cached.version)>new Version(best.version)) best=cached; }
            return best!=null && new Version(best.version)>installed ? best : null;
        }
        internal static System.Net.HttpWebRequest CreateRequest(string url, int timeout=15000)
        {
                // This sets the protocol for the whole process, so every later connection is
                // limited to TLS 1.2.
                System.Net.ServicePointManager.SecurityProtocol=System.Net.SecurityProtocolType.Tls12;
                // With redirects off, the response must come from the requested URL itself, and
                // caching is bypassed in both directions.
                var request=(System.Net.HttpWebRequest)System.Net.WebRequest.Create(url); request.UserAgent=Localization.StringTable.rX(); request.Timeout=timeout; request.ReadWriteTimeout=timeout; request.AllowAutoRedirect=false; request.CachePolicy=new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore); return request;
        }
        internal static string DownloadText(string url)
        {
                using (var response=(System.Net.HttpWebResponse)CreateRequest(url,5000).GetResponse())
                {
                        // Only 200 is accepted; a 3xx is returned unfollowed here, so it is
                        // rejected.
                        if (response.StatusCode!=System.Net.HttpStatusCode.OK) throw new InvalidDataException();
                        using (var stream=new StreamReader(response.GetResponseStream(),System.Text.Encoding.UTF8))
                        {
                                var builder=new System.Text.StringBuilder(); var buffer=new char[2048]; int count;
                                // Reading stops with an error once the text would pass 32768
                                // characters, the same limit ParseSignedManifest enforces.
                                while ((count=stream.Read(buffer,0,buffer.Length))>0) { if (builder.Length+count>32768) throw new InvalidDataException(); builder.Append(buffer,0,count); }
                                return builder.ToString();
                        }
				}
        }
				
		internal static async System.Threading.Tasks.Task<UpdatePackage> CheckForUpdateAsync(Version installed) {
		    return await System.Threading.Tasks.Task.Run(() => {
			UpdatePackage valid = null, remote = null;
			string updateMetaPath = Path.Combine(GetInstallRoot(), Localization.StringTable.VH());
			// The cache is used only if it is at most 32 KiB; any read or validation error leaves
			// it null.
			try { if (File.Exists(updateMetaPath) && new FileInfo(updateMetaPath).Length <= 32*1024) valid = ParseSignedManifest(File.ReadAllText(updateMetaPath)); } catch { }
			// Appending the current ticks makes each URL distinct. If the remote check fails, the
			// method proceeds with the cache alone, or returns null when no valid cache exists.
			try { remote = ParseSignedManifest(DownloadText(Localization.StringTable.Vh()+DateTime.UtcNow.Ticks)); } catch { if(valid==null)return null; }
			var next = SelectNewerRelease(installed, valid, remote);
			if (next != null) {
			    Directory.CreateDirectory(GetInstallRoot());
			    // Writing to a temporary file first lets File.Replace swap the file in whole.
			    // Replace needs an existing target, so the first write uses Move.
			    string temp = updateMetaPath + Localization.StringTable.Ed();
			    File.WriteAllText(temp, next.Envelope, new System.Text.UTF8Encoding(false));
			    if (File.Exists(updateMetaPath)) File.Replace(temp, updateMetaPath, null);
			    else File.Move(temp, updateMetaPath);
			}
			return next;
		    });
		}
        /// <summary>
        /// Checks run in order: byte length, then lowercase SHA-256 hex, then assembly name and
        /// version; the first mismatch throws. GetAssemblyName also throws when the file is not a
        /// .NET assembly.
        /// </summary>
        internal static void VerifyPackage(string c, UpdatePackage b)
        {
            if(new FileInfo(c).Length!=b.size) throw new System.IO.InvalidDataException(Localization.StringTable.rx());
            string hash; using (var sha=System.Security.Cryptography.SHA256.Create()) using (var stream=File.OpenRead(c)) hash=BitConverter.ToString(sha.ComputeHash(stream)).Replace(Localization.StringTable.ET(),Localization.StringTable.CachedString3()).ToLowerInvariant();
            if(hash!=b.sha256) throw new System.IO.InvalidDataException(Localization.StringTable.rY());
            var name=System.Reflection.AssemblyName.GetAssemblyName(c); if(name.Name!=Localization.StringTable.ry() || name.Version!=new Version(b.version)) throw new System.IO.InvalidDataException(Localization.StringTable.rZ());
        }
        /// <summary>
        /// Copies in 64 KiB chunks and reports (copied, expected) after each write. For example,
        /// with expected 1000 and a stream yielding 1200, the chunk that reaches 1200 throws before
        /// being written. A stream ending at 900 throws after the loop.
        /// </summary>
        internal static async System.Threading.Tasks.Task CopyStreamAsync(System.IO.Stream input,System.IO.Stream output,long expected,Action<long,long> progress,System.Threading.CancellationToken cancel)
        {
                long copied=0; var data=new byte[65536]; int n;
                while ((n=await input.ReadAsync(data,0,data.Length,cancel))>0) { copied+=n; if(copied>expected) throw new InvalidDataException(Localization.StringTable.VI()); await output.WriteAsync(data,0,n,cancel); if(progress!=null) progress(copied,expected); }
                if(copied!=expected) throw new InvalidDataException(Localization.StringTable.Vi());
        }
				
		internal static async System.Threading.Tasks.Task<string> DownloadReleaseAsync(UpdatePackage release, string[] arguments, Action<long,long> progress, System.Threading.CancellationToken cancel) {
		    // Re-verifying the stored envelope means only signed values drive the download, not
		    // fields that may have been changed on the passed object.
		    release = ParseSignedManifest(release.Envelope);
		    // A new GUID folder keeps each download attempt separate from earlier ones.
		    string updateRoot=Path.Combine(GetInstallRoot(),Localization.StringTable.VJ()), staging=Path.Combine(updateRoot,Guid.NewGuid().ToString(Localization.StringTable.Jt()));
		    Directory.CreateDirectory(staging);
		    string package=Path.Combine(staging,Localization.StringTable.Vj());
		    try {
			var activeRequest=new CancellableRequest{request=CreateRequest(release.url)};
			// Cancellation aborts the live request. The registration is disposed after the
			// transfer, so a later cancellation no longer reaches it.
			var cancellationRegistration=cancel.Register(activeRequest.Abort);
			try {
			    // Download outside the UI thread and make explicit cancellation abort the transfer.
			    System.Net.HttpWebResponse response=(System.Net.HttpWebResponse)await System.Threading.Tasks.Task.Run(activeRequest.GetResponse,cancel);
			try {
			    if(response.StatusCode!=System.Net.HttpStatusCode.OK) throw new InvalidDataException();
			    using(var input=response.GetResponseStream())
			    using(System.IO.FileStream output=File.Create(package)) await CopyStreamAsync(input,output,release.size,progress,cancel);
			} finally { response.Dispose(); }
			} finally { cancellationRegistration.Dispose(); }
			// The output stream is already closed here, so the file can be reopened for hashing.
			VerifyPackage(package,release);
			var parent=Process.GetCurrentProcess();
			try {
			    // The process id and UTC start ticks together identify this exact process instance
			    // for the relaunch request.
			    var request=new RelaunchRequest{target=GetStagingRoot(),parentPid=parent.Id,parentStarted=parent.StartTime.ToUniversalTime().Ticks,envelope=release.Envelope,arguments=FilterArguments(arguments)};
			    File.WriteAllText(Path.Combine(staging,Localization.StringTable.VK()),new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(request),new System.Text.UTF8Encoding(false));
			} finally { parent.Dispose(); }
			return package;
		    } catch {
			try{Directory.Delete(staging,true);}catch{}
			throw;
		    }
		}
        /// <summary>
        /// Keeps only the three recognized arguments, drops repeats and preserves first-seen order.
        /// For example, if A is recognized, [A, other, A] becomes [A]. A null input gives an empty
        /// array.
        /// </summary>
        internal static string[] FilterArguments(string[] arguments)
        {
            if(arguments==null) return new string[0];
            var filtered=new System.Collections.Generic.List<string>();
            foreach(var argument in arguments)
                if(argument==Localization.StringTable.rz() || argument==Localization.StringTable.dN() || argument==Localization.StringTable.Fj())
                    if(!filtered.Contains(argument)) filtered.Add(argument);
            return filtered.ToArray();
        }
    }
}
