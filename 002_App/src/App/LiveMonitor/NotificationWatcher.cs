/*
 * Collects chat notifications from two sources and forwards them through events. Each PollAsync
 * first drains notices queued by the pipe server, when one exists, and stops early while the pipe
 * reports a connection. Otherwise it falls back to the Windows user notification listener: this
 * needs package identity and granted access, and it reads toasts created since listening began,
 * keeps only Discord sources, drops duplicates by a composite key and turns text lines into
 * notices. Every notice passes through TryDeliverNotice, which applies the enabled flag and the
 * block list. RefreshCatalog copies the pipe's chat list into the settings whenever the pipe's
 * catalog version changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ActionBar;
using Localization;

namespace App.LiveMonitor
{
    public sealed class NotificationWatcher : IDisposable
    {
        public event Action CatalogChanged;

        public event Action RefreshRequested;

        public event Action<Notification> MessageReceived;


        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetCurrentPackageFullName(ref uint length, StringBuilder name);
        private readonly ChatPipeServer pipeServer;
        /// <summary>
        /// True while the pipe is connected, and otherwise true when session files are found.
        /// </summary>
        public bool VencordInstalled { get { return this.VencordConnected || SessionFiles.SessionFilesExist(null); } }
        public bool Connected { get; private set; }
        public bool VencordConnected { get { return this.pipeServer != null && this.pipeServer.Connected; } }
        /// <summary>
        /// Starts at -1 so the first RefreshCatalog merges, unless the pipe itself reports -1.
        /// </summary>
        private int catalogVersion = -1;
        public string Status = StringTable.DisconnectedStatus();
        private bool listening;
        private bool polling;
        private bool disposed;
        /// <summary>
        /// Toasts created before this instant are skipped. It is reset when listening starts and on
        /// every poll with a connected pipe, so a later fallback to the listener ignores toasts
        /// from the pipe period.
        /// </summary>
        private DateTime listenSince = DateTime.UtcNow;
        /// <summary>
        /// Keys of toasts already delivered by the listener, so repeated polls of the same toast
        /// list deliver each toast once.
        /// </summary>
        private readonly HashSet<string> seenKeys = new HashSet<string>();

        public NotificationWatcher()
        {
            // In preview mode there is no pipe server, so every pipe-backed member reports false
            // or does nothing.
            if (!Program.Preview)
            {
                this.pipeServer = new ChatPipeServer(null);
                // A catalog change only raises RefreshRequested; the merge itself waits for
                // RefreshCatalog.
                this.pipeServer.SubscribeCatalogChanged(this.RaiseRefreshRequested);
            }
        }

        public static bool HasIdentity
        {
            // With a zero length and a null buffer the call returns 122 (insufficient buffer) only
            // when the process has a package identity to copy.
            get { uint length = 0; return GetCurrentPackageFullName(ref length, null) == 122; }
        }

        public static bool IsValidId(string id) { return Regex.IsMatch(id ?? StringTable.CachedString3(), StringTable.DiscordPathPattern()); }
        public static bool IsDiscordSource(string id, string name)
        {
            // Accepted when the id contains the marker text, ignoring case. Otherwise the display
            // name must equal one of three app names, ignoring case.
            if ((id ?? StringTable.CachedString3()).IndexOf(StringTable.CachedString77(), StringComparison.OrdinalIgnoreCase) < 0) { return new[] { StringTable.DiscordAppName1(), StringTable.DiscordAppName2(), StringTable.DiscordAppName3() }.Contains(name, StringComparer.OrdinalIgnoreCase); }
            return true;
        }

        public static Notification BuildNotice(string[] lines)
        {
            // The first line is the title and the remaining lines form the body. A one-line toast
            // has an empty body and yields null, as does a blank title.
            if (lines == null || lines.Length == 0) { return null; }
            var title = lines[0].Trim();
            var text = string.Join(StringTable.BodyLineSeparator(), lines.Skip(1)).Trim();
            if (title.Length == 0 || text.Length == 0) { return null; }
            return new Notification { Name = title, Body = Notification.Summarize(text), FullBody = text, ChannelId = StringTable.CachedString3(), Activate = delegate { DialogDismisser.DismissDialog(title, text); } };
        }

        public static async Task<T> AwaitAsyncOperation<T>(Windows.Foundation.IAsyncOperation<T> op)
        {
            // Polls the status every 20 ms instead of awaiting the operation. GetResults throws
            // for a failed or canceled operation, and the operation is closed in either case.
            try { while (op.Status == Windows.Foundation.AsyncStatus.Started) { await Task.Delay(20); } return op.GetResults(); }
            finally { op.Close(); }
        }

        public static string GetNotificationAccessStatus() { if (!HasIdentity) { return StringTable.NoIdentityStatus(); } try { return Windows.UI.Notifications.Management.UserNotificationListener.Current.GetAccessStatus().ToString(); } catch { return StringTable.CachedString65(); } }

        public void RefreshCatalog(AppSettings config)
        {
            if (this.pipeServer == null || this.catalogVersion == this.pipeServer.CatalogVersion) { return; }
            this.catalogVersion = this.pipeServer.CatalogVersion;
            // The version is stored before the merge, so a given version is merged at most once.
            // CatalogChanged is raised only when MergeChats reports a change.
            if (ChatStore.MergeChats(config, this.pipeServer.Chats)) { var handler = this.CatalogChanged; if (handler != null) { handler(); } }
        }

        internal bool TryDeliverNotice(AppSettings config, Notification notice)
        {
            // Rejects the notice when the feature is disabled or its channel is blocked. A notice
            // with no channel id is also rejected whenever any chat is blocked. Rejected notices
            // are disposed here.
            if (!config.DiscordEnabled || !ChatStore.IsNotBlocked(config, notice.ChannelId) || string.IsNullOrEmpty(notice.ChannelId) && (config.DiscordBlockedChats ?? new List<string>()).Count > 0) { notice.Dispose(); return false; }
            // With a subscriber, the notice passes to it undisposed. Without one it is disposed,
            // yet the method still returns true.
            var handler = this.MessageReceived; if (handler != null) { handler(notice); } else { notice.Dispose(); }
            return true;
        }

        public Task UpdateStatus(AppSettings config, bool impersonating = true)
        {
            if (this.disposed) { return Task.FromResult(0); }
            // Writes DiscordEnabled back into the settings based on whether the install is
            // detected. The returned task is always already completed.
            if (!this.VencordInstalled) { config.DiscordEnabled = false; this.Connected = false; this.Status = StringTable.VencordMissingStatus(); return Task.FromResult(0); }
            config.DiscordEnabled = true; this.Connected = this.VencordConnected; this.Status = this.Connected ? StringTable.VencordConnectedStatus() : StringTable.VencordWaitingStatus(); return Task.FromResult(0);
        }

        public async void PollAsync(AppSettings config)
        {
            if (this.disposed || Program.Preview) { return; }
            this.RefreshCatalog(config);
            // While the feature is disabled, queued pipe notices are discarded so they are not
            // delivered after it is re-enabled.
            if (!config.DiscordEnabled) { if (this.pipeServer != null) { this.pipeServer.ClearNotifications(); } return; }
            if (this.pipeServer != null)
            {
                Notification notice;
                while ((notice = this.pipeServer.TakeNotification()) != null) { this.TryDeliverNotice(config, notice); }
                // A connected pipe makes the listener pass unnecessary.
                if (this.pipeServer.Connected) { this.Connected = true; this.Status = StringTable.VencordConnectedStatus(); this.listenSince = DateTime.UtcNow; return; }
            }
            // Guards against a second listener pass while an earlier one is still awaiting, since
            // this async void method can be re-entered.
            if (this.polling) { return; }
            this.polling = true;
            try
            {
                if (!HasIdentity) { this.Connected = false; this.Status = StringTable.NoIdentityStatus(); return; }
                var listener = Windows.UI.Notifications.Management.UserNotificationListener.Current;
                if (listener.GetAccessStatus() != Windows.UI.Notifications.Management.UserNotificationListenerAccessStatus.Allowed) { this.Connected = false; this.Status = StringTable.AccessDeniedStatus(); return; }
                // Only the first pass after start or Disconnect resets the time window and the
                // seen keys.
                if (!this.listening) { this.listening = true; this.listenSince = DateTime.UtcNow; this.seenKeys.Clear(); }
                this.Connected = true;
                this.Status = StringTable.ListeningStatus();
                // Sorted oldest first, so notices are delivered in creation order.
                var notifications = (await NotificationWatcher.AwaitAsyncOperation(listener.GetNotificationsAsync(Windows.UI.Notifications.NotificationKinds.Toast))).OrderBy(n => n.CreationTime);
                foreach (var notification in notifications)
                {
                    // Checked on every toast because Dispose or Disconnect can run during the
                    // await above.
                    if (this.disposed || !config.DiscordEnabled) { break; }
                    if (notification.CreationTime.UtcDateTime < this.listenSince) { continue; }
                    try
                    {
                        var info = notification.AppInfo;
                        if (info == null || !NotificationWatcher.IsDiscordSource(info.AppUserModelId, info.DisplayInfo.DisplayName)) { continue; }
                        var binding = notification.Notification.Visual.GetBinding(Windows.UI.Notifications.KnownNotificationBindings.ToastGeneric);
                        if (binding == null) { continue; }
                        var lines = binding.GetTextElements().Select(t => t.Text).ToArray();
                        // For example, id 7 at tick 100 with lines A and B gives 7, separator,
                        // 100, separator, then A and B joined. The same toast in a later poll
                        // gives the same key.
                        var key = notification.Id + StringTable.CachedString193() + notification.CreationTime.UtcDateTime.Ticks + StringTable.CachedString193() + string.Join(StringTable.KeyLineSeparator(), lines);
                        if (!this.seenKeys.Add(key)) { continue; }
                        // Above 512 entries the set is cleared and keeps only the current key.
                        if (this.seenKeys.Count > 512) { this.seenKeys.Clear(); this.seenKeys.Add(key); }
                        var notice = NotificationWatcher.BuildNotice(lines);
                        if (notice != null)
                        {
                            var chats = (config.DiscordChats ?? new List<Chat>()).Where(chat => chat.Name == notice.Name).ToList();
                            // A channel is assigned only when exactly one known chat has the title
                            // as its name. With zero or several matches, the notice keeps its
                            // default channel id.
                            if (chats.Count == 1) { notice.ChannelId = chats[0].Id; }
                            this.TryDeliverNotice(config, notice);
                        }
                    }
                    catch { }
                }
            }
            catch { this.Connected = false; this.Status = StringTable.CachedString65(); } finally { this.polling = false; }
        }

        /// <summary>
        /// Clearing listening makes the next successful poll start a new time window.
        /// </summary>
        public void Disconnect(AppSettings config)
        {
            config.DiscordEnabled = false;
            this.listening = false;
            this.Connected = false;
            this.Status = StringTable.DisconnectedStatus();
            this.seenKeys.Clear();
            if (this.pipeServer != null) { this.pipeServer.ClearNotifications(); }
        }

        public void Dispose()
        {
            // Makes later UpdateStatus and PollAsync calls return at once. A listener pass in
            // progress stops at its next toast.
            this.disposed = true;
            this.Connected = false;
            this.seenKeys.Clear();
            if (this.pipeServer != null) { this.pipeServer.Dispose(); }
        }

        /// <summary>
        /// Without a pipe server, all voice state reads false and TryBeginVoice returns false.
        /// </summary>
        public bool VoiceActive { get { return this.pipeServer != null && this.pipeServer.VoiceActive; } }
        public bool VoiceMuted { get { return this.pipeServer != null && this.pipeServer.VoiceMuted; } }
        public bool VoiceDeafened { get { return this.pipeServer != null && this.pipeServer.VoiceDeafened; } }
        public bool TryBeginVoice(string action) { return this.pipeServer != null && this.pipeServer.TryBeginVoice(action); }

        private void RaiseRefreshRequested()
        {
            // The handler is copied first, so a subscriber removed after the null check is still
            // called without a null reference.
            var handler = this.RefreshRequested;
            if (handler != null) { handler(); }
        }
    }
}
