/*
 * Downloads a URL into memory under a byte cap, can decode the result as UTF-8 text, and can
 * shorten text to its first five pieces. DownloadAsync builds a fresh handler and client on each
 * call. It throws ApiStatusException for non-success statuses and InvalidDataException for
 * oversize bodies, and ReadTextAsync wraps it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Localization;

namespace App.LiveMonitor
{
	public static class WebFetcher
	{
		public static async Task<byte[]> DownloadAsync(string address, int limit, CancellationToken cancel)
		{
			// Sets the process-wide protocol to TLS 1.2 on every call, which also affects other
			// connections in the process.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			using HttpClientHandler handler = new HttpClientHandler
			{
				AllowAutoRedirect = false,
				UseCookies = false,
				AutomaticDecompression = (DecompressionMethods.GZip | DecompressionMethods.Deflate)
			};
			using HttpClient client = new HttpClient(handler)
			{
				Timeout = TimeSpan.FromSeconds(12.0)
			};
			client.DefaultRequestHeaders.UserAgent.ParseAdd(StringTable.UserAgent());
			client.DefaultRequestHeaders.AcceptLanguage.ParseAdd(StringTable.Languages());
			using HttpResponseMessage response = await client.GetAsync(address, HttpCompletionOption.ResponseHeadersRead, cancel);
			// Redirects are not followed, so a 3xx reply also ends here as an ApiStatusException.
			if (!response.IsSuccessStatusCode)
			{
				throw new ApiStatusException((int)response.StatusCode);
			}
			long? contentLength = response.Content.Headers.ContentLength;
			// A declared length over the limit fails before any body is read. When the header is
			// missing, this check is skipped.
			if (contentLength.GetValueOrDefault() > limit && contentLength.HasValue)
			{
				throw new InvalidDataException(StringTable.ResponseTooLarge());
			}
			using Stream content = await response.Content.ReadAsStreamAsync();
			using MemoryStream output = new MemoryStream();
			byte[] buffer = new byte[8192];
			for (int read; (read = await content.ReadAsync(buffer, 0, buffer.Length, cancel)) > 0; output.Write(buffer, 0, read))
			{
				// Checked before each write because Content-Length may be absent. With a limit of
				// 10000, 8192 bytes already buffered and 2000 more read, the total of 10192 fails.
				if (output.Length + read > limit)
				{
					throw new InvalidDataException(StringTable.ResponseTooLarge());
				}
			}
			return output.ToArray();
		}

		public static async Task<string> ReadTextAsync(string address, int limit, CancellationToken cancel)
		{
			return Encoding.UTF8.GetString(await WebFetcher.DownloadAsync(address, limit, cancel));
		}

		public static string Abbreviate(string text)
		{
			// Null input is replaced before trimming, and the pieces come from splitting on a
			// regex pattern.
			string[] source = System.Text.RegularExpressions.Regex.Split((text ?? StringTable.CachedString3()).Trim(), StringTable.WhitePattern());
			// Seven pieces give the first five joined plus the ellipsis string. Five or fewer are
			// joined without it.
			return string.Join(StringTable.ProxySeparator(), source.Take(5)) + ((source.Length > 5) ? StringTable.Ellipsis() : StringTable.CachedString3());
		}
	}
}
