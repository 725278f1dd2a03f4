/*
 * Polls one channel's live state on a throttled schedule and turns each offline-to-live change
 * into a sound and a Notification passed to the subscribed handlers. RunCheckAsync is the entry
 * point: it reduces the configured channel to a slug and fetches a StreamInfo through an injected
 * fetcher or the built-in web lookup. It then updates Status, the live baseline and the backoff
 * time. A generation counter and a CancellationTokenSource, both renewed by ResetState and
 * Dispose, let an in-flight check see that the channel changed or was disabled, so it drops its
 * result. Sound playback is serialized on the speaker lock, and a newer request supersedes an
 * older one through a ticket counter.
 */
namespace App.LiveMonitor {
    using System;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;

    public sealed class ChannelMonitor : IDisposable {
        /// <summary>
        /// Handler chain kept in a plain field so that adding and removing can swap it atomically
        /// with compare-exchange.
        /// </summary>
        private System.Action<Notification> notificationHandlers;

        public void AddNotificationHandler(System.Action<Notification> handler) {
            System.Action<Notification> current = notificationHandlers;
            System.Action<Notification> previous;
            // Retries until the swap lands on the same chain it was built from, so a concurrent
            // add from another thread is never overwritten and lost.
            do {
                previous = current;
                System.Action<Notification> combined = (System.Action<Notification>)Delegate.Combine(previous, handler);
                current = Interlocked.CompareExchange<System.Action<Notification>>(ref notificationHandlers, combined, previous);
            } while ((object)current != (object)previous);
        }

        public void RemoveNotificationHandler(System.Action<Notification> handler) {
            System.Action<Notification> current = notificationHandlers;
            System.Action<Notification> previous;
            // Same retry loop as adding; removing a handler that is not subscribed leaves the
            // chain as it was.
            do {
                previous = current;
                System.Action<Notification> remaining = (System.Action<Notification>)Delegate.Remove(previous, handler);
                current = Interlocked.CompareExchange<System.Action<Notification>>(ref notificationHandlers, remaining, previous);
            } while ((object)current != (object)previous);
        }

        /// <summary>
        /// True while a check is awaiting network results; RunCheckAsync refuses to start a second
        /// overlapping check.
        /// </summary>
        public bool Busy {
            get;
            private set;
        }

        public string ActiveChannel {
            get {
                return activeChannel;
            }
        }

        public bool Ready {
            get {
                return ready;
            }
        }

        public string Status = Localization.StringTable.Id();
        /// <summary>
        /// UTC time before which RunCheckAsync does nothing; DateTime.MinValue means the next call
        /// checks at once.
        /// </summary>
        public DateTime NextCheck = DateTime.MinValue;

        private string activeChannel = Localization.StringTable.CachedString3();
        private string avatarUrl = Localization.StringTable.CachedString3();
        private bool ready, lastLive, disposed;
        /// <summary>
        /// generation is bumped by every reset so older checks can recognize they are stale;
        /// failureCount drives the backoff; soundTicket identifies the newest sound request.
        /// </summary>
        private int generation, failureCount, soundTicket;
        private CancellationTokenSource cancellation = new CancellationTokenSource();
        private readonly ActionBar.AlertSpeaker speaker = new ActionBar.AlertSpeaker();
        /// <summary>
        /// When a fetcher is injected, the extra avatar web request in RunCheckAsync is skipped.
        /// </summary>
        private readonly bool hasCustomFetcher;
        private readonly Func<string, CancellationToken, Task<StreamInfo>> fetchInfo;

        public ChannelMonitor(Func<string, CancellationToken, Task<StreamInfo>> fetcher = null) {
            hasCustomFetcher = !(fetcher == null);
            fetchInfo = fetcher ?? FetchInfoAsync;
        }

        /// <summary>
        /// Trims the input and, when it lacks a marker, prepends one of two prefixes depending on
        /// how it starts. It then accepts only an absolute URI with the expected scheme, the
        /// default port, no user info and one of three hosts. Any rejection returns the same
        /// fallback value, and RunCheckAsync treats a zero-length result as invalid.
        /// </summary>
        public static string ExtractChannelSlug(string channel) {
            channel = (channel ?? Localization.StringTable.CachedString3()).Trim();
            if (!channel.Contains(Localization.StringTable.IE())) {
                channel = channel.StartsWith(Localization.StringTable.Ie(), StringComparison.OrdinalIgnoreCase) || channel.StartsWith(Localization.StringTable.IF(), StringComparison.OrdinalIgnoreCase) ? Localization.StringTable.IG() + channel : Localization.StringTable.If() + channel;
            }

            Uri uri;
            if (!Uri.TryCreate(channel, UriKind.Absolute, out uri) || uri.Scheme != Localization.StringTable.hK() || !uri.IsDefaultPort || uri.UserInfo.Length > 0 ||
                !(uri.Host == Localization.StringTable.Ig()) && !(uri.Host == Localization.StringTable.IH()) && !(uri.Host == Localization.StringTable.Ih())) {
                return Localization.StringTable.CachedString3();
            }

            // Trimming slashes makes "/name/" and "/name" equivalent, while inner slashes stay for
            // the pattern to judge; an accepted path is lower-cased.
            string path = uri.AbsolutePath.Trim('/');
            return Regex.IsMatch(path, Localization.StringTable.II()) ? path.ToLowerInvariant() : Localization.StringTable.CachedString3();
        }

