/*
 * Handles the main window's commands. It switches voice listening and each service integration on
 * or off, sends recognised voice commands to shell, browser, media, volume, window and timer
 * actions, launches applications that can be found, and connects to a relay using a stored port
 * and password. Methods that change settings pass the call to primaryWindow when run on another
 * window, so only the primary window changes AppState and calls SaveSettings. Voice commands are
 * posted to the UI thread before they are handled. Errors during a command are logged, end the
 * voice session and appear as a notice.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using ActionBar;
using App.Core;
using App.LiveMonitor;
using Localization;

namespace App
{
	public partial class MainForm : Form
	{
		internal async Task SetVoiceEnabledAsync(bool enabled)
		{
			// Voice stays off when AudioSupport reports no audio, whatever the caller asked for.
			enabled = enabled && AudioSupport.Available;
			if (primaryWindow != this)
			{
				await primaryWindow.SetVoiceEnabledAsync(enabled);
				return;
			}
			// Each call takes a new sequence number. Example: an enable call (request 4) is
			// waiting for listening to start when a disable call (request 5) runs. When request 4
			// resumes, 4 != 5, so it returns and leaves the newer call's state in place.
			int request = ++voiceRequest;
			// The flag is saved as on before listening starts, then set to the result of the start
			// attempt.
			AppState.VoiceEnabled = enabled;
			if (!enabled)
			{
				Voice.Stop();
				SaveSettings();
				return;
			}
			SaveSettings();
			bool restarted = await Voice.TryStartListeningAsync();
			if (request != voiceRequest || IsDisposed)
			{
				return;
			}
			AppState.VoiceEnabled = restarted;
			SaveSettings();
		}

		/// <summary>
		/// This is async void and nothing awaits it, so the catch at the end is the only place its
		/// exceptions are handled.
		/// </summary>
		private async void OnVoiceCommandAsync(VoiceCommand command)
		{
			if (InvokeRequired)
			{
				try
				{
					// Runs this method again on the UI thread. The empty catch swallows errors
					// from BeginInvoke, such as when the window handle no longer exists.
					BeginInvoke(new Action(() => OnVoiceCommandAsync(command)));
				}
				catch
				{
				}
				return;
			}
			if (IsDisposed || command == null)
			{
				return;
			}
			try
			{
				string kind = command.Kind;
				if (kind == null)
				{
					return;
				}
				// Kind is checked against StringTable values in order, and a kind that matches
				// none of them does nothing.
				if (kind == StringTable.sO())
				{
					Restore();
					foreach (MainForm item in AllWindows())
					{
						// Every window is collapsed, and its hoverBlockedUntil is set 8 seconds
						// ahead.
						item.isExpanded = false;
						item.hoverBlockedUntil = DateTime.UtcNow.AddSeconds(8.0);
					}
					await Voice.HandleTextAsync(VoiceCommands.ResolveCommandReply(command.Target, AppState.Now));
				}
				else if (kind == StringTable.CachedString71())
				{
					// Passes null here, while the next branch passes command.Target.
					ShellLauncher.Open(null);
				}
				else if (kind == StringTable.Kv())
				{
					ShellLauncher.Open(command.Target);
				}
				else if (kind == StringTable.kE())
				{
					// Only this branch checks CommandSupport.IsValidCommand before opening the
					// target. The later OpenUrl branch does not check.
					if (!CommandSupport.IsValidCommand(command))
					{
						return;
					}
					Program.OpenUrl(command.Target);
				}
				else if (kind == StringTable.kg())
				{
					// The target is looked up in the Windows folder when it equals
					// StringTable.kJ(), and in the System folder otherwise, then started as a
					// process.
					Process.Start(Path.Combine(Environment.GetFolderPath((command.Target == StringTable.kJ()) ? Environment.SpecialFolder.Windows : Environment.SpecialFolder.System), command.Target));
				}
				else if (kind == StringTable.kK())
				{
					Program.OpenUrl(command.Target);
				}
				else if (kind == StringTable.CachedString347())
				{
					string target = command.Target;
					if (target == null)
					{
						return;
					}
					if (target == StringTable.kp())
					{
						await Media.SendCommandAsync(1);
					}
					else if (target == StringTable.kQ())
					{
						await Media.SendCommandAsync(-1);
					}
					else if (target == StringTable.kR())
					{
						// This branch and the next send the same command, 0. The Playing check
						// makes each one act only when playback is in the opposite state.
						if (!Media.State.Playing)
						{
							await Media.SendCommandAsync(0);
						}
					}
					else if (target == StringTable.kq())
					{
						if (Media.State.Playing)
						{
							await Media.SendCommandAsync(0);
						}
					}
					else if (target == StringTable.kr())
					{
						// Steps of 0.1 are clamped to 0..1. Example: 0.95 goes up to 1, and 0.05
						// goes down to 0.
						Audio.SetVolume(Math.Min(1f, Audio.Volume + 0.1f));
					}
					else if (target == StringTable.kS())
					{
						Audio.SetVolume(Math.Max(0f, Audio.Volume - 0.1f));
					}
					else if (target == StringTable.ks())
					{
						Audio.SetVolume(0f);
					}
					else if (target == StringTable.kT())
					{
						Audio.SetVolume(0.5f);
					}
				}
				else if (kind == StringTable.kX())
				{
					string target = command.Target;
					if (target == null)
					{
						return;
					}
					if (target == StringTable.kU())
					{
						OpenSettings();
					}
					else if (target == StringTable.kV())
					{
						Restore();
					}
					else if (target == StringTable.ku())
					{
						SetStowed(true);
					}
					else if (target == StringTable.kv())
					{
						// End is rebuilt from the seconds stored in Left by the pause branch
						// below.
						Focus.End = DateTime.UtcNow.AddSeconds(Focus.Left);
						Focus.Paused = false;
					}
					else if (target == StringTable.kW())
					{
						// The remaining time is stored and End is cleared, so the timer stays
						// paused until End is set again.
						Focus.Left = Focus.Remaining;
						Focus.End = null;
						Focus.Paused = true;
					}
					else if (target == StringTable.kw())
					{
						Focus.End = null;
						// Restores the configured AppState.TimerSeconds and leaves End null.
						Focus.Left = AppState.TimerSeconds;
						Focus.Paused = false;
					}
				}
			}
			catch (Exception ex)
			{
				Program.LogException(ex);
				Voice.State.StopSession();
				ShowNotice(ex.Message);
			}
		}

		private async void RefreshWeather()
		{
			await Weather.LoadAsync(AppState);
		}

		internal async Task<bool> LaunchAppAsync(string name, Form owner)
		{
			try
			{
				// The lookup runs on the thread pool so the UI thread is not blocked while it
				// searches.
				LaunchTarget target = await Task.Run(() => AppLocator.Find(name));
				if (target == null)
				{
					ShowAppNotFound(name, owner);
					return false;
				}
				// For this name, AppLocator.Start is used instead of the found target's Launch.
				if (name == StringTable.gu())
				{
					AppLocator.Start(name);
				}
				else
				{
					target.Launch();
				}
				return true;
			}
			catch
			{
				// Any exception from the lookup or the launch shows a localized error and returns
				// false.
				MessageBox.Show(owner, GetLocalizedText(StringTable.so(), StringTable.sP()), StringTable.CachedString182());
				return false;
			}
		}

		internal async Task SetServiceEnabledAsync(string kind, bool enabled, Form owner)
		{
			if (primaryWindow != this)
			{
				await primaryWindow.SetServiceEnabledAsync(kind, enabled, owner);
				return;
			}
			// For these two kinds, enabling first requires the matching app to be found. If it is
			// missing, the method returns before any state change or save.
			if (enabled && (kind == StringTable.CachedString347() || kind == StringTable.CachedString77()))
			{
				LaunchTarget target = await Task.Run(() => AppLocator.Find((kind == StringTable.CachedString347()) ? StringTable.fC() : StringTable.gu()));
				if (target == null)
				{
					ShowAppNotFound((kind == StringTable.CachedString347()) ? StringTable.fC() : StringTable.gu(), owner);
					return;
				}
			}
			if (kind == StringTable.CachedString211())
			{
				AppState.ObsEnabled = enabled;
				if (enabled)
				{
					obsClient.RunPeriodicCheck(AppState);
				}
				else
				{
					obsClient.Reset();
				}
			}
			else if (kind == StringTable.CachedString347())
			{
				AppState.SpotifyEnabled = enabled;
				Media.SetEnabled(enabled);
				if (!enabled)
				{
					// Clears drag, scrub and lyrics state and the hit areas, so no interaction
					// stays active after the service is off.
					showLyrics = false;
					isVolumeDragging = false;
					isScrubbing = false;
					seekBounds = RectangleF.Empty;
					volumeBounds = RectangleF.Empty;
				}
			}
			else if (kind == StringTable.CachedString77())
			{
				if (!enabled)
				{
					// Disabling does not set an AppState flag on this line. Enabling sets
					// DiscordEnabled before the status update.
					Discord.Disconnect(AppState);
				}
				else
				{
					AppState.DiscordEnabled = true;
					await Discord.UpdateStatus(AppState, true);
					if (!Discord.VencordInstalled)
					{
						// The dialog is shown inside the settings form when that form is open, and
						// otherwise owned by owner. It is disposed after it closes.
						using (ActionBar.OverlayForm install = new ActionBar.OverlayForm(this))
						{
							if (settingsForm != null && !settingsForm.IsDisposed)
							{
								settingsForm.ShowChildDialog(install);
							}
							else
							{
								install.ShowDialog(owner);
							}
						}
					}
				}
			}
			else if (kind == StringTable.CachedString252())
			{
				if (!enabled)
				{
					Kick.DisableNotifications(AppState);
					Kick.StopSounds();
				}
				else
				{
					// Enabling with no channels shows a notice and returns without saving.
					if (KickChannelNotifier.GetChannels(AppState).Count == 0)
					{
						ShowNotice(GetLocalizedText(StringTable.sp(), StringTable.sQ()));
						return;
					}
					Kick.ApplySettings(AppState);
				}
			}
			else if (kind == StringTable.CachedString192())
			{
				Gmail.SetEnabled(AppState, enabled);
			}
			else if (kind == StringTable.CachedString78())
			{
				WhatsApp.SetEnabled(AppState, enabled);
			}
			else if (kind == StringTable.CachedString249())
			{
				Telegram.SetEnabled(AppState, enabled);
			}
			else if (kind == StringTable.CachedString348())
			{
				if (!enabled)
				{
					Twitch.DeactivateSettings(AppState);
				}
				else
				{
					string channel = AlertHub.NormalizeChannel(AppState.TwitchChannel);
					// An empty normalized channel returns early. This skips the notification
					// cleanup and the save below, and the YouTube branch does the same.
					if (channel.Length == 0)
					{
						return;
					}
					Twitch.AddChannelKeepingRecent(AppState, channel);
				}
			}
			else if (kind == StringTable.CachedString349())
			{
				if (!enabled)
				{
					YouTube.DisableChannels(AppState);
				}
				else
				{
					string channel = VideoChannelMonitor.NormalizeChannelLink(AppState.YouTubeChannel);
					if (channel.Length == 0)
					{
						return;
					}
					YouTube.AddChannel(AppState, channel);
				}
			}
			// On disable, an active notification of this kind is marked dismissed in every window.
			if (!enabled)
			{
				foreach (MainForm current in AllWindows())
				{
					if (current.activeNotification != null && current.activeNotification.Kind == kind)
					{
						current.activeNotification.Dismissed = true;
					}
				}
			}
			SaveSettings();
			// Repaints the settings form so it shows the new state.
			if (settingsForm != null && !settingsForm.IsDisposed)
			{
				settingsForm.Invalidate();
			}
		}

		private async void ConnectObs()
		{
			int port;
			string password;
			// Nothing happens unless both a port and a password load.
			if (!RelayClient.TryLoadConfig(out port, out password))
			{
				return;
			}
			try
			{
				await obsClient.ConnectAsync(port, password);
				// If the window closed during the connect, nothing is stored.
				if (IsDisposed)
				{
					return;
				}
				// The secret, flag and port are saved only after the connect succeeds. Connection
				// errors are dropped by the empty catch.
				RelayClient.SaveSecret(password);
				AppState.ObsEnabled = true;
				AppState.ObsPort = port;
				SaveSettings();
			}
			catch
			{
			}
		}
	}
}
