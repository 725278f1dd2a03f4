/*
 * Tracks one Windows global media session and publishes its current track as a MediaTrack in
 * State. RefreshAsync runs ReadState on a worker thread. ReadState gets the session manager if it
 * has none, picks the first session that IsTargetSession accepts, hooks that session's change
 * events (each of which calls RefreshAsync again), and builds a snapshot with a cover image cached
 * per track. SeekAsync and SendCommandAsync pass user actions to the selected session. A
 * successful seek opens a two-second window in which stale positions reported by the session are
 * replaced with an extrapolated one. A generation counter bumped by SetEnabled drops refresh
 * results that finish after an enable or disable, and the refreshing flag lets only one refresh
 * run at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using App.LiveMonitor;
using Localization;
using Windows.Media.Control;
using Windows.Storage.Streams;

namespace App
{
    public class MediaSessionMonitor : IDisposable
    {
        /// <summary>
        /// Incremented by every SetEnabled call; RefreshAsync compares its snapshot with this value
        /// and discards results from a refresh that started before the change.
        /// </summary>
        private int generation;
        private GlobalSystemMediaTransportControlsSessionManager sessionManager;
        private GlobalSystemMediaTransportControlsSession selectedSession;
        /// <summary>
        /// Holds 0 or 1 and is switched with Interlocked, so a refresh that arrives while another
        /// is running returns at once instead of queuing.
        /// </summary>
        private int refreshing;
        /// <summary>
        /// Cover bytes for lastTrackKey, kept across refreshes so the thumbnail is read once per
        /// track.
        /// </summary>
        private byte[] coverBytes;
        private DateTime lastErrorLog = DateTime.MinValue;
        private DateTime seekTime;
        /// <summary>
        /// End of the hold window opened by a successful seek; ReadState sets it to MinValue once
        /// the reported position agrees with the expected one.
        /// </summary>
        private DateTime seekHoldUntil;
        /// <summary>
        /// Guards the seek fields, which SeekAsync writes and ReadState reads on a worker thread.
        /// </summary>
        private readonly object seekLock = new object();
        private double seekPosition;
        /// <summary>
        /// The session whose three events are currently hooked; Subscribe compares against it so
        /// handlers are never added twice.
        /// </summary>
        private GlobalSystemMediaTransportControlsSession subscribedSession;
        private string lastTrackKey = StringTable.CachedString3();
        private bool enabled;
        private string seekTrackKey = StringTable.CachedString3();
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            private set
            {
                this.enabled = value;
            }
        }

        /// <summary>
        /// RefreshAsync replaces this object as a whole, while SeekAsync and SendCommandAsync
        /// change its fields in place.
        /// </summary>
        public MediaTrack State = new MediaTrack();

        public MediaSessionMonitor()
        {
            this.Enabled = true;
        }

        public void SetEnabled(bool value)
        {
            // Bumped before anything else so an in-flight refresh sees a different generation and
            // drops its result; enabling only sets the flag and leaves the real work to the next
            // RefreshAsync.
            ++this.generation;
            this.Enabled = value;
            if (value)
            {
                return;
            }

            this.Subscribe(null);
            this.selectedSession = null;
            this.State = new MediaTrack()
            {
                Status = StringTable.CachedString563()
            };
        }

        /// <summary>
        /// Blocks the calling thread, polling every 15 ms until the operation leaves the Started
        /// state. After 5000 ms it cancels the operation and throws TimeoutException. Close runs in
        /// finally on every path, including the timeout. Every caller reaches it through Task.Run,
        /// so the caller of the async methods is not blocked.
        /// </summary>
        private static T WaitForResult<T>(global::Windows.Foundation.IAsyncOperation<T> operation)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                while (operation.Status == global::Windows.Foundation.AsyncStatus.Started)
                {
                    if (stopwatch.ElapsedMilliseconds > 5000L)
                    {
                        operation.Cancel();
                        throw new TimeoutException(StringTable.CachedString564());
                    }
                    Thread.Sleep(15);
                }
                return operation.GetResults();
            }
            finally
            {
                operation.Close();
            }
        }

        public async Task RefreshAsync()
        {
            if (!this.Enabled || Interlocked.CompareExchange(ref this.refreshing, 1, 0) != 0)
            {
                return;
            }

            // Taken only after this call has won the refreshing flag; if SetEnabled runs while
            // ReadState works, the comparisons below reject the result.
            int generationSnapshot = this.generation;
            try
            {
                // ReadState runs on the thread pool because each of its Windows Runtime calls
                // blocks in WaitForResult.
                MediaTrack result = await Task.Run(this.ReadState);
                if (this.Enabled && generationSnapshot == this.generation)
                {
                    this.State = result;
                }
                // A refresh that ran on past SetEnabled(false) may have subscribed again.
                else if (!this.Enabled)
                {
                    this.Subscribe(null);
                }
            }
            catch (Exception ex)
            {
                if (this.Enabled && generationSnapshot == this.generation)
                {
                    this.State = new MediaTrack()
                    {
                        Status = StringTable.CachedString1997()
                    };
                    // Errors are logged at most once every 60 seconds, so a failing session polled
                    // by frequent events does not flood the log.
                    if ((DateTime.UtcNow - this.lastErrorLog).TotalSeconds > 60.0)
                    {
                        Program.LogException(ex);
                        this.lastErrorLog = DateTime.UtcNow;
                    }

                    // Clearing both makes the next ReadState request a fresh session manager
                    // instead of reusing one that just failed.
                    this.sessionManager = null;
                    this.selectedSession = null;
                }
            }
            finally
            {
                // Released in finally so an exception cannot leave every later refresh locked out.
                Interlocked.Exchange(ref this.refreshing, 0);
            }
        }

        /// <summary>
        /// Clamps the duration to at least 0, then clamps seconds into 0..duration. Example:
        /// seconds 250 with duration 200 gives 200 s, or 2,000,000,000 ticks; seconds -5 gives 0.
        /// </summary>
        public static long ClampSecondsToTicks(double seconds, double duration)
        {
            return TimeSpan.FromSeconds(Math.Max(0.0, Math.Min(Math.Max(0.0, duration), seconds))).Ticks;
        }

        public virtual async Task<bool> SeekAsync(double seconds)
        {
            if (!this.Enabled)
            {
                return false;
            }
            // Copied to a local so a concurrent ReadState or SetEnabled cannot swap the target
            // session partway through the call.
            var selected = this.selectedSession;
            if (selected == null || this.State.Duration <= 0.0)
            {
                return false;
            }
            long ticks = ClampSecondsToTicks(seconds, this.State.Duration);
            try
            {
                bool seekSucceeded = await Task.Run(() => WaitForResult(selected.TryChangePlaybackPositionAsync(ticks)));
                if (seekSucceeded)
                {
                    // The track key is built the same way as in ReadState (State.Album comes from
                    // AlbumTitle), so the hold applies only while the same track is reported.
                    lock (this.seekLock)
                    {
                        this.seekPosition = TimeSpan.FromTicks(ticks).TotalSeconds;
                        this.seekTime = DateTime.UtcNow;
                        this.seekHoldUntil = this.seekTime.AddSeconds(2.0);
                        this.seekTrackKey = this.State.Title + StringTable.CachedString193() + this.State.Artist + StringTable.CachedString193() + this.State.Album;
                    }
                    // Updated at once so the new position shows before the next refresh arrives.
                    this.State.Position = TimeSpan.FromTicks(ticks).TotalSeconds;
                    this.State.Sample = DateTime.UtcNow;
                }
                return seekSucceeded;
            }
            catch (Exception ex)
            {
                Program.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// A negative command skips back, zero toggles play and pause, and a positive command skips
        /// forward. With no selected session, a link from the string table is opened instead.
        /// </summary>
        public virtual async Task SendCommandAsync(int command)
        {
            if (!this.Enabled)
            {
                return;
            }
            var selected = this.selectedSession;
            if (selected == null)
            {
                Program.OpenUrl(StringTable.CachedString1113());
                return;
            }
            try
            {
                bool commandSucceeded = await Task.Run(delegate
                {
                    if (command < 0)
                    {
                        return WaitForResult(selected.TrySkipPreviousAsync());
                    }
                    if (command == 0)
                    {
                        return WaitForResult(selected.TryTogglePlayPauseAsync());
                    }
                    return WaitForResult(selected.TrySkipNextAsync());
                });
                if (!commandSucceeded)
                {
                    // Set on the current State; the RefreshAsync below replaces State when it
                    // completes for the current generation, and then this status is gone.
                    this.State.Status = StringTable.CachedString1998();
                }
                // Returns at once if another refresh is already running, so the new state may come
                // from that refresh or from a later event.
                await this.RefreshAsync();
            }
            catch (Exception ex)
            {
                Program.LogException(ex);
                this.State.Status = StringTable.CachedString1999();
            }
        }

        /// <summary>
        /// Passing null only unhooks the old session. Errors while unhooking the old session are
        /// swallowed, so a session that has already gone away cannot block switching to the new
        /// one.
        /// </summary>
        private void Subscribe(GlobalSystemMediaTransportControlsSession session)
        {
            if (this.subscribedSession == session)
            {
                return;
            }

            if (this.subscribedSession != null)
            {
                try
                {
                    this.subscribedSession.MediaPropertiesChanged -= this.OnMediaPropertiesChanged;
                    this.subscribedSession.PlaybackInfoChanged -= this.OnPlaybackInfoChanged;
                    this.subscribedSession.TimelinePropertiesChanged -= this.OnTimelinePropertiesChanged;
                }
                catch
                {
                }
            }
            this.subscribedSession = session;
            if (this.subscribedSession == null)
            {
                return;
            }

            this.subscribedSession.MediaPropertiesChanged += this.OnMediaPropertiesChanged;
            this.subscribedSession.PlaybackInfoChanged += this.OnPlaybackInfoChanged;
            this.subscribedSession.TimelinePropertiesChanged += this.OnTimelinePropertiesChanged;
        }

        /// <summary>
        /// Each session event triggers a full refresh; the refreshing flag in RefreshAsync
        /// collapses bursts of events into one running refresh.
        /// </summary>
        private async void OnMediaPropertiesChanged(GlobalSystemMediaTransportControlsSession sender, MediaPropertiesChangedEventArgs args)
        {
            await this.RefreshAsync();
        }

        private async void OnPlaybackInfoChanged(GlobalSystemMediaTransportControlsSession sender, PlaybackInfoChangedEventArgs args)
        {
            await this.RefreshAsync();
        }

        private async void OnTimelinePropertiesChanged(GlobalSystemMediaTransportControlsSession sender, TimelinePropertiesChangedEventArgs args)
        {
            await this.RefreshAsync();
        }

        /// <summary>
        /// Disposal is the same as disabling: events are unhooked, and the generation bump discards
        /// any refresh still running.
        /// </summary>
        public void Dispose()
        {
            this.SetEnabled(false);
        }

        private MediaTrack ReadState()
        {
            if (this.sessionManager == null)
            {
                this.sessionManager = WaitForResult(GlobalSystemMediaTransportControlsSessionManager.RequestAsync());
            }
            IReadOnlyList<GlobalSystemMediaTransportControlsSession> sessions = this.sessionManager.GetSessions();
            // Session selection is redone on every refresh, so the monitor follows the first
            // matching session as apps start and stop.
            this.selectedSession = sessions.FirstOrDefault(IsTargetSession);
            this.Subscribe(this.selectedSession);
            if (this.selectedSession == null)
            {
                // Returns an empty track without the cached cover when no matching session exists.
                return new MediaTrack();
            }
            GlobalSystemMediaTransportControlsSessionMediaProperties properties = WaitForResult(this.selectedSession.TryGetMediaPropertiesAsync());
            GlobalSystemMediaTransportControlsSessionTimelineProperties timeline = this.selectedSession.GetTimelineProperties();
            GlobalSystemMediaTransportControlsSessionPlaybackInfo playbackInfo = this.selectedSession.GetPlaybackInfo();
            DateTime sampleTime = DateTime.UtcNow;
            double position;
            bool playing;
            if (playbackInfo.PlaybackStatus == GlobalSystemMediaTransportControlsSessionPlaybackStatus.Playing)
            {
                playing = true;
            }
            else
            {
                playing = false;
            }
            // The position is computed by PlaybackClock.ClampElapsed from the reported position,
            // its last update time, the sample time, whether playback is running and the end time.
            position = PlaybackClock.ClampElapsed(timeline.Position.TotalSeconds, timeline.LastUpdatedTime.UtcDateTime, sampleTime, playing, timeline.EndTime.TotalSeconds);
            string trackKey = properties.Title + StringTable.CachedString193() + properties.Artist + StringTable.CachedString193() + properties.AlbumTitle;
            lock (this.seekLock)
            {
                // Example: a seek to 60 s followed by a refresh 0.5 s later while playing gives
                // expected 60.5. A reported 12 differs by more than 1.5, so 60.5 is used; a
                // reported 60.8 is accepted and the hold ends.
                if (DateTime.UtcNow < this.seekHoldUntil && this.seekTrackKey == trackKey)
                {
                    double expected = this.seekPosition + (playing ? (DateTime.UtcNow - this.seekTime).TotalSeconds : 0.0);
                    if (Math.Abs(position - expected) > 1.5)
                    {
                        position = expected;
                    }
                    else
                    {
                        this.seekHoldUntil = DateTime.MinValue;
                    }
                }
            }
            // Reloads when the track changes, or when the same track had no cover and a thumbnail
            // is now available. A failed read leaves coverBytes null, so the next refresh tries
            // again.
            if (trackKey != this.lastTrackKey || (this.coverBytes == null && properties.Thumbnail != null))
            {
                this.lastTrackKey = trackKey;
                // Cleared first so a new track never shows the previous track's cover if reading
                // fails.
                this.coverBytes = null;
                if (properties.Thumbnail != null)
                {
                    try
                    {
                        using (IRandomAccessStreamWithContentType stream = WaitForResult(properties.Thumbnail.OpenReadAsync()))
                        {
                            using (DataReader dataReader = new DataReader(stream))
                            {
                                // The cover read is capped at 8 MiB (8388608 bytes), so the cast
                                // to uint cannot overflow and a large thumbnail cannot force an
                                // unbounded allocation. Larger images are truncated. Only the bytes
                                // the stream delivered are read, and the cover is kept once read.
                                uint length = (uint)Math.Min(stream.Size, 8388608UL);
                                byte[] cover = new byte[WaitForResult<uint>(dataReader.LoadAsync(length))];
                                dataReader.ReadBytes(cover);
                                this.coverBytes = cover;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Program.LogException(ex);
                    }
                }
            }

            // Duration is the timeline end time in seconds; SeekAsync refuses to seek while it is
            // 0 or less.
            return new MediaTrack()
            {
                Cover = this.coverBytes,
                Album = properties.AlbumTitle,
                Title = properties.Title,
                Artist = properties.Artist,
                Source = StringTable.CachedString565(),
                Playing = playing,
                Duration = timeline.EndTime.TotalSeconds,
                Position = position,
                Sample = sampleTime,
                Status = StringTable.CachedString566()
            };
        }

        /// <summary>
        /// Case-insensitive substring match of the app user model id against a string-table value;
        /// ReadState takes the first session that matches.
        /// </summary>
        private static bool IsTargetSession(GlobalSystemMediaTransportControlsSession session)
        {
            return session.SourceAppUserModelId.IndexOf(StringTable.CachedString347(), StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
