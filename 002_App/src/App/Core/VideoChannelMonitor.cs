/*
 * Watches a list of channel links stored in AppSettings by keeping one ChannelWatcher per link,
 * polling them together with at most three polls in flight, and copying each watcher's per-channel
 * state back into the shared settings. The list-editing methods and ApplySettings change the
 * stored list and reset NextCheck, and SyncChannelsAsync then matches the entries to the list,
 * seeds new watchers from the stored seen videos and resolved ids, and polls them. Watcher
 * callbacks go through UpdateChannelState and OnNotification, which ignore any watcher that is no
 * longer the registered entry for its link. The file also declares plain data holders for a signed
 * payload, an update package and a relaunch request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using App;
using App.LiveMonitor;
using Localization;

namespace App.Core
{
    public sealed class VideoChannelMonitor : IDisposable
    {
        /// <summary>
        /// Handed to every ChannelWatcher created in SyncChannelsAsync. It may be null, since the
        /// constructor defaults it.
        /// </summary>
        private readonly Func<string, CancellationToken, Task<ChannelInfo>> fetchChannel;

        /// <summary>
        /// The last settings passed to ApplySettings, DisableChannels or SyncChannelsAsync.
        /// ActiveLink reads it.
        /// </summary>
        private AppSettings currentSettings;

        private bool disposed;

        /// <summary>
        /// Set for the whole of SyncChannelsAsync, so a second call made while one is running
        /// returns at once instead of queueing.
        /// </summary>
        private bool syncing;

        /// <summary>
        /// Callers subscribe through AddNotificationHandler. When no handler is attached,
        /// OnNotification disposes the notification itself.
        /// </summary>
        private event Action<Notification> notificationReceived;

        /// <summary>
        /// Raised after a watcher's seen videos and resolved id have been copied into the shared
        /// settings.
        /// </summary>
        private event Action changed;

        public void AddNotificationHandler(Action<Notification> handler)
        {
            notificationReceived += handler;
        }

        public void RemoveNotificationHandler(Action<Notification> handler)
        {
            notificationReceived -= handler;
        }

        public void AddChangeHandler(Action handler)
        {
            changed += handler;
        }

        public void RemoveChangeHandler(Action handler)
        {
            changed -= handler;
        }

        public bool Busy => syncing;

        /// <summary>
        /// True when at least one watcher reports Ready, and false when there are no entries.
        /// </summary>
        public bool Ready
        {
            get
            {
                return entries.Values.Any((ChannelEntry value) => value.fetcher.Ready);
            }
        }

        public string ActiveLink
        {
            get
            {
                // Returns the first configured link, or CachedString3 when there are no settings
                // or the list is empty.
                if (currentSettings != null)
                {
                    return ChannelList.GetChannels(currentSettings, false).FirstOrDefault() ?? StringTable.CachedString3();
                }
                return StringTable.CachedString3();
            }
        }

        /// <summary>
        /// Keyed by channel link, with one watcher and one private settings object per link.
        /// </summary>
        private readonly Dictionary<string, ChannelEntry> entries = new Dictionary<string, ChannelEntry>();

        /// <summary>
        /// Built with a null fetch function. It serves only GetNewVideos and is disposed in
        /// Dispose.
        /// </summary>
        private readonly ChannelWatcher watcher = new ChannelWatcher(null);

        /// <summary>
        /// Limits concurrent PollChannelAsync calls to three across all entries.
        /// </summary>
        private readonly SemaphoreSlim throttle = new SemaphoreSlim(3);

        public string Status = StringTable.CachedString839();

        /// <summary>
        /// MinValue means a check is due now. The setters reset it, and SyncChannelsAsync treats it
        /// as never checked and makes every watcher due.
        /// </summary>
        public DateTime NextCheck = DateTime.MinValue;

        public ChannelInfo Current = new ChannelInfo();

        public VideoChannelMonitor(Func<string, CancellationToken, Task<ChannelInfo>> fetch = null)
        {
            fetchChannel = fetch;
        }

        public static string NormalizeChannelLink(string link)
        {
            return ChannelWatcher.NormalizeChannelLink(link);
        }

        public static string ExtractChannelId(string page)
        {
            return ChannelWatcher.ExtractChannelId(page);
        }

        public static string ExtractAvatarUrl(string page)
        {
            return ChannelWatcher.ExtractAvatarUrl(page);
        }

        public static ChannelInfo ParseFeed(string xml, string expectedId)
        {
            return ChannelWatcher.ParseFeed(xml, expectedId);
        }

        public List<VideoInfo> GetNewVideos(ChannelInfo channel)
        {
            return watcher.GetNewVideos(channel);
        }

        /// <summary>
        /// Leaves the settings unchanged and returns false when the normalized link is empty, is
        /// already listed, or the list already holds 50 links.
        /// </summary>
        public bool TryAddChannel(AppSettings settings, string link)
        {
            string text = NormalizeChannelLink(link);
            List<string> list = ChannelList.GetChannels(settings, false);
            if (text.Length == 0 || list.Count >= 50 || list.Contains(text))
            {
                return false;
            }
            list.Add(text);
            ChannelList.SetChannels(settings, false, list);
            ApplySettings(settings);
            return true;
        }

        /// <summary>
        /// Matches the link exactly as given, without normalizing it. It drops the stored seen and
        /// resolved data for that link and disposes its watcher. An empty list disables monitoring;
        /// otherwise the next check is made due now.
        /// </summary>
        public void RemoveChannel(AppSettings settings, string channel)
        {
            List<string> list = ChannelList.GetChannels(settings, false);
            list.RemoveAll((string item) => item == channel);
            ChannelList.SetChannels(settings, false, list);
            if (entries.TryGetValue(channel, out ChannelEntry value))
            {
                entries.Remove(channel);
                value.fetcher.Dispose();
            }
            settings.YouTubeSeenByChannel.Remove(channel);
            settings.YouTubeResolvedByChannel.Remove(channel);
            if (list.Count == 0)
            {
                DisableChannels(settings);
            }
            else
            {
                NextCheck = DateTime.MinValue;
            }
        }

        public void AddChannel(AppSettings settings, string link)
        {
            string text = NormalizeChannelLink(link);
            if (text.Length != 0)
            {
                List<string> list = ChannelList.GetChannels(settings, false);
                if (!list.Contains(text))
                {
                    // A duplicate is not appended, but the list is still trimmed and saved. With
                    // fewer than 50 links, Skip gets a negative count and keeps them all.
                    list.Add(text);
                }
                // Unlike TryAddChannel, this always saves. The new link is appended last, so the
                // oldest links past 50 are dropped and the new one is kept.
                ChannelList.SetChannels(settings, false, list.Skip(list.Count - 50));
                ApplySettings(settings);
            }
        }

        /// <summary>
        /// Only rewrites the settings and status; watchers are added or removed on the next
        /// SyncChannelsAsync. Monitoring is enabled exactly when the normalized list is non-empty.
        /// </summary>
        public void ApplySettings(AppSettings settings)
        {
            currentSettings = settings;
            ChannelList.NormalizeChannels(settings);
            settings.YouTubeEnabled = ChannelList.GetChannels(settings, false).Count > 0;
            NextCheck = DateTime.MinValue;
            Status = (settings.YouTubeEnabled ? StringTable.CachedString1854() : StringTable.CachedString1853());
        }

        /// <summary>
        /// Clears each watcher's channel but keeps the entries. With YouTubeEnabled false,
        /// SyncChannelsAsync returns early until settings enable it again.
        /// </summary>
        public void DisableChannels(AppSettings settings)
        {
            currentSettings = settings;
            settings.YouTubeEnabled = false;
            foreach (ChannelEntry value in entries.Values)
            {
                value.fetcher.ClearChannel(value.settings);
            }
            Status = StringTable.CachedString839();
        }

        public string GetChannelName(string channel)
        {
            // Uses the fetched name when it is non-empty; otherwise returns the link with
            // CachedString857 replaced.
            if (entries.TryGetValue(channel, out ChannelEntry value) && value.fetcher.Current.Name.Length > 0)
            {
                return value.fetcher.Current.Name;
            }
            return channel.Replace(StringTable.CachedString857(), StringTable.CachedString3());
        }

        public string GetChannelStatus(string channel)
        {
            // Links without a watcher get CachedString906.
            if (entries.TryGetValue(channel, out ChannelEntry value))
            {
                return value.fetcher.Status;
            }
            return StringTable.CachedString906();
        }

        /// <summary>
        /// A fire-and-forget wrapper, so the caller cannot await the sync or see when it ends.
        /// </summary>
        public async void StartSync(AppSettings settings)
        {
            await SyncChannelsAsync(settings);
        }

        public async Task SyncChannelsAsync(AppSettings settings)
        {
            if (disposed || syncing || !settings.YouTubeEnabled)
            {
                return;
            }
            syncing = true;
            currentSettings = settings;
            ChannelList.NormalizeChannels(settings);
            // Read before the finally block overwrites NextCheck, so a first sync or one after a
            // reset makes every watcher due.
            bool wasNeverChecked = NextCheck == DateTime.MinValue;
            try
            {
                try
                {
                    List<string> enabledChannels = ChannelList.GetChannels(settings, false);
                    // ToArray copies the stale keys first, so removing from the dictionary does
                    // not disturb the enumeration.
                    foreach (string key in entries.Keys.Except(enabledChannels).ToArray())
                    {
                        entries[key].fetcher.Dispose();
                        entries.Remove(key);
                    }
                    List<Task> pendingTasks = new List<Task>();
                    foreach (string channel in enabledChannels)
                    {
                        if (!entries.TryGetValue(channel, out ChannelEntry entry))
                        {
                            AppSettings channelSettings = new AppSettings();
                            // The seen list is copied, so the watcher's changes reach the shared
                            // settings only through UpdateChannelState.
                            channelSettings.YouTubeSeenVideos = settings.YouTubeSeenByChannel.TryGetValue(channel, out var seen) ? seen.ToList() : new List<string>();
                            channelSettings.YouTubeResolvedId = settings.YouTubeResolvedByChannel.TryGetValue(channel, out var resolved) ? resolved : StringTable.CachedString3();
                            entry = new ChannelEntry
                            {
                                settings = channelSettings,
                                fetcher = new ChannelWatcher(fetchChannel)
                            };
                            // Captured per entry so the callbacks can compare it with the current
                            // dictionary value and ignore a watcher that has since been replaced
                            // or removed.
                            string key = channel;
                            ChannelEntry registered = entry;
                            entry.fetcher.AddFeedUpdatedHandler(() => UpdateChannelState(settings, key, registered));
                            entry.fetcher.AddNotificationHandler((Notification notification) => OnNotification(settings, key, registered, notification));
                            entries[channel] = entry;
                        }
                        // Copied on every sync, so a mute change also reaches existing entries.
                        entry.settings.NotificationsMuted = settings.NotificationsMuted;
                        // SetChannel runs only while the entry's own YouTubeEnabled flag is false,
                        // which holds for a freshly created entry.
                        if (!entry.settings.YouTubeEnabled)
                        {
                            entry.fetcher.SetChannel(entry.settings, channel);
                        }
                        if (wasNeverChecked)
                        {
                            entry.fetcher.NextCheck = DateTime.MinValue;
                        }
                        // Polls start together; the throttle lets three run at once and queues the
                        // rest.
                        pendingTasks.Add(RefreshEntryAsync(entry));
                    }
                    await Task.WhenAll(pendingTasks);
                    // Takes the first entry in dictionary order, or an empty ChannelInfo when
                    // there are none.
                    Current = entries.Values.Select((ChannelEntry value) => value.fetcher.Current).FirstOrDefault() ?? new ChannelInfo();
                    Status = StringTable.CachedString2082() + enabledChannels.Count + StringTable.CachedString2195();
                }
                catch (Exception exception)
                {
                    // Only the exception's type name is logged, and the sync ends without
                    // rethrowing.
                    Program.LogException(new Exception(StringTable.CachedString2197() + exception.GetType().Name));
                }
            }
            finally
            {
                syncing = false;
                if (!disposed && settings.YouTubeEnabled)
                {
                    // The earliest due time among the watchers. For example, with watchers due in
                    // 2 and 5 minutes the monitor is due in 2; with no entries it is due in 30
                    // seconds.
                    NextCheck = ((entries.Count != 0) ? entries.Values.Min((ChannelEntry value) => value.fetcher.NextCheck) : DateTime.UtcNow.AddSeconds(30.0));
                }
            }
        }

        private async Task RefreshEntryAsync(ChannelEntry entry)
        {
            // Disposal is checked after the wait, since Dispose may run while a poll is queued.
            // Release sits in finally so a failing poll still frees its slot.
            await throttle.WaitAsync();
            try
            {
                if (!disposed)
                {
                    await entry.fetcher.PollChannelAsync(entry.settings);
                }
            }
            finally
            {
                throttle.Release();
            }
        }

        private void UpdateChannelState(AppSettings settings, string key, ChannelEntry registered)
        {
            if (disposed || !settings.YouTubeEnabled || !entries.TryGetValue(key, out ChannelEntry value) || value != registered)
            {
                return;
            }
            // Keeps at most the first 256 seen ids per link in the shared settings.
            settings.YouTubeSeenByChannel[key] = value.settings.YouTubeSeenVideos.Take(256).ToList();
            settings.YouTubeResolvedByChannel[key] = value.settings.YouTubeResolvedId;
            changed?.Invoke();
        }

        private void OnNotification(AppSettings settings, string key, ChannelEntry registered, Notification notification)
        {
            // Drops and disposes the notification if the monitor is disposed or disabled,
            // notifications are muted, the link has left the list, or this watcher is no longer
            // the registered one.
            if (disposed || !settings.YouTubeEnabled || settings.NotificationsMuted || !ChannelList.GetChannels(settings, false).Contains(key) || !entries.TryGetValue(key, out ChannelEntry value) || value != registered)
            {
                notification.Dispose();
                return;
            }
            Action<Notification> handler = notificationReceived;
            if (handler != null)
            {
                // The handler receives the notification; it is disposed here only when no handler
                // is attached.
                handler(notification);
            }
            else
            {
                notification.Dispose();
            }
        }

        public void Dispose()
        {
            // Set first, so queued polls and late watcher callbacks see it and stop.
            disposed = true;
            foreach (ChannelEntry value in entries.Values)
            {
                value.fetcher.Dispose();
            }
            watcher.Dispose();
        }

        /// <summary>
        /// Pairs a watcher with the per-channel settings it polls with.
        /// </summary>
        private sealed class ChannelEntry
        {
            internal AppSettings settings;

            internal ChannelWatcher fetcher;
        }
    }

    public sealed class SignedPayload
    {
        public string payload;

        public string signature;
    }

    public sealed class UpdatePackage
    {
        public string appId;

        public string version;

        public string url;

        public string sha256;

        public long size;

        public bool mandatory;

        /// <summary>
        /// ScriptIgnore makes JavaScriptSerializer skip this field when serializing and
        /// deserializing.
        /// </summary>
        [ScriptIgnore]
        public string Envelope;
    }

    /// <summary>
    /// A data holder naming a target, an envelope, the parent process id and start value, and the
    /// arguments.
    /// </summary>
    public sealed class RelaunchRequest
    {
        public string target;

        public string envelope;

        public int parentPid;

        public long parentStarted;

        public string[] arguments;
    }
}