        /// <summary>
        /// Has three outcomes. A response equal to the slug plus either suffix means offline. A
        /// response matching the pattern means live. Anything else throws, and RunCheckAsync counts
        /// that as a failure.
        /// </summary>
        public static bool CheckLinkTarget(string response, string slug) {
            response = (response ?? Localization.StringTable.CachedString3()).Trim();
            // The suffix test runs first, so an offline reply is reported offline even if it would
            // also match the live pattern.
            if (response.Equals(slug + Localization.StringTable.Ii(), StringComparison.OrdinalIgnoreCase) || response.Equals(slug + Localization.StringTable.IJ(), StringComparison.OrdinalIgnoreCase)) {
                return false;
            }
            if (Regex.IsMatch(response, Localization.StringTable.Ij(), RegexOptions.IgnoreCase)) {
                return true;
            }
            throw new System.IO.InvalidDataException(Localization.StringTable.IK());
        }

        private static async Task<StreamInfo> FetchInfoAsync(string slug, CancellationToken cancellationToken) {
            string response = await WebFetcher.ReadTextAsync(Localization.StringTable.tb() + Uri.EscapeDataString(slug), 2048, cancellationToken);
            StreamInfo info = new StreamInfo() { Live = CheckLinkTarget(response, slug) };

            // The title is requested only when the channel is live, so an offline poll costs a
            // single request.
            if (info.Live) {
                string title = await WebFetcher.ReadTextAsync(Localization.StringTable.tC() + Uri.EscapeDataString(slug), 4096, cancellationToken);
                info.Title = title.Trim();
            }

            return info;
        }

        /// <summary>
        /// The first call after a reset only records a baseline and returns false, so a channel
        /// already live when monitoring starts does not alert. For example, inputs true, true,
        /// false, true return false, false, false, true.
        /// </summary>
        public bool UpdateLiveState(bool live) {
            if (!ready) {
                ready = true;
                lastLive = live;
                return false;
            }
            bool wentLive = live && !lastLive;
            lastLive = live;
            return wentLive;
        }

        private void ResetState() {
            // The generation is bumped before cancelling so that any awaiting check sees the
            // mismatch. A fresh token source serves later checks, and NextCheck is cleared so the
            // next call runs immediately.
            generation++;
            cancellation.Cancel();
            cancellation.Dispose();
            cancellation = new CancellationTokenSource();
            ready = false;
            lastLive = false;
            failureCount = 0;
            NextCheck = DateTime.MinValue;
        }

        public void EnableChannel(AppSettings settings, string channel) {
            // Enabling the channel that is already active is a no-op, which keeps its live
            // baseline and backoff.
            if (settings.TwitchEnabled && activeChannel == channel) {
                return;
            }
            ResetState();
            activeChannel = channel;
            avatarUrl = Localization.StringTable.CachedString3();
            settings.TwitchChannel = channel;
            settings.TwitchEnabled = true;
            Status = Localization.StringTable.Ik();
        }

        public void DisableChannel(AppSettings settings) {
            ResetState();
            settings.TwitchEnabled = false;
            Status = Localization.StringTable.Id();
            StopSound();
        }

        /// <summary>
        /// Fire-and-forget wrapper for callers that cannot await; use RunCheckAsync when the caller
        /// must wait.
        /// </summary>
        public async void CheckChannelAsync(AppSettings settings) {
            await RunCheckAsync(settings);
        }

