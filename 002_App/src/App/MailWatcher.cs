/*
 * Polls a mail source for recent messages, pulls verification codes out of them and raises
 * spaced-out notifications. CheckAsync drives each poll: it calls either the injected fetch
 * delegate or the account-based listing and detail requests, filters messages by receive time and
 * a set of seen ids, and queues codes that ShowNextNotification later turns into notifications. A
 * generation counter, bumped by Reset and Dispose, lets an in-flight ConnectAsync or CheckAsync
 * see that state changed and drop its result. Each finished check writes a JSON status snapshot
 * and schedules the next poll, backing off after failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using ActionBar;
using App.LiveMonitor;
using static Localization.StringTable;

namespace App {
  public sealed class MailWatcher : IDisposable {
    public readonly AccountSession Account = new AccountSession();
    public bool Linked => Account.Linked;
    public bool Busy;
    public string Status = CachedString475();
    /// <summary>
    /// True only after a successful check, because that is where Status gets the matching string.
    /// </summary>
    public bool Ready => Status == CachedString474();
    private DateTime lastSuccess = DateTime.MinValue;

    private int listedCount;
    private int fetchedCount;
    private int codeCount;
    private int notifiedCount;
    /// <summary>
    /// Async methods capture this value at start and compare it after awaiting, so work that was
    /// overtaken by Reset or Dispose leaves state alone.
    /// </summary>
    private int generation;
    private int failures;
    private bool disposed;

    public DateTime NextCheck = DateTime.MinValue;

    private event Action<Notification> NotificationReady;

    private event Action<string> CodeActivated;

    private event Action LinkChanged;

    private readonly Func<CancellationToken, Task<List<MailMessage>>> fetchOverride;

    /// <summary>
    /// Holds ids already processed, so a message listed again is not queued twice.
    /// </summary>
    private readonly HashSet<string> seenIds = new HashSet<string>();

    /// <summary>
    /// Holds messages paired with their extracted codes until they are shown; CheckAsync stops
    /// queuing at 10 entries.
    /// </summary>
    private readonly Queue<KeyValuePair<MailMessage, string>> pendingCodes = new Queue<KeyValuePair<MailMessage, string>>();
    private CancellationTokenSource cancellation = new CancellationTokenSource();

    /// <summary>
    /// Messages received more than two seconds before this moment are ignored, so enabling does not
    /// surface older codes.
    /// </summary>
    private DateTime watchStart = DateTime.UtcNow;
    private DateTime nextNotification = DateTime.MinValue;

    /// <summary>
    /// When a fetch delegate is given, CheckAsync uses it instead of the account requests and skips
    /// the consent and link checks.
    /// </summary>
    public MailWatcher(Func<CancellationToken, Task<List<MailMessage>>> fetch = null) {
      fetchOverride = fetch;
    }

    /// <summary>
    /// These adders attach to three different events. A code-activated handler receives the code
    /// when a notification is activated, and a link-changed handler fires on link changes.
    /// </summary>
    public void AddNotificationHandler(Action<Notification> handler) {
      NotificationReady += handler;
    }

    public void RemoveNotificationHandler(Action<Notification> handler) {
      NotificationReady -= handler;
    }

    public void AddCodeActivatedHandler(Action<string> handler) {
      CodeActivated += handler;
    }

    public void RemoveCodeActivatedHandler(Action<string> handler) {
      CodeActivated -= handler;
    }

    public void AddLinkChangedHandler(Action handler) {
      LinkChanged += handler;
    }

    public void RemoveLinkChangedHandler(Action handler) {
      LinkChanged -= handler;
    }

    private void WriteStatus(AppSettings settings) {
      try {
        Directory.CreateDirectory(Program.DataDir);
        // Any IO or serialization failure is swallowed, so writing status never aborts the check
        // that called it.
        File.WriteAllText(Path.Combine(Program.DataDir, CachedString476()), new JavaScriptSerializer().Serialize(new {
          settings.GmailEnabled, Linked, settings.NotificationsMuted, Status,
          LastSuccess = lastSuccess, Listed = listedCount, Fetched = fetchedCount, Codes = codeCount, Notified = notifiedCount,
          Pending = pendingCodes.Count,
        }), Encoding.UTF8);
      } catch {
      }
    }
    /// <summary>
    /// Cancels in-flight requests and bumps generation, so a running check discards its results.
    /// NextCheck at MinValue makes the next CheckAsync poll at once.
    /// </summary>
    private void Reset() {
      generation++;
      cancellation.Cancel();
      cancellation.Dispose();
      cancellation = new CancellationTokenSource();
      watchStart = DateTime.UtcNow;
      NextCheck = DateTime.MinValue;
      pendingCodes.Clear();
      seenIds.Clear();
      nextNotification = DateTime.MinValue;
      failures = 0;
    }

    public void SetEnabled(AppSettings settings, bool enabled) {
      Reset();
      settings.GmailEnabled = enabled;
      Status = enabled ? (Linked ? CachedString478() : CachedString477()) : CachedString475();
      WriteStatus(settings);
    }

    /// <summary>
    /// Requires broker consent. Watching is enabled only if no Reset or Dispose happened during
    /// sign-in. Unexpected errors are rethrown as a SessionException carrying the generic failure
    /// status.
    /// </summary>
    public async Task ConnectAsync(AppSettings settings, CancellationToken cancel) {
      if (!settings.GmailBrokerConsent) throw new SessionException(CachedString482());
      int started = generation;
      Status = CachedString483();
      try {
        await Account.SignInAsync(cancel);
        if (!(disposed || started != generation)) {
          SetEnabled(settings, true);
          LinkChanged?.Invoke();
        }
      } catch (SessionException e) {
        Status = e.Reason;
        throw;
      } catch (OperationCanceledException) {
        Status = CachedString67();
        throw;
      } catch {
        Status = CachedString1409();
        throw new SessionException(CachedString1409());
      }
    }

    public void Disconnect(AppSettings settings) {
      SetEnabled(settings, false);
      Account.SignOut();
      Status = CachedString477();
      LinkChanged?.Invoke();
    }

    /// <summary>
    /// On one specific session failure reason, expires the cached token and retries once with a
    /// fresh one. Other session errors propagate, and so does a failure on the retry.
    /// </summary>
    private async Task<Dictionary<string, object>> FetchJsonAsync(string url, CancellationToken cancel) {
      string token = await Account.GetAccessTokenAsync(cancel);
      try {
        return await TokenRequester.PostFormAsync(url, null, token, cancel);
      } catch (SessionException e) {
        if (e.Reason != CachedString484()) throw;
      }
      Account.ExpireToken();
      token = await Account.GetAccessTokenAsync(cancel);
      return await TokenRequester.PostFormAsync(url, null, token, cancel);
    }

    private async Task<List<MailMessage>> FetchMessagesAsync(CancellationToken cancel) {
      // Unix seconds of watchStart minus two seconds; a watchStart of 00:00:10 UTC on 1970-01-01
      // gives 8.
      long after = (long)((watchStart.AddSeconds(-2) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
      string query = CachedString1985() + after + CachedString1986();
      var list = await FetchJsonAsync(CachedString1987() + Uri.EscapeDataString(query), cancel);
      listedCount = JsonReader.GetObjectList(list, CachedString1988()).Count();
      // These counters restart for every poll; codeCount is incremented later in CheckAsync.
      fetchedCount = codeCount = 0;
      List<MailMessage> messages = new List<MailMessage>();
      foreach (var entry in JsonReader.GetObjectList(list, CachedString1988())) {
        string id = JsonReader.GetString(entry, CachedString13());
        // Ids that fail the pattern or were already seen never cost a detail request. Messages
        // that parse to null are dropped.
        if (!Regex.IsMatch(id, CachedString461()) || seenIds.Contains(id)) continue;
        var detail = await FetchJsonAsync(CachedString1989() + id + CachedString1990(), cancel);
        var message = MessageParser.ParseMessage(detail);
        if (message != null) {
          messages.Add(message);
          fetchedCount++;
        }
      }
      return messages;
    }

    /// <summary>
    /// Dequeues at most one code per call. An entry older than five minutes is discarded without
    /// setting the spacing, so the next call can try the following entry immediately.
    /// </summary>
    private void ShowNextNotification(AppSettings settings) {
      if (!settings.GmailEnabled || settings.NotificationsMuted) {
        pendingCodes.Clear();
        return;
      }
      if (pendingCodes.Count == 0 || DateTime.UtcNow < nextNotification) return;
      var pending = pendingCodes.Dequeue();
      if ((DateTime.UtcNow - pending.Key.Received).TotalMinutes > 5) return;
      // Spaces successive notifications at least 7.2 seconds apart.
      nextNotification = DateTime.UtcNow.AddSeconds(7.2);
      var code = pending.Value;
      notifiedCount++;
      var notification = new Notification { Kind = CachedString192(), Name = pending.Key.Sender, Body = code + CachedString399() + ZoneCatalog.LocalizeForLanguage(settings, CachedString479(), CachedString480()), Activate = () => CodeActivated?.Invoke(code) };
      var handler = NotificationReady;
      // With no subscriber nothing else owns the notification, so it is disposed here.
      if (handler != null) handler(notification);
      else notification.Dispose();
    }

    /// <summary>
    /// Fire-and-forget wrapper; callers cannot await or observe when the check completes.
    /// </summary>
    public async void RefreshNow(AppSettings settings) {
      await CheckAsync(settings);
    }

    public async Task CheckAsync(AppSettings settings) {
      if (disposed || !settings.GmailEnabled) return;
      // Without an injected fetch, missing consent empties the queue and stops before polling.
      if (fetchOverride == null && !settings.GmailBrokerConsent) { pendingCodes.Clear(); Status = CachedString482(); return; }
      // Queued codes are still shown even when the poll below is skipped because of Busy or
      // NextCheck.
      ShowNextNotification(settings);
      if (Busy || DateTime.UtcNow < NextCheck || fetchOverride == null && !Linked) return;
      int started = generation;
      var cancel = cancellation.Token;
      Busy = true;
      try {
        List<MailMessage> messages;
        if (fetchOverride != null) {
          messages = await fetchOverride(cancel) ?? new List<MailMessage>();
        } else {
          messages = await FetchMessagesAsync(cancel) ?? new List<MailMessage>();
        }
        // Results are discarded if the watcher was disposed, reset or disabled during the await.
        if (!(disposed || started != generation || !settings.GmailEnabled)) {
          foreach (var message in messages.OrderBy(m => m.Received)) {
            // Oldest messages come first, so the queue keeps arrival order. A message is skipped
            // if it arrived before the watch window, is more than 300 seconds from now in either
            // direction, or its id is already in seenIds.
            if (message.Received < watchStart.AddSeconds(-2) || Math.Abs((DateTime.UtcNow - message.Received).TotalSeconds) > 300 || !seenIds.Add(message.Id)) continue;
            string code = MessageParser.ExtractVerificationCode(message.Subject, message.Text);
            if (code.Length > 0) codeCount++;
            // Codes are counted even when muted or when the queue is full; they are queued only
            // when not muted and fewer than 10 are pending.
            if (code.Length > 0 && !settings.NotificationsMuted && pendingCodes.Count < 10) pendingCodes.Enqueue(new KeyValuePair<MailMessage, string>(message, code));
          }
          // Past 1000 ids, the set is rebuilt from this batch alone. This bounds memory while
          // still blocking repeats of the messages currently listed.
          if (seenIds.Count > 1000) {
            seenIds.Clear();
            foreach (var message in messages) seenIds.Add(message.Id);
          }
          failures = 0;
          lastSuccess = DateTime.UtcNow;
          Status = CachedString474();
          ShowNextNotification(settings);
        }
      } catch (OperationCanceledException) {
      } catch (SessionException e) {
        if (started == generation) {
          Status = e.Reason;
          failures++;
          // For these reasons the token is expired, so the next check requests a new one.
          if (e.Reason == CachedString181() || e.Reason == CachedString484()) Account.ExpireToken();
        }
      } catch {
        if (started == generation) {
          Status = CachedString1409();
          failures++;
        }
      } finally {
        Busy = false;
        if (started == generation) {
          WriteStatus(settings);
          // No failures gives 5 seconds. Otherwise the delay is 5·2^min(failures,6), capped at
          // 300: one failure gives 10 seconds, three give 40, and six or more give 320, capped to
          // 300.
          NextCheck = DateTime.UtcNow.AddSeconds(failures == 0 ? 5 : Math.Min(300, 5 * Math.Pow(2, Math.Min(failures, 6))));
        }
      }
    }

    /// <summary>
    /// Bumping generation makes in-flight checks drop their results; after this, CheckAsync returns
    /// immediately.
    /// </summary>
    public void Dispose() {
      disposed = true;
      generation++;
      pendingCodes.Clear();
      cancellation.Cancel();
      cancellation.Dispose();
    }
  }
}
