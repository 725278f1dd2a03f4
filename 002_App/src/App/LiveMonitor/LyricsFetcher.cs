/*
 * Finds lyrics for the playing track and keeps the outcome in Document. FetchLyricsAsync tries an
 * in-memory cache of up to 40 tracks, then a JSON file cache of up to 300 files under the data
 * directory, then a web lookup. FetchBest runs that lookup with and without the album and picks
 * between the results. A request counter lets only the latest call, or a later LoadLyricsFile, set
 * Document, so an older lookup that finishes late is discarded. LRC text is parsed into LyricLine
 * lists sorted by time, and plain text becomes lines with Time -1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using App;
using Localization;

namespace App.LiveMonitor
{
	public class LyricsFetcher
	{
		public LyricTrack Document = new LyricTrack();
		readonly Dictionary<string,LyricTrack> cache = new Dictionary<string,LyricTrack>();
		string currentKey = StringTable.CachedString3();
		/// <summary>
		/// Incremented by every lookup and by LoadLyricsFile; a finished lookup whose number is no
		/// longer current drops its result.
		/// </summary>
		int requestCounter;
		/// <summary>
		/// Set to 15 seconds after each network result; until then, a key whose last result is the
		/// error status is not fetched again unless retry is set.
		/// </summary>
		DateTime retryAfter = DateTime.MinValue;
		public static string BuildSearchKey(MediaTrack song) { return song.Title + StringTable.CachedString452() + song.Artist + StringTable.CachedString452() + song.Album; }
		/// <summary>
		/// The file name is the hex SHA-256 of the key with the separators removed, so any title
		/// maps to a fixed-length name.
		/// </summary>
		static string CachePath(string key)
		{
			using(SHA256 sha = SHA256.Create())
				return Path.Combine(Program.DataDir,StringTable.CachedString268(),BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(key))).Replace(StringTable.CachedString454(), StringTable.CachedString3()) + StringTable.CachedString586());
		}
		static LyricTrack LoadCached(string key)
		{
			try
			{
				string path = CachePath(key);
				if(File.Exists(path) && new FileInfo(path).Length < 1048576)
				{
					LyricTrack track = new JavaScriptSerializer().Deserialize<LyricTrack>(File.ReadAllText(path));
					// Accepts only a successful entry of version 2 or later, with lines, for
					// exactly this key; anything unreadable falls through to null.
					if(track.Key == key && track.Status == StringTable.CachedString269() && track.SyncVersion >= 2 && track.Lines != null)
						return track;
				}
			}
			catch {}
			return null;
		}
		static void SaveCache(LyricTrack track)
		{
			// Only the success status is written to disk.
			if(track.Status != StringTable.CachedString269())
				return;
			try
			{
				string path = CachePath(track.Key);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path,new JavaScriptSerializer().Serialize(track));

				// Keeps the 300 most recently written cache files and deletes the rest.
				foreach(FileInfo old in new DirectoryInfo(Path.GetDirectoryName(path)).GetFiles(
						StringTable.CachedString587()).OrderByDescending(LastWriteOf).Skip(300))
					old.Delete();
			}
			catch {}
		}
		/// <summary>
		/// An empty title resets Document, and a track shorter than one second or already current
		/// is skipped. Otherwise the lookup tries the memory cache, then the disk cache, then the
		/// network. Setting retry bypasses both caches and the current-key check.
		/// </summary>
		public async Task FetchLyricsAsync(MediaTrack song,bool retry = false)
		{
			string key = BuildSearchKey(song);
			if(string.IsNullOrWhiteSpace(song.Title))
			{
				Document = new LyricTrack();
				currentKey = StringTable.CachedString3();
				return;
			}
			// The same key is fetched again only when retry is set, or when the last result was
			// the error status and its 15-second wait has passed.
			if(song.Duration < 1 || (key == currentKey && !retry && (Document.Status != StringTable.CachedString272() || DateTime.UtcNow < retryAfter)))
				return;

			currentKey = key;
			int requestId = ++requestCounter;
			LyricTrack cached;
			if(!retry && cache.TryGetValue(key,out cached))
			{
				Document = cached;
				return;
			}
			// Shows the pending status while the disk cache and the network are tried.
			Document = new LyricTrack{Key = key,Status = StringTable.CachedString270()};
			if(!retry)
			{
				cached = LoadCached(key);
				if(cached != null)
				{
					cache[key] = cached;
					Document = cached;
					return;
				}
			}
			LyricTrack result;
			try { result = await Task.Run(() => FetchBest(song,key)); }
			catch { result = new LyricTrack{Key = key,Status = StringTable.CachedString272()}; }
			// Another request started during the await, so its result takes priority.
			if(requestId != requestCounter)
				return;
			Document = result;
			retryAfter = DateTime.UtcNow.AddSeconds(15);
			// The memory cache is emptied completely once it reaches 40 entries.
			if(cache.Count >= 40)
				cache.Clear();
			// Error results stay out of the memory cache so a later call can retry them.
			if(result.Status != StringTable.CachedString272())
				cache[key] = result;
			SaveCache(result);
		}
		/// <summary>
		/// Runs on a worker thread and blocks on the lookups. With no album, only one query runs,
		/// and it sends no album. Otherwise, if the album-less reply arrives first, the album query
		/// gets 350 ms more and wins when it is timed and successful. Failing that, the first reply
		/// wins when it is timed and successful. Failing that too, the other reply is awaited and
		/// used when it is successful or flagged, and the first reply is used otherwise.
		/// </summary>
		static LyricTrack FetchBest(MediaTrack song,string key)
		{
			Task<LyricTrack> withAlbum = Task.Run(() => FetchVariant(song,key,true));
			if(string.IsNullOrWhiteSpace(song.Album))
				return withAlbum.GetAwaiter().GetResult();
			Task<LyricTrack> withoutAlbum = Task.Run(() => FetchVariant(song,key,false));
			Task<LyricTrack> first = Task.WhenAny(withAlbum,withoutAlbum).GetAwaiter().GetResult();
			LyricTrack firstResult = first.GetAwaiter().GetResult();
			if(first == withoutAlbum && withAlbum.Wait(350))
			{
				LyricTrack albumResult = withAlbum.GetAwaiter().GetResult();
				if(albumResult.Status == StringTable.CachedString269() && albumResult.Timed)
					return albumResult;
			}
			if(firstResult.Status == StringTable.CachedString269() && firstResult.Timed)
				return firstResult;
			LyricTrack other = (first == withAlbum ? withoutAlbum : withAlbum).GetAwaiter().GetResult();
			return other.Status == StringTable.CachedString269() || other.Status == StringTable.CachedString271() ? other : firstResult;
		}
		static LyricTrack FetchVariant(MediaTrack song,string key,bool includeAlbum)
		{
			try
			{
				Dictionary<string, object> response = QueryService(song,includeAlbum);
				LyricTrack track = new LyricTrack { Key = key,Status = StringTable.CachedString269(),SyncVersion = 2};
				// Rejects a match whose reported length differs from the player's by more than 2
				// seconds: 185 s against 190 s gives the not-found status.
				if(response.TryGetValue(StringTable.CachedString588(), out object value) && song.Duration > 0 && Math.Abs(Convert.ToDouble(value,CultureInfo.InvariantCulture) - song.Duration) > 2)
					return new LyricTrack{Key = key,Status = StringTable.CachedString589(),Diagnostic = StringTable.CachedString590()};
				// The flag from the response becomes the status, with no lines.
				if(response.TryGetValue(StringTable.CachedString271(), out value) && Convert.ToBoolean(value))
				{
					track.Status = StringTable.CachedString271();
					return track;
				}
				string synced = response.TryGetValue(StringTable.CachedString591(), out value) ? value as string : null;
				string plain = response.TryGetValue(StringTable.CachedString592(), out value) ? value as string : null;
				track.Lines = ParseLrc(synced);
				track.Timed = track.Lines.Count > 0;
				// Plain text is used only when no timed line was parsed; blank rows are dropped.
				if(!track.Timed && !string.IsNullOrWhiteSpace(plain))
					track.Lines = plain.Split(new[]{'\r','\n'},StringSplitOptions.RemoveEmptyEntries).Select(UntimedLine).ToList();
				if(track.Lines.Count == 0)
					track.Status = StringTable.CachedString589();
				return track;
			}
			catch(WebException error)
			{
				HttpWebResponse httpResponse = error.Response as HttpWebResponse;
				// HTTP 404 counts as not found and other web errors as the error status; the
				// diagnostic holds the WebException status and the HTTP code when there is one.
				bool notFound = httpResponse != null && httpResponse.StatusCode == HttpStatusCode.NotFound;
				string diagnostic = error.Status + StringTable.CachedString453() + (httpResponse == null ? StringTable.CachedString3() : ((int)httpResponse.StatusCode).ToString());
				if(httpResponse != null)
					httpResponse.Dispose();
				return new LyricTrack{Key = key,Status = notFound ? StringTable.CachedString589() : StringTable.CachedString272(),Diagnostic = diagnostic};
			}
			catch(Exception error)
			{
				Program.LogException(error);
				return new LyricTrack{Key = key,Status = StringTable.CachedString272()};
			}
		}
		static Dictionary<string,object> QueryService(MediaTrack song,bool includeAlbum)
		{
			// Sets the protocol for the whole process, for all later requests.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			string url = StringTable.CachedString593() + Uri.EscapeDataString(song.Title) + StringTable.CachedString594() + Uri.EscapeDataString(song.Artist);
			if(includeAlbum && !string.IsNullOrWhiteSpace(song.Album))
				url += StringTable.CachedString595() + Uri.EscapeDataString(song.Album);
			// Duration is sent rounded to whole seconds, and only when it lies between 1 second
			// and one hour.
			if(song.Duration >= 1 && song.Duration <= 3600)
				url += StringTable.CachedString596() + Math.Round(song.Duration).ToString(CultureInfo.InvariantCulture);

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Timeout = 4500;
			request.ReadWriteTimeout = 4500;
			request.UserAgent = StringTable.CachedString597();
			// A reply that is not a JSON object yields null, which FetchVariant's general catch
			// turns into the error status.
			using(WebResponse response = request.GetResponse())
			using(StreamReader reader = new StreamReader(response.GetResponseStream()))
				return new JavaScriptSerializer().DeserializeObject(reader.ReadToEnd()) as Dictionary<string,object>;
		}
		/// <summary>
		/// Each timestamp on a row adds one line carrying the row's text minus its timestamps, so a
		/// row with two stamps appears twice. The offset tag, given in milliseconds, is added to
		/// every time, and negative results are clamped to 0.
		/// </summary>
		public static List<LyricLine> ParseLrc(string text)
		{
			List<LyricLine> lines = new List<LyricLine>();
			if(string.IsNullOrWhiteSpace(text))
				return lines;
			Match offsetMatch = Regex.Match(text,StringTable.CachedString598(),RegexOptions.IgnoreCase);
			double offset = offsetMatch.Success ? double.Parse(offsetMatch.Groups[1].Value,CultureInfo.InvariantCulture) / 1000 : 0;
			foreach(string row in text.Split('\n'))
			{
				MatchCollection stamps = Regex.Matches(row,StringTable.CachedString599());
				if(stamps.Count == 0)
					continue;
				string lineText = Regex.Replace(row,StringTable.CachedString600(), StringTable.CachedString3()).Trim();
				foreach(Match stamp in stamps)
				{
					// Group 1 holds minutes and group 2 seconds: 01 and 02.5 with an offset of 500
					// give 60 + 2.5 + 0.5 = 63 s.
					double seconds = double.Parse(stamp.Groups[1].Value,CultureInfo.InvariantCulture) * 60 + double.Parse(stamp.Groups[2].Value,CultureInfo.InvariantCulture) + offset;
					lines.Add(new LyricLine {Time = Math.Max(0,seconds),Text = lineText});
				}
			}
			return lines.OrderBy(TimeOf).ToList();
		}
		static DateTime LastWriteOf(FileInfo file)
		{
			return file.LastWriteTimeUtc;
		}
		static LyricLine UntimedLine(string text)
		{
			return new LyricLine{Time = -1,Text = text.Trim()};
		}
		/// <summary>
		/// Throws InvalidDataException for files over 1 MiB. Incrementing requestCounter makes any
		/// lookup still running discard its result, and the file's lyrics are cached in memory
		/// under this track's key.
		/// </summary>
		public void LoadLyricsFile(string path,MediaTrack song)
		{
			if(new FileInfo(path).Length > 1048576)
				throw new InvalidDataException(StringTable.CachedString601());
			string content = File.ReadAllText(path);
			List<LyricLine> lines = ParseLrc(content);
			bool timed = lines.Count > 0;
			if(!timed)
				lines = content.Split(new[]{'\r','\n'},StringSplitOptions.RemoveEmptyEntries).Select(UntimedFileLine).ToList();
			requestCounter++;
			currentKey = BuildSearchKey(song);
			Document = new LyricTrack{Key = currentKey,Status = lines.Count > 0 ? StringTable.CachedString269() : StringTable.CachedString589(),Timed = timed,Lines = lines};
			cache[currentKey]=Document;
		}
		static double TimeOf(LyricLine line) { return line.Time; }
		static LyricLine UntimedFileLine(string text) { return new LyricLine{Time = -1,Text = text.Trim()};
	}
}
}
