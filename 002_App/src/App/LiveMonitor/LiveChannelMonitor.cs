/*
 * Polls one channel's live state over HTTP, or through an injected provider, and raises a
 * notification with a sound for each new live session seen after the first successful check.
 * CheckChannelAsync normalizes the configured channel and verifies it once per channel. It then
 * reads the status JSON through ParseStatus and gates the result with ShouldNotify. A generation
 * counter ties each check and its downloads to the channel that was current when the check began.
 * SwitchChannel, DisableChannel and Dispose bump that counter and abort the in-flight request, so
 * late results are dropped. NextCheck spaces checks three seconds apart and backs off after
 * failures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using ActionBar;
using Localization;

namespace App.LiveMonitor
{
    sealed class LiveChannelMonitor : IDisposable
    {
        private Action<Notification> notified;
        /// <summary>
        /// Both accessors use a compare-and-swap loop. If another thread replaced the delegate
        /// between the read and the exchange, the loop retries with the newer value, so no
        /// concurrent subscription is lost.
        /// </summary>
        public event Action<Notification> Notified
        {
            add
            {
                Action<Notification> current = notified;
                for (;;)
                {
                    var seen = current;
                    var next = (Action<Notification>)Delegate.Combine(seen, value);
                    current = Interlocked.CompareExchange(ref notified, next, seen);
                    if (ReferenceEquals(current, seen)) break;
                }
            }
            remove
            {
                Action<Notification> current = notified;
                for (;;)
                {
                    var seen = current;
                    var next = (Action<Notification>)Delegate.Remove(seen, value);
                    current = Interlocked.CompareExchange(ref notified, next, seen);
                    if (ReferenceEquals(current, seen)) break;
                }
            }
        }
        /// <summary>
        /// Set for the whole of a check so overlapping calls to CheckChannelAsync return at once;
        /// both flags are read from worker threads.
        /// </summary>
        private volatile bool checking;
        private volatile bool disposed;
        private bool verified;
        private bool primed;
        private readonly HashSet<string> announcedSessions = new HashSet<string>();
        private readonly object requestLock = new object();
        private HttpWebRequest activeRequest;
        private readonly Func<string, Task<ChatSessionInfo>> stateProvider;
        /// <summary>
        /// Captured as a ticket at the start of each check and each download; any change means the
        /// work belongs to an older channel and its result must not be applied.
        /// </summary>
        private int generation;
        private int failureCount;
        private string activeChannel = StringTable.CachedString3();
        private readonly AlertSpeaker speaker = new AlertSpeaker();
        private readonly object speakerLock = new object();
        /// <summary>
        /// Each preview takes the next ticket; a preview that is no longer the latest skips
        /// speaking and leaves PreviewBusy alone.
        /// </summary>
        private int previewTicket;
        public volatile bool PreviewBusy;

        public bool Checking { get { return checking; } }
        public string ActiveChannel { get { return activeChannel; } }
        public string Status = StringTable.Id();
        public DateTime NextCheck = DateTime.MinValue;

        public LiveChannelMonitor(Func<string, Task<ChatSessionInfo>> stateProvider = null)
        {
            this.stateProvider = stateProvider;
        }

        /// <summary>
        /// Bare input gets scheme and host prefixes added when it lacks a marker substring. The
        /// result must parse as an absolute URI with the expected scheme, one of two hosts and no
        /// user info. The slash-trimmed path must match the pattern and is returned lowercased; any
        /// failure returns the fallback string.
        /// </summary>
        public static string NormalizeChannel(string value)
        {
            value = (value ?? StringTable.CachedString3()).Trim();
            if (!value.Contains(StringTable.IE())) value = StringTable.IG() + (value.StartsWith(StringTable.jb(), StringComparison.OrdinalIgnoreCase) || value.StartsWith(StringTable.jC(), StringComparison.OrdinalIgnoreCase) ? value : StringTable.jb() + value);
            Uri uri;
            if (!Uri.TryCreate(value, UriKind.Absolute, out uri) || uri.Scheme != StringTable.hK() ||
                (uri.Host != StringTable.jc() && uri.Host != StringTable.jD()) || !string.IsNullOrEmpty(uri.UserInfo)) return StringTable.CachedString3();
            var path = uri.AbsolutePath.Trim('/');
            return Regex.IsMatch(path, StringTable.jd()) ? path.ToLowerInvariant() : StringTable.CachedString3();
        }

        /// <summary>
        /// A missing top-level key or a malformed nested object throws InvalidDataException, which
        /// callers count as a failure. A null value, or a present flag that converts to false,
        /// means offline. Otherwise the session id is converted with the invariant culture.
        /// </summary>
        public static ChatSessionInfo ParseStatus(string body)
        {
            var json = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(body);
            object streamValue;
            if (!json.TryGetValue(StringTable.dY(), out streamValue)) throw new InvalidDataException();
            if (streamValue == null) return new ChatSessionInfo();
            var stream = streamValue as Dictionary<string, object>;
            if (stream == null || !stream.ContainsKey(StringTable.CachedString13())) throw new InvalidDataException();
            object streamType;
            if (stream.TryGetValue(StringTable.jE(), out streamType) && !Convert.ToBoolean(streamType)) return new ChatSessionInfo();
            object streamTitle;
            return new ChatSessionInfo { Live = true, Session = Convert.ToString(stream[StringTable.CachedString13()], CultureInfo.InvariantCulture),
                            Title = stream.TryGetValue(StringTable.je(), out streamTitle) ? Convert.ToString(streamTitle) : StringTable.CachedString3() };
        }

        /// <summary>
        /// Live data with a blank session is rejected before priming, so priming waits for usable
        /// data.
        /// </summary>
        public bool ShouldNotify(ChatSessionInfo s)
        {
            if (s.Live && string.IsNullOrWhiteSpace(s.Session)) return false;
            // The first accepted state after a reset only records the current session and never
            // notifies, so a stream already running at startup or after a channel switch stays
            // silent.
            if (!primed) { primed = true; if (s.Live) announcedSessions.Add(s.Session); return false; } // no startup burst
            if (!s.Live) return false;
            if (!announcedSessions.Add(s.Session)) return false;
            // Bounds memory: with 129 entries the set is cleared down to the current session, so a
            // much older session could be announced again.
            if (announcedSessions.Count > 128) { announcedSessions.Clear(); announcedSessions.Add(s.Session); }
            return true;
        }

        public void SwitchChannel(AppSettings settings, string channel)
        {
            // Re-selecting the enabled channel keeps its history and schedule.
            if (settings.KickEnabled && settings.KickChannel == channel) return;
            // The generation is bumped before the abort, so a Download about to register a request
            // sees the new value and cancels.
            generation++; AbortRequest();
            verified = false;
            primed = false;
            announcedSessions.Clear();   // Channel change resets client-side announcement history.
            activeChannel = channel; failureCount = 0; NextCheck = DateTime.MinValue; settings.KickChannel = channel; settings.KickEnabled = true; Status = StringTable.Ik();
        }

        public void DisableChannel(AppSettings settings)
        {
            generation++; AbortRequest();
            settings.KickEnabled = false;
            Status = StringTable.Id();
        }

        public async void RunChecks(AppSettings settings)
        {
            await CheckChannelAsync(settings);
        }

        public async Task CheckChannelAsync(AppSettings settings)
        {
            if (disposed || checking || !settings.KickEnabled || DateTime.UtcNow < NextCheck) return;
            // Covers settings changed elsewhere; this resets state like SwitchChannel but does not
            // abort a request.
            if (activeChannel != settings.KickChannel) { generation++; verified = false; primed = false; announcedSessions.Clear(); activeChannel = settings.KickChannel; }
            var slug = NormalizeChannel(activeChannel);
            if (slug.Length == 0) { Status = StringTable.tx(); return; }
            // The start time is kept so a successful check schedules the next one three seconds
            // after it began, not after it ended.
            var verify = !verified; int ticket = generation; var when = DateTime.UtcNow; checking = true;
            try
            {
                ChatSessionInfo state;
                state = stateProvider != null ? await stateProvider(slug)
                        : await Task.Run(delegate
                        {
                            if (verify)
                            {
                                // Runs only until one check succeeds; a reply without the expected
                                // key throws and leaves verified false.
                                var app = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(Download(StringTable.tW() + Uri.EscapeDataString(slug), ticket));
                                if (app == null || !app.ContainsKey(StringTable.CachedString13())) throw new InvalidDataException();
                            }
                            return ParseStatus(Download(StringTable.tW() + Uri.EscapeDataString(slug) + StringTable.tw(), ticket));
                        });
                // Stale or disabled results return without touching verified, failureCount or
                // Status.
                if (disposed || ticket != generation || !settings.KickEnabled) return;
                verified = true;
                failureCount = 0;
                Status = state.Live ? StringTable.tY() : StringTable.iM();
                // ShouldNotify runs first, so a session seen while muted is still recorded and is
                // not announced after unmuting.
                if (ShouldNotify(state) && !settings.NotificationsMuted)
                {
                    PlayPreview(settings.KickSound, settings.KickVolume);
                    var handler = notified;
                    var notice = new Notification { Name = slug + StringTable.ty(), Body = string.IsNullOrWhiteSpace(state.Title) ? StringTable.tG() : Notification.Summarize(state.Title), Kind = StringTable.CachedString252(),
                                          Activate = () => Program.OpenUrl(StringTable.tX() + slug) };
                    // With no subscriber the notification has no owner, so it is disposed here.
                    if (handler != null) handler(notice); else notice.Dispose();
                }
            }
            catch (WebException e)
            {
                // Another channel may already have replaced this request while the awaited work was running.
                // Nothing may then complete the newer check or extend its retry time.
                if (!disposed && ticket == generation && settings.KickEnabled)
                {
                    failureCount++;
                    var response = e.Response as HttpWebResponse;
                    // Code 0 stands for errors without a response, such as timeouts or aborts.
                    var code = response == null ? 0 : (int)response.StatusCode;
                    if (response != null) response.Dispose();
                    // .NET reports HTTP error responses through WebException.
                    Status = code == 429 ? StringTable.tz() : code == 404 ? StringTable.tI() : (code == 401 || code == 403) ? StringTable.tZ() : StringTable.et();
                }
            }
            catch
            {
                // Catches everything else, including OperationCanceledException from Download and
                // InvalidDataException from parsing or size limits.
                if (!disposed && ticket == generation && settings.KickEnabled) { failureCount++; Status = StringTable.UA(); }
            }
            finally
            {
                checking = false;
                // Backoff is 3·2^n seconds with n capped at 4. One failure gives 6 s, two give 12
                // s, and four or more give 48 s, so the 60-second cap is never reached. Stale
                // checks leave NextCheck for the newer check.
                if (ticket == generation && settings.KickEnabled)
                    NextCheck = failureCount == 0 ? when.AddSeconds(3) : DateTime.UtcNow.AddSeconds(Math.Min(60, 3 * Math.Pow(2, Math.Min(failureCount, 4))));
            }
        }

        /// <summary>
        /// Leaves activeRequest set; Download clears its own entry in its finally block.
        /// </summary>
        private void AbortRequest()
        {
            lock (requestLock)
            {
                if (activeRequest != null)
                {
                    try { activeRequest.Abort(); } catch { }
                }
            }
        }

        private string Download(string uri, int ticket)
        {
            // This sets the process-wide protocol on every call, not just for this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Timeout = 3500; request.ReadWriteTimeout = 3500; request.UserAgent = StringTable.jF();
            request.Accept = StringTable.jf();
            // The ticket is checked and the request registered under the same lock AbortRequest
            // uses. A concurrent switch therefore either bumps the generation first, so this
            // throws, or finds the request and aborts it.
            lock (requestLock) { if (disposed || ticket != generation) throw new OperationCanceledException(); activeRequest = request; }
            try
            {
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var buffer = new char[4096];
                    var text = new StringBuilder();
                    int read;
                    while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Caps the body at one million characters and throws instead of buffering
                        // an unbounded reply.
                        if (text.Length + read > 1024 * 1024) throw new InvalidDataException();
                        text.Append(buffer, 0, read);
                    }
                    return text.ToString();
                }
            }
            finally
            {
                // Clears the slot only if a later download has not already replaced it.
                lock (requestLock) { if (ReferenceEquals(activeRequest, request)) activeRequest = null; }
            }
        }

        /// <summary>
        /// Fire-and-forget: speaking runs on a worker under speakerLock. It is skipped if a newer
        /// preview, StopSound or Dispose took a ticket first. Errors show as status unless
        /// disposed.
        /// </summary>
        public async void PlayPreview(string sound, int volume)
        {
            int ticket = Interlocked.Increment(ref previewTicket);
            PreviewBusy = true;
            try
            {
                await Task.Run(delegate
                {
                    lock (speakerLock) { if (!disposed && ticket == previewTicket) speaker.Speak(sound, volume); }
                });
            }
            catch { if (!disposed) Status = StringTable.Ua(); }
            finally { if (ticket == previewTicket) PreviewBusy = false; }
        }

        /// <summary>
        /// Bumping the ticket first cancels previews still waiting for the lock before the current
        /// sound is stopped.
        /// </summary>
        public void StopSound() { Interlocked.Increment(ref previewTicket); try { lock (speakerLock) speaker.StopAll(); } catch { } }

        /// <summary>
        /// Marking disposed and bumping the generation first makes in-flight checks discard their
        /// results. The speaker is disposed under its lock so no Speak call overlaps it.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
            generation++;
            AbortRequest();
            Interlocked.Increment(ref previewTicket);
            lock (speakerLock) speaker.Dispose();
        }
    }
}
