/*
 * Reads and writes the per-platform channel lists in AppSettings and keeps each list in step with
 * its legacy single-channel field. GetChannels builds a cleaned list from the stored list or the
 * legacy value, and SetChannels stores a list back and mirrors its first entry into the legacy
 * field. NormalizeChannels runs both for Twitch and YouTube, then seeds YouTube's per-channel seen
 * and resolved maps from the legacy fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using App;
using App.LiveMonitor;
using Localization;

namespace App.Core {
    /// <summary>Bounded personal stream-channel list. First entry is the live source.</summary>
    public static class ChannelList {
        public static List<string> GetChannels(AppSettings settings, bool twitch) {
            List<string> stored = twitch ? settings.TwitchChannels : settings.YouTubeChannels;
            if (stored == null) {
                stored = new List<string>();
            }
            List<string> channels = new List<string>(stored);
            string legacy = twitch ? settings.TwitchChannel : settings.YouTubeChannel;
            // The legacy value is used only when the list has no entries, so settings that stored
            // a single channel still yield a one-entry list.
            if (channels.Count == 0 && !string.IsNullOrWhiteSpace(legacy)) {
                channels.Add(legacy);
            }
            // Entries are normalized before de-duplication so that canonical forms are compared.
            // Twitch slugs compare case-insensitively and YouTube links compare exactly, the first
            // occurrence wins, and at most 50 entries are kept.
            return channels.Select(channel => twitch ? ChannelMonitor.ExtractChannelSlug(channel) : ChannelWatcher.NormalizeChannelLink(channel)).Where(IsNotEmpty).Distinct(twitch ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal).Take(50).ToList();
        }

        public static void SetChannels(AppSettings settings, bool twitch, IEnumerable<string> channels) {
            List<string> list = channels.ToList();
            if (twitch) {
                settings.TwitchChannels = list;
                settings.TwitchChannel = list.FirstOrDefault() ?? StringTable.CachedString3();
            } else {
                settings.YouTubeChannels = list;
                settings.YouTubeChannel = list.FirstOrDefault() ?? StringTable.CachedString3();
            }
        }

        /// <summary>Normalize legacy single-channel preferences into the channel lists.</summary>
        public static void NormalizeChannels(AppSettings settings) {
            SetChannels(settings, true, GetChannels(settings, true));
            SetChannels(settings, false, GetChannels(settings, false));
            if (settings.YouTubeSeenByChannel == null) {
                settings.YouTubeSeenByChannel = new Dictionary<string, List<string>>();
            }
            if (settings.YouTubeResolvedByChannel == null) {
                settings.YouTubeResolvedByChannel = new Dictionary<string, string>();
            }
            // This runs after SetChannels, so YouTubeChannel is already the first normalized
            // entry. An existing map entry is not overwritten, so repeated calls keep per-channel
            // history.
            if (settings.YouTubeChannel.Length > 0 && !settings.YouTubeSeenByChannel.ContainsKey(settings.YouTubeChannel)) {
                settings.YouTubeSeenByChannel[settings.YouTubeChannel] = (settings.YouTubeSeenVideos ?? new List<string>()).Take(256).ToList();
                settings.YouTubeResolvedByChannel[settings.YouTubeChannel] = settings.YouTubeResolvedId ?? StringTable.CachedString3();
            }
        }

        private static bool IsNotEmpty(string channel) {
            return channel.Length > 0;
        }
    }
}
