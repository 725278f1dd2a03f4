/*
 * Keeps one poller per configured channel in step with a settings object's channel list, runs
 * their checks with at most three at a time, and passes their notifications on to subscribers
 * after playing a sound. The channel edit methods rewrite the list through GetChannels and
 * SetChannels, and then clear NextCheck so the next refresh runs at once. RefreshAsync matches the
 * watches dictionary to that list: it creates a LiveChannelMonitor for each new channel and
 * disposes the ones no longer listed. The checking flag and NextCheck keep refreshes from
 * overlapping or running early. A poller's notification is disposed instead of forwarded if the
 * channel was removed, muted or replaced in the meantime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Localization;

namespace App.LiveMonitor
{
    public sealed class KickChannelNotifier : IDisposable
    {
        private readonly Func<string, Task<ChatSessionInfo>> fetchSession;
        /// <summary>
        /// Keys compare case-insensitively, so "Abc" and "abc" share one watch.
        /// </summary>
        private readonly Dictionary<string, WatchedChannel> watches = new Dictionary<string, WatchedChannel>(StringComparer.OrdinalIgnoreCase);
        private bool disposed;
        /// <summary>
        /// Set before RefreshAsync's first await, so a second call made during a run returns at
        /// once instead of overlapping.
        /// </summary>
        private volatile bool checking;
        /// <summary>
        /// Built with a null fetcher; used here only for sound playback, PreviewBusy and
        /// ShouldNotify, never for polling.
        /// </summary>
        private readonly LiveChannelMonitor previewMonitor = new LiveChannelMonitor(null);
        /// <summary>
        /// Allows at most three CheckChannelAsync calls at once across all watched channels.
        /// </summary>
        private readonly SemaphoreSlim checkGate = new SemaphoreSlim(3);
        private AppSettings settings;
        public string Status = StringTable.IdleStatus();
        /// <summary>
        /// DateTime.MinValue means due now; RefreshAsync reads it as a request to check every
        /// poller immediately.
        /// </summary>
        public DateTime NextCheck = DateTime.MinValue;
        private Action<Notification> notified;
        public event Action<Notification> Notified
        {
            // Lock-free subscribe: it retries the CompareExchange until no other thread has
            // changed the field between the read and the swap.
            add { Action<Notification> current = this.notified; Action<Notification> previous; do { previous = current; Action<Notification> combined = (Action<Notification>)Delegate.Combine(previous, value); current = Interlocked.CompareExchange<Action<Notification>>(ref this.notified, combined, previous); } while (current != previous); }
            remove { Action<Notification> current = this.notified; Action<Notification> previous; do { previous = current; Action<Notification> remaining = (Action<Notification>)Delegate.Remove(previous, value); current = Interlocked.CompareExchange<Action<Notification>>(ref this.notified, remaining, previous); } while (current != previous); }
        }
        public bool Checking { get { return checking; } }
        public bool PreviewBusy { get { return previewMonitor.PreviewBusy; } }
        public string ActiveChannel { get { return settings == null ? StringTable.CachedString3() : GetChannels(settings).FirstOrDefault() ?? StringTable.CachedString3(); } }

        public KickChannelNotifier(Func<string, Task<ChatSessionInfo>> fetchSession = null)
        {
            this.fetchSession = fetchSession;
        }

        public static string NormalizeChannel(string channel) { return LiveChannelMonitor.NormalizeChannel(channel); }
        public static ChatSessionInfo ParseStatus(string text) { return LiveChannelMonitor.ParseStatus(text); }
        public bool ShouldNotify(ChatSessionInfo session) { return previewMonitor.ShouldNotify(session); }

        public static List<string> GetChannels(AppSettings config)
        {
            var channels = new List<string>(config.KickChannels ?? new List<string>());
            // The single KickChannel value is used only when the list is empty.
            if (channels.Count == 0 && !string.IsNullOrWhiteSpace(config.KickChannel)) channels.Add(config.KickChannel);
            // Entries that normalize to empty are dropped, case-insensitive duplicates keep their
            // first occurrence, and only the first 50 remain.
            return channels.Select(NormalizeChannel).Where(delegate(string value) { return value.Length > 0; }).Distinct(StringComparer.OrdinalIgnoreCase).Take(50).ToList();
        }

        public static void NormalizeSettings(AppSettings config)
        {
            SetChannels(config, GetChannels(config));
            // Clamps volume to 0..100, so 150 becomes 100 and -5 becomes 0.
            config.KickVolume = Math.Max(0, Math.Min(100, config.KickVolume));
        }

        private static void SetChannels(AppSettings config, IEnumerable<string> channels)
        {
            config.KickChannels = channels.ToList();
            // KickChannel always mirrors the first list entry, or the fallback string when the
            // list is empty.
            config.KickChannel = config.KickChannels.FirstOrDefault() ?? StringTable.CachedString3();
        }

        public bool AddChannel(AppSettings config, string value)
        {
            var channel = NormalizeChannel(value);
            if (channel.Length == 0) return false;
            var channels = GetChannels(config);
            // Rejects the add when 50 channels are already listed or the name is already there,
            // ignoring case.
            if (channels.Count >= 50 || channels.Contains(channel, StringComparer.OrdinalIgnoreCase)) return false;
            channels.Add(channel);
            SetChannels(config, channels);
            ApplySettings(config);
            return true;
        }

        public void RemoveChannel(AppSettings config, string source)
        {
            var channels = GetChannels(config);
            channels.RemoveAll(delegate(string value) { return value == source; });
            SetChannels(config, channels);
            WatchedChannel watch;
            if (watches.TryGetValue(source, out watch))
            {
                watches.Remove(source);
                watch.Dispose();
            }
            // Removing the last channel turns notifications off. Otherwise, clearing NextCheck
            // makes the next refresh run without waiting.
            if (channels.Count == 0) DisableNotifications(config);
            else
            {
                settings = config;
                NextCheck = DateTime.MinValue;
            }
        }

        public void InsertChannel(AppSettings config, string value)
        {
            var channel = NormalizeChannel(value);
            if (channel.Length == 0) return;
            var channels = GetChannels(config);
            if (!channels.Contains(channel, StringComparer.OrdinalIgnoreCase)) channels.Add(channel);
            // The list can reach 51 here. Skip(count - 50) then drops the oldest entry, for
            // example Skip(1) on 51. With fewer than 50, the skip count is negative and every
            // entry is kept.
            SetChannels(config, channels.Skip(channels.Count - 50));
            ApplySettings(config);
        }

        public void ApplySettings(AppSettings config)
        {
            settings = config;
            NormalizeSettings(config);
            // Notifications count as enabled exactly when at least one valid channel remains.
            config.KickEnabled = GetChannels(config).Count > 0;
            NextCheck = DateTime.MinValue;
            Status = config.KickEnabled ? StringTable.WatchingStatus() : StringTable.NoChannelsStatus();
        }

        public void DisableNotifications(AppSettings config)
        {
            settings = config;
            config.KickEnabled = false;
            // Pollers are disabled through their own settings but stay in the dictionary, so a
            // later refresh can switch them back.
            foreach (WatchedChannel item in watches.Values) item.poller.DisableChannel(item.settings);
            Status = StringTable.IdleStatus();
            StopSounds();
        }

        public string GetChannelStatus(string value) { WatchedChannel watch; return watches.TryGetValue(value, out watch) ? watch.poller.Status : StringTable.UnknownChannelStatus(); }

        /// <summary>
        /// Fire-and-forget wrapper for callers that cannot await; RefreshAsync catches errors
        /// raised inside its try block.
        /// </summary>
        public async void ReloadAsync(AppSettings config) { await RefreshAsync(config); }

        public async Task RefreshAsync(AppSettings config)
        {
            // Returns early if disposed, already checking, disabled, or not yet due.
            if (disposed || checking || !config.KickEnabled || DateTime.UtcNow < NextCheck) return;
            checking = true;
            settings = config;
            // Captured before any check runs, because the finally block overwrites NextCheck.
            var immediate = NextCheck == DateTime.MinValue;
            try
            {
                var channels = GetChannels(config);
                // ToArray takes a snapshot, so removing keys does not change the dictionary while
                // Except is still enumerating it.
                foreach (var source in watches.Keys.Except(channels).ToArray()) { watches[source].Dispose(); watches.Remove(source); }
                if (channels.Count == 0) { Status = StringTable.NoChannelsStatus(); return; }
                var checks = new List<Task>();
                foreach (var source in channels)
                {
                    WatchedChannel watch;
                    if (!watches.TryGetValue(source, out watch))
                    {
                        watch = new WatchedChannel { poller = new LiveChannelMonitor(fetchSession) };
                        // Copied into locals for the closure, so HandleNotification can later
                        // confirm that this exact watch is still the registered one.
                        var registered = watch;
                        var channelName = source;
                        watch.poller.Notified += delegate(Notification message) { HandleNotification(config, channelName, registered, message); };
                        watches.Add(source, watch);
                    }
                    watch.settings.NotificationsMuted = config.NotificationsMuted;
                    // A poller whose own settings are not enabled (new, or disabled by
                    // DisableNotifications) is switched onto this channel before it is checked.
                    if (!watch.settings.KickEnabled) watch.poller.SwitchChannel(watch.settings, source);
                    if (immediate) watch.poller.NextCheck = DateTime.MinValue;
                    checks.Add(CheckWatchAsync(watch));
                }
                await Task.WhenAll(checks);
                // Appends the plural suffix unless exactly one channel is watched.
                if (!disposed && config.KickEnabled) Status = StringTable.WatchingPrefix() + channels.Count + StringTable.ChannelsWord() + (channels.Count == 1 ? StringTable.CachedString3() : StringTable.CachedString152());
            }
            catch (Exception error)
            {
                // Only the exception's type name is logged.
                if (!disposed) { Status = StringTable.ErrorStatus(); Program.LogException(new Exception(StringTable.ErrorLogPrefix() + error.GetType().Name)); }
            }
            finally
            {
                checking = false;
                // The next refresh is due when the earliest poller is due, or 3 seconds from now
                // when no watches remain.
                if (!disposed && config.KickEnabled) NextCheck = watches.Count > 0 ? watches.Values.Min(delegate(WatchedChannel value) { return value.poller.NextCheck; }) : DateTime.UtcNow.AddSeconds(3);
            }
        }

        private async Task CheckWatchAsync(WatchedChannel watch)
        {
            // Waits for one of the three slots before checking.
            await checkGate.WaitAsync();
            try
            {
                // Checked again after the wait, because Dispose may have run while this call was
                // queued.
                if (!disposed)
                    await watch.poller.CheckChannelAsync(watch.settings);
            }
            finally { checkGate.Release(); }
        }

        private void HandleNotification(AppSettings config, string source, WatchedChannel registered, Notification message)
        {
            WatchedChannel current;
            // The notification is dropped and disposed if the notifier is disposed, notifications
            // are off or muted, the channel is no longer listed, or a newer watch has replaced
            // this one.
            if (disposed || !config.KickEnabled || config.NotificationsMuted || !GetChannels(config).Contains(source) || !watches.TryGetValue(source, out current) || current != registered) { message.Dispose(); return; }
            this.PlaySound(config.KickSound, config.KickVolume);
            // Copied to a local so an unsubscribe on another thread cannot leave the field null
            // between the null check and the call. Subscribers take ownership of the message; with
            // none, it is disposed here.
            Action<Notification> action = notified;
            if (action != null) action(message);
            else message.Dispose();
        }

        public void PlaySound(string sound, int volume) { previewMonitor.PlayPreview(sound, volume); }
        public void StopSounds() { previewMonitor.StopSound(); }
        /// <summary>
        /// Sets disposed first, so in-flight checks and notification handlers see it and stop.
        /// </summary>
        public void Dispose() { disposed = true; foreach (var item in watches.Values) item.Dispose(); previewMonitor.Dispose(); }

        private sealed class WatchedChannel : IDisposable
        {
            internal LiveChannelMonitor poller;
            /// <summary>
            /// Each watch has its own settings object, separate from the app settings, and starts
            /// at volume 0. The sound the user hears comes from HandleNotification, using config's
            /// sound and volume.
            /// </summary>
            internal readonly AppSettings settings = new AppSettings { KickSound = StringTable.DefaultSound(), KickVolume = 0 };
            public void Dispose() { poller.Dispose(); }
        }
    }
}
