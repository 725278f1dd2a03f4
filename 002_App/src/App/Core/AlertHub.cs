/*
 * Keeps one ChannelMonitor per channel in the settings' channel list, and creates or disposes them
 * as the list changes. CheckChannelsAsync polls them, with no more than three checks running at
 * once. Each monitor's notifications pass through a filter that disposes them when they are stale
 * or unwanted. Accepted notifications play a sound on a separate player monitor and then go to the
 * handlers registered through AddAlertHandler. ActivateSettings, AddChannel and RemoveChannel set
 * NextCheck to DateTime.MinValue, so the next CheckChannelsAsync runs at once and also resets each
 * monitor's own schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using App.LiveMonitor;
using Localization;

namespace App.Core {
	public sealed class AlertHub : IDisposable {
		/// <summary>
		/// Lock-free add: Combine is retried until CompareExchange finds the field still holds the
		/// delegate it started from, so concurrent adds and removes do not lose each other's
		/// changes.
		/// </summary>
		public void AddAlertHandler(Action<Notification> handler) {
			Action<Notification> current = this.alertHandlers;
			Action<Notification> previous;
			do {
				previous = current;
				Action<Notification> combined = (Action<Notification>)global::System.Delegate.Combine(previous, handler);
				current = global::System.Threading.Interlocked.CompareExchange<Action<Notification>>(ref this.alertHandlers, combined, previous);
			} while (current != previous);
		}
		/// <summary>
		/// Same retry loop with Delegate.Remove; removing a handler that is not registered leaves
		/// the list as it was.
		/// </summary>
		public void RemoveAlertHandler(Action<Notification> handler) {
			Action<Notification> current = this.alertHandlers;
			Action<Notification> previous;
			do {
				previous = current;
				Action<Notification> reduced = (Action<Notification>)global::System.Delegate.Remove(previous, handler);
				current = global::System.Threading.Interlocked.CompareExchange<Action<Notification>>(ref this.alertHandlers, reduced, previous);
			} while (current != previous);
		}

		public bool Busy { get { return this.busy; } }
		/// <summary>
		/// This is false when there are no entries, and true once any monitor reports Ready.
		/// </summary>
		public bool Ready { get { return this.entries.Values.Any(AlertHub.IsEntryReady); } }
		public string ActiveChannel {
			get {
				if (this.settings != null) {
					// The same fallback string is returned when settings is null or the list is
					// empty.
					return System.Linq.Enumerable.FirstOrDefault<string>(ChannelList.GetChannels(this.settings, true)) ?? StringTable.CachedString3();
				}
				return StringTable.CachedString3();
			}
		}

		public bool AddChannel(AppSettings settings, string channel) {
			string text = AlertHub.NormalizeChannel(channel);
			List<string> list = ChannelList.GetChannels(settings, true);
			// An empty normalized name, a list already holding 50 channels, or a duplicate returns
			// false without writing the settings.
			if (text.Length == 0 || list.Count >= 50 || list.Contains(text)) {
				return false;
			}
			list.Add(text);
			ChannelList.SetChannels(settings, true, list);
			this.ActivateSettings(settings);
			return true;
		}

		public bool SetPlayerEnabled(bool enabled) {
			return this.player.UpdateLiveState(enabled);
		}
		public void RemoveChannel(AppSettings settings, string channel) {
			List<string> channels = ChannelList.GetChannels(settings, true);
			// Removal matches the given string exactly; it is not normalized first.
			channels.RemoveAll(delegate (string x) { return x == channel; });
			ChannelList.SetChannels(settings, true, channels);
			AlertHub.ChannelEntry entry;
			if (this.entries.TryGetValue(channel, out entry)) {
				this.entries.Remove(channel);
				entry.Client.Dispose();
			}
			// When no channels remain, alerts are switched off. Otherwise the reset NextCheck
			// makes the next pass run at once.
			if (channels.Count == 0) {
				this.DeactivateSettings(settings);
				return;
			}
			this.NextCheck = DateTime.MinValue;
		}
		public void AddChannelKeepingRecent(AppSettings settings, string channel) {
			string text = AlertHub.NormalizeChannel(channel);
			if (text.Length == 0) {
				return;
			}
			// Example: with 50 stored and a new name added, the list holds 51, so Skip(1) keeps
			// the last 50.
			List<string> list = ChannelList.GetChannels(settings, true);
			if (!list.Contains(text)) {
				list.Add(text);
			}
			// Unlike AddChannel this never fails on a full list; the oldest channels past 50 are
			// dropped so the new one is kept.
			ChannelList.SetChannels(settings, true, list.Skip(list.Count - 50));
			this.ActivateSettings(settings);
		}
		public void ActivateSettings(AppSettings settings) {
			this.settings = settings;
			// A reset NextCheck makes the next CheckChannelsAsync run immediately and count as a
			// first check.
			settings.TwitchEnabled = ChannelList.GetChannels(settings, true).Count > 0;
			this.NextCheck = DateTime.MinValue;
			this.Status = (settings.TwitchEnabled ? StringTable.rR() : StringTable.rq());
		}
		public void DeactivateSettings(AppSettings settings) {
			this.settings = settings;
			settings.TwitchEnabled = false;
			// Entries are kept, not disposed. The filter also drops notifications while
			// TwitchEnabled is false.
			foreach (AlertHub.ChannelEntry entry in this.entries.Values) {
				entry.Client.DisableChannel(entry.Settings);
			}
			this.Status = StringTable.Id();
			this.StopPlayback();
		}
		public string GetChannelStatus(string channel) {
			AlertHub.ChannelEntry entry;
			if (!this.entries.TryGetValue(channel, out entry)) {
				return StringTable.iL();
			}
			return entry.Client.Status;
		}
		/// <summary>
		/// Fire-and-forget wrapper; the caller cannot await it. CheckChannelsAsync catches errors
		/// from the checks itself.
		/// </summary>
		public async void RefreshAsync(AppSettings settings) {
			await this.CheckChannelsAsync(settings);
		}
		public async Task CheckChannelsAsync(AppSettings settings) {
			if (this.disposed) {
				return;
			}
			// While a pass is running, overlapping calls return at once instead of queuing.
			if (this.busy) {
				return;
			}
			if (!settings.TwitchEnabled) {
				return;
			}
			if (DateTime.UtcNow < this.NextCheck) {
				return;
			}
			this.busy = true;
			this.settings = settings;
			// MinValue means the schedule was reset, so every monitor's NextCheck is reset below
			// too and all channels are checked in this pass.
			bool isFirstCheck = this.NextCheck == DateTime.MinValue;
			try {
				List<string> channels = ChannelList.GetChannels(settings, true);
				// ToArray copies the keys so the dictionary can be changed inside the loop.
				foreach (string text in this.entries.Keys.Except(channels).ToArray<string>()) {
					this.entries[text].Client.Dispose();
					this.entries.Remove(text);
				}
				List<Task> tasks = new List<Task>();
				foreach (string current in channels) {
					AlertHub.ChannelEntry entry;
					if (!this.entries.TryGetValue(current, out entry)) {
						entry = new AlertHub.ChannelEntry {
							Settings = new AppSettings {
								TwitchSound = StringTable.io(),
								TwitchVolume = 0
							},
							Client = new ChannelMonitor(this.streamInfoProvider)
						};
						// These copies let the handler later tell whether its entry was removed or
						// replaced; notifications from a replaced monitor are disposed.
						string key = current;
						AlertHub.ChannelEntry registered = entry;
						entry.Client.AddNotificationHandler(delegate (Notification x) {
							AlertHub.ChannelEntry found;
							// Rejected notifications are disposed here. An accepted one is handed
							// to the handlers instead.
							if (this.disposed || !settings.TwitchEnabled || settings.NotificationsMuted || !ChannelList.GetChannels(settings, true).Contains(key) || !this.entries.TryGetValue(key, out found) || found != registered) {
								x.Dispose();
								return;
							}
							this.player.PlaySoundAsync(settings.TwitchSound, settings.TwitchVolume);
							// The field is read once so a concurrent removal cannot clear it
							// between the null check and the call.
							Action<Notification> action = this.alertHandlers;
							if (action != null) {
								action(x);
								return;
							}
							x.Dispose();
						});
						this.entries[current] = entry;
					}
					entry.Settings.NotificationsMuted = settings.NotificationsMuted;
					if (!entry.Settings.TwitchEnabled) {
						entry.Client.EnableChannel(entry.Settings, current);
					}
					if (isFirstCheck) {
						entry.Client.NextCheck = DateTime.MinValue;
					}
					tasks.Add(this.CheckEntryAsync(entry));
				}
				// A failure in any check lands in the catch, which logs only the exception type
				// name.
				await Task.WhenAll(tasks);
				this.Status = string.Concat(StringTable.UB(), channels.Count, StringTable.Vf());
			} catch (Exception exception) {
				Program.LogException(new Exception(StringTable.VG() + exception.GetType().Name));
			} finally {
				this.busy = false;
				if (!this.disposed && settings.TwitchEnabled) {
					// The next pass is due at the earliest monitor NextCheck, or in 15 seconds
					// when there are no entries. When the hub is disposed or disabled, NextCheck
					// is left unchanged.
					this.NextCheck = ((this.entries.Count > 0) ? this.entries.Values.Min(AlertHub.GetEntryNextCheck) : DateTime.UtcNow.AddSeconds(15.0));
				}
			}
		}
		private async Task CheckEntryAsync(AlertHub.ChannelEntry entry) {
			// The gate was created with count 3, so at most three RunCheckAsync calls overlap.
			// Release runs in finally even when a check throws.
			await this.checkGate.WaitAsync();
			try {
				if (!this.disposed) {
					await entry.Client.RunCheckAsync(entry.Settings);
				}
			} finally {
				this.checkGate.Release();
			}
		}
		public void StopPlayback() {
			this.player.StopSound();
		}
		public void Dispose() {
			// This is set first so running filters and queued CheckEntryAsync calls skip their
			// work.
			this.disposed = true;
			foreach (AlertHub.ChannelEntry entry in this.entries.Values) {
				entry.Client.Dispose();
			}
			this.player.Dispose();
		}
		public static string NormalizeChannel(string channel) {
			return ChannelMonitor.ExtractChannelSlug(channel);
		}
		public static bool ChannelsEqual(string first, string second) {
			return ChannelMonitor.CheckLinkTarget(first, second);
		}

		private static bool IsEntryReady(AlertHub.ChannelEntry entry) {
			return entry.Client.Ready;
		}
		private static DateTime GetEntryNextCheck(AlertHub.ChannelEntry entry) {
			return entry.Client.NextCheck;
		}
		private readonly Func<string, CancellationToken, Task<StreamInfo>> streamInfoProvider;
		private readonly Dictionary<string, AlertHub.ChannelEntry> entries = new Dictionary<string, AlertHub.ChannelEntry>();
		private readonly ChannelMonitor player;
		private readonly SemaphoreSlim checkGate;
		private AppSettings settings;
		private bool disposed;
		private bool busy;
		public string Status = StringTable.Id();
		public DateTime NextCheck = DateTime.MinValue;
		private Action<Notification> alertHandlers;
		public AlertHub(Func<string, CancellationToken, Task<StreamInfo>> streamInfoProvider = null) {
			// Built without a stream provider; the hub uses it only for PlaySoundAsync, StopSound
			// and UpdateLiveState.
			this.player = new ChannelMonitor(null);
			this.checkGate = new SemaphoreSlim(3);
			this.streamInfoProvider = streamInfoProvider;
		}
		private sealed class ChannelEntry {
			internal AppSettings Settings;
			internal ChannelMonitor Client;
		}
	}
}
