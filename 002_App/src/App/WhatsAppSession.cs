using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using App.LiveMonitor;
using Localization;

namespace App
{
/// <summary>
/// The second chat bridge, built like TelegramNotifier: a web session in a BrowserForm reports its
/// state, chats, avatars and messages as JSON strings, and new messages become notifications.
/// </summary>
public sealed class WhatsAppSession : IDisposable
{
    private Action<Notification> notificationReceived;
    private Action stateChanged;
    private Action<string> avatarUpdated;
    private BrowserForm browser;
    private AppSettings settings;
    private bool connecting;
    private bool disposed;
    /// <summary>
    /// Bumped on every enable toggle and on dispose; async work drops its result once it has moved
    /// on.
    /// </summary>
    private int generation;

    public bool Connected { get; private set; }
    public string Status = StringTable.CachedString2();
    public readonly List<WhatsAppChat> Chats = new List<WhatsAppChat>();
    private readonly Dictionary<string, Bitmap> avatars = new Dictionary<string, Bitmap>(StringComparer.Ordinal);
    private readonly HashSet<string> seenMessages = new HashSet<string>(StringComparer.Ordinal);
    private readonly JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength=262_144 };
    private DateTime enabledAt=DateTime.UtcNow, lastReport=DateTime.MinValue, retryAfter=DateTime.MinValue;

