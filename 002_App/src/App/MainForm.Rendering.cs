/*
 * Animates and paints the form's floating panel, and releases its resources when it closes.
 * UpdateFrame runs once per timer tick. It advances the hover-driven expansion, the spring, eased
 * and damped values, the spectrum history and the track-change handling, then calls Paint. Paint
 * turns those values into a window size and position, draws into a reusable off-screen DIB back
 * buffer and presents it. While drawing, the helpers record clickable rectangles in hitButtons,
 * scaled by hitScale and the page and content shifts; IsCursorOver applies the inverse mapping.
 * RenderSnapshot forces a settled state and runs one frame that also saves the bitmap to a file.
 */
using ActionBar;
using App.LiveMonitor;
using Localization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace App
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// A close started by the user while isClosing is false is cancelled and only collapses the
		/// panel. Any other close stops the frame timer and disposes this window's resources. The
		/// primary window also disposes the shared clients, hooks, tray icon and timers, and then
		/// the base handler runs.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!isClosing && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.isExpanded = false;
			}
			else
			{
				this.frameTimer.Stop();
				this.frameTimer.Dispose();
				if (this.previewForm != null)
				{
					this.previewForm.Dispose();
				}
				if (this.backBuffer != null)
				{
					this.backBuffer.Dispose();
				}
				if (this.backdropLine != null)
				{
					this.backdropLine.Dispose();
				}
				if (this.winEventHook != null)
				{
					this.winEventHook.Dispose();
				}
				// Only the primary window holds the shared clients, hooks, timers and tray icon,
				// so secondary windows skip this block and release only their own drawing
				// resources.
				if (primaryWindow == this)
				{
					this.obsClient.Dispose();
					if (this.updateChecker != null)
					{
						this.updateChecker.Dispose();
					}
					if (this.hintController != null)
					{
						this.hintController.Dispose();
					}
					if (this.refreshTimer != null)
					{
						this.refreshTimer.Stop();
						this.refreshTimer.Dispose();
					}
					if (keyboardHook != null)
					{
						keyboardHook.Dispose();
					}
					// SystemEvents is static and keeps a reference to the handler, so the
					// subscription must be removed or the form stays reachable after it closes.
					Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(this.OnDisplaySettingsChanged);
					if (trayIcon != null)
					{
						// Hiding the icon before disposing it removes it from the notification
						// area at once.
						trayIcon.Visible = false;
						trayIcon.Dispose();
					}
					this.Media.Dispose();
					this.Translator.Dispose();
					this.Recognition.Dispose();
					if (this.chime != null)
					{
						this.chime.Dispose();
					}
					this.historyStore.Dispose();
					this.Copies.Dispose();
					this.Gmail.Dispose();
					this.Telegram.Dispose();
					this.Twitch.Dispose();
					this.YouTube.Dispose();
					this.WhatsApp.Dispose();
					this.Discord.Dispose();
					this.Kick.Dispose();
					this.Voice.Dispose();
					this.Audio.Dispose();
					if (this.alertSound != null)
					{
						this.alertSound.Dispose();
					}
				}
				foreach (Icon icon in this.iconCache.Values)
				{
					icon.Dispose();
				}
				if (this.albumArt != null)
				{
					this.albumArt.Dispose();
				}
				if (this.placeholderArt != null)
				{
					this.placeholderArt.Dispose();
				}
				if (activeNotification != null)
				{
					activeNotification.Dispose();
				}
				Icon.Dispose();
				base.OnFormClosing(e);
			}
		}

		/// <summary>
		/// Does nothing while notifications are muted. Otherwise it stores the text, stamps
		/// hoverEnd with the current time and keeps the toast visible for 4 seconds from now.
		/// </summary>
		private void ShowNotice(string text)
		{
			bool notificationsMuted = this.AppState.NotificationsMuted;
			if (!notificationsMuted)
			{
				this.hoverEnd = DateTime.UtcNow;
				this.noticeText = text;
				this.toastUntilUtc = DateTime.UtcNow.AddSeconds(4.0);
			}
		}

		/// <summary>
		/// Looks up currentPage in modeOrder and returns the entry offset slots away, wrapping over
		/// the five entries. For example, at index 0 with offset -1 it computes (0 - 1 + 5) % 5 =
		/// 4, the last entry. The +5 keeps the remainder non-negative only while offset is at least
		/// -5 minus the index.
		/// </summary>
		private int GetPageAt(int offset)
		{
			return MainForm.modeOrder[(Array.IndexOf<int>(MainForm.modeOrder, this.currentPage) + offset + 5) % 5];
		}

		/// <summary>
		/// Wraps with the same +5 modulo arithmetic before snapping, so -1 becomes 4 and 5 becomes
		/// 0.
		/// </summary>
		private void SnapToPageWrapped(int index)
		{
			this.SnapToPage((index + 5) % 5);
		}

		/// <summary>
		/// The input is clamped to 0..1 and then eased so progress slows near the end. For example,
		/// 0.5 gives 1 - 0.5³ = 0.875.
		/// </summary>
		private static double EaseOutCubic(double progress)
		{
			double clamped = Math.Max(0.0, Math.Min(1.0, progress));
			return 1.0 - Math.Pow(1.0 - clamped, 3.0);
		}

		/// <summary>
		/// Moves a fixed fraction of the remaining gap on each call, and snaps to the target once
		/// within 0.001 so the value settles exactly. Going from 0 toward 1 with factor 0.2 gives
		/// 0.2, 0.36, 0.488 and so on. The step is per call rather than per second, so its speed
		/// follows the frame rate.
		/// </summary>
		private static double Approach(double current, double target, double factor)
		{
			double result;
			if (Math.Abs(target - current) >= 0.001)
			{
				result = current + (target - current) * factor;
			}
			else
			{
				result = target;
			}
			return result;
		}

		/// <summary>
		/// Skipped entirely while the primary window is capturing. Otherwise the order is: scale,
		/// window state, clamped time step, animation steps, the expand decision, smoothing, the
		/// track check, painting, frame rate and topmost. A failure anywhere stops the frame timer.
		/// </summary>
		private void UpdateFrame()
		{
			bool capturing = this.primaryWindow.isCapturing;
			if (!capturing)
			{
				try
				{
					// Combines lastScale with the layout's percentage scale. For example,
					// lastScale 1.5 with Scale 80 gives a dpiScale of 1.2.
					this.dpiScale = this.lastScale * this.GetLayout().Scale / 100f;
					this.SyncWindowState(false);
					double maxStep = 0.05;
					double minStep = 0.001;
					// The time step is clamped between 1 ms and 50 ms. A 300 ms stall therefore
					// advances the animations by only 0.05 s, which keeps the spring step bounded.
					double deltaSeconds = Math.Min(maxStep, Math.Max(minStep, (DateTime.UtcNow - this.lastTickTime).TotalSeconds));
					this.lastTickTime = DateTime.UtcNow;
					this.UpdateAnimations(deltaSeconds);
					this.AdvanceAnimation(deltaSeconds);
					this.UpdateMediaProgress(deltaSeconds);
					this.StepMotion(deltaSeconds);
					// Hover logic runs only on live frames, so a snapshot keeps the expansion
					// RenderSnapshot forced.
					if (this.snapshotPath == null)
					{
						// Side-edge layouts test only the current window bounds. Otherwise
						// ContainsExpanded also counts the expanded area while expanded or above
						// 0.05. That area's width is GetTotalWidth plus 120 with lyrics and 208
						// with the drawer open, and its height is GetCurrentHeight plus 108 with
						// translation shown.
						bool cursorInside = this.GetLayout().IsSideEdge() ? this.windowBounds.Contains(Cursor.Position) : MainForm.ContainsExpanded(this.windowBounds, Cursor.Position, this.isExpanded || this.expandLevel > 0.05, this.dpiScale, this.GetLayout().IsSideEdge() ? this.GetLayout().SideWidth : (this.GetTotalWidth() + (this.showLyrics ? 120 : 0) + (this.drawerOpen ? 208 : 0)), this.GetLayout().IsSideEdge() ? this.GetLayout().SideHeight : (this.GetCurrentHeight() + (this.showTranslation ? 108 : 0)));
						if (!cursorInside)
						{
							// Leaving the area clears hoverSuppressed, so the next entry can
							// expand the panel again.
							this.hoverSuppressed = false;
						}
						bool hoverHandled = false;
						if (cursorInside && !this.hoverSuppressed)
						{
							// Hover is ignored while an active notification carrying a CallId is
							// showing.
							if (this.activeNotification == null || string.IsNullOrEmpty(this.activeNotification.CallId) || !this.activeNotification.IsActive(DateTime.UtcNow))
							{
								if (!this.IsAutoHidden() && !this.HasHint() && !this.Locked && !this.isStowed && !this.Voice.State.Visible && this.voicePanelProgress < 0.05 && DateTime.UtcNow >= this.hoverBlockedUntil)
								{
									// DateTime.MaxValue marks "not hovering"; the first qualifying
									// frame records the start. The panel expands once the hover
									// has lasted longer than HoverDelay milliseconds while the
									// notification is nearly hidden. With a HoverDelay of 250,
									// that is the first frame after 250 ms.
									if (this.hoverSince == DateTime.MaxValue)
									{
										this.hoverSince = DateTime.UtcNow;
									}
									this.lastDragEnd = DateTime.UtcNow;
									TimeSpan t = DateTime.UtcNow - this.hoverSince;
									if (t.TotalMilliseconds > (double)this.GetLayout().HoverDelay && this.notificationProgress < 0.05)
									{
										this.isExpanded = true;
									}
									hoverHandled = true;
								}
							}
						}
						// A frame without a qualifying hover restarts the timer. It collapses the
						// panel only when no gesture, file drag, window drag or dialog is active
						// and no mouse button is held, so a press that strays outside does not
						// collapse the panel mid-action.
						if (!hoverHandled)
						{
							this.hoverSince = DateTime.MaxValue;
							if (!this.IsGestureActive() && !this.isFileDragOver && !this.isDragging && !this.isDialogOpen && Control.MouseButtons == MouseButtons.None)
							{
								this.isExpanded = false;
							}
						}
						// These overrides run after the hover decision. Auto-hide, stow, lock, a
						// visible voice panel, or the first 1.35 s after start (unless a file is
						// dragged over) force the panel collapsed. 1.35 s is where the startup
						// gauge in DrawCollapsedBar finishes fading (1.02 + 0.33).
						if (this.IsAutoHidden() || this.isStowed || this.Locked || this.Voice.State.Visible || ((DateTime.UtcNow - this.startedAt).TotalSeconds < 1.35 && !this.isFileDragOver))
						{
							this.isExpanded = false;
						}
						if (this.isExpanded && this.expandLevel < 0.015)
						{
							this.hoverEnd = DateTime.UtcNow;
						}
						// An active settings hint forces expansion once startup has passed, even
						// without hover. This overrides the collapse above unless the panel is
						// auto-hidden.
						if (!this.IsAutoHidden() && this.IsSettingsHintActive() && (DateTime.UtcNow - this.startedAt).TotalSeconds >= 1.35)
						{
							this.isExpanded = true;
						}
						// Opening uses duration 0.115 and closing 0.065. That gives omega ≈ 32.2
						// versus 56.9 in Spring, so closing settles faster.
						this.expandLevel = MainForm.Spring(this.expandLevel, this.isExpanded ? 1.0 : 0.0, ref this.expandVelocity, this.isExpanded ? 0.115 : 0.065, deltaSeconds);
					}
					this.stowProgress = Easing.Damp(this.stowProgress, this.isStowed ? 1.0 : 0.0, 16.0, deltaSeconds);
					if (this.Voice.State.Visible && !this.isStowed)
					{
						this.voicePanelProgress = MainForm.Approach(this.voicePanelProgress, 1.0, 0.18);
					}
					else
					{
						this.voicePanelProgress = MainForm.Approach(this.voicePanelProgress, 0.0, 0.18);
					}
					this.voiceLevel = MainForm.Approach(this.voiceLevel, (double)this.Voice.Level, 0.3);
					// A notification of this one kind is disposed only after it is inactive and
					// its progress has faded below 0.005, so it disappears after its exit
					// animation rather than during it.
					if (this.activeNotification != null && this.activeNotification.Kind == StringTable.CachedString192() && !this.activeNotification.IsActive(DateTime.UtcNow) && this.notificationProgress < 0.005)
					{
						this.activeNotification.Dispose();
						this.activeNotification = null;
					}
					// The notification slides in only while active, not muted, and the panel is
					// not expanded, locked, stowed or showing the voice panel. Otherwise it slides
					// out, in both cases at 0.2 of the gap per frame.
					if (this.activeNotification != null && !this.AppState.NotificationsMuted && this.activeNotification.IsActive(DateTime.UtcNow) && !this.isExpanded && !this.Locked && !this.isStowed && !this.Voice.State.Visible)
					{
						this.notificationProgress = MainForm.Approach(this.notificationProgress, 1.0, 0.2);
					}
					else
					{
						this.notificationProgress = MainForm.Approach(this.notificationProgress, 0.0, 0.2);
					}
					this.mediaLevel = Easing.Damp(this.mediaLevel, this.Media.State.Playing ? 1.0 : 0.0, 18.0, deltaSeconds);
					this.ghostLevel = MainForm.Approach(this.ghostLevel, this.AppState.Ghost ? 1.0 : 0.0, 0.14);
					// Both fades rise from 0 to 1 over 0.28 s after a page or track change. For
					// example, at 0.14 s EaseOutCubic(0.5) gives 0.875.
					this.contentVisibility = MainForm.EaseOutCubic((DateTime.UtcNow - this.pageEnteredAt).TotalSeconds / 0.28);
					this.copiesScroll = MainForm.Approach(this.copiesScroll, (double)this.copiesIndex, 0.25);
					this.trackFade = MainForm.EaseOutCubic((DateTime.UtcNow - this.trackChangedAt).TotalSeconds / 0.28);
					this.lyricsPanelProgress = MainForm.Approach(this.lyricsPanelProgress, this.showLyrics ? 1.0 : 0.0, 0.16);
					this.stepBump = MainForm.Approach(this.stepBump, 0.0, 0.17);
					this.coverTint = ColorExtractor.Blend(this.coverTint, this.coverColor, 0.1);
					// Each page dot damps toward 19 units if it belongs to the active page and 6
					// otherwise. DrawModeBar lays the dots out from these widths.
					for (int i = 0; i < 5; i++)
					{
						this.pageDotWidths[i] = Easing.Damp(this.pageDotWidths[i], (double)((this.GetActivePage() == MainForm.modeOrder[i]) ? 19 : 6), 32.0, deltaSeconds);
					}
					this.OnRecognitionTick();
					this.UpdateAnimations();
					// Only the primary window advances the audio meter, but every window reads
					// Audio.Value below.
					if (this.primaryWindow == this)
					{
						this.Audio.Update(this.Media.State.Playing);
					}
					// Shifts a five-frame history, bars[4] down to bars[1], so bars[0] can take
					// the newest level. The spectrum therefore trails across the bars.
					for (int j = 4; j > 0; j--)
					{
						this.spectrumBars[j] = this.spectrumBars[j - 1];
					}
					this.spectrumBars[0] = this.Audio.Value;
					// Title, artist and album are joined into one key, so a change in any of the
					// three counts as a new track.
					string text = string.Concat(new string[]
					{
						this.Media.State.Title,
						StringTable.CachedString193(),
						this.Media.State.Artist,
						StringTable.CachedString193(),
						this.Media.State.Album
					});
					if (text != this.currentTrackKey)
					{
						// The old title and artist are kept for the crossfade, and the line
						// indexes reset to -2 and 0. The previous art becomes the placeholder
						// after the older placeholder is disposed, so at most one old image is
						// held.
						this.previousTitle = this.shownTitle;
						this.previousArtist = this.shownArtist;
						this.shownTitle = this.Media.State.Title;
						this.shownArtist = this.Media.State.Artist;
						this.trackChangedAt = DateTime.UtcNow;
						this.currentLineIndex = -2;
						this.fallbackLineIndex = 0;
						this.currentTrackKey = text;
						if (this.placeholderArt != null)
						{
							this.placeholderArt.Dispose();
						}
						this.placeholderArt = this.albumArt;
						this.albumArt = null;
						if (this.Media.State.Cover != null)
						{
							try
							{
								// The decoded image is copied into a new Bitmap because a GDI+
								// image from Image.FromStream needs its stream open for its whole
								// lifetime. Decode failures are swallowed, leaving albumArt null
								// and coverColor unchanged.
								using (MemoryStream stream = new MemoryStream(this.Media.State.Cover))
								{
									using (Image cover = Image.FromStream(stream))
									{
										this.albumArt = new Bitmap(cover);
										this.coverColor = ColorExtractor.DominantColor(this.albumArt);
									}
								}
							}
							catch
							{
							}
						}
						// Resets the fade for this frame; the next frame recomputes it from
						// trackChangedAt.
						this.trackFade = 0.0;
					}
					else
					{
						// For the same track with no art yet, decoding is retried every frame
						// while cover bytes are present. This covers bytes that arrive after the
						// title has changed.
						if (this.albumArt == null && this.Media.State.Cover != null)
						{
							try
							{
								using (MemoryStream stream = new MemoryStream(this.Media.State.Cover))
								{
									using (Image cover = Image.FromStream(stream))
									{
										this.albumArt = new Bitmap(cover);
										this.coverColor = ColorExtractor.DominantColor(this.albumArt);
									}
								}
							}
							catch
							{
							}
						}
					}
					// A snapshot forces the settled values so the saved image shows the final
					// state rather than a mid-fade frame.
					if (this.snapshotPath != null)
					{
						this.trackFade = 1.0;
						this.coverTint = this.coverColor;
						this.lyricsPanelProgress = (this.showLyrics ? 1.0 : 0.0);
					}
					this.Paint();
					this.UpdateCursor();
					// Runs at 120 fps during expansion, spring motion, NeedsFrames, the track fade
					// or a mid-slide notification. Otherwise it runs at 60 fps while media plays
					// (for the spectrum) and 30 fps when idle.
					this.frameTimer.Rate = ((this.isExpanded || (this.expandLevel > 0.001 && this.expandLevel < 0.999) || this.NeedsFrames() || this.trackFade < 0.999 || (this.notificationProgress > 0.001 && this.notificationProgress < 0.999)) ? 120 : (this.Media.State.Playing ? 60 : 30));
					// Re-asserting topmost is throttled to once every 200 ms. While a hint shows,
					// the overlays are refreshed instead of forcing topmost.
					if (DateTime.UtcNow >= this.nextTopmostAt)
					{
						this.nextTopmostAt = DateTime.UtcNow.AddMilliseconds(200.0);
						if (this.HasHint())
						{
							this.primaryWindow.hintController.RefreshOverlays();
						}
						else
						{
							NativeMethods.ForceTopmost(this);
							if (this.previewForm != null)
							{
								NativeMethods.ForceTopmost(this.previewForm);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// TextPainter holds static state that drawing changes and then restores, so it
					// is reset here in case the failure came between the two. Stopping the timer
					// halts all further frames. The balloon appears only from the primary window
					// and only when notifications are not muted.
					TextPainter.Alpha = 1f;
					TextPainter.Outline = 0f;
					this.frameTimer.Stop();
					Program.LogException(ex);
					if (primaryWindow == this && !this.AppState.NotificationsMuted)
					{
						this.trayIcon.ShowBalloonTip(4000, StringTable.CachedString182(), StringTable.CachedString194(), ToolTipIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Zero-width bounds always return false. When expanded, the test area is the union of the
		/// bounds with a rectangle of width×scale by height×scale, centred horizontally and
		/// top-aligned. For example, bounds at X 100 with width 200, using width 520 at scale 1.5,
		/// give a 780-wide rectangle starting at 100 + 100 - 390 = -190.
		/// </summary>
		public static bool ContainsExpanded(Rectangle bounds, Point point, bool expanded, float scale, int width = 520, int height = 186)
		{
			bool result;
			if (bounds.Width == 0)
			{
				result = false;
			}
			else
			{
				Rectangle rectangle = bounds;
				if (expanded)
				{
					int scaledWidth = (int)(width * scale);
					int scaledHeight = (int)(height * scale);
					rectangle = Rectangle.Union(bounds, new Rectangle(bounds.Left + bounds.Width / 2 - scaledWidth / 2, bounds.Top, scaledWidth, scaledHeight));
				}
				result = rectangle.Contains(point);
			}
			return result;
		}

		/// <summary>
		/// Closed-form step of a damped spring: damping ratio 0.72 (underdamped) and natural
		/// frequency 3.7/duration. It is evaluated exactly for the given time step, with position
		/// and velocity measured from the target. It snaps and zeroes the velocity once within
		/// 0.0006 and slower than 0.025. Otherwise it clamps to -0.025..1.045, allowing a slight
		/// overshoot for 0..1 targets.
		/// </summary>
		public static double Spring(double current, double target, ref double velocity, double duration, double deltaSeconds)
		{
			double omega = 3.7 / duration;
			double damping = 0.72;
			double dampedOmega = omega * Math.Sqrt(1.0 - damping * damping);
			double offset = current - target;
			double decay = Math.Exp(-damping * omega * deltaSeconds);
			double sin = Math.Sin(dampedOmega * deltaSeconds);
			double cos = Math.Cos(dampedOmega * deltaSeconds);
			double next = target + decay * (offset * cos + (velocity + damping * omega * offset) / dampedOmega * sin);
			velocity = decay * (velocity * cos - (damping * omega * velocity + omega * omega * offset) / dampedOmega * sin);
			double result;
			if (Math.Abs(next - target) < 0.0006 && Math.Abs(velocity) < 0.025)
			{
				velocity = 0.0;
				result = target;
			}
			else
			{
				result = Math.Max(-0.025, Math.Min(1.045, next));
			}
			return result;
		}

		/// <summary>
		/// The level is clamped to 0..1 and raised to 0.65 to lift quiet levels, so 0.25 becomes
		/// about 0.41. The per-bar sine ripple ranges from 0.4 to 1.0, with a phase offset of 0.82
		/// rad per index. Heights therefore range from 2 to 19 units.
		/// </summary>
		public static float GetBarHeight(float level, double time, int index)
		{
			double weight = Math.Pow((double)Math.Max(0f, Math.Min(1f, level)), 0.65);
			double ripple = 0.4 + 0.6 * Math.Abs(Math.Sin(time * 7.5 + (double)index * 0.82));
			return 2f + (float)(17.0 * weight * ripple);
		}

		/// <summary>
		/// Docked layouts use the fixed expanded width; floating layouts use the layout's own
		/// width.
		/// </summary>
		private int GetCurrentWidth()
		{
			int result;
			if (!this.GetLayout().Floating)
			{
				result = ExpandedWidth;
			}
			else
			{
				result = this.GetLayout().FloatWidth;
			}
			return result;
		}

		/// <summary>
		/// The fractional extra width is rounded up so content is never cut off by truncation.
		/// </summary>
		private int GetTotalWidth()
		{
			return this.GetCurrentWidth() + (int)Math.Ceiling(this.extraWidth);
		}

		/// <summary>
		/// Bit flags for the three voice options: 1 for mute, 2 for deafen, 4 for leave. Mute plus
		/// leave gives 5.
		/// </summary>
		internal int GetDiscordFlags()
		{
			return (this.AppState.DiscordShowMute ? 1 : 0) | (this.AppState.DiscordShowDeafen ? 2 : 0) | (this.AppState.DiscordShowLeave ? 4 : 0);
		}

		private bool IsDiscordVoiceActive()
		{
			return this.AppState.DiscordEnabled && this.Discord.VoiceActive;
		}

		private int GetCurrentHeight()
		{
			int result;
			if (!this.GetLayout().Floating)
			{
				result = ExpandedHeight;
			}
			else
			{
				result = this.GetLayout().FloatHeight;
			}
			return result;
		}

		/// <summary>
		/// Starts at 238 units when collapsed and adds up to 180 for a notification or voice panel.
		/// Expansion interpolates from 238 toward the total width plus lyrics (120), drawer (208)
		/// and side panel widths. Stowing blends the result toward 119. For example, collapsed with
		/// a full notification gives 418, and fully stowed gives 119.
		/// </summary>
		private float GetBodyWidth()
		{
			return (238f + (float)Math.Max(notificationProgress, voicePanelProgress) * 180f + (float)expandLevel * ((float)GetTotalWidth() + 120f * (float)lyricsPanelProgress + 208f * (float)layoutProgress + GetPanelWidth() * (float)this.fadeProgress - 238f)) * (1f - (float)stowProgress) + 119f * (float)stowProgress;
		}

		/// <summary>
		/// Forces a settled state before running one frame with snapshotPath set, so Paint saves
		/// the bitmap; the path is cleared afterwards. startedAt is moved 3 s into the past so the
		/// startup gauge and the 1.35 s collapse are skipped. No file is written while the primary
		/// window is capturing, while the form is hidden, or for side-edge layouts.
		/// </summary>
		public void RenderSnapshot(string path, bool expanded, int page)
		{
			this.ResetDrag();
			this.expandLevel = (expanded ? 1.0 : 0.0);
			this.isExpanded = expanded;
			this.currentPage = page;
			this.contentVisibility = 1.0;
			this.trackFade = 1.0;
			this.ghostLevel = (this.AppState.Ghost ? 1.0 : 0.0);
			this.mediaLevel = (this.Media.State.Playing ? 1.0 : 0.0);
			this.startedAt = DateTime.UtcNow.AddSeconds(-3.0);
			this.currentTrackKey = StringTable.CachedString3();
			for (int i = 0; i < 5; i++)
			{
				this.pageDotWidths[i] = ((MainForm.modeOrder[i] == page) ? 19 : 6);
			}
			this.toastUntilUtc = DateTime.MinValue;
			this.snapshotPath = path;
			this.UpdateFrame();
			this.snapshotPath = null;
		}

		private Color GetForeColor()
		{
			// Uses dark text when the layout's shadow colour has brightness above 0.65 and white
			// otherwise. The result is then blended toward the sampled backdrop contrast colour by
			// ghostLevel.
			return MainForm.BlendColor(this.GetLayout().ShadowColor().GetBrightness() > 0.65f ? Color.FromArgb(25, 31, 42) : IconPainter.White, backdropTextColor, (float)ghostLevel);
		}

		private Color GetMutedColor()
		{
			return MainForm.BlendColor(this.GetLayout().ShadowColor().GetBrightness() > 0.65f ? Color.FromArgb(77, 87, 103) : IconPainter.Gray, backdropTextColor, (float)ghostLevel);
		}

		private Color GetCardColor()
		{
			return MainForm.BlendColor(this.GetLayout().ShadowColor().GetBrightness() > 0.65f ? Color.FromArgb(215, 223, 235) : IconPainter.Card, Color.FromArgb(210, 237, 240, 242), (float)ghostLevel);
		}

		/// <summary>
		/// Linear blend on each ARGB channel with truncation; black to white at 0.5 gives 127 on
		/// each channel. amount must stay within 0..1, because channels outside 0..255 make
		/// Color.FromArgb throw.
		/// </summary>
		private static Color BlendColor(Color from, Color to, float amount)
		{
			int alpha = (int)((float)from.A + (float)((int)to.A - (int)from.A) * amount);
			int red = (int)((float)from.R + (float)((int)to.R - (int)from.R) * amount);
			int green = (int)((float)from.G + (float)((int)to.G - (int)from.G) * amount);
			int blue = (int)((float)from.B + (float)((int)to.B - (int)from.B) * amount);
			return Color.FromArgb(alpha, red, green, blue);
		}

		/// <summary>
		/// Side-edge layouts delegate to RecalculateLayout. All other layouts compute the size from
		/// the animated values, position the window, draw and present.
		/// </summary>
		private void Paint()
		{
			if (!(!this.Visible || this.IsDisposed))
			{
				if (this.GetLayout().IsSideEdge())
				{
					this.RecalculateLayout();
				}
				else
				{
					float width = this.GetBodyWidth();
					// Collapsed height is 34. A negative overshoot shrinks it by 70 per unit, and
					// expansion eases with exponent 1.12. For a current height of 186, an
					// expandLevel of 0.5 gives 34 + 0.46 × 152 ≈ 104.
					float height = (expandLevel < 0.0) ? (34f + (float)expandLevel * 70f) : (34f + (float)Math.Pow(Math.Max(0.0, expandLevel), 1.12) * (float)(GetCurrentHeight() - 34));
					// A notification or voice panel adds 96 when it carries a call and 64
					// otherwise. Translation adds up to 108, scaled by the expansion.
					height += (float)Math.Max(notificationProgress, voicePanelProgress) * (float)((this.activeNotification != null && !string.IsNullOrEmpty(this.activeNotification.CallId)) ? 96 : 64) + (float)Math.Max(0.0, expandLevel) * 108f * (float)translatorProgress;
					height = height * (1f - (float)stowProgress) + 24f * (float)stowProgress;
					// During the first 0.9 s the width grows from 140 to its target with a cubic
					// ease-out. CreateOutline also receives easedStart.
					double startProgress = Math.Min(1.0, (DateTime.UtcNow - this.startedAt).TotalSeconds / 0.9);
					double easedStart = 1.0 - Math.Pow(1.0 - startProgress, 3.0);
					width = (float)(140.0 + (double)(width - 140f) * easedStart);
					float zoom = 1f - 0f * (float)expandLevel;
					// Sizes are rounded up and kept at least 1, so the back buffer is never
					// zero-sized.
					int pixelWidth = Math.Max(1, (int)Math.Ceiling((double)(width * this.dpiScale * zoom)));
					int pixelHeight = Math.Max(1, (int)Math.Ceiling((double)(height * this.dpiScale * zoom)));
					// monitorIndex is clamped to the screens that exist, so an index past the end
					// falls back to the last screen.
					Screen screen = Screen.AllScreens[Math.Max(0, Math.Min(monitorIndex, Screen.AllScreens.Length - 1))];
					Rectangle position = DockLayout.ComputePosition(screen.WorkingArea, new Size(pixelWidth, pixelHeight), this.GetLayout(), false);
					int left = position.X;
					int top = position.Y;
					if (!this.GetLayout().Floating)
					{
						// In docked layouts stowing moves the window up to 6 scaled pixels, with
						// the direction picked by the layout edge. The final else covers every
						// edge value not matched above.
						int inset = (int)(6f * this.dpiScale * stowProgress);
						if (this.GetLayout().Edge == StringTable.CachedString195())
						{
							top -= inset;
						}
						else
						{
							if (this.GetLayout().Edge == StringTable.CachedString196())
							{
								top += inset;
							}
							else
							{
								if (this.GetLayout().Edge == StringTable.CachedString197())
								{
									left -= inset;
								}
								else
								{
									left += inset;
								}
							}
						}
					}
					// Live-kind notifications bounce for their first 0.9 s. |sin(t·π/0.45)|
					// repeats every 0.45 s, giving two upward hops of up to 8 scaled pixels.
					if (this.activeNotification != null && ServiceStyle.IsLiveKind(this.activeNotification.Kind) && this.notificationProgress > 0.01)
					{
						double totalSeconds = (DateTime.UtcNow - this.activeNotification.Created).TotalSeconds;
						if (totalSeconds < 0.9)
						{
							top -= (int)(Math.Abs(Math.Sin(totalSeconds * 3.141592653589793 / 0.45)) * 8.0 * (double)this.dpiScale);
						}
					}
					// For the two edges tested here, the window shifts horizontally by half the
					// scaled difference between the drawer width and GetSlideOffset. The result is
					// clamped so the window stays inside the working area.
					if (this.GetLayout().Edge == StringTable.CachedString195() || this.GetLayout().Edge == StringTable.CachedString196())
					{
						Rectangle workingArea = screen.WorkingArea;
						left = Math.Max(workingArea.Left, Math.Min(screen.WorkingArea.Right - pixelWidth, left + (int)((208.0 * this.layoutProgress * Math.Max(0.0, expandLevel) - (double)GetSlideOffset()) * (double)this.dpiScale / 2.0)));
					}
					// The next UpdateFrame uses these bounds for its hover test.
					this.windowBounds = new Rectangle(left, top, pixelWidth, pixelHeight);
					// In ghost mode a one-pixel-high row is sampled across the window 32 scaled
					// pixels below its top, at most every 100 ms. The centre pixel picks the
					// contrasting text colour. The row canvas is recreated only when the width
					// changes.
					if (ghostLevel > 0.5 && DateTime.UtcNow >= this.nextBackdropSample)
					{
						this.nextBackdropSample = DateTime.UtcNow.AddMilliseconds(100.0);
						if (this.backdropLine == null || this.backdropLine.Width != pixelWidth)
						{
							if (this.backdropLine != null)
							{
								this.backdropLine.Dispose();
							}
							this.backdropLine = new NativeMethods.DibCanvas(pixelWidth, 1);
						}
						this.backdropLine.BlitLine(left, top + (int)(32f * this.dpiScale));
						this.backdropTextColor = NativeMethods.GetContrastingTextColor(this.backdropLine.GetPixelColor(pixelWidth / 2));
					}
					// The back buffer is reused while its size is unchanged. Its Graphics persists
					// between frames, which is why the transform and clip are reset below.
					if (this.backBuffer == null || this.backBuffer.Width != pixelWidth || this.backBuffer.Height != pixelHeight)
					{
						if (this.backBuffer != null)
						{
							this.backBuffer.Dispose();
						}
						this.backBuffer = new NativeMethods.DibCanvas(pixelWidth, pixelHeight);
					}
					Bitmap bitmap = this.backBuffer.Bitmap;
					Graphics graphics = this.backBuffer.Graphics;
					graphics.ResetTransform();
					graphics.ResetClip();
					IconPainter.ApplyHighQualityRendering(graphics);
					graphics.Clear(Color.Transparent);
					graphics.ScaleTransform(this.dpiScale, this.dpiScale);
					graphics.ScaleTransform(zoom, zoom);
					// The outline is filled with black, fully transparent when locked, and then
					// used as a clip so content stays inside the shape. Each step builds its own
					// path because each path is disposed right after use.
					GraphicsPath fillPath = DockLayout.CreateOutline(width, height, this.GetLayout(), (float)easedStart);
					try
					{
						Brush brush = new SolidBrush(Color.FromArgb(Locked ? 0 : 255, Color.Black));
						try
						{
							graphics.FillPath(brush, fillPath);
						}
						finally
						{
							if (brush != null)
							{
								brush.Dispose();
							}
						}
					}
					finally
					{
						if (fillPath != null)
						{
							fillPath.Dispose();
						}
					}
					GraphicsPath clipPath = DockLayout.CreateOutline(width, height, this.GetLayout(), (float)easedStart);
					try
					{
						graphics.SetClip(clipPath, CombineMode.Intersect);
					}
					finally
					{
						if (clipPath != null)
						{
							clipPath.Dispose();
						}
					}
					// Hit lists are rebuilt by the drawing below, so only controls drawn this
					// frame are clickable.
					this.hitButtons.Clear();
					this.clickAreas.Clear();
					graphics.ScaleTransform(1f / zoom, 1f / zoom);
					this.hitScale = 1f;
					graphics.ScaleTransform(zoom, zoom);
					this.hitScale = zoom;
					this.LastPageDrawCount = 0;
					// Content is drawn only above 65% expansion, and its alpha ramps over
					// 0.65..1.0. For example, 0.825 gives an alpha of 0.5.
					if (expandLevel > 0.65)
					{
						TextPainter.Outline = (float)ghostLevel;
						TextPainter.Alpha = (float)Math.Max(0.0, Math.Min(1.0, (expandLevel - 0.65) / 0.35));
						this.DrawContentLayers(graphics, width);
						TextPainter.Alpha = 1f;
					}
					// The clip is restored to the outline, and hitScale is reset, before the bar,
					// so nothing the content layers changed carries over.
					graphics.ScaleTransform(1f / zoom, 1f / zoom);
					graphics.ResetClip();
					GraphicsPath outline = DockLayout.CreateOutline(width, height, this.GetLayout(), (float)easedStart);
					try
					{
						graphics.SetClip(outline, CombineMode.Intersect);
					}
					finally
					{
						if (outline != null)
						{
							outline.Dispose();
						}
					}
					this.hitScale = 1f;
					TextPainter.Alpha = 1f;
					TextPainter.Outline = (float)ghostLevel;
					// The collapsed bar is laid out without the drawer's share of the width.
					this.DrawCollapsedBar(graphics, (width - 208f * (float)layoutProgress * (float)Math.Max(0.0, expandLevel)) * zoom);
					// The voice panel takes precedence; a notification draws only when the voice
					// panel is hidden.
					if (voicePanelProgress > 0.02)
					{
						this.DrawVoicePanel(graphics, width * zoom);
					}
					else
					{
						if (notificationProgress > 0.02 && this.activeNotification != null)
						{
							this.DrawNotification(graphics, width * zoom);
						}
					}
					// A synchronous flush makes GDI+ finish drawing before the bitmap is saved or
					// presented.
					graphics.Flush(FlushIntention.Sync);
					if (this.snapshotPath != null)
					{
						bitmap.Save(this.snapshotPath);
					}
					this.backBuffer.PresentTo(this, left, top);
					this.PresentedFrames++;
					// When locked, a separate TrayIconForm (created lazily and recreated if
					// disposed) shows an icon at 96 units left of the centre and 3 units down. Its
					// colour is sampled 79 units left of the centre.
					bool locked = this.Locked;
					if (locked)
					{
						if (this.previewForm == null || this.previewForm.IsDisposed)
						{
							this.previewForm = new TrayIconForm(this);
						}
						this.previewForm.UpdateIcon(left + (int)((width * zoom / 2f - 96f) * this.dpiScale), top + (int)(3f * this.dpiScale), this.dpiScale, this.GetBarForeColor(width * zoom / 2f - 79f));
					}
					TextPainter.Outline = 0f;
				}
			}
		}

		/// <summary>
		/// Stores the rectangle shifted by the page and content offsets and then multiplied by
		/// hitScale. IsCursorOver reverses this mapping.
		/// </summary>
		private void AddHitArea(RectangleF bounds, Action action)
		{
			this.hitButtons.Add(new KeyValuePair<RectangleF, Action>(new RectangleF((bounds.X + pageShiftX + contentShiftX) * hitScale, bounds.Y * hitScale, bounds.Width * hitScale, bounds.Height * hitScale), action));
		}

		/// <summary>
		/// Converts the cursor to client coordinates, divides by dpiScale × hitScale and removes
		/// the shifts. It always returns false while the panel is auto-hidden.
		/// </summary>
		private bool IsCursorOver(RectangleF bounds)
		{
			bool result;
			if (this.IsAutoHidden())
			{
				result = false;
			}
			else
			{
				Point point = this.PointToClient(Cursor.Position);
				result = bounds.Contains(new PointF((float)point.X / (dpiScale * hitScale) - pageShiftX - contentShiftX, (float)point.Y / (dpiScale * hitScale)));
			}
			return result;
		}

		/// <summary>
		/// Keeps a smoothed 0..1 hover value for each key, starting at 0 for a new key. Each call
		/// advances it one step, so it is meant to be called once per key per frame.
		/// </summary>
		private double GetHoverLevel(string key, RectangleF bounds)
		{
			double level;
			this.hoverLevels.TryGetValue(key, out level);
			level = MainForm.Approach(level, this.IsCursorOver(bounds) ? 1.0 : 0.0, 0.23);
			this.hoverLevels[key] = level;
			return level;
		}

		private void DrawIconAction(Graphics g, string icon, RectangleF bounds, Action action, Color color, bool clickable = true)
		{
			// The key combines the icon name and the X position, so the same icon at two positions
			// animates separately.
			float hover = (float)this.GetHoverLevel(icon + bounds.X, bounds);
			// The icon is inset by 14 units, with a minimum size of 8, and grows by 2 on hover.
			// For example, a 30×30 box gives 16, or 18 when hovered.
			float size = Math.Max(8f, Math.Min(bounds.Width, bounds.Height) - 14f) + hover * 2f;
			RectangleF iconBounds = new RectangleF(bounds.X + (bounds.Width - size) / 2f, bounds.Y + (bounds.Height - size) / 2f, size, size);
			IconPainter.DrawIcon(g, icon, iconBounds, color, 1.7f);
			if (clickable)
			{
				this.AddHitArea(bounds, action);
			}
		}

		private void DrawTextButton(Graphics g, string text, RectangleF bounds, Action action, bool primary = false, bool clickable = true)
		{
			// The key is the button text plus X; the hover lightens the fill up to 15% for primary
			// buttons and 40% for the others.
			float hover = (float)this.GetHoverLevel(text + bounds.X, bounds);
			TextPainter.FillRoundedRect(g, bounds, primary ? MainForm.BlendColor(IconPainter.Mint, Color.White, hover * 0.15f) : MainForm.BlendColor(this.GetCardColor(), Color.FromArgb(65, 69, 81), hover * 0.4f), 12f);
			TextPainter.DrawText(g, text, bounds.X, bounds.Y, bounds.Width, bounds.Height, 10f, primary ? IconPainter.Ink : this.GetForeColor(), true, true, false, false);
			if (clickable)
			{
				this.AddHitArea(bounds, action);
			}
		}

		/// <summary>
		/// At or below 0.5 ghost it returns the normal foreground colour. Above that it samples the
		/// backdrop pixel under x for per-item contrast, using white before the first sample
		/// exists.
		/// </summary>
		private Color GetBarForeColor(float x)
		{
			Color result;
			if (ghostLevel <= 0.5)
			{
				result = this.GetForeColor();
			}
			else
			{
				result = MainForm.BlendColor(IconPainter.White, (this.backdropLine == null) ? Color.White : NativeMethods.GetContrastingTextColor(this.backdropLine.GetPixelColor((int)(x * this.dpiScale))), (float)ghostLevel);
			}
			return result;
		}

		/// <summary>
		/// The startup gauge shows until 1.02 s and then crossfades out by 1.35 s. The method
		/// returns early while the bar items are still fully transparent. Item rectangles are
		/// shifted so the layout is centred on the anchor, and an empty item list draws fallback
		/// text instead.
		/// </summary>
		private void DrawCollapsedBar(Graphics g, float width)
		{
			this.ResetTooltip();
			double totalSeconds = (DateTime.UtcNow - this.startedAt).TotalSeconds;
			float fade = (float)Math.Max(0.0, Math.Min(1.0, (totalSeconds - 1.02) / 0.33));
			if (fade < 1f)
			{
				this.DrawStartupGauge(g, width, totalSeconds, 1f - fade);
				if (fade <= 0f)
				{
					return;
				}
				TextPainter.Alpha = fade;
			}
			List<KeyValuePair<string, RectangleF>> items = ActionBarLayout.LayoutHorizontalItems(this.GetLayout(), width, expandLevel > 0.001, this.Media.State.Playing, this.IsDiscordVoiceActive(), this.GetDiscordFlags(), this.IsObsConnected());
			PointF anchor = this.CalculateAnchorPoint(false);
			for (int i = 0; i < items.Count; i++)
			{
				RectangleF value = items[i].Value;
				value.Offset(anchor.X - width / 2f, 0f);
				items[i] = new KeyValuePair<string, RectangleF>(items[i].Key, value);
			}
			this.DrawItems(g, items, anchor);
			if (items.Count == 0)
			{
				TextPainter.DrawText(g, StringTable.CachedString182(), 0f, 2f, width, 30f, 10f, IconPainter.White, true, true, false, false);
			}
			this.DrawTooltip(g, width);
			TextPainter.Alpha = 1f;
		}

		/// <summary>
		/// Dispatches on the item key; keys matching no branch draw nothing.
		/// </summary>
		private void DrawBarItem(Graphics g, string key, RectangleF bounds)
		{
			Color color = this.GetBarForeColor(bounds.X + bounds.Width / 2f);
			if (key == StringTable.CachedString179())
			{
				TextPainter.DrawText(g, this.AppState.Now.ToString(StringTable.CachedString198(), CultureInfo.InvariantCulture), bounds.X - (float)(this.GetLayout().IsSideEdge() ? 0 : 6), bounds.Y, bounds.Width + (float)(this.GetLayout().IsSideEdge() ? 0 : 12), bounds.Height, this.GetLayout().IsSideEdge() ? 8f : 10.5f, color, true, true, false, false);
			}
			else
			{
				if (key == StringTable.CachedString180())
				{
					TextPainter.DrawText(g, this.Weather.Temperature, bounds.X, bounds.Y, bounds.Width, bounds.Height, this.GetLayout().IsSideEdge() ? 8f : 10f, color, true, true, false, false);
				}
				else
				{
					if (key == StringTable.CachedString131())
					{
						float hover = this.AnimateHover(StringTable.CachedString199(), bounds, this.GetLocalizedText(StringTable.CachedString200(), StringTable.CachedString201()));
						// Five bars, 2 units wide and 4 apart, starting 9 units left of centre.
						// Their alpha follows mediaLevel, so the bars fade out when playback
						// stops.
						for (int i = 0; i < 5; i++)
						{
							float barHeight = MainForm.GetBarHeight(this.spectrumBars[i], (double)Environment.TickCount / 1000.0, i) * (1f + 0.12f * hover);
							TextPainter.FillRoundedRect(g, new RectangleF(bounds.X + bounds.Width / 2f - 9f + (float)(i * 4), bounds.Y + bounds.Height / 2f - barHeight / 2f, 2f, barHeight), Color.FromArgb((int)(mediaLevel * 255.0), coverTint), 1f);
						}
					}
					else
					{
						if (key == StringTable.CachedString202())
						{
							this.DrawButton(g, key, StringTable.CachedString202(), bounds, new Action(this.StowWithHint), MainForm.BlendColor(color, Color.White, (float)stowProgress), this.isStowed ? this.GetLocalizedText(StringTable.CachedString205(), StringTable.CachedString206()) : this.GetLocalizedText(StringTable.CachedString203(), StringTable.CachedString204()));
						}
						else
						{
							if (key == StringTable.CachedString172())
							{
								this.DrawButton(g, key, this.AppState.NotificationsMuted ? StringTable.CachedString173() : StringTable.CachedString172(), bounds, new Action(this.ToggleNotifications), color, this.AppState.NotificationsMuted ? this.GetLocalizedText(StringTable.CachedString176(), StringTable.CachedString177()) : this.GetLocalizedText(StringTable.CachedString174(), StringTable.CachedString175()));
							}
							else
							{
								if (key == StringTable.CachedString207())
								{
									this.DrawButton(g, key, StringTable.CachedString208(), bounds, new Action(this.OpenSettings), color, this.GetLocalizedText(StringTable.CachedString209(), StringTable.CachedString210()));
								}
								else
								{
									if (key == StringTable.CachedString211())
									{
										this.DrawButton(g, key, StringTable.CachedString211(), bounds, new Action(this.ToggleObsPanel), this.isObsPanelOpen ? IconPainter.Mint : color, this.GetLocalizedText(StringTable.CachedString212(), StringTable.CachedString213()));
									}
									else
									{
										if (key == StringTable.CachedString214())
										{
											this.DrawButton(g, key, StringTable.CachedString214(), bounds, new Action(this.CaptureScreen), color, this.GetLocalizedText(StringTable.CachedString215(), StringTable.CachedString216()));
										}
										else
										{
											if (key == StringTable.CachedString217())
											{
												this.DrawButton(g, key, StringTable.CachedString131(), bounds, new Action(this.ToggleListening), this.drawerOpen ? this.coverTint : color, this.GetLocalizedText(StringTable.CachedString132(), StringTable.CachedString133()));
											}
											else
											{
												if (key.StartsWith(StringTable.CachedString218()))
												{
													// The command is the key after its eight-character
													// prefix. The click closure captures it, and the
													// third command is drawn in red.
													string command = key.Substring(8);
													this.DrawButton(g, key, (command == StringTable.CachedString219()) ? (this.Discord.VoiceMuted ? StringTable.CachedString225() : StringTable.CachedString224()) : ((command == StringTable.CachedString220()) ? (this.Discord.VoiceDeafened ? StringTable.CachedString223() : StringTable.CachedString222()) : StringTable.CachedString221()), bounds, delegate()
													{
														this.Discord.TryBeginVoice(command);
													}, (command == StringTable.CachedString221()) ? Color.FromArgb(248, 111, 126) : color, (command == StringTable.CachedString219()) ? this.GetLocalizedText(StringTable.CachedString230(), StringTable.CachedString231()) : ((command == StringTable.CachedString220()) ? this.GetLocalizedText(StringTable.CachedString228(), StringTable.CachedString229()) : this.GetLocalizedText(StringTable.CachedString226(), StringTable.CachedString227())));
												}
												else
												{
													if (key == StringTable.CachedString98())
													{
														this.DrawButton(g, key, StringTable.CachedString98(), bounds, new Action(this.StartTranslation), this.showTranslation ? IconPainter.Mint : color, this.GetLocalizedText(StringTable.CachedString99(), StringTable.CachedString100()));
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		private void DrawStartupGauge(Graphics g, float width, double elapsed, float alpha)
		{
			IconPainter.DrawGauge(g, new PointF(width / 2f, 17f), 11f, elapsed, alpha);
		}

		/// <summary>
		/// The total width is the sum of the dot widths plus a 7-unit gap after each, minus the
		/// last gap, centred in the bar. With the dots settled that is 19 + 4×6 + 4×7 = 71. Each
		/// dot's hit area is padded 5 units on each side and is 20 tall.
		/// </summary>
		private void DrawModeBar(Graphics g, float width)
		{
			float totalWidth = 0f;
			foreach (double sample in this.pageDotWidths)
			{
				totalWidth += (float)sample + 7f;
			}
			totalWidth -= 7f;
			float x = width / 2f - totalWidth / 2f;
			this.DrawIconButton(g, StringTable.CachedString197(), new RectangleF(18f, 83f, 22f, 22f), new Action(this.PreviousPage));
			for (int j = 0; j < 5; j++)
			{
				// mode is declared inside the loop body, so each click closure captures its own
				// value.
				int mode = MainForm.modeOrder[j];
				float segmentWidth = (float)this.pageDotWidths[j];
				TextPainter.FillRoundedRect(g, new RectangleF(x, (float)(GetCurrentHeight() - 12), segmentWidth, 3.5f), (this.GetActivePage() == mode) ? this.GetForeColor() : MainForm.BlendColor(this.GetMutedColor(), Color.FromArgb(65, 70, 83), 0.45f), 1.7f);
				this.AddHitArea(new RectangleF(x - 5f, (float)(GetCurrentHeight() - 22), segmentWidth + 10f, 20f), new Action(delegate()
				{
					this.SnapToPageWrapped(mode);
				}));
				x += segmentWidth + 7f;
			}
			this.DrawIconButton(g, StringTable.CachedString232(), new RectangleF(width - 40f, 83f, 22f, 22f), new Action(this.NextPage));
		}
	}
}
