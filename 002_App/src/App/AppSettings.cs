using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using ActionBar;
using App.LiveMonitor;
using Localization;
using Microsoft.Win32;

namespace App
{
    /// <summary>
    /// The persisted settings, one JSON file in Program.DataDir. Public fields are what the
    /// serializer writes and reads back; a field missing from the file keeps its default.
    /// </summary>
    public sealed class AppSettings
    {
        // General.
        public string Language = StringTable.CachedString3();
        public bool NotificationsMuted;
        public bool Ghost;
        public bool FirstRun = true;
        public string WhatsNewSeen;
        /// <summary>Created on demand by the main window, then normalized there.</summary>
        public DockSettings Lyra;
        /// <summary>-1 puts a bar on every screen; otherwise the index of the one screen.</summary>
        public int Monitor = -1;
        public string MonitorDevice = StringTable.CachedString3();
        public List<string> Files = new List<string>();
        public Dictionary<string, int[]> Keybinds = new Dictionary<string, int[]>();
        public List<string> GuidedAccounts = new List<string>();
        public List<string> EyeHintAccounts = new List<string>();

        // Weather and clock. Zone is a system time-zone id.
        public string City = StringTable.CachedString3();
        public string Latitude = StringTable.CachedString3();
        public string Longitude = StringTable.CachedString3();
        public string Zone = StringTable.CachedString3();

        // Focus countdown and lyrics.
        public int FocusMinutes = 25;
        public int FocusSeconds;
        public double LyricsOffset;

        // Translation and voice.
        public string TranslationTarget = StringTable.CachedString3();
        public bool VoiceEnabled;
        public List<VoiceCommand> VoiceCommands = new List<VoiceCommand>();
        /// <summary>Null means the default groups; an empty list enables none.</summary>
        public List<string> VoiceGroups;

        // Services.
        public bool SpotifyEnabled;
        public bool ObsEnabled;
        public int ObsPort = 4455;
        public bool GmailEnabled;
        public bool GmailBrokerConsent;
        public bool DiscordEnabled;
        public bool DiscordShowMute = true, DiscordShowDeafen = true, DiscordShowLeave = true;
        public List<Chat> DiscordChats = new List<Chat>();
        public List<string> DiscordBlockedChats = new List<string>();
        public bool TelegramEnabled;
        public bool TelegramLinked;
        public List<string> TelegramBlockedChats = new List<string>();
        public bool WhatsAppEnabled;
        public bool WhatsAppLinked;
        public List<string> WhatsAppBlockedChats = new List<string>();
        public bool KickEnabled;
        public string KickChannel = StringTable.CachedString3();
        public List<string> KickChannels = new List<string>();
        public string KickSound = StringTable.DefaultSound();
        public int KickVolume = 100;
        public bool TwitchEnabled;
        public string TwitchChannel = StringTable.CachedString3();
        public List<string> TwitchChannels = new List<string>();
        public string TwitchSound = StringTable.DefaultSound();
        public int TwitchVolume = 100;
        public bool YouTubeEnabled;
        public string YouTubeChannel = StringTable.CachedString3();
        public List<string> YouTubeChannels = new List<string>();
        public string YouTubeResolvedId = StringTable.CachedString3();
        public List<string> YouTubeSeenVideos = new List<string>();
        public Dictionary<string, List<string>> YouTubeSeenByChannel = new Dictionary<string, List<string>>();
        public Dictionary<string, string> YouTubeResolvedByChannel = new Dictionary<string, string>();

        /// <summary>
        /// The countdown length in seconds: the exact seconds when set, otherwise the minutes.
        /// </summary>
        [ScriptIgnore]
        public int TimerSeconds { get { return FocusSeconds > 0 ? FocusSeconds : Math.Max(1, FocusMinutes) * 60; } }

        /// <summary>
        /// The time in the chosen zone. An empty or unknown zone gives the local time.
        /// </summary>
        [ScriptIgnore]
        public DateTime Now
        {
            get
            {
                if (string.IsNullOrEmpty(Zone)) return DateTime.Now;
                try { return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById(Zone)); }
                catch (TimeZoneNotFoundException) { return DateTime.Now; }
                catch (InvalidTimeZoneException) { return DateTime.Now; }
            }
        }

        static string FilePath { get { return Path.Combine(Program.DataDir, "settings.json"); } }

        /// <summary>
        /// A missing or unreadable file gives the defaults.
        /// </summary>
        public static AppSettings Load()
        {
            try
            {
                if (File.Exists(FilePath)) return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<AppSettings>(File.ReadAllText(FilePath)) ?? new AppSettings();
            }
            catch (Exception ex) { Program.LogException(ex); }
            return new AppSettings();
        }

        /// <summary>
        /// Errors reach the caller, which logs them and tells the user.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Program.DataDir);
            File.WriteAllText(FilePath, new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(this));
        }

        /// <summary>
        /// Points the current user's start-up entry at this executable, rewriting it only when it
        /// differs. Registry errors reach the caller, which logs them.
        /// </summary>
        public void ResetAutostart()
        {
            string name = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            string command = "\"" + Application.ExecutablePath + "\"";
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run"))
            {
                if (key != null && !string.Equals(key.GetValue(name) as string, command, StringComparison.OrdinalIgnoreCase)) key.SetValue(name, command);
            }
        }
    }
}