        public async Task RunCheckAsync(AppSettings settings) {
            // Each of these early returns leaves NextCheck unchanged.
            if (disposed || Busy || !settings.TwitchEnabled || DateTime.UtcNow < NextCheck) {
                return;
            }

            string slug = ExtractChannelSlug(settings.TwitchChannel);
            // An invalid channel schedules no NextCheck, so every call parses the setting again.
            if (slug.Length == 0) {
                Status = Localization.StringTable.tc();
                return;
            }
            // The setting can name a different channel than the tracked one, so state is reset and
            // stale results are not applied to the new slug.
            if (activeChannel != slug) {
                ResetState();
                activeChannel = slug;
                avatarUrl = Localization.StringTable.CachedString3();
            }

            // Captured before any await; compared afterwards to detect a reset or Dispose that
            // happened meanwhile.
            int startGeneration = generation;
            CancellationToken cancellationToken = cancellation.Token;
            Busy = true;
            try {
                StreamInfo info = await fetchInfo(slug, cancellationToken);
                if (disposed || startGeneration != generation || !settings.TwitchEnabled) {
                    return;
                }
                // The avatar is resolved once per channel. A fetched avatar wins, and only the
                // built-in fetcher makes a separate lookup. Non-cancellation errors are ignored so
                // a missing avatar never fails the check. Cancellation is rethrown to the outer
                // handler, which silences it.
                if (avatarUrl.Length == 0) {
                    try {
                        string avatar = info.Avatar.Length > 0 ? info.Avatar : hasCustomFetcher ? Localization.StringTable.CachedString3() : (await WebFetcher.ReadTextAsync(Localization.StringTable.tD() + Uri.EscapeDataString(slug), 2048, cancellationToken)).Trim();
                        if (ImageFetcher.IsValidImageUrl(avatar)) {
                            avatarUrl = avatar.Replace(Localization.StringTable.td(), Localization.StringTable.tE());
                        }
                    }
                    catch (OperationCanceledException) {
                        throw;
                    }
                    catch {
                    }
                }
                // Checked again because the avatar await may have crossed a reset or disable.
                if (disposed || startGeneration != generation || !settings.TwitchEnabled) {
                    return;
                }

                failureCount = 0;
                Status = info.Live ? Localization.StringTable.tF() : Localization.StringTable.te();
                // Alerts only on an offline-to-live change while notifications are unmuted; the
                // sound is started without awaiting it.
                if (UpdateLiveState(info.Live) && !settings.NotificationsMuted) {
                    PlaySoundAsync(settings.TwitchSound, settings.TwitchVolume);
                    Notification notification = new Notification { Kind = Localization.StringTable.CachedString348(), Name = slug + Localization.StringTable.tf(), Body = string.IsNullOrWhiteSpace(info.Title) ? Localization.StringTable.tG() : WebFetcher.Abbreviate(info.Title), AvatarUrl = avatarUrl, Activate = () => Program.OpenUrl(Localization.StringTable.If() + slug) };
                    // The field is copied to a local so a concurrent removal cannot empty it
                    // between the null test and the call; with no handler, the notification is
                    // disposed here.
                    System.Action<Notification> handlers = notificationHandlers;
                    if (handlers != null) {
                        handlers(notification);
                    } else {
                        notification.Dispose();
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (ApiStatusException ex) {
                // Failures count only for the current generation; status 429 gets its own message.
                if (startGeneration == generation) {
                    failureCount++;
                    Status = ex.Status == 429 ? Localization.StringTable.tH() : Localization.StringTable.tg();
                }
            }
            catch {
                if (startGeneration == generation) {
                    failureCount++;
                    Status = Localization.StringTable.th();
                }
            }
            finally {
                Busy = false;
                // No rescheduling after a reset, so a newly selected channel is checked on the
                // next call. Success waits 15 s. Failure n waits 15·2^min(n,4) s, capped at 300:
                // n=1 gives 30, n=2 gives 60, n=3 gives 120, and 4 or more give 240.
                if (startGeneration == generation && settings.TwitchEnabled) {
                    NextCheck = DateTime.UtcNow.AddSeconds(failureCount == 0 ? 15 : Math.Min(300, 15 * Math.Pow(2, Math.Min(failureCount, 4))));
                }
            }
        }

        /// <summary>
        /// Each call takes a new ticket; the pooled task speaks only if its ticket is still the
        /// newest once it holds the lock, so a later call or StopSound skips queued plays. Errors
        /// are swallowed because the caller cannot observe them.
        /// </summary>
        public async void PlaySoundAsync(string sound, int volume) {
            int ticket = Interlocked.Increment(ref soundTicket);
            System.Action playAction = delegate {
                lock (speaker) { if (!disposed && ticket == soundTicket) { speaker.Speak(sound, volume); } }
            };

            try {
                await Task.Run(playAction);
            }
            catch {
            }
        }

        public void StopSound() {
            // Bumping the ticket makes queued plays skip before the sound that is already playing
            // is stopped.
            Interlocked.Increment(ref soundTicket);
            lock (speaker) {
                speaker.StopAll();
            }
        }

        public void Dispose() {
            // Setting disposed and bumping the generation make in-flight checks drop their
            // results; the speaker is disposed under its lock so no Speak runs at the same time.
            disposed = true;
            generation++;
            cancellation.Cancel();
            cancellation.Dispose();
            lock (speaker) {
                speaker.Dispose();
            }
        }
    }
}
