/*
 * Watches one channel by periodically fetching its feed, finding newly published videos and
 * raising notifications at a throttled rate. The caller drives it by calling PollChannel or
 * PollChannelAsync repeatedly. Each call first releases at most one queued notification. If no
 * fetch is running and NextCheck has passed, it normalizes the configured link, fetches channel
 * info and compares it against the ids already seen. The seen ids, the newest publish time, the
 * pending queue, the generation counter and the cancellation source are shared across calls, and
 * they are reset whenever the channel changes so that results from an earlier fetch are dropped.
 * ServiceStyle maps service kind strings to brand colors and display names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Threading.Tasks;
using System.Threading;
using System.Net;
using Localization;

namespace App.LiveMonitor {
	public sealed class ChannelWatcher : IDisposable {
		public void AddNotificationHandler (Action<Notification> handler) => notificationPosted += handler;
		public void RemoveNotificationHandler (Action<Notification> handler) => notificationPosted -= handler;
		public void AddFeedUpdatedHandler (Action handler) => feedUpdated += handler;
		public void RemoveFeedUpdatedHandler (Action handler) => feedUpdated -= handler;

		/// <summary>
		/// Handlers take ownership of the posted notification; when no handler is attached,
		/// ShowPendingNotification disposes it instead.
		/// </summary>
		event Action<Notification> notificationPosted;
		event Action feedUpdated;

		/// <summary>
		/// True while a fetch is in flight, so overlapping polls return early instead of starting a
		/// second request.
		/// </summary>
		public bool Busy { get; private set; }
		public string ActiveLink => activeLink;
		public bool Ready => primed;

		public string Status = StringTable.CachedString839 ();
		public DateTime NextCheck = DateTime.MinValue;
		public ChannelInfo Current = new ();

		bool primed;
		string activeLink = StringTable.CachedString3 ();
		bool disposed;
		/// <summary>
		/// Bumped by ResetState and Dispose; a poll captures it before awaiting and discards its
		/// result if it has changed by the time the fetch completes.
		/// </summary>
		int generation;
		/// <summary>
		/// Highest publish time seen so far; only unseen videos at or after it count as new.
		/// </summary>
		DateTime newestPublished = DateTime.MinValue;
		/// <summary>
		/// Consecutive failed polls; drives the retry backoff computed in PollChannelAsync's
		/// finally block.
		/// </summary>
		int failureCount;
		DateTime nextNotificationAt = DateTime.MinValue;
		readonly Func<string, CancellationToken, Task<ChannelInfo>> fetchChannel;
		/// <summary>
		/// When true, polls always go through the supplied fetcher and never take the direct-feed
		/// shortcut used once the channel id is known.
		/// </summary>
		readonly bool hasCustomFetcher;
		readonly HashSet<string> seenIds = [];
		readonly Queue<VideoInfo> pendingVideos = new ();
		CancellationTokenSource cancelSource = new ();

		public ChannelWatcher (Func<string, CancellationToken, Task<ChannelInfo>> fetcher = null) {
			hasCustomFetcher = fetcher != null;
			fetchChannel = fetcher ?? new Func<string, CancellationToken, Task<ChannelInfo>> (FetchChannelAsync);
		}

		/// <summary>
		/// Returns a canonical channel link, or an empty string when the input is rejected. A whole
		/// input matching the channel-id pattern (the same pattern ParseFeed uses) is prefixed and
		/// returned without further checks.
		/// </summary>
		public static string NormalizeChannelLink (string link) {
			link = (link ?? StringTable.CachedString3 ()).Trim ();

			if (Regex.IsMatch (link, StringTable.CachedString854 ()))
				return StringTable.CachedString855 () + link;

			// Bare or partial inputs get a prefix so that Uri.TryCreate below sees an absolute
			// address.
			if (link.StartsWith (StringTable.CachedString856 ()))
				link = StringTable.CachedString857 () + link;
			else if (!link.Contains (StringTable.CachedString840 ()))
				link = StringTable.CachedString844 () + link;

			// Rejects non-absolute links, the wrong scheme, a non-default port, any user info, and
			// any host outside the three allowed names.
			if (!Uri.TryCreate (link, UriKind.Absolute, out var uri) || uri.Scheme != StringTable.CachedString800 () || !uri.IsDefaultPort || uri.UserInfo.Length > 0 ||
				!(uri.Host == StringTable.CachedString858 () || uri.Host == StringTable.CachedString859 () || uri.Host == StringTable.CachedString860 ()))
				return StringTable.CachedString3 ();

			// Split always yields at least one element, so parts[0] exists even for an empty path.
			var parts = Uri.UnescapeDataString (uri.AbsolutePath).Trim ('/').Split ('/');
			// Optional trailing tab segments; they are accepted after the channel segment but
			// dropped from the result.
			var tabs = new string[] { StringTable.CachedString862 (), StringTable.CachedString863 (), StringTable.CachedString864 (), StringTable.CachedString865 () };

			// Handle form: one marked segment, optionally followed by a tab. It is re-escaped and
			// the marker's escaped form is turned back into the marker.
			if (parts[0].StartsWith (StringTable.CachedString856 ()) && Regex.IsMatch (parts[0], StringTable.CachedString861 ()) && (parts.Length == 1 || parts.Length == 2 && tabs.Contains (parts[1])))
				return StringTable.CachedString857 () + Uri.EscapeDataString (parts[0]).Replace (StringTable.CachedString866 (), StringTable.CachedString856 ());

			// Otherwise the link needs a type segment plus an id or name that matches that type's
			// pattern, optionally followed by a tab. The result keeps only those two segments.
			return parts.Length >= 2 && (parts[0] == StringTable.CachedString867 () && Regex.IsMatch (parts[1], StringTable.CachedString854 ()) || new string[] { StringTable.CachedString868 (), StringTable.CachedString869 () }.Contains (parts[0]) && Regex.IsMatch (parts[1], StringTable.CachedString870 ())) && (parts.Length == 2 || parts.Length == 3 && tabs.Contains (parts[2])) ? StringTable.CachedString857 () + parts[0] + StringTable.CachedString433 () + parts[1]
				: StringTable.CachedString3 ();
		}

		/// <summary>
		/// Tries the patterns in order and returns capture group 1 of the first match; returns an
		/// empty string when none match or the page is null.
		/// </summary>
		public static string ExtractChannelId (string page) {
			string [] patterns = [
				StringTable.CachedString871 (),
				StringTable.CachedString872 (),
				StringTable.CachedString873 (),
			];

			for (int i = 0; i < patterns.Length; i++) {
				string pattern = patterns[i];
				var match = Regex.Match (page ?? StringTable.CachedString3 (), pattern);
				if (match.Success)
					return match.Groups[1].Value;
			}

			return StringTable.CachedString3 ();
		}

		public static string ExtractAvatarUrl (string page) {
			var match = Regex.Match (page ?? StringTable.CachedString3 (), StringTable.CachedString874 (), RegexOptions.IgnoreCase);
			// With no match, group 1 is empty, so the empty URL fails the image check and an empty
			// string is returned.
			var url = WebUtility.HtmlDecode (match.Groups [1].Value);
			return ImageFetcher.IsValidImageUrl (url) ? Regex.Replace (url, StringTable.CachedString875 (), StringTable.CachedString876 ()) : StringTable.CachedString3 ();
		}

		public static ChannelInfo ParseFeed (string xml, string expectedId) {
			// DTD processing is prohibited, no resolver is set, and input is capped at 2,097,152
			// characters.
			using var reader = XmlReader.Create (new StringReader (xml), new XmlReaderSettings {
				DtdProcessing = DtdProcessing.Prohibit,
				XmlResolver = null,
				MaxCharactersInDocument = 2_097_152L,
			});
			var document = XDocument.Load (reader);
			var atom = (XNamespace) StringTable.CachedString877 ();
			var media = (XNamespace) StringTable.CachedString878 ();

			if (document.Root is not XElement root || root.Name != atom + StringTable.CachedString879 ())
				throw new InvalidDataException (StringTable.CachedString880 ());

			// Falls back to the expected id when the feed has no channel-id element.
			string channelId = (string) root.Element (media + StringTable.CachedString881 ()) ?? expectedId;

			// An id in the short form gets a prefix so it can be compared with expectedId.
			if (Regex.IsMatch (channelId, StringTable.CachedString882 ()))
				channelId = StringTable.CachedString883 () + channelId;

			// A channel id that is malformed or differs from the one requested throws rather than
			// returning another channel's videos.
			if (!Regex.IsMatch (channelId ?? StringTable.CachedString3 (), StringTable.CachedString854 ()) || channelId != expectedId)
				throw new InvalidDataException (StringTable.CachedString884 ());

			var info = new ChannelInfo {
				Id = channelId,
				Name = (string) root.Element (atom + StringTable.CachedString885 ()) ?? StringTable.CachedString726 (),
			};

			foreach (var entry in root.Elements (atom + StringTable.CachedString886 ())) {
				string videoId = (string) entry.Element (media + StringTable.CachedString887 ());
				string title = (string) entry.Element (atom + StringTable.CachedString885 ());

				// An entry is kept only with a valid video id, a non-blank title, a date parsed as
				// UTC, and a channel id equal to the feed's. Other entries are skipped silently.
				if (Regex.IsMatch (videoId ?? StringTable.CachedString3 (), StringTable.CachedString888 ()) && !string.IsNullOrWhiteSpace (title) &&
					DateTime.TryParse ((string) entry.Element (atom + StringTable.CachedString889 ()), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var published) &&
					(string) entry.Element (media + StringTable.CachedString881 ()) == channelId)
					info.Videos.Add (new VideoInfo { Id = videoId, Title = title, Published = published });
			}

			// Keeps the 30 most recently published videos, newest first.
			info.Videos = [.. info.Videos.OrderByDescending (v => v.Published).Take (30)];
			return info;
		}

		/// <summary>
		/// Default fetcher: reads the channel page (capped at 3,145,728), extracts the channel id,
		/// reads that id's feed (capped at 2,097,152), then takes the avatar from the page.
		/// </summary>
		static async Task<ChannelInfo> FetchChannelAsync (string address, CancellationToken cancel) {
			var page = await WebFetcher.ReadTextAsync (address, 3 << 20, cancel);
			string feed = ExtractChannelId (page);
			if (feed.Length == 0) throw new InvalidDataException (StringTable.CachedString2044 ());
			string xml = await WebFetcher.ReadTextAsync (StringTable.CachedString2045 () + Uri.EscapeDataString (feed), 2 << 20, cancel);
			var info = ParseFeed (xml, feed);
			info.Avatar = ExtractAvatarUrl (page);
			return info;
		}

		/// <summary>
		/// Cancelling makes an in-flight fetch throw OperationCanceledException, and the generation
		/// bump makes it discard its result. A fresh source is created for the next poll.
		/// </summary>
		void ResetState () {
			generation++;
			cancelSource.Cancel ();
			cancelSource.Dispose ();
			cancelSource = new ();
			primed = false;
			newestPublished = DateTime.MinValue;
			seenIds.Clear ();
			pendingVideos.Clear ();
			nextNotificationAt = DateTime.MinValue;
			NextCheck = DateTime.MinValue;
			failureCount = 0;
		}

		/// <summary>
		/// Does nothing when already enabled on the same link. Stores the raw link, so if the link
		/// differs from its normalized form, the next poll resets again and stores the normalized
		/// link.
		/// </summary>
		public void SetChannel (AppSettings settings, string link) {
			if (settings.YouTubeEnabled && activeLink == link) return;
			ResetState ();
			activeLink = link;
			settings.YouTubeChannel = link;
			settings.YouTubeEnabled = true;
			Current = new ();
			Status = StringTable.CachedString853 ();
		}
		/// <summary>
		/// Leaves Current and activeLink in place; only polling state is reset.
		/// </summary>
		public void ClearChannel (AppSettings settings) {
			ResetState ();
			settings.YouTubeEnabled = false;
			Status = StringTable.CachedString839 ();
		}

		/// <summary>
		/// The first call only primes: it records every id and the newest date and returns an empty
		/// list, so videos already present never notify.
		/// </summary>
		public List<VideoInfo> GetNewVideos (ChannelInfo info) {
			var fresh = new List<VideoInfo> ();

			if (!primed) {
				foreach (var video in info.Videos) {
					seenIds.Add (video.Id);
					if (video.Published > newestPublished) newestPublished = video.Published;
				}
				primed = true;
				return fresh;
			}

			static DateTime PublishedAt (VideoInfo video) => video.Published;

			// Walks videos oldest first. Example: newest is 10:00; an unseen video at 10:05 is new
			// and raises the mark to 10:05, while an unseen video at 09:00 is only recorded.
			foreach (var video in info.Videos.OrderBy (PublishedAt))
				if (seenIds.Add (video.Id) && video.Published >= newestPublished) {
					fresh.Add (video);
					if (video.Published > newestPublished) newestPublished = video.Published;
				}

			// Past 256 ids, the set is rebuilt from the current feed alone, which ParseFeed caps
			// at 30.
			if (seenIds.Count > 256) {
				seenIds.Clear ();
				foreach (var video in info.Videos) seenIds.Add (video.Id);
			}

			return fresh;
		}

		/// <summary>
		/// Releases at most one notification per call, with at least 5.5 seconds between them; the
		/// queue is dropped while disabled or muted.
		/// </summary>
		void ShowPendingNotification (AppSettings settings) {
			if (!settings.YouTubeEnabled || settings.NotificationsMuted) { pendingVideos.Clear (); return; }
			if (pendingVideos.Count == 0 || DateTime.UtcNow < nextNotificationAt) return;
			var video = pendingVideos.Dequeue ();
			nextNotificationAt = DateTime.UtcNow.AddSeconds (5.5);

			var notification = new Notification {
				Kind = StringTable.CachedString349 (),
				Name = Current.Name,
				Body = WebFetcher.Abbreviate (video.Title),
				FullBody = video.Title,
				AvatarUrl = Current.Avatar,
				Activate = () => Program.OpenUrl (StringTable.CachedString2046 () + video.Id),
			};

			// The event is copied to a local so the null check and the invocation use the same
			// handler list.
			var handler = notificationPosted;
			if (handler != null) handler (notification);
			else notification.Dispose ();
		}

		/// <summary>
		/// Fire-and-forget wrapper for callers that cannot await.
		/// </summary>
		public async void PollChannel (AppSettings settings) {
			await PollChannelAsync (settings);
		}
		public async Task PollChannelAsync (AppSettings settings) {
			if (disposed) return;
			ShowPendingNotification (settings);
			// The notification drain above runs before this check, so queued notifications keep
			// flowing between fetches.
			if (Busy || !settings.YouTubeEnabled || DateTime.UtcNow < NextCheck) return;

			string link = NormalizeChannelLink (settings.YouTubeChannel);
			if (link.Length == 0) { Status = StringTable.CachedString2047 (); return; }

			// A changed configured link discards all state tied to the previous channel.
			if (activeLink != link) {
				ResetState ();
				activeLink = link;
				Current = new ();
			}

			// The generation and token are captured before awaiting so that a later reset can be
			// detected.
			int epoch = generation;
			var cancel = cancelSource.Token;
			Busy = true;

			try {
				ChannelInfo info;

				// Once the id is known, the default path skips the page scrape and reads the feed
				// directly, reusing the known avatar.
				if (!hasCustomFetcher && Current.Id.Length > 0) {
					string xml = await WebFetcher.ReadTextAsync (StringTable.CachedString2045 () + Uri.EscapeDataString (Current.Id), 2 << 20, cancel);
					info = ParseFeed (xml, Current.Id);
					info.Avatar = Current.Avatar;
				}
				else info = await fetchChannel (link, cancel);

				// Drops the result if the watcher was disposed, the channel changed, or watching
				// was disabled during the fetch.
				if (disposed || epoch != generation || !settings.YouTubeEnabled) return;

				Current = info;
				var fresh = GetNewVideos (info);
				failureCount = 0;
				Status = StringTable.CachedString2048 ();
				settings.YouTubeResolvedId = info.Id;
				settings.YouTubeSeenVideos = [.. seenIds.Take (256)];

				feedUpdated?.Invoke ();

				// Queues at most 5 new videos per poll, oldest first, and never more than 10
				// pending in total.
				if (!settings.NotificationsMuted)
					foreach (var video in fresh.Take (5))
						if (pendingVideos.Count < 10) pendingVideos.Enqueue (video);

				ShowPendingNotification (settings);
			} catch (OperationCanceledException) {
			} catch (ApiStatusException e) {
				if (epoch == generation) {
					failureCount++;
					// HTTP 429 gets its own status message.
					Status = e.Status == 429 ? StringTable.CachedString2042 () : StringTable.CachedString2049 ();
				}
			} catch {
				if (epoch == generation) {
					failureCount++;
					Status = StringTable.CachedString2043 ();
				}
			}
			finally {
				Busy = false;
				// 0 failures waits 30 s; 1 waits 60 s, 2 wait 120 s, and 3 or more wait 240 s,
				// because the exponent is capped at 3.
				if (epoch == generation && settings.YouTubeEnabled)
					NextCheck = DateTime.UtcNow.AddSeconds (failureCount == 0 ? 30d : Math.Min (300d, 30d * Math.Pow (2d, Math.Min (failureCount, 3))));
			}
		}

		/// <summary>
		/// The generation bump makes any in-flight poll skip its update and its NextCheck
		/// scheduling.
		/// </summary>
		public void Dispose () {
			disposed = true;
			generation++;
			pendingVideos.Clear ();
			cancelSource.Cancel ();
			cancelSource.Dispose ();
		}
	}

	public static class ServiceStyle {
		/// <summary>
		/// True only for the two streaming kinds.
		/// </summary>
		public static bool IsLiveKind (string kind) => kind == StringTable.CachedString252 () || kind == StringTable.CachedString348 ();

		/// <summary>
		/// Any kind not listed falls back to the last color.
		/// </summary>
		public static System.Drawing.Color GetBrandColor (string kind) => kind == StringTable.CachedString386 () ? IconPainter.Mint
			: kind == StringTable.CachedString192 () ? System.Drawing.Color.FromArgb (234, 67, 53)
			: kind == StringTable.CachedString252 () ? System.Drawing.Color.FromArgb (83, 252, 24)
			: kind == StringTable.CachedString348 () ? System.Drawing.Color.FromArgb (145, 70, 255)
			: kind == StringTable.CachedString349 () ? System.Drawing.Color.FromArgb (255, 40, 48)
			: kind == StringTable.CachedString249 () ? System.Drawing.Color.FromArgb (42, 171, 238)
			: kind == StringTable.CachedString78 () ? System.Drawing.Color.FromArgb (37, 211, 102)
			: System.Drawing.Color.FromArgb (88, 101, 242);

		/// <summary>
		/// Listed kinds are returned as their own display name, one kind maps to a separate label,
		/// and anything else gets a fallback label.
		/// </summary>
		public static string GetDisplayName (string kind) => kind == StringTable.CachedString386 () ? StringTable.CachedString577 ()
			: new[] { StringTable.CachedString252 (), StringTable.CachedString348 (), StringTable.CachedString349 (), StringTable.CachedString249 (), StringTable.CachedString78 (), StringTable.CachedString192 () }.Contains (kind) ? kind : StringTable.CachedString77 ();
	}
}