    public void AddNotificationHandler(Action<Notification> handler)
    {
        // Lock-free add: if another thread swapped the field between the read and CompareExchange,
        // the returned value differs and the loop retries with it, so no handler is lost.
        for(var current=notificationReceived; ;)
        {
            var previous=current; var combined=(Action<Notification>)Delegate.Combine(previous,handler);
            current=Interlocked.CompareExchange(ref notificationReceived,combined,previous); if(ReferenceEquals(current,previous)) break;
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
    public void AddAvatarUpdatedHandler(Action<string> handler)
    {
        for(var current=avatarUpdated; ;)
        {
            var previous=current; var combined=(Action<string>)Delegate.Combine(previous,handler);
            current=Interlocked.CompareExchange(ref avatarUpdated,combined,previous); if(ReferenceEquals(current,previous)) break;
        }
    }

    /// <summary>
    /// The pattern of this service's chat ids is a hidden string the repository does not hold, so
    /// any non-blank id up to 180 characters is taken.
    /// </summary>
    public static bool IsValidChatId(string chatId)
    {
        return !string.IsNullOrWhiteSpace(chatId) && chatId.Length <= 180;
    }
    public static bool IsChatAllowed(AppSettings settings, string chatId)
    {
        return settings.WhatsAppEnabled && IsValidChatId(chatId) &&
               !(settings.WhatsAppBlockedChats ?? new List<string>()).Contains(chatId, StringComparer.Ordinal);
    }

    /// <summary>
    /// Returns a copy, which the caller disposes.
    /// </summary>
    public Image GetChatAvatar(string chatId)
    {
        // The copy lets the caller dispose its image without touching the cached bitmap, which is
        // replaced or disposed here later.
        return avatars.TryGetValue(chatId, out var avatar) ? new Bitmap(avatar) : null;
    }

    /// <summary>
    /// Enable or disable. Messages sent before the toggle are never shown afterwards.
    /// </summary>
    public void SetEnabled(AppSettings settings, bool enabled)
    {
        // Bumping generation makes pending InitializeAsync results and browser callbacks from the
        // previous toggle drop themselves. Clearing seenMessages is harmless because enabledAt now
        // rejects anything older.
        this.settings=settings; settings.WhatsAppEnabled=enabled; generation++; enabledAt=DateTime.UtcNow; seenMessages.Clear();
        if (!enabled) { Connected=false; Status=StringTable.CachedString2(); if(browser!=null){ browser.Dispose(); browser=null; } }
        else if (settings.WhatsAppLinked&&!Program.Preview) ConnectAsync(settings);
        RaiseStateChanged();
    }
    /// <summary>
    /// The periodic poll: marks the session lost after 15 seconds without a status message and
    /// reopens it while the account is linked.
    /// </summary>
    public async void ConnectAsync(AppSettings settings)
    {
        this.settings = settings;
        if (disposed || Program.Preview || !settings.WhatsAppEnabled)
            return;
        if (browser != null && browser.IsDisposed)
            browser = null;
        // Without a status report for 15 seconds the page is taken as gone, even if the browser
        // still exists.
        if (Connected && (DateTime.UtcNow - lastReport).TotalSeconds > 15)
        {
            Connected = false;
            Status = StringTable.CachedString2();
        }
        if (settings.WhatsAppLinked && browser == null && !connecting)
            await OpenBrowserAsync(null);
    }
    /// <summary>
    /// Detaches the browser from an owner window that is closing.
    /// </summary>
    public void ReleaseOwner(Form owner)
    {
        if (browser!=null && !browser.IsDisposed && ReferenceEquals(browser.Owner,owner)) browser.Owner=null;
    }
    /// <summary>
    /// The user's connect: starts the desktop app when installed, then opens the session and shows
    /// it next to the owner.
    /// </summary>
    public async Task EnableAsync(AppSettings settings, Form owner)
    {
        this.settings=settings; int ticket=generation;
        // The lookup runs off the UI thread. The ticket check afterwards drops the result if the
        // user toggled or disposed meanwhile.
        var target=await Task.Run<LaunchTarget>(() => AppLocator.Find(StringTable.gx()));
        if(disposed||ticket!=generation) return;
        target?.Launch();
        settings.WhatsAppEnabled=true; enabledAt=DateTime.UtcNow;
        await OpenBrowserAsync(owner); if(!disposed&&ticket==generation&&browser!=null&&!browser.IsDisposed) browser.ShowRelativeTo(owner);
    }
    /// <summary>
    /// Calls with no owner are automatic reconnects and wait out the 15 second back-off after a
    /// failure; a call with an owner comes from the user and does not.
    /// </summary>
    private async Task OpenBrowserAsync(Form owner)
    {
        // The back-off applies only to calls with no owner. A failure at 10:00:00 blocks polls
        // until 10:00:15 but not a user's connect.
        if (connecting || disposed || Program.Preview || (owner == null && DateTime.UtcNow < retryAfter))
            return;
        if (browser != null && !browser.IsDisposed)
            return;
        // Set before the first await so a poll arriving during InitializeAsync returns early
        // instead of opening a second browser.
        connecting = true;
        int ticket = generation;
        Status = StringTable.CachedString483();
        RaiseStateChanged();
        BrowserForm created = null;
        try
        {
            try
            {
                created = new BrowserForm(settings);
                // Assigned before initialization so the null checks in ConnectAsync and
                // OpenBrowserAsync already see this browser.
                browser = created;
                created.AddMessageListener((string json) =>
                {
                    // The captured ticket ties each listener to this browser's generation;
                    // messages from an older browser are ignored.
                    if (!disposed && ticket == generation && settings.WhatsAppEnabled)
                        HandleMessage(json, settings);
                });
                created.AddClosedListener(() =>
                {
                    if (disposed || ticket != generation)
                        return;
                    Connected = false;
                    Status = StringTable.CachedString65();
                    retryAfter = DateTime.UtcNow.AddSeconds(15);
                    // Cleared only if the field still holds this browser, so a newer one is never
                    // dropped.
                    if (ReferenceEquals(browser, created))
                        browser = null;
                    created.Dispose();
                    RaiseStateChanged();
                });
                await created.InitializeAsync();
                // A toggle or dispose during initialization makes this browser stale; it is
                // discarded without touching the state.
                if (disposed || ticket != generation)
                {
                    created.Dispose();
                    if (ReferenceEquals(browser, created))
                        browser = null;
                    return;
                }
                // Success clears the back-off so the next loss reconnects at once.
                retryAfter = DateTime.MinValue;
                Status = StringTable.CachedString2();
                RaiseStateChanged();
            }
            catch
            {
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
    private static double GetNumber(Dictionary<string, object> values, string key)
    {
        double number;
        if (!double.TryParse(JsonReader.GetString(values, key), NumberStyles.Any, CultureInfo.InvariantCulture, out number))
            return 0d;
        return number;
    }
    private static bool GetFlag(Dictionary<string, object> values, string key)
    {
        return JsonReader.GetString(values, key).Equals(StringTable.hA(), StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// The page's messages, as in TelegramNotifier: a status report with the chat list, an avatar
    /// (base64, at most 128 px), or a new message, which is shown only when sent after enabling,
    /// within 60 seconds of now, not seen before, allowed, and not in the chat open on the page.
    /// </summary>
    private void HandleMessage(string json, AppSettings settings)
    {
        // Same limit as the serializer's MaxJsonLength, checked first to skip parsing oversized
        // input.
        if (disposed || !settings.WhatsAppEnabled || json == null || json.Length > 262144)
            return;
        try
        {
            var message = serializer.Deserialize<Dictionary<string, object>>(json);
            string type = JsonReader.GetString(message, StringTable.ha());
            if (type == StringTable.EK())
            {
                lastReport = DateTime.UtcNow;
                Connected = GetFlag(message, StringTable.CachedString269());
                Status = Connected ? StringTable.CachedString783() : StringTable.CachedString2();
                if (Connected)
                {
                    settings.WhatsAppLinked = true;
                    if (message.TryGetValue(StringTable.hC(), out object chatList) && chatList is IEnumerable entries)
                    {
                        // The list is replaced only when the report carries one; a report without
                        // it keeps the previous chats.
                        Chats.Clear();
                        // At most 100 entries are read; invalid ones are skipped, not counted
                        // against the limit.
                        foreach (object item in entries.Cast<object>().Take(100))
                        {
                            if (item is Dictionary<string, object> entry)
                            {
                                string chatId = JsonReader.GetString(entry, StringTable.CachedString13());
                                string chatName = JsonReader.GetString(entry, StringTable.hc());
                                if (IsValidChatId(chatId) && !string.IsNullOrWhiteSpace(chatName) && chatName.Length <= 120)
                                    Chats.Add(new WhatsAppChat { Id = chatId, Name = chatName, Time = GetNumber(entry, StringTable.hD()) });
                            }
                        }
                    }
                    if (browser != null)
                        browser.HideWindow();
                }
                RaiseStateChanged();
                return;
            }
            string chat = JsonReader.GetString(message, StringTable.hd());
            if (!IsValidChatId(chat))
                return;
            if (type == StringTable.hE())
            {
                string data = JsonReader.GetString(message, StringTable.hE());
                // 32768 base64 characters decode to at most 24576 bytes (32768 / 4 * 3).
                if (data.Length == 0 || data.Length > 32768)
                    return;
                using (var stream = new MemoryStream(Convert.FromBase64String(data)))
                using (var image = Image.FromStream(stream))
                {
                    if (image.Width > 128 || image.Height > 128)
                        return;
                    // The cache never exceeds 128 entries. It is flushed as a whole instead of
                    // evicting one.
                    if (avatars.Count >= 128)
                    {
                        foreach (Bitmap cached in avatars.Values)
                            cached.Dispose();
                        avatars.Clear();
                    }
                    if (avatars.TryGetValue(chat, out Bitmap previous))
                        previous.Dispose();
                    // Stored at a fixed 64x64 whatever the source size up to 128 px.
                    avatars[chat] = new Bitmap(image, 64, 64);
                }
                avatarUpdated?.Invoke(chat);
                RaiseStateChanged();
                return;
            }
            if (type != StringTable.he())
                return;
            string id = JsonReader.GetString(message, StringTable.CachedString13());
            string sender = JsonReader.GetString(message, StringTable.hc());
            string text = JsonReader.GetString(message, StringTable.Eu());
            DateTime sent;
            try
            {
                // The timestamp is in milliseconds since the Unix epoch; a value outside
                // DateTime's range throws and the message is dropped.
                sent = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(GetNumber(message, StringTable.hF()));
            }
            catch
            {
                return;
            }
            // Messages up to 2 seconds before enabling are still accepted. The ±60 second window
            // rejects old and future-dated ones. seenMessages.Add comes last, so only messages
            // passing every other check are recorded, and a repeat id returns false.
            if (id.Length == 0 || id.Length > 180 || string.IsNullOrWhiteSpace(sender) || sender.Length > 120 ||
                string.IsNullOrWhiteSpace(text) || text.Length > 2000 || sent < enabledAt.AddSeconds(-2) ||
                Math.Abs((DateTime.UtcNow - sent).TotalSeconds) > 60 || !seenMessages.Add(id))
                return;
            // Bounded at 512 ids. The current id is re-added after the flush so an immediate
            // repeat is still caught.
            if (seenMessages.Count > 512)
            {
                seenMessages.Clear();
                seenMessages.Add(id);
            }
            // The id is already recorded, so a message from a blocked chat or while muted is not
            // shown later either.
            if (!IsChatAllowed(settings, chat) || settings.NotificationsMuted)
                return;
            if (GetFlag(message, StringTable.hf()) && JsonReader.GetString(message, StringTable.hG()) == chat)
                return;
            var notification = new Notification
            {
                Kind = StringTable.CachedString78(),
                Name = sender,
                Body = text.Length > 110 ? text.Substring(0, 110) + StringTable.CachedString324() : text,
                FullBody = text,
                ChannelId = chat,
                Avatar = GetChatAvatar(chat),
                Activate = () => SelectChatAsync(chat)
            };
            // A local copy guards against a handler change between the null check and the call.
            // With no handler the notification and its avatar copy are disposed here.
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
    /// A notification's click: reopens the session if needed, shows it and asks the page to open
    /// the chat.
    /// </summary>
    private async void SelectChatAsync(string chat)
    {
        if (!IsValidChatId(chat) || settings == null || !settings.WhatsAppEnabled)
            return;
        // Passing no owner means the reconnect back-off applies to a click as well.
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
    public void Dispose()
    {
        // Set before disposing the browser so its closed listener and pending async work return
        // early.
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
}
}
