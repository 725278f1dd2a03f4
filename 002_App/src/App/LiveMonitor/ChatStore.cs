/*
 * Maintains the chat list and blocked-id list held in AppSettings, and adds a session-file check
 * and a timed notification model. Normalize cleans loaded settings by dropping invalid entries,
 * keeping one chat per id and capping list sizes. MergeChats folds newly seen chats into the
 * stored list and keeps it sorted newest first. Activity times and snowflake-derived times both
 * pass through ClampTimestamp, so out-of-range values become 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Localization;

namespace App.LiveMonitor { public sealed class Chat { public long LastActivity; public Chat Clone() { return new Chat { Id = Id, Name = Name, IsGroup = IsGroup, LastActivity = LastActivity }; } public string Id = StringTable.CachedString3(); public string Name = StringTable.CachedString3(); public bool IsGroup; } public static class ChatStore {
 /// <summary>
 /// MergeChats matches chats by Id. A known chat gets its name and group flag overwritten, and its
 /// activity only rises, so it never moves backward. A new chat arriving at the cap of 500 evicts
 /// the oldest entry whose id is not blocked; if every entry is blocked, the new chat is skipped.
 /// SnowflakeToTimestamp shifts the id right 22 bits and adds the same constant ClampTimestamp uses
 /// as its lower bound, so an id of 4194304 yields that bound plus 1 ms. SetChatBlocked removes
 /// every copy of the id first, then re-adds it once only when allowed is false.
 /// </summary>
 public static bool IsValidChat(Chat chat) { return chat != null && NotificationWatcher.IsValidId(chat.Id) && !string.IsNullOrWhiteSpace(chat.Name) && chat.Name.Length <= 160 && !chat.Name.Any(char.IsControl); } public static bool IsNotBlocked(AppSettings settings, string id) { return !NotificationWatcher.IsValidId(id) || settings.DiscordBlockedChats == null || !settings.DiscordBlockedChats.Contains(id); } public static void Normalize(AppSettings settings) { settings.DiscordBlockedChats = (settings.DiscordBlockedChats ?? new List<string>()).Where(NotificationWatcher.IsValidId).Distinct().Take(1000).ToList(); settings.DiscordChats = (settings.DiscordChats ?? new List<Chat>()).Where(IsValidChat).GroupBy(chat => chat.Id).Select(group => group.First()).OrderByDescending(chat => chat.LastActivity).Take(500).ToList(); } public static long ClampTimestamp(long timestamp) { long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); return timestamp < 1420070400000 || timestamp > now + 60000 ? 0 : timestamp; } public static long SnowflakeToTimestamp(string id) { ulong snowflake; return !NotificationWatcher.IsValidId(id) || !ulong.TryParse(id, out snowflake) ? 0 : ClampTimestamp((long)(snowflake >> 22) + 1420070400000); } public static bool MergeChats(AppSettings settings, IEnumerable<Chat> chats) { if (settings.DiscordChats == null) settings.DiscordChats = new List<Chat>(); bool changed = false; foreach (Chat chat in chats.Where(IsValidChat)) { long activity = ClampTimestamp(chat.LastActivity); Chat existing = settings.DiscordChats.FirstOrDefault(other => other.Id == chat.Id); if (existing == null) { if (settings.DiscordChats.Count >= 500) { settings.DiscordChats = settings.DiscordChats.OrderByDescending(other => other.LastActivity).ToList(); int index = settings.DiscordChats.FindLastIndex(other => IsNotBlocked(settings, other.Id)); if (index < 0) continue; settings.DiscordChats.RemoveAt(index); } Chat copy = chat.Clone(); copy.LastActivity = activity; settings.DiscordChats.Add(copy); changed = true; continue; } if (existing.Name != chat.Name || existing.IsGroup != chat.IsGroup) { existing.Name = chat.Name; existing.IsGroup = chat.IsGroup; changed = true; } if (activity > existing.LastActivity) { existing.LastActivity = activity; changed = true; } } if (changed) settings.DiscordChats = settings.DiscordChats.OrderByDescending(other => other.LastActivity).ToList(); return changed; } public static void SetChatBlocked(AppSettings settings, string id, bool allowed) { if (!NotificationWatcher.IsValidId(id)) return; if (settings.DiscordBlockedChats == null) settings.DiscordBlockedChats = new List<string>(); settings.DiscordBlockedChats.RemoveAll(blocked => blocked == id); if (!allowed) settings.DiscordBlockedChats.Add(id); } }
 /// <summary>
 /// Returns true only when both files exist in the same subfolder. A folder argument replaces the
 /// default under the roaming application data directory. Any exception while building paths or
 /// probing yields false.
 /// </summary>
 public static class SessionFiles { public static bool SessionFilesExist(string folder = null) { try { folder = folder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringTable.JJ()); return File.Exists(Path.Combine(folder, StringTable.Jj(), StringTable.JK())) && File.Exists(Path.Combine(folder, StringTable.Jj(), StringTable.Jk())); } catch { return false; } } }
 /// <summary>
 /// IsActive returns false once Dismissed is set. Otherwise an IsCurrent callback decides, and only
 /// without one is the age compared to DurationSeconds, which is 10, 7, 5 or a default 6 depending
 /// on Kind. Summarize keeps the first five regex-split words and appends a suffix only when more
 /// words followed. Dispose releases only the avatar image.
 /// </summary>
 public class Notification : IDisposable { public string Name, Body, FullBody, ChannelId; public int DurationSeconds => Kind == StringTable.dL() ? 10 : Kind == StringTable.CachedString192() ? 7 : Kind == StringTable.CachedString252() || Kind == StringTable.CachedString348() || Kind == StringTable.CachedString349() ? 5 : 6; public string AvatarUrl = StringTable.CachedString3(), Kind = StringTable.CachedString77(), CallId = StringTable.CachedString3(); public DateTime Created = DateTime.UtcNow; public Func<bool> IsCurrent; public Action Answer, Decline; public Image Avatar; public Action Activate; public bool Dismissed; public bool IsActive(DateTime now) { return !Dismissed && (IsCurrent == null ? (now - Created).TotalSeconds < DurationSeconds : IsCurrent()); } public static string Summarize(string text) { string[] words = Regex.Split((text ?? StringTable.CachedString3()).Trim(), StringTable.IB()); return string.Join(StringTable.Es(), words.Take(5)) + (words.Length > 5 ? StringTable.CachedString324() : StringTable.CachedString3()); } public void Dispose() { if (Avatar != null) Avatar.Dispose(); } } }
