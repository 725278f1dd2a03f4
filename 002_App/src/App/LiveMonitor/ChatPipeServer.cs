/*
 * Runs a background named-pipe server that reads one newline-terminated JSON message per client
 * connection and uses it to keep presence, a chat catalog, a notification queue and voice state.
 * Run creates a pipe that only the current user can open, reads one line and offers it first to
 * ApplyVoiceCommand. Lines that ApplyVoiceCommand does not answer go through HandleMessage to
 * Ingest, which updates state under _gate. UI code reads the locked properties, drains
 * notifications with TakeNotification and hears of catalog changes through
 * SubscribeCatalogChanged. Dispose ends the loop by closing the pipe the thread waits on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using ActionBar;
using Localization;

namespace App.LiveMonitor
{
  public sealed class ChatPipeServer : IDisposable
  {
    /// <summary>
    /// Set by Dispose and read by the server thread without the lock; it is volatile so the loop
    /// sees the change on its next check.
    /// </summary>
    private volatile bool _stop;
    /// <summary>
    /// Guards every field below except _catalogChanged. Monitor locks are re-entrant, so locked
    /// properties such as Connected can be read while the lock is already held.
    /// </summary>
    private readonly object _gate = new object();
    private readonly Queue<Notification> _notifications = new Queue<Notification>();
    /// <summary>
    /// Holds IDs of accepted notifications so repeats can be dropped. It is emptied once it reaches
    /// 512 entries, so repeats are only caught among IDs seen since the last clear.
    /// </summary>
    private readonly HashSet<string> _notificationIds = new HashSet<string>();
    /// <summary>
    /// Holds the pipe instance that is waiting or connected, so that Dispose can close it and
    /// unblock WaitForConnection. It is null between instances.
    /// </summary>
    private NamedPipeServerStream _server;
    private readonly string _pipeName;
    /// <summary>
    /// Time of the last heartbeat, notification or voice-state message. Connected compares it with
    /// a 13-second window, and MinValue means not connected.
    /// </summary>
    private DateTime _extensionLastSeen = DateTime.MinValue;
    private readonly Dictionary<string, Chat> _chats = new Dictionary<string, Chat>();
    /// <summary>
    /// Upsert raises this on every real change, and HandleMessage compares it before and after
    /// Ingest.
    /// </summary>
    private int _catalogVersion;
    /// <summary>
    /// Multicast delegate that is changed only through the compare-exchange loops in
    /// SubscribeCatalogChanged and UnsubscribeCatalogChanged.
    /// </summary>
    private Action _catalogChanged;
    private string _voiceChannelId = StringTable.CachedString3();
    /// <summary>
    /// Pending voice action set by TryBeginVoice: its ID, its kind and the channel it was issued
    /// for. ApplyVoiceCommand returns them to the client until they are acknowledged or expire.
    /// </summary>
    private string _voiceActionId = StringTable.CachedString3();
    private string _voiceActionType = StringTable.CachedString3();
    private string _voiceActionChannelId = StringTable.CachedString3();
    private DateTime _voiceLastSeen = DateTime.MinValue;
    private DateTime _voiceActionTime = DateTime.MinValue;
    private bool _voiceMuted;
    private bool _voiceDeafened;
    private bool _voiceRestricted;

    /// <summary>
    /// A null pipeName falls back to the per-user PipeName. The pipe loop starts on a background
    /// thread before the constructor returns, and that thread does not keep the process alive.
    /// </summary>
    public ChatPipeServer(string pipeName = null)
    {
      _pipeName = pipeName ?? PipeName;
      Thread thread = new Thread(Run);
      thread.IsBackground = true;
      thread.Name = StringTable.DiscordBridgeThreadName();
      thread.Start();
    }

    /// <summary>
    /// Serves one client per pipe instance: each pass creates a pipe, waits for a connection,
    /// answers a single line and then disposes the instance, so a client reconnects for every
    /// message. Any exception ends the pass, including the one raised when Dispose closes the pipe;
    /// unless the server is stopping, the loop waits 100 ms and tries again.
    /// </summary>
    private void Run()
    {
      while (!_stop)
      {
        try
        {
          PipeSecurity security = new PipeSecurity();
          // Blocks inherited rules and keeps none of them, so the only entry is the current user's
          // full-control rule added next.
          security.SetAccessRuleProtection(true, false);
          security.AddAccessRule(new PipeAccessRule(WindowsIdentity.GetCurrent().User, PipeAccessRights.FullControl, AccessControlType.Allow));
          using (NamedPipeServerStream server = CreateSecuredPipe(_pipeName, security))
          {
            // Checking _stop under the lock before publishing the pipe covers the case where
            // Dispose runs after the pipe is created but before _server is set, which would
            // otherwise leave WaitForConnection blocked.
            lock (_gate)
            {
              if (_stop)
              {
                break;
              }

              _server = server;
            }

            server.WaitForConnection();
            // A message must end in a newline within the first 8192 bytes; if the buffer fills
            // first, the loop ends without a reply.
            byte[] buffer = new byte[8192];
            int used = 0;
            bool handled = false;
            while (used < buffer.Length && !handled && !_stop)
            {
              // Each read gets 1500 ms. A client that stalls longer is dropped when the using
              // block disposes the pipe.
              IAsyncResult read = server.BeginRead(buffer, used, buffer.Length - used, null, null);
              if (!read.AsyncWaitHandle.WaitOne(1500))
              {
                read.AsyncWaitHandle.Close();
                break;
              }
              int count = server.EndRead(read);
              read.AsyncWaitHandle.Close();
              // Zero bytes means the client closed its end before sending a newline.
              if (count == 0)
              {
                break;
              }
              used += count;
              // Rescans from the start of the buffer after every read and stops at the first
              // newline (byte 10); any bytes after it are ignored.
              for (int i = 0; i < used; i++)
              {
                if (buffer[i] == 10)
                {
                  string raw = Encoding.UTF8.GetString(buffer, 0, i);
                  if (raw == StringTable.DiscordStatusPing())
                  {
                    // Presence probe, answered with one byte: 2 when Connected, otherwise 1.
                    server.WriteByte(Connected ? (byte)2 : (byte)1);
                  }
                  else
                  {
                    // Voice messages get a JSON reply line. A null result means the line was not a
                    // voice message, so it is passed to the catalog path and acknowledged with
                    // byte 1.
                    string response = ApplyVoiceCommand(raw);
                    if (response == null)
                    {
                      HandleMessage(raw);
                      server.WriteByte(1);
                    }
                    else
                    {
                      byte[] body = Encoding.UTF8.GetBytes(response);
                      server.Write(body, 0, body.Length);
                    }
                  }
                  server.Flush();
                  handled = true;
                  break;
                }
              }
            }
          }
        }
        catch
        {
          // After Dispose, the loop condition ends the thread at once. Otherwise the pause stops a
          // lasting failure, such as the pipe name already being in use, from spinning.
          if (!_stop)
          {
            Thread.Sleep(100);
          }
        }
        finally
        {
          lock (_gate)
          {
            _server = null;
          }
        }
      }
    }

    /// <summary>
    /// Ingests one message and raises _catalogChanged only when the catalog version moved.
    /// Subscribers run on the calling thread outside _gate, and any exception they throw is
    /// swallowed here.
    /// </summary>
    internal void HandleMessage(string raw)
    {
      int previous = CatalogVersion;
      Ingest(raw);
      if (previous != CatalogVersion && _catalogChanged != null)
      {
        try
        {
          _catalogChanged();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Parses a JSON object of at most 8192 characters and branches on its type field. A closed
    /// message clears presence, a heartbeat refreshes presence and merges up to 10 chats, a
    /// notification is checked and queued, and other types are ignored. Any exception, from
    /// malformed JSON to a failed cast, is swallowed.
    /// </summary>
    private void Ingest(string raw)
    {
      Dictionary<string, object> data;
      string type;
      object chatsObject;
      string id;
      string channel;
      string title;
      string preview;
      double timestamp;
      DateTime sentAt;
      try
      {
        data = new JavaScriptSerializer { MaxJsonLength = 8192 }.Deserialize<Dictionary<string, object>>(raw);
        type = Text(data, StringTable.DiscordKeyType());
        lock (_gate)
        {
          if (type == StringTable.DiscordTypeClosed())
          {
            // MinValue makes Connected false at once instead of waiting out the 13-second window.
            _extensionLastSeen = DateTime.MinValue;
            return;
          }

          if (type == StringTable.DiscordTypeHeartbeat())
          {
            _extensionLastSeen = DateTime.UtcNow;

            if (data.TryGetValue(StringTable.DiscordKeyChats(), out chatsObject))
            {
              IEnumerable chatList = chatsObject as IEnumerable;
              if (chatList != null)
              {
                int received = 0;
                foreach (object item in chatList)
                {
                  // Only the first 10 entries are read; the 11th stops the loop.
                  if (++received > 10)
                  {
                    break;
                  }
                  Dictionary<string, object> entry = item as Dictionary<string, object>;
                  if (entry != null)
                  {
                    // Items that are not JSON objects are skipped. Activity goes through
                    // ChatStore.SnowflakeToTimestamp, and the chat goes through Upsert's checks.
                    Upsert(new Chat { Id = Text(entry, StringTable.CachedString13()), Name = Text(entry, StringTable.DiscordKeyName()), IsGroup = Text(entry, StringTable.DiscordKeyKind()) == StringTable.DiscordFlagTrue(), LastActivity = ChatStore.SnowflakeToTimestamp(Text(entry, StringTable.DiscordKeyActivity())) });
                  }
                }
              }
            }

            return;
          }

          if (type != StringTable.DiscordTypeNotification())
          {
            return;
          }

          id = Text(data, StringTable.CachedString13());
          channel = Text(data, StringTable.DiscordKeyChannel());
          title = Text(data, StringTable.DiscordKeyName());
          preview = Text(data, StringTable.DiscordKeyBody());
          // The time field is read as milliseconds since the Unix epoch; a value that will not
          // parse drops the notification.
          if (!double.TryParse(Text(data, StringTable.DiscordKeyTime()), NumberStyles.Any, CultureInfo.InvariantCulture, out timestamp))
          {
            return;
          }
          try
          {
            // AddMilliseconds throws for values outside the DateTime range, and that case also
            // drops the notification.
            sentAt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(timestamp);
          }
          catch
          {
            return;
          }
          // A notification is accepted only if it was sent within 60 seconds of now in either
          // direction, both IDs pass NotificationWatcher.IsValidId, the title is non-blank and at
          // most 100 characters, the preview is non-blank and at most 1001 characters, and the ID
          // is new. For example, a notification stamped 61 seconds ago is dropped.
          if (Math.Abs((DateTime.UtcNow - sentAt).TotalSeconds) > 60 || !NotificationWatcher.IsValidId(id) || !NotificationWatcher.IsValidId(channel) || string.IsNullOrWhiteSpace(title) || title.Length > 100 || string.IsNullOrWhiteSpace(preview) || preview.Length > 1001 || _notificationIds.Contains(id))
          {
            return;
          }

          if (_notificationIds.Count >= 512)
          {
            _notificationIds.Clear();
          }

          _notificationIds.Add(id);
          // A notification also counts as a sign of life for Connected.
          _extensionLastSeen = DateTime.UtcNow;
          // The notification's channel becomes a catalog entry, named after the sender when one is
          // given and otherwise after the title.
          Upsert(new Chat
          {
            Id = channel,
            Name = string.IsNullOrWhiteSpace(Text(data, StringTable.DiscordKeySender())) ? title : Text(data, StringTable.DiscordKeySender()),
            IsGroup = Text(data, StringTable.DiscordKeyKind()) == StringTable.DiscordFlagTrue(),
            LastActivity = ChatStore.ClampTimestamp((long)timestamp)
          });
          // Keeps at most 16 queued notifications; the oldest are disposed to make room.
          while (_notifications.Count >= 16)
          {
            _notifications.Dequeue().Dispose();
          }

          // The avatar URL is kept only if ImageLoader.IsValidUrl accepts it. Activation opens
          // StringTable.IntentPrefix() followed by the channel ID captured in the closure.
          _notifications.Enqueue(new Notification
          {
            Name = title,
            Body = Notification.Summarize(preview),
            FullBody = preview,
            ChannelId = channel,
            AvatarUrl = ImageLoader.IsValidUrl(Text(data, StringTable.DiscordKeyAvatar())) ? Text(data, StringTable.DiscordKeyAvatar()) : StringTable.CachedString3(),
            Activate = delegate { Program.OpenUrl(StringTable.IntentPrefix() + channel); }
          });
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Merges one chat into the catalog; callers hold _gate. An unchanged entry whose stored
    /// activity is at least as new is skipped, and new IDs are refused once 500 chats are stored.
    /// Stored activity never goes backwards: an entry at 500 updated with a new name and activity
    /// 400 keeps 500 and still bumps the version.
    /// </summary>
    private void Upsert(Chat chat)
    {
      if (!ChatStore.IsValidChat(chat))
      {
        return;
      }

      Chat old;
      if (_chats.TryGetValue(chat.Id, out old) && old.Name == chat.Name && old.IsGroup == chat.IsGroup && old.LastActivity >= chat.LastActivity)
      {
        return;
      }

      if (_chats.Count >= 500 && !_chats.ContainsKey(chat.Id))
      {
        return;
      }

      if (old != null)
      {
        chat.LastActivity = Math.Max(old.LastActivity, chat.LastActivity);
      }

      _chats[chat.Id] = chat;
      _catalogVersion++;
    }

    /// <summary>
    /// Reads a value as an invariant-culture string; a missing key yields
    /// StringTable.CachedString3().
    /// </summary>
    private static string Text(Dictionary<string, object> values, string key)
    {
      object value;
      return values.TryGetValue(key, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : StringTable.CachedString3();
    }

    /// <summary>
    /// Returns the oldest notification, or null when none is queued. Once dequeued it is no longer
    /// disposed by ClearNotifications or Dispose, so the caller owns it.
    /// </summary>
    public Notification TakeNotification()
    {
      lock (_gate)
      {
        return _notifications.Count > 0 ? _notifications.Dequeue() : null;
      }
    }

    public void ClearNotifications()
    {
      lock (_gate)
      {
        while (_notifications.Count > 0)
        {
          _notifications.Dequeue().Dispose();
        }
      }
    }

    /// <summary>
    /// Setting _stop before closing the pipe makes the exception from WaitForConnection or a read
    /// end the loop instead of retrying. ClearNotifications takes _gate again, which Monitor
    /// allows.
    /// </summary>
    public void Dispose()
    {
      _stop = true;
      lock (_gate)
      {
        if (_server != null)
        {
          _server.Dispose();
        }
        ClearNotifications();
      }
    }

    /// <summary>
    /// The upper-cased user name is hashed with SHA-256 and turned into hex by BitConverter.
    /// StringTable.DashSeparator() is then replaced, and the result is lower-cased, cut to 24
    /// characters and put after the StringTable prefix. Because of the upper-casing, the name is
    /// the same whatever case the user name is reported in.
    /// </summary>
    public static string PipeName
    {
      get
      {
        using (SHA256 sha = SHA256.Create())
        {
          return StringTable.DiscordPipePrefix() + BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.UserName.ToUpperInvariant()))).Replace(StringTable.DashSeparator(), StringTable.CachedString3()).ToLowerInvariant().Substring(0, 24);
        }
      }
    }

    public bool Connected
    {
      get
      {
        lock (_gate)
        {
          // True only if a heartbeat, notification or voice-state message arrived within the last
          // 13 seconds.
          return DateTime.UtcNow - _extensionLastSeen < TimeSpan.FromSeconds(13);
        }
      }
    }

    public int CatalogVersion
    {
      get
      {
        lock (_gate)
        {
          return _catalogVersion;
        }
      }
    }

    public List<Chat> Chats
    {
      get
      {
        lock (_gate)
        {
          // Builds a new list from each stored chat's Clone, ordered by LastActivity with the
          // newest first, so the caller never holds the dictionary itself.
          return _chats.Values.Select(c => c.Clone()).OrderByDescending(c => c.LastActivity).ToList();
        }
      }
    }

    /// <summary>
    /// Adds a handler without taking _gate. It publishes the combined delegate only if no other
    /// thread replaced the field in the meantime, and otherwise retries, so concurrent
    /// subscriptions are not lost.
    /// </summary>
    public void SubscribeCatalogChanged(Action value)
    {
      Action current = _catalogChanged;
      Action assumed;
      do
      {
        assumed = current;
        Action next = (Action)Delegate.Combine(assumed, value);
        current = Interlocked.CompareExchange(ref _catalogChanged, next, assumed);
      }
      while ((object)current != (object)assumed);
    }

    /// <summary>
    /// Uses the same retry loop as SubscribeCatalogChanged to remove the handler; removing one that
    /// is absent leaves the delegate unchanged.
    /// </summary>
    public void UnsubscribeCatalogChanged(Action value)
    {
      Action current = _catalogChanged;
      Action assumed;
      do
      {
        assumed = current;
        Action next = (Action)Delegate.Remove(assumed, value);
        current = Interlocked.CompareExchange(ref _catalogChanged, next, assumed);
      }
      while ((object)current != (object)assumed);
    }

    /// <summary>
    /// Follows the field order of the Win32 SECURITY_ATTRIBUTES structure (size, descriptor
    /// pointer, inherit flag), which CreateNamedPipe reads by position; reordering the fields would
    /// break the call.
    /// </summary>
    private struct SecurityAttributes
    {
      public int Length;
      public IntPtr Descriptor;
      [MarshalAs(UnmanagedType.Bool)] public bool Inherit;
    }

    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern Microsoft.Win32.SafeHandles.SafePipeHandle CreateNamedPipe(string name, uint open, uint pipeMode, uint maxInstances, uint outSize, uint inSize, uint timeout, ref SecurityAttributes attributes);

    /// <summary>
    /// Creates the pipe through CreateNamedPipe so the security descriptor applies from the moment
    /// the pipe exists, then wraps the handle in a NamedPipeServerStream. On failure it throws
    /// Win32Exception with the system error code, which Run catches.
    /// </summary>
    internal static NamedPipeServerStream CreateSecuredPipe(string name, PipeSecurity security)
    {
      byte[] descriptor = security.GetSecurityDescriptorBinaryForm();
      // The bytes are pinned so the garbage collector cannot move them while the native call reads
      // them through the pointer. The pin is released in finally once the call has returned.
      GCHandle pinned = GCHandle.Alloc(descriptor, GCHandleType.Pinned);
      try
      {
        SecurityAttributes attributes = new SecurityAttributes
        {
          Length = Marshal.SizeOf(typeof(SecurityAttributes)),
          Descriptor = pinned.AddrOfPinnedObject(),
          Inherit = false
        };
        const uint bidirectional = 3;
        // With the first-instance flag, creation fails if a pipe of this name already exists, and
        // with one instance allowed no second server can open under it. Overlapped mode is needed
        // for the BeginRead timeouts in Run.
        const uint firstInstance = 0x00080000;
        const uint overlapped = 0x40000000;
        const uint notRemote = 8;
        const uint singleInstance = 1;
        Microsoft.Win32.SafeHandles.SafePipeHandle safe = CreateNamedPipe(StringTable.PipeRoot() + name, bidirectional | firstInstance | overlapped, notRemote, singleInstance, 8192, 8192, 0, ref attributes);
        if (safe.IsInvalid)
        {
          // The error code is read before Dispose, which could overwrite the thread's last error.
          int error = Marshal.GetLastWin32Error();
          safe.Dispose();
          throw new Win32Exception(error);
        }

        try
        {
          // isAsync is true to match the overlapped handle. If wrapping fails, the handle is
          // disposed here because nothing else owns it yet.
          return new NamedPipeServerStream(PipeDirection.InOut, true, false, safe);
        }
        catch
        {
          safe.Dispose();
          throw;
        }
      }
      finally
      {
        pinned.Free();
      }
    }

    /// <summary>
    /// Voice counts as active only when the client is connected, the restricted flag was last
    /// reported true, a channel is set, and a voice-state message arrived less than 2.5 seconds
    /// ago.
    /// </summary>
    public bool VoiceActive
    {
      get
      {
        lock (_gate)
        {
          return Connected && _voiceRestricted && _voiceChannelId.Length > 0 && (DateTime.UtcNow - _voiceLastSeen).TotalSeconds < 2.5;
        }
      }
    }

    public bool VoiceMuted
    {
      get
      {
        lock (_gate)
        {
          return _voiceMuted;
        }
      }
    }

    public bool VoiceDeafened
    {
      get
      {
        lock (_gate)
        {
          return _voiceDeafened;
        }
      }
    }

    /// <summary>
    /// Queues one voice action for the client. It is refused unless voice is active, the action
    /// matches one of three StringTable values, and no earlier action under 3 seconds old is still
    /// pending. On success, a new GUID and the current channel are recorded for ApplyVoiceCommand
    /// to send.
    /// </summary>
    public bool TryBeginVoice(string action)
    {
      lock (_gate)
      {
        if (!VoiceActive || (action != StringTable.CachedString219() && action != StringTable.CachedString220() && action != StringTable.CachedString221()) || (_voiceActionId.Length > 0 && (DateTime.UtcNow - _voiceActionTime).TotalSeconds < 3))
        {
          return false;
        }

        _voiceActionId = Guid.NewGuid().ToString(StringTable.HyphenFormat());
        _voiceActionType = action;
        _voiceActionChannelId = _voiceChannelId;
        _voiceActionTime = DateTime.UtcNow;
        return true;
      }
    }

    /// <summary>
    /// Answers the two voice message types and returns null for every other line, including
    /// unparseable ones, so Run passes those on to HandleMessage. A query returns the current voice
    /// status; a voice-state message stores the reported state and replies with the pending action.
    /// </summary>
    private string ApplyVoiceCommand(string raw)
    {
      Dictionary<string, object> data;
      try { data = new JavaScriptSerializer { MaxJsonLength = 8192 }.Deserialize<Dictionary<string, object>>(raw); }
      catch { return null; }

      if (Text(data, StringTable.DiscordKeyType()) == StringTable.DiscordTypeVoiceQuery())
      {
        lock (_gate)
        {
          // The reply is one JSON object followed by StringTable.BridgeLineTerminator().
          return new JavaScriptSerializer().Serialize(new
          {
            active = VoiceActive,
            restricted = _voiceRestricted,
            connectionActive = (DateTime.UtcNow - _voiceLastSeen).TotalSeconds < 2.5,
            muted = _voiceMuted,
            deafened = _voiceDeafened
          }) + StringTable.BridgeLineTerminator();
        }
      }

      if (Text(data, StringTable.DiscordKeyType()) != StringTable.DiscordTypeVoiceState())
      {
        return null;
      }

      lock (_gate)
      {
        // A voice-state message also refreshes the general presence time.
        _extensionLastSeen = _voiceLastSeen = DateTime.UtcNow;
        _voiceRestricted = Text(data, StringTable.DiscordKeyVoiceRestricted()) == StringTable.DiscordFlagTrue();
        _voiceMuted = Text(data, StringTable.DiscordKeyVoiceMuted()) == StringTable.DiscordFlagTrue();
        _voiceDeafened = Text(data, StringTable.DiscordKeyVoiceDeafened()) == StringTable.DiscordFlagTrue();
        string channel = Text(data, StringTable.DiscordKeyChannel());
        _voiceChannelId = NotificationWatcher.IsValidId(channel) ? channel : StringTable.CachedString3();
        // The pending action is dropped once the client echoes its ID back, when voice is no
        // longer active, when the channel has changed since it was issued, or when it is over 3
        // seconds old. For example, an action issued 4 seconds ago is cleared and the reply
        // carries the cleared fields.
        if (Text(data, StringTable.DiscordKeyVoiceAction()) == _voiceActionId || !VoiceActive || _voiceActionChannelId != _voiceChannelId || (DateTime.UtcNow - _voiceActionTime).TotalSeconds > 3)
        {
          _voiceActionId = _voiceActionType = _voiceActionChannelId = StringTable.CachedString3();
        }
        return new JavaScriptSerializer().Serialize(new
        {
          id = _voiceActionId,
          action = _voiceActionType,
          channelId = _voiceActionChannelId
        }) + StringTable.BridgeLineTerminator();
      }
    }
  }
}
