/*
 * Turns JSON messages from a browser window into desktop notifications and chat state.
 * OpenBrowserAsync creates a BrowserForm and routes its messages into HandleMessage. HandleMessage
 * handles status reports, which refresh Connected, Status and Chats. It also handles base64
 * avatars, cached per chat, and new messages, which must pass duplicate, age and settings checks
 * before they reach notification handlers. A generation counter, bumped by SetEnabled and Dispose,
 * lets callbacks and awaited continuations from an older browser discard their results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Localization;

namespace App.LiveMonitor
{
public sealed class TelegramNotifier : IDisposable
{
    private Action<Notification> notificationReceived;
    private Action stateChanged;
    private Action<string> avatarUpdated;
    private BrowserForm browser;
    private AppSettings settings;
    private bool connecting;
    private bool disposed;
    /// <summary>
    /// Each connection attempt copies this into a ticket and abandons its work once they differ.
    /// For example, ticket 3 is taken, then SetEnabled raises this to 4, so the form finishing
    /// InitializeAsync disposes itself.
    /// </summary>
    private int generation;
    private bool connected;

    public bool Connected { get => connected; private set => connected = value; }
    public string Status = StringTable.hH();
    public readonly List<RecentItem> Chats = new List<RecentItem>();
    /// <summary>
    /// Owned by this instance; GetAvatar hands out copies, so callers can dispose theirs without
    /// touching the cache.
    /// </summary>
    private readonly Dictionary<string, Bitmap> avatars = new Dictionary<string, Bitmap>(StringComparer.Ordinal);
    /// <summary>
    /// Message ids already handled, cleared on SetEnabled and reset when it grows past 512 entries.
    /// </summary>
    private readonly HashSet<string> seenMessages = new HashSet<string>(StringComparer.Ordinal);
    /// <summary>
    /// The limit equals the length guard at the top of HandleMessage.
    /// </summary>
    private readonly JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength=262_144 };
    /// <summary>
    /// enabledAt rejects messages sent before enabling, lastReport lets ConnectAsync detect a
    /// silent connection, and retryAfter delays automatic reopening after a failure or close.
    /// </summary>
    private DateTime enabledAt=DateTime.UtcNow, lastReport=DateTime.MinValue, retryAfter=DateTime.MinValue;

    [DllImport("user32.dll")] private static extern IntPtr GetForegroundWindow();
    [DllImport("user32.dll")] private static extern uint GetWindowThreadProcessId(IntPtr h, out uint pid);

    /// <summary>
    /// Reads the current delegate, builds the combined one and publishes it only if the field still
    /// holds what was read. Otherwise it retries with the value CompareExchange returned, so
    /// concurrent subscribers are not lost. The other five add and remove methods use the same
    /// loop.
    /// </summary>
    public void AddNotificationHandler(Action<Notification> handler)
    {
        for(var current=notificationReceived; ;)
        {
            var previous=current; var combined=(Action<Notification>)Delegate.Combine(previous,handler);
            current=Interlocked.CompareExchange(ref notificationReceived,combined,previous); if(ReferenceEquals(current,previous)) break;
        }
    }
    public void RemoveNotificationHandler(Action<Notification> handler)
    {
        for(var current=notificationReceived; ;)
        {
            var previous=current; var reduced=(Action<Notification>)Delegate.Remove(previous,handler);
            current=Interlocked.CompareExchange(ref notificationReceived,reduced,previous); if(ReferenceEquals(current,previous)) break;
        }
    }
    public void AddStateChangedHandler(Action handler)
    {
        for(var current=stateChanged; ;)
        {
            var previous=current; var combined=(Action)Delegate.Combine(previous,handler);
            current=Interlocked.CompareExchange(ref stateChanged,combined,previous); if(ReferenceEquals(current,previous)) break;
        }
    }
    public void RemoveStateChangedHandler(Action handler)
    {
        for(var current=stateChanged; ;)
        {
            var previous=current; var reduced=(Action)Delegate.Remove(previous,handler);
            current=Interlocked.CompareExchange(ref stateChanged,reduced,previous); if(ReferenceEquals(current,previous)) break;
        }
    }
    public void AddAvatarHandler(Action<string> handler)
    {
        for(var current=avatarUpdated; ;)
        {
            var previous=current; var combined=(Action<string>)Delegate.Combine(previous,handler);
            current=Interlocked.CompareExchange(ref avatarUpdated,combined,previous); if(ReferenceEquals(current,previous)) break;
        }
    }
    public void RemoveAvatarHandler(Action<string> handler)
    {
        for(var current=avatarUpdated; ;)
        {
            var previous=current; var reduced=(Action<string>)Delegate.Remove(previous,handler);
            current=Interlocked.CompareExchange(ref avatarUpdated,reduced,previous); if(ReferenceEquals(current,previous)) break;
        }
    }

    /// <summary>
    /// Compares the owning process of the foreground window with two names from the string table,
    /// ignoring case. Any failure, such as the process exiting between the two calls, gives false.
    /// </summary>
    public static bool IsTelegramForeground()
    {
        try
        {
            GetWindowThreadProcessId(GetForegroundWindow(), out uint pid);
            var name = Process.GetProcessById((int)pid).ProcessName;
            return name.Equals(StringTable.gY(), StringComparison.OrdinalIgnoreCase) ||
                   name.Equals(StringTable.Hy(), StringComparison.OrdinalIgnoreCase);
        }
        catch { return false; }
    }

    /// <summary>
    /// Rejects one string-table value and otherwise requires a regex match; null is swapped for a
    /// table string before matching, so it does not throw here.
    /// </summary>
    public static bool IsChatIdValid(string chatId)
    {
        return chatId != StringTable.CachedString316() && Regex.IsMatch(chatId ?? StringTable.CachedString3(), StringTable.HZ());
    }
    /// <summary>
    /// A null blocked list counts as empty, and ids are compared ordinally.
    /// </summary>
    public static bool CanNotify(AppSettings settings, string chatId)
    {
        return settings.TelegramEnabled && IsChatIdValid(chatId) &&
               !(settings.TelegramBlockedChats ?? new List<string>()).Contains(chatId, StringComparer.Ordinal);
    }

    /// <summary>
    /// Returns a new Bitmap the caller owns, or null when no avatar is cached for the chat.
    /// </summary>
    public Image GetAvatar(string chatId)
    {
        return avatars.TryGetValue(chatId, out var avatar)
    ? new Bitmap(avatar) : null;
    }
    /// <summary>
    /// Bumping generation and clearing the seen ids stops callbacks from an earlier browser and
    /// restarts the age window. Disabling drops the browser; enabling reconnects only when already
    /// linked and not in preview.
    /// </summary>
    public void SetEnabled(AppSettings settings, bool enabled)
    {
        this.settings=settings; settings.TelegramEnabled=enabled; generation++; enabledAt=DateTime.UtcNow; seenMessages.Clear();
        if (!enabled) { Connected=false; Status=StringTable.Hz(); if(browser!=null){ browser.Dispose(); browser=null; } }
        else if (settings.TelegramLinked&&!Program.Preview) ConnectAsync(settings);
        RaiseStateChanged();
    }
    /// <summary>
    /// Marks the connection lost when no status report came for over 15 seconds; a report 20
    /// seconds old flips Connected to false. It then opens a browser only if linked, none exists
    /// and none is being created.
    /// </summary>
    public async void ConnectAsync(AppSettings settings)
    {
        this.settings = settings;
        if (disposed || Program.Preview || !settings.TelegramEnabled)
            return;
        if (browser != null && browser.IsDisposed)
            browser = null;
        if (Connected && (DateTime.UtcNow - lastReport).TotalSeconds > 15)
        {
            Connected = false;
            Status = StringTable.TW();
        }
        if (settings.TelegramLinked && browser == null && !connecting)
            await OpenBrowserAsync(null);
    }
    /// <summary>
    /// Detaching keeps the browser alive when that owner form closes, since WinForms closes owned
    /// forms with their owner.
    /// </summary>
    public void ReleaseOwner(Form owner)
    {
        if (browser!=null && !browser.IsDisposed && ReferenceEquals(browser.Owner,owner)) browser.Owner=null;
    }
    /// <summary>
    /// The ticket taken before the thread-pool search makes the method stop if SetEnabled or
    /// Dispose ran meanwhile. Passing owner to OpenBrowserAsync skips the retryAfter delay, so a
    /// user-driven enable opens at once.
    /// </summary>
    public async Task EnableAsync(AppSettings settings, Form owner)
    {
        this.settings=settings; int ticket=generation;
        var target=await Task.Run<LaunchTarget>(FindTelegram);
        if(disposed||ticket!=generation) return;
        target?.Launch();
        settings.TelegramEnabled=true; enabledAt=DateTime.UtcNow;
        await OpenBrowserAsync(owner); if(!disposed&&ticket==generation&&browser!=null&&!browser.IsDisposed) browser.ShowRelativeTo(owner);
    }
    /// <summary>
    /// Calls without an owner respect retryAfter; the connecting flag, reset in the finally block,
    /// keeps overlapping calls from creating two forms.
    /// </summary>
    private async Task OpenBrowserAsync(Form owner)
    {
        if (connecting || disposed || Program.Preview || (owner == null && DateTime.UtcNow < retryAfter))
            return;
        if (browser != null && !browser.IsDisposed)
            return;
        connecting = true;
        int ticket = generation;
        Status = StringTable.eh();
        RaiseStateChanged();
        BrowserForm created = null;
        try
        {
            try
            {
                created = new BrowserForm(settings);
                // Stored before initialization so other callers see a live form and return early
                // instead of creating another.
                browser = created;
                created.AddMessageListener((string json) =>
                {
                    // Messages from a form whose ticket is outdated are ignored.
                    if (!disposed && ticket == generation && settings.TelegramEnabled)
                        HandleMessage(json, settings, IsTelegramForeground());
                });
                // On close, the notifier marks itself disconnected and delays automatic reopening
                // by 15 seconds. It clears the field only if it still points to this form, so a
                // newer browser is kept.
                created.AddClosedListener(() =>
                {
                    if (disposed || ticket != generation)
                        return;
                    Connected = false;
                    Status = StringTable.CachedString65();
                    retryAfter = DateTime.UtcNow.AddSeconds(15);
                    if (ReferenceEquals(browser, created))
                        browser = null;
                    created.Dispose();
                    RaiseStateChanged();
                });
                await created.InitializeAsync();
                // The generation may have changed during the await; a stale form is discarded
                // rather than kept.
                if (disposed || ticket != generation)
                {
                    created.Dispose();
                    if (ReferenceEquals(browser, created))
                        browser = null;
                    return;
                }
                // Success lifts the retry delay; Status shows the not-connected text until a
                // status report arrives.
                retryAfter = DateTime.MinValue;
                Status = StringTable.hB();
                RaiseStateChanged();
            }
            catch
            {
                // Mirrors the close handler: dispose the form, clear the field if it is this form,
                // and wait 15 seconds before retrying automatically.
                if (created != null)
                    created.Dispose();
                if (ReferenceEquals(browser, created))
                    browser = null;
                Connected = false;
                Status = StringTable.CachedString65();
                retryAfter = DateTime.UtcNow.AddSeconds(15);
                RaiseStateChanged();
            }
        }
        finally
        {
            connecting = false;
        }
    }
    /// <summary>
    /// A missing key yields the table default; values are formatted with the invariant culture, so
    /// numbers come back with a dot decimal separator.
    /// </summary>
    private static string GetString(Dictionary<string, object> values, string key)
    {
        object value;
        if(!values.TryGetValue(key,out value))
            return StringTable.CachedString3();
        return Convert.ToString(value,CultureInfo.InvariantCulture)??StringTable.CachedString3();
    }
    /// <summary>
    /// Parses the GetString text with NumberStyles.Any, so "1.5e3" gives 1500; missing or
    /// unparsable values give the fallback.
    /// </summary>
    private static double GetNumber(Dictionary<string, object> values, string key, double fallback = 0d)
    {
        double number;
        if (!double.TryParse(GetString(values, key), NumberStyles.Any, CultureInfo.InvariantCulture, out number))
            return fallback;
        return number;
    }
    /// <summary>
    /// True only when the value equals one string-table value, ignoring case.
    /// </summary>
    private static bool GetFlag(Dictionary<string, object> values, string key)
    {
        return GetString(values, key).Equals(StringTable.hA(), StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// The empty catch at the end drops any message whose JSON, base64 or image data fails to
    /// parse.
    /// </summary>
    internal void HandleMessage(string json, AppSettings settings, bool telegramForeground)
    {
        if (disposed || !settings.TelegramEnabled || json == null || json.Length > 262144)
            return;
        try
        {
            var message = serializer.Deserialize<Dictionary<string, object>>(json);
            string type = GetString(message, StringTable.ha());
            if (type == StringTable.EK())
            {
                lastReport = DateTime.UtcNow;
                Connected = GetFlag(message, StringTable.CachedString269());
                Status = Connected ? StringTable.hb() : StringTable.hB();
                if (Connected)
                {
                    settings.TelegramLinked = true;
                    // Chats is replaced only when the report carries a list. At most 100 entries
                    // are read, and entries with invalid ids or blank names longer than 120
                    // characters are skipped.
                    if (message.TryGetValue(StringTable.hC(), out object chatList) && chatList is IEnumerable entries)
                    {
                        Chats.Clear();
                        foreach (object item in entries.Cast<object>().Take(100))
                        {
                            if (item is Dictionary<string, object> entry)
                            {
                                string chatId = GetString(entry, StringTable.CachedString13());
                                string chatName = GetString(entry, StringTable.hc());
                                if (IsChatIdValid(chatId) && !string.IsNullOrWhiteSpace(chatName) && chatName.Length <= 120)
                                {
                                    Chats.Add(new RecentItem
                                    {
                                        Id = chatId,
                                        Name = chatName,
                                        IsGroup = chatId.StartsWith(StringTable.ET(), StringComparison.Ordinal),
                                        Time = GetNumber(entry, StringTable.hD(), 0d)
                                    });
                                }
                            }
                        }
                    }
                    // Once connected, the browser window is hidden.
                    if (browser != null)
                        browser.HideWindow();
                }
                RaiseStateChanged();
                return;
            }
            // Avatar and message reports both need a valid chat id.
            string chat = GetString(message, StringTable.hd());
            if (!IsChatIdValid(chat))
                return;
            if (type == StringTable.hE())
            {
                string data = GetString(message, StringTable.hE());
                // 32768 base64 characters decode to at most 24576 bytes.
                if (data.Length == 0 || data.Length > 32768)
                    return;
                byte[] bytes = Convert.FromBase64String(data);
                using (var stream = new MemoryStream(bytes))
                using (var image = Image.FromStream(stream))
                {
                    if (image.Width > 128 || image.Height > 128)
                        return;
                    // When 128 avatars are cached, the whole cache is disposed and emptied rather
                    // than evicting one entry.
                    if (avatars.Count >= 128)
                    {
                        foreach (Bitmap cached in avatars.Values)
                            cached.Dispose();
                        avatars.Clear();
                    }
                    if (avatars.TryGetValue(chat, out Bitmap previous))
                        previous.Dispose();
                    // Scaled to 64 by 64 whatever the source aspect ratio.
                    avatars[chat] = new Bitmap(image, 64, 64);
                }
                avatarUpdated?.Invoke(chat);
                RaiseStateChanged();
                return;
            }
            if (type != StringTable.he())
                return;
            string id = GetString(message, StringTable.CachedString13());
            string sender = GetString(message, StringTable.hc());
            string text = GetString(message, StringTable.Eu());
            double millis = GetNumber(message, StringTable.hF(), 0d);
            DateTime sent;
            try
            {
                // Milliseconds since the Unix epoch; a value out of DateTime range throws and the
                // message is dropped.
                sent = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(millis);
            }
            catch
            {
                return;
            }
            // The id is recorded only after every earlier check passes, because || stops at the
            // first failure. Enabled at 12:00:00, a message sent at 11:59:59 passes the 2-second
            // slack, but one sent at 11:59:57 is dropped. Clock skew beyond 60 seconds either way
            // is also rejected.
            if (id.Length == 0 || id.Length > 180 || string.IsNullOrWhiteSpace(sender) || sender.Length > 120 ||
                string.IsNullOrWhiteSpace(text) || text.Length > 2000 || sent < enabledAt.AddSeconds(-2) ||
                Math.Abs((DateTime.UtcNow - sent).TotalSeconds) > 60 || !seenMessages.Add(id))
                return;
            // Starts over but keeps the current id, so an immediate repeat is still caught.
            if (seenMessages.Count > 512)
            {
                seenMessages.Clear();
                seenMessages.Add(id);
            }
            // Checked after recording the id, so muted or blocked messages are not handled again
            // later.
            if (!CanNotify(settings, chat) || settings.NotificationsMuted)
                return;
            // No notification when that chat is already open, or when the app is in front and the
            // page reports zero for the count field; a missing field reads as -1 and does not
            // suppress.
            bool chatOpen = GetFlag(message, StringTable.hf()) && GetString(message, StringTable.hG()) == chat;
            bool alreadySeen = telegramForeground && GetNumber(message, StringTable.hg(), -1d) == 0d;
            if (chatOpen || alreadySeen)
                return;
            // Body is cut to 110 characters plus a suffix, while FullBody keeps the whole text;
            // Activate reopens this chat.
            var notification = new Notification
            {
                Kind = StringTable.CachedString249(),
                Name = sender,
                Body = text.Length > 110 ? text.Substring(0, 110) + StringTable.CachedString324() : text,
                FullBody = text,
                ChannelId = chat,
                Avatar = GetAvatar(chat),
                Activate = () => SelectChatAsync(chat)
            };
            // A local copy avoids a race with unsubscribing. Without subscribers the notification
            // is disposed, since it holds its own avatar copy.
            var handler = notificationReceived;
            if (handler != null)
                handler(notification);
            else
                notification.Dispose();
        }
        catch
        {
        }
    }
    /// <summary>
    /// Reopens the browser if needed, subject to the retry delay because no owner is passed. It
    /// then shows the browser and posts the chat id to the page.
    /// </summary>
    public async void SelectChatAsync(string chat)
    {
        if (!IsChatIdValid(chat) || settings == null || !settings.TelegramEnabled)
            return;
        await OpenBrowserAsync(null);
        if (browser == null || browser.IsDisposed)
            return;
        browser.ShowRelativeTo(null);
        await browser.PostMessageToPageAsync(chat);
    }
    private void RaiseStateChanged()
    {
        stateChanged?.Invoke();
    }
    /// <summary>
    /// Bumping generation makes pending continuations and listeners exit. The disposed flag keeps
    /// later connect calls from creating a new form.
    /// </summary>
    public void Dispose()
    {
        disposed = true;
        generation++;
        if (browser != null)
            browser.Dispose();
        foreach (Bitmap avatar in avatars.Values)
            avatar.Dispose();
        avatars.Clear();
        Chats.Clear();
        seenMessages.Clear();
    }
    /// <summary>
    /// Looks up a launch target by the first foreground process name; a null result is tolerated by
    /// the ?. call in EnableAsync.
    /// </summary>
    private static LaunchTarget FindTelegram()
    {
        return AppLocator.Find(StringTable.gY());
    }
}
}
