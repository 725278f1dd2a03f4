/*
 * Paints the pages of the main window and routes its pointer input. DrawPage picks one of five
 * page painters by index. Each painter draws through the shared TextPainter and IconPainter
 * helpers and, while drawing, registers the rectangles it wants clicks for, through AddHitArea or
 * the clickAreas list. Painters change shared TextPainter state such as Alpha and Occupied and
 * restore it before returning. Incoming notifications are filtered on the calling thread, then
 * passed to the UI thread with BeginInvoke, where every window's card is replaced. Lyrics drawing
 * tracks the current line across calls so that line changes animate, and it records each visible
 * line's time so GetLineRect can find it later.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ActionBar;
using App.LiveMonitor;
using Localization;

namespace App {
    public partial class MainForm : System.Windows.Forms.Form {
        /// <summary>
        /// Win32 shell call that fills a ShellFileInfo for a path. When icon flags are passed, the
        /// returned structure carries an icon handle that the caller must release.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("shell32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern System.IntPtr SHGetFileInfo(string file, uint attributes, ref MainForm.ShellFileInfo info, uint infoSize, uint flags);
        /// <summary>
        /// Releases an icon handle from the shell. Each handle obtained through SHGetFileInfo needs
        /// exactly one call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(System.IntPtr handle);

        /// <summary>
        /// The hover key is a fixed prefix plus the icon name, so two buttons with the same icon
        /// share one hover level. The hit area is registered on every call, with no interactive
        /// flag, and has a fixed 32 by 36 size starting 5 left of and 7 above the bounds, whatever
        /// the bounds' size.
        /// </summary>
        private void DrawIconButton(System.Drawing.Graphics graphics, string icon, System.Drawing.RectangleF bounds, System.Action onClick) {
            var progress = (float)GetHoverLevel(StringTable.CachedString233() + icon, bounds);
            // Above a ghost level of 0.5 the fill is a faint tint of the foreground. Otherwise its
            // alpha grows with hover from 80 to 150; at progress 0.5 it is 80 + 35 = 115.
            var fill = ghostLevel > .5 ? Color.FromArgb(28, GetForeColor()) : Color.FromArgb(80 + (int)(progress * 70f), 100, 109, 125);
            TextPainter.FillRoundedRect(graphics, bounds, fill, 11f);
            if (progress > .01 && ghostLevel < .5) {
                using (var pen = new Pen(Color.FromArgb((int)(progress * 160f), 78, 155, 255), 1f)) graphics.DrawEllipse(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
            IconPainter.DrawIcon(graphics, icon,
                new System.Drawing.RectangleF(bounds.X + 4f,
                    bounds.Y + 4f, 14f, 14f), GetForeColor(), 1.8f);
            this.AddHitArea(new System.Drawing.RectangleF(bounds.X - 5f, bounds.Y - 7f, 32f, 36f), onClick);
        }

        /// <summary>
        /// Pages 0 to 3 have their own painters. Any other index, including negative ones, draws
        /// the focus panel.
        /// </summary>
        private void DrawPage(System.Drawing.Graphics graphics, float width, int page, bool interactive) {
            LastPageDrawCount++;
            var previousOccupied = TextPainter.Occupied;
            // While hit testing, ReportOccupied calls from the painters feed AddClippedBounds. The
            // finally block puts the previous target back even if a painter throws.
            if (isHitTesting) TextPainter.Occupied = AddClippedBounds;
            try {
                if (page == 0) {
                    this.DrawFileList(graphics, width, interactive);
                } else if (page == 1) {
                    this.DrawNowPlaying(graphics, width, interactive);
                } else if (page == 2) {
                    this.DrawCapturesPanel(graphics, width, interactive);
                } else if (page == 3) {
                    this.DrawWeatherPanel(graphics, width, interactive);
                } else {
                    this.DrawFocusPanel(graphics, width, interactive);
                }
            } finally {
                TextPainter.Occupied = previousOccupied;
            }
        }

        /// <summary>
        /// Handles three exclusive states: a drop target while a file drag hovers, a prompt with a
        /// picker button when the list is empty, and otherwise one page of up to five file cards.
        /// </summary>
        private void DrawFileList(System.Drawing.Graphics graphics, float width, bool interactive) {
            if (isFileDragOver) {
                var panel = new System.Drawing.RectangleF(51f, 44f, width - 102f, 102f);
                using (var path = TextPainter.CreateRoundedPath(panel, 13f)) {
                    // The dash offset cycles every 2000 ms, from 0 to about 16.7 units, so the
                    // dashes only appear to move while the window keeps repainting.
                    using (var pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(175, 190, 209, 232), 1.1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash, DashOffset = -((Environment.TickCount % 2000) / 120f) }) graphics.DrawPath(pen, path);
                }
                IconPainter.DrawIcon(graphics, StringTable.CachedString234(), new System.Drawing.RectangleF(width / 2f - 12f, 63f, 24f, 24f), GetForeColor(), 1.7f);
                TextPainter.DrawText(graphics, this.GetLocalizedText(StringTable.CachedString235(), StringTable.CachedString236()), 0f, 93f, width, 24f, 11f, GetForeColor(), true, true, false, false);
                return;
            }
            if (AppState.Files.Count == 0) {
                TextPainter.DrawText(graphics, this.GetLocalizedText(StringTable.CachedString237(), StringTable.CachedString238()), 0f, 58f, width, 30f, 16f, GetForeColor(), true, true, false, false);
                TextPainter.DrawText(graphics, this.GetLocalizedText(StringTable.CachedString239(), StringTable.CachedString240()), 0f, 91f, width, 23f, 9f, GetMutedColor(), false, true, false, false);
                this.DrawTextButton(graphics, this.GetLocalizedText(StringTable.CachedString241(), StringTable.CachedString242()), new System.Drawing.RectangleF(width / 2f - 49f, 127f, 98f, 28f), this.ShowFilePicker, false, interactive);
                return;
            }
            // Keeps the page index within the list. With 7 files the last page is (7 - 1) / 5 = 1;
            // if removals leave 5 files, page 1 is pulled back to 0.
            filePageIndex = System.Math.Min(filePageIndex, (AppState.Files.Count - 1) / 5);
            // The loop stops after five slots or at the end of the list. Page 1 of 7 files draws
            // only slots 0 and 1, which are indices 5 and 6.
            for (var slot = 0; slot < 5 && filePageIndex * 5 + slot < AppState.Files.Count; slot++) {
                var index = filePageIndex * 5 + slot;
                var file = AppState.Files[index];
                // Cards are 78 wide and start 84 apart from x = 51, leaving a 6-unit gap between
                // them.
                var x = 51 + slot * 84;
                var rect = new System.Drawing.RectangleF(x, 43f, 78f, 96f);
                // The full path is the hover key, so each file keeps its own hover animation
                // across pages.
                var progress = (float)GetHoverLevel(file, rect);
                if (progress > .01) TextPainter.FillRoundedRect(graphics, rect, Color.FromArgb((int)(progress * 75f), 104, 151, 214), 11f);
                TextPainter.ReportOccupied(graphics, rect);
                var icon = this.LoadFileIcon(file);
                // The icon rises by up to 2 units as hover progress reaches 1.
                if (icon != null) graphics.DrawIcon(icon, new System.Drawing.Rectangle(x + 22, 51 - (int)(progress * 2f), 34, 34));
                // Checks the file system on every paint, so a path deleted outside the app shows
                // as missing on the next redraw.
                var exists = System.IO.File.Exists(file) || System.IO.Directory.Exists(file);
                // Trailing backslashes are trimmed because GetFileName returns an empty string for
                // a folder path that ends in a separator.
                TextPainter.DrawText(graphics, System.IO.Path.GetFileName(file.TrimEnd('\\')),
                    x + 3f, 89f, 72f, 23f, 8.5f, GetForeColor(), false, true, false, false);
                // Missing paths get one localized label and folders another. Files show their
                // extension in upper case without the dot: "song.mp3" gives "MP3", and a file with
                // no extension gives an empty label.
                TextPainter.DrawText(graphics, exists ? System.IO.Directory.Exists(file) ? this.GetLocalizedText(StringTable.CachedString245(), StringTable.CachedString246()) : System.IO.Path.GetExtension(file).TrimStart('.').ToUpperInvariant() : this.GetLocalizedText(StringTable.CachedString243(), StringTable.CachedString244()),
                    x + 3f, 113f, 72f, 17f, 7f, GetMutedColor(), false, true, false, false);
                // The 17-unit remove box sits in the card's top-right corner; x + 61 + 17 is the
                // card's right edge at x + 78.
                var remove = new System.Drawing.RectangleF(x + 61f, 43f, 17f, 17f);
                IconPainter.DrawIcon(graphics, StringTable.CachedString101(), new System.Drawing.RectangleF(remove.X + 3f, remove.Y + 3f, 11f, 11f), GetMutedColor(), 1.7f);
                // A new closure per card captures that card's path, so each remove button deletes
                // its own entry.
                if (interactive) this.AddHitArea(remove, new FileRemovalClosure { Owner = this, file = file }.Run);
            }
            // Paging buttons only appear when there is more than one page.
            if (AppState.Files.Count > 5) {
                this.DrawTextButton(graphics, StringTable.CachedString247(), new System.Drawing.RectangleF(width - 102f, 143f, 24f, 21f), PageUp, false, interactive);
                this.DrawTextButton(graphics, StringTable.CachedString248(), new System.Drawing.RectangleF(width - 73f, 143f, 24f, 21f), PageDown, false, interactive);
            }
            // The notice line stays visible until toastUntilUtc passes; it is compared against UTC
            // time.
            if (System.DateTime.UtcNow < toastUntilUtc) TextPainter.DrawText(graphics, noticeText, 51f, 144f, width - 102f, 18f, 7.5f, GetMutedColor(), false, true, false, false);
        }

        /// <summary>
        /// Can run off the UI thread. A rejected notification is disposed here because no window
        /// takes it. Every notification passes the mute and service checks, and three specific
        /// kinds also need their channel approved by a kind-specific check.
        /// </summary>
        private void OnNotificationReceived(Notification notification) {
            var incoming = notification;
            if (IsDisposed || AppState.NotificationsMuted || !this.IsServiceAllowed(incoming.Kind)
                || incoming.Kind == StringTable.CachedString77() && !ChatStore.IsNotBlocked(AppState, incoming.ChannelId)
                || incoming.Kind == StringTable.CachedString78() && !WhatsAppSession.IsChatAllowed(AppState, incoming.ChannelId)
                || incoming.Kind == StringTable.CachedString249() && !TelegramNotifier.CanNotify(AppState, incoming.ChannelId)) {
                incoming.Dispose();
                return;
            }
            try {
                // Ownership passes to the closure, which runs on the UI thread. If BeginInvoke
                // throws, for example because the window handle is gone, the notification is
                // disposed here instead.
                this.BeginInvoke(new System.Action(new IncomingNotificationClosure { incoming = incoming, Owner = this }.Run));
            } catch {
                incoming.Dispose();
            }
        }

        /// <summary>
        /// Goes through the same filter as real notifications, so nothing appears while
        /// notifications are muted or the default kind is not allowed.
        /// </summary>
        public void ShowSampleNotification() {
            this.OnNotificationReceived(new Notification {
                Name = StringTable.CachedString250(),
                Body = Notification.Summarize(StringTable.CachedString251()),
                ChannelId = StringTable.CachedString3()
            });
        }

        /// <summary>
        /// The whole card fades with notificationProgress through the shared Alpha. The previous
        /// Alpha is restored on both return paths.
        /// </summary>
        private void DrawNotification(System.Drawing.Graphics graphics, float width) {
            var opacity = TextPainter.Alpha;
            TextPainter.Alpha = (float)this.notificationProgress;
            // Notifications with a call id use the separate panel layout instead of the card
            // below.
            if (!string.IsNullOrEmpty(this.activeNotification.CallId)) {
                this.DrawNotificationPanel(graphics, width);
                TextPainter.Alpha = opacity;
                return;
            }
            var iconX = 28f;
            // The icon slides up 8 units as the card appears; at progress 0.5 it sits at y = 46.
            var iconY = 42f + (float)(1.0 - this.notificationProgress) * 8f;
            var iconRect = new System.Drawing.RectangleF(iconX, iconY, 38f, 38f);
            // A radius of 19 on a 38-unit square makes the avatar and the brand fallback round.
            if (this.activeNotification.Avatar != null) IconPainter.DrawImageCover(graphics, this.activeNotification.Avatar, iconRect, 1f, 19f);
            else {
                TextPainter.FillRoundedRect(graphics, iconRect, ServiceStyle.GetBrandColor(this.activeNotification.Kind), 19f);
                // One kind draws its glyph in dark ink over its brand color; every other kind uses
                // white.
                IconPainter.DrawIcon(graphics, ServiceStyle.GetDisplayName(this.activeNotification.Kind), new System.Drawing.RectangleF(iconX + 7f, iconY + 7f, 24f, 24f), this.activeNotification.Kind == StringTable.CachedString252() ? IconPainter.Ink : System.Drawing.Color.White, 1.7f);
            }
            TextPainter.DrawText(graphics, activeNotification.Name, iconX + 49f, iconY - 1f, width - 108f, 23f, 11f, GetForeColor(), true, false, false, false);
            TextPainter.DrawText(graphics, activeNotification.Body, iconX + 49f, iconY + 23f, width - 108f, 24f, 9f, GetMutedColor(), false, false, false, false);
            // The card only takes clicks when it has an action, notifications are not muted, and
            // the notification reports itself active at the current UTC time.
            if (activeNotification.Activate != null && !AppState.NotificationsMuted && activeNotification.IsActive(DateTime.UtcNow)) {
                var action = new ActivateAction { Owner = this, current = activeNotification };
                AddHitArea(new System.Drawing.RectangleF(20f, 36f, width - 40f, 60f), action.Run);
            }
            TextPainter.Alpha = opacity;
        }

        /// <summary>
        /// Converts a device-pixel x to seconds. It divides by dpiScale, removes the window, page
        /// and bar offsets, clamps to the range 0 to 1, and scales by Duration. For example, at
        /// dpiScale 1.5 with zero offsets, x = 300 gives 200; with a bar at 52 that is 296 wide,
        /// that is (200 - 52) / 296 = 0.5, so half the track. It relies on seekBounds from the last
        /// DrawNowPlaying.
        /// </summary>
        private void UpdateScrubPosition(int x) {
            pendingSeek = System.Math.Max(0f, System.Math.Min(1f, (x / dpiScale - this.GetLeftOffset() - pageShiftX - seekBounds.X) / seekBounds.Width)) * Media.State.Duration;
        }

        private void OpenLyricsFile() {
            // isDialogOpen is raised while the modal dialog is open and reset in finally, so it is
            // cleared even if loading fails.
            isDialogOpen = true;
            try {
                using (var dialog = new System.Windows.Forms.OpenFileDialog { Filter = StringTable.CachedString253(), Title = this.GetLocalizedText(StringTable.CachedString254(), StringTable.CachedString255()) }) {
                    if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                        this.Lyrics.LoadLyricsFile(dialog.FileName, this.Media.State);
                        // Resets the tracked line so the next DrawLyrics sees a change and
                        // restarts the line timing for the newly loaded file.
                        currentLineIndex = -2;
                    }
                }
            } catch (Exception ex) {
                // Failures are logged and shown as a notice instead of leaving this handler.
                Program.LogException(ex);
                this.ShowNotice(this.GetLocalizedText(StringTable.CachedString256(), StringTable.CachedString257()));
            } finally {
                isDialogOpen = false;
            }
        }

        private void DrawNowPlaying(System.Drawing.Graphics graphics, float width, bool interactive) {
            var cachedState = this.Media.State;
            var artWidth = width - 104f;
            // The cover column shrinks by up to 42% as the lyrics panel opens. At width 400 it is
            // 296 units closed and about 171.7 fully open.
            var currentArtWidth = artWidth * (1f - ((float)lyricsPanelProgress) * .42f);
            // textWidth is the right edge of the title column; center is the middle of the control
            // row below it.
            var textWidth = 52f + currentArtWidth;
            var center = 52f + currentArtWidth / 2f;
            var accent = ColorExtractor.Lighten(this.coverTint);
            // Both terms scale with flipDirection, so the sign sets the direction. At trackFade 0
            // the title starts 16 units off and settles as the fade reaches 1.
            var slide = (float)(flipDirection * (1.0 - trackFade) * 16.0 + flipDirection * stepBump * 3.0);
            var thumb = new System.Drawing.RectangleF(51f, 47f, 68f, 68f);
            TextPainter.FillRoundedRect(graphics, thumb, GetCardColor(), 11f);
            this.DrawAlbumArt(graphics, thumb, 11f);
            // Titles are clipped to their column so the sliding old and new text never spill over
            // the cover or the lyrics. The column is at least 60 units wide.
            var clip = graphics.Save();
            graphics.SetClip(new System.Drawing.RectangleF(128f, 40f, Math.Max(60f, textWidth - 128f), 78f), System.Drawing.Drawing2D.CombineMode.Intersect);
            var alpha = TextPainter.Alpha;
            // While trackFade rises, the previous title fades out as the current one fades in.
            // Both are drawn against the same saved base alpha.
            if (trackFade < 1.0 && !string.IsNullOrEmpty(previousTitle)) {
                TextPainter.Alpha = alpha * (float)(1.0 - trackFade);
                TextPainter.DrawText(graphics, previousTitle, 134f - (float)(flipDirection * trackFade * 14.0), 46f, Math.Max(60f, textWidth - 136f), 30f, 14f, GetForeColor(), true, false, false, false);
                TextPainter.DrawText(graphics, previousArtist, 135f - (float)(flipDirection * trackFade * 14.0), 78f, Math.Max(60f, textWidth - 136f), 23f, 9f, GetMutedColor(), false, false, false, false);
            }

            TextPainter.Alpha = alpha * (float)trackFade;
            // An empty title switches both lines to placeholders, including the artist line, even
            // if an artist is present.
            TextPainter.DrawText(graphics, cachedState.Title.Length == 0 ? this.GetLocalizedText(StringTable.CachedString258(), StringTable.CachedString259()) : cachedState.Title, 134f + slide, 46f, Math.Max(60f, textWidth - 136f), 30f, 14f, GetForeColor(), true, false, false, false);
            TextPainter.DrawText(graphics, cachedState.Title.Length == 0 ? this.GetLocalizedText(StringTable.CachedString260(), StringTable.CachedString261()) : cachedState.Artist, 135f + slide, 78f, Math.Max(60f, textWidth - 137f), 23f, 9f, GetMutedColor(), false, false, false, false);
            TextPainter.Alpha = alpha;
            graphics.Restore(clip);
            // With no title, only the button is drawn. seekBounds and volumeBounds then keep their
            // earlier values.
            if (cachedState.Title.Length == 0) {
                this.DrawTextButton(graphics, this.GetLocalizedText(StringTable.CachedString262(), StringTable.CachedString263()), new System.Drawing.RectangleF(134f, 111f, 118f, 29f), OpenMediaApp, false, interactive);
                return;
            }

            var position = this.GetSmoothedPosition();
            // seekBounds is 16 units tall around a 2.5-unit track, so the scrub bar is easier to
            // grab. UpdateScrubPosition reads it.
            this.seekBounds = new System.Drawing.RectangleF(52f, 119f, currentArtWidth, 16f);
            TextPainter.FillRoundedRect(graphics, new System.Drawing.RectangleF(52f, 126f, currentArtWidth, 2.5f),
                BlendColor(System.Drawing.Color.FromArgb(49, 54, 65), System.Drawing.Color.FromArgb(100, 20, 24, 30), ((float)this.ghostLevel)), 1f);
            if (cachedState.Duration > 0) {
                // The filled part is at least 1 unit so it stays visible at position 0. At 60 of
                // 240 seconds on a 296-unit bar it is 74 units.
                var progress = System.Math.Max(1f, currentArtWidth * ((float)(position / cachedState.Duration)));
                TextPainter.FillRoundedRect(graphics, new System.Drawing.RectangleF(52f, 126f, progress, 2.5f), accent, 1f);
                if (this.isScrubbing || this.IsCursorOver(this.seekBounds)) {
                    // The 7-unit knob starts 3 units before the fill's end, so its center sits on
                    // that end.
                    using (var knob = new SolidBrush(TextPainter.ApplyAlpha(accent))) graphics.FillEllipse(knob, 49f + progress, 123.5f, 7f, 7f);
                }
            }

            TextPainter.DrawText(graphics, cachedState.Duration > 0 ? FormatDuration(position) : this.GetLocalizedText(StringTable.CachedString264(), StringTable.CachedString265()), 52f, 132f, 58f, 22f, 7.5f, GetMutedColor(), false, false, false, false);
            // The right label shows the remaining time after a prefix, or a fixed string when the
            // length is unknown.
            TextPainter.DrawText(graphics, cachedState.Duration > 0
                ? StringTable.CachedString150() + FormatDuration(cachedState.Duration - position)
                : StringTable.CachedString3(), textWidth - 58f, 132f, 58f, 22f, 7.5f, GetMutedColor(), false, true, false, false);
            // The slider starts at the larger of 97 and center - 141 and ends near center - 78,
            // but is never narrower than 22. At width 400 with lyrics closed, center is 200, so it
            // spans 97 to 122 (25 wide). With lyrics fully open, center is about 137.8, so the
            // minimum of 22 applies.
            this.volumeBounds = new System.Drawing.RectangleF(System.Math.Max(97f, center - 141f), 145f, System.Math.Max(22f, center - 78f - System.Math.Max(97f, center - 141f)), 19f);
            IconPainter.DrawIcon(graphics, StringTable.CachedString266(), new System.Drawing.RectangleF(this.volumeBounds.X - 17f, 148f, 12f, 12f), this.Audio.VolumeAvailable ? GetForeColor() : GetMutedColor(), 1.7f);
            TextPainter.FillRoundedRect(graphics, new System.Drawing.RectangleF(this.volumeBounds.X, 153f, this.volumeBounds.Width, 3f), IconPainter.Line, 1.5f);
            // The percentage only shows while dragging or hovering; a volume of 0.37 reads as 37.
            if (isVolumeDragging || this.IsCursorOver(volumeBounds)) TextPainter.DrawText(graphics, ((int)(Audio.Volume * 100)).ToString() + StringTable.CachedString267(), volumeBounds.X, 132f, volumeBounds.Width, 13f, 6.5f, GetMutedColor(), false, true, false, false);
            var knobX = volumeBounds.X + Audio.Volume * volumeBounds.Width;
            TextPainter.FillRoundedRect(graphics, new System.Drawing.RectangleF(volumeBounds.X, 153f, System.Math.Max(1f, knobX - volumeBounds.X), 3f), Audio.VolumeAvailable ? accent : this.GetMutedColor(), 1.5f);
            using (var knob = new System.Drawing.SolidBrush(TextPainter.ApplyAlpha(Audio.VolumeAvailable ? accent : this.GetMutedColor()))) graphics.FillEllipse(knob, knobX - 3f, 151f, 6f, 6f);
            // The lyrics toggle takes the accent color while lyrics are switched on.
            this.DrawIconAction(graphics, StringTable.CachedString268(), new System.Drawing.RectangleF(49f, 142f, 25f, 25f), this.ToggleLyrics, this.showLyrics ? accent : GetForeColor(), interactive);
            // The previous and next buttons sit symmetrically around center and differ only by
            // their step of -1 or +1.
            this.DrawTrackStepButton(graphics, new System.Drawing.RectangleF(center - 64f, 139f, 29f, 27f), -1, interactive);
            this.DrawPlayPauseButton(graphics, new System.Drawing.RectangleF(center - 18f, 138f, 36f, 28f), accent, interactive);
            this.DrawTrackStepButton(graphics, new System.Drawing.RectangleF(center + 35f, 139f, 29f, 27f), 1, interactive);
            // While the panel fades out after lyrics are switched off, it is still drawn but takes
            // no clicks, because interactive is combined with showLyrics.
            if (this.lyricsPanelProgress > .01) {
                TextPainter.Alpha = alpha * ((float)this.lyricsPanelProgress);
                // The panel slides in from 14 units to the right as its progress goes from 0 to 1.
                this.DrawLyrics(graphics, new System.Drawing.RectangleF(textWidth + 23f + (float)(1.0 - lyricsPanelProgress) * 14f, 42f, Math.Max(120f, width - textWidth - 75f), 117f), interactive && showLyrics);
                TextPainter.Alpha = alpha;
            }
        }

        private void DrawLyrics(System.Drawing.Graphics graphics, System.Drawing.RectangleF bounds, bool interactive) {
            var lyricDocument = Lyrics.Document;
            // Lyrics count only when their key matches the playing track, so a document left over
            // from the previous track is treated as not ready.
            var exact = lyricDocument.Key == LyricsFetcher.BuildSearchKey(Media.State);
            if (!exact || lyricDocument.Status != StringTable.CachedString269()) {
                // A key mismatch shares its message with one status; the other statuses get their
                // own messages, and any unlisted status falls to the last one.
                var message = !exact || lyricDocument.Status == StringTable.CachedString270() ? this.GetLocalizedText(StringTable.CachedString279(), StringTable.CachedString280())
                    : lyricDocument.Status == StringTable.CachedString271() ? this.GetLocalizedText(StringTable.CachedString277(), StringTable.CachedString278())
                    : lyricDocument.Status == StringTable.CachedString272() ? this.GetLocalizedText(StringTable.CachedString275(), StringTable.CachedString276()) : this.GetLocalizedText(StringTable.CachedString273(), StringTable.CachedString274());
                TextPainter.DrawText(graphics, message, bounds.X, bounds.Y + 20f, bounds.Width, 54f, 10f, GetMutedColor(), false, true, true, false);
                TextPainter.DrawText(graphics, this.GetLocalizedText(StringTable.CachedString281(), StringTable.CachedString282()), bounds.X, bounds.Y + 79f, 65f, 25f, 8f, this.GetForeColor(), true, true, false, false);
                TextPainter.DrawText(graphics, this.GetLocalizedText(StringTable.CachedString283(), StringTable.CachedString284()),
                    bounds.X + 72f, bounds.Y + 79f, bounds.Width - 72f, 25f, 8f, GetForeColor(), true, true, false, false);
                if (interactive) {
                    // The two buttons under the message reload lyrics and pick a lyrics file.
                    this.AddHitArea(new System.Drawing.RectangleF(bounds.X, bounds.Y + 79f, 65f, 25f), this.ReloadLyrics);
                    this.AddHitArea(new System.Drawing.RectangleF(bounds.X + 72f, bounds.Y + 79f, bounds.Width - 72f, 25f), this.OpenLyricsFile);
                }
                return;
            }

            int current;
            // For timed lyrics the line follows pendingSeek while scrubbing, so the text tracks
            // the drag, plus a clamped offset, never below 0 seconds. Untimed lyrics use
            // fallbackLineIndex.
            if (lyricDocument.Timed) current = lyricDocument.LineIndexAt(Math.Max(0d, (this.isScrubbing ? pendingSeek : Media.State.Current) + ClampedLyricsOffset()));else current = fallbackLineIndex;
            if (current != currentLineIndex) {
                // lastLineIndex keeps the previous line so the slide animation below runs only when
                // moving forward by exactly one line.
                lastLineIndex = currentLineIndex;
                currentLineIndex = current;
                lineChangedAt = DateTime.UtcNow;
            }

            // A line change animates over 120 ms.
            var progress = Math.Min(1, (DateTime.UtcNow - lineChangedAt).TotalMilliseconds / 120);
            // The slide only runs when moving forward by exactly one line. It eases out cubically
            // from 17 units; at 60 ms progress is 0.5, giving 17 × 0.125 = 2.125 units.
            var lyricOffset = current == lastLineIndex + 1 ? (float)(17.0 * Math.Pow(1.0 - progress, 3)) : 0f;
            var alpha = TextPainter.Alpha;
            var clip = graphics.Save();
            // Lines are clipped to a 99-unit band so the sliding neighbours fade off at its edges
            // instead of overlapping the controls below.
            var timed = new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, 99f);
            graphics.SetClip(timed, System.Drawing.Drawing2D.CombineMode.Intersect);
            // Draws the previous, current and next line. Indices before the first line or past the
            // last are skipped.
            for (int k = -1; k <= 1; k++) {
                int index = current + k;
                if (index < 0 || index >= lyricDocument.Lines.Count) continue;
                // The three rows start at 4, 30 and 73 below the top. The current row is 40 tall
                // and the others 24.
                var top = bounds.Y + (k == -1 ? 4f : k == 0 ? 30f : 73f) + lyricOffset;
                var height = k == 0 ? 40f : 24f;
                var entry = lyricDocument.Lines[index];
                var entryRect = new System.Drawing.RectangleF(bounds.X, top, bounds.Width, height);
                var seekable = interactive && CanHighlightLine(lyricDocument, Media.State, index);
                // Neighbouring lines are drawn at 62% of the panel's alpha.
                TextPainter.Alpha = alpha * (k == 0 ? 1f : .62f);
                if (seekable && IsCursorOver(entryRect)) TextPainter.FillRoundedRect(graphics, entryRect, Color.FromArgb(40, 78, 111), 8f);
                TextPainter.DrawText(graphics, string.IsNullOrEmpty(entry.Text) ? StringTable.CachedString285() : entry.Text,
                    bounds.X + 3f, top, bounds.Width - 6f, height, k == 0 ? 11.5f : 9.5f, k == 0 ? GetForeColor() : GetMutedColor(), k == 0, true, k == 0, false);
                if (seekable) {
                    // Only the part of the line inside the clip band can be clicked. Lines with 4
                    // units or less showing get no click area.
                    var hit = System.Drawing.RectangleF.Intersect(entryRect, timed);
                    // The rectangle is moved by the page and content shifts and scaled by hitScale
                    // into hit-test coordinates. The line's time and the document key are stored
                    // with it.
                    if (hit.Height > 4f) clickAreas.Add(new ClickArea {
                        Rect = new System.Drawing.RectangleF((hit.X + pageShiftX + contentShiftX) * hitScale, hit.Y * hitScale, hit.Width * hitScale, hit.Height * hitScale),
                        Time = entry.Time, Key = lyricDocument.Key
                    });
                }
            }

            graphics.Restore(clip);
            TextPainter.Alpha = alpha;
            // Timed lyrics get their controls; untimed ones get a one-line note instead.
            if (lyricDocument.Timed) this.DrawLyricsControls(graphics, bounds, interactive);else TextPainter.DrawText(graphics, this.GetLocalizedText(StringTable.CachedString286(), StringTable.CachedString287()), bounds.X, bounds.Y + 104f, bounds.Width, 14f, 6.5f, GetMutedColor(), false, true, false, false);
        }

        /// <summary>
        /// True only for a ready, timed document that matches this track, a line index in range,
        /// and a line time from 0 up to the track's Duration. A track with Duration 0 never
        /// highlights.
        /// </summary>
        public static bool CanHighlightLine(LyricTrack track, MediaTrack media, int line) {
            return track != null && media != null && track.Status == StringTable.CachedString269() && track.Timed && track.Key == LyricsFetcher.BuildSearchKey(media) && line >= 0 && line < track.Lines.Count && track.Lines[line].Time >= 0 && media.Duration > 0 && track.Lines[line].Time <= media.Duration;
        }

        /// <summary>
        /// Searches the areas recorded by the last draw and returns the first whose time equals
        /// seconds exactly. It returns Empty when no such line was visible.
        /// </summary>
        internal System.Drawing.RectangleF GetLineRect(double seconds) {
            var finder = new LineFinder { seconds = seconds };
            var target = this.clickAreas.FirstOrDefault(finder.Matches);
            return target == null ? System.Drawing.RectangleF.Empty : target.Rect;
        }

        /// <summary>
        /// Hands the work to the UI thread. If BeginInvoke throws, for example after the window
        /// closed, the change is ignored.
        /// </summary>
        private void OnGoogleStateChanged(bool google) {
            var refresh = new DelayedRefreshClosure { google = google, Owner = this };
            try {
                BeginInvoke(new System.Action(refresh.Execute));
            } catch {
            }
        }

        private void DrawVoicePanel(System.Drawing.Graphics graphics, float width) {
            var opacity = TextPainter.Alpha;
            // The whole panel fades with voicePanelProgress; the previous Alpha is restored at the
            // end.
            TextPainter.Alpha = (float)voicePanelProgress;
            TextPainter.FillRoundedRect(graphics, new System.Drawing.RectangleF(28f, 45f, 36f, 36f), System.Drawing.Color.FromArgb(24, 52, 79), 18f);
            IconPainter.DrawIcon(graphics, StringTable.CachedString224(), new System.Drawing.RectangleF(37f, 53f, 18f, 21f), System.Drawing.Color.FromArgb(111, 204, 255), 1.7f);
            TextPainter.DrawText(graphics, Voice.State.Listening ? StringTable.CachedString288() : Voice.State.Status, 78f, 39f, width - 132f, 27f, 11f, GetForeColor(), true, false, false, false);
            var waveformWidth = width - 145F;
            // The level is clamped to the range 0 to 1 and raised to the power 0.65, which lifts
            // quiet input: 0.2 becomes about 0.35.
            var levelWeight= Math.Pow(Math.Max(0.0, Math.Min(1.0, voiceLevel)), .65);
            for (int bar = 0;bar < 36;bar += 1) {
                // Each bar is 3 units tall plus up to 23 units scaled by a sine pattern that
                // ranges from 0.25 to 1. The pattern shifts 0.7 radians per bar and advances one
                // radian every 115 ms.
                var barHeight = 3f + (float)(levelWeight * 23.0 * (.25 + .75 * Math.Abs(Math.Sin(Environment.TickCount / 115.0 + bar * 0.7))));
                // The 36 bars are spread evenly across the waveform width and centered vertically
                // on y = 77.
                TextPainter.FillRoundedRect(graphics, new System.Drawing.RectangleF(79f + (bar * waveformWidth / 36f), 77f - barHeight / 2f, 3f, barHeight),
                    System.Drawing.Color.FromArgb(124, 218, 255), 1.5f);
            }

            // The stop button is always interactive, regardless of the page's interactive flag.
            this.DrawIconAction(graphics, StringTable.CachedString101(), new System.Drawing.RectangleF(width - 53f, 44f, 27f, 27f), this.StopVoiceSession, this.GetMutedColor(), true);
            TextPainter.Alpha = opacity;
        }

        private string GetLocalizedWeatherText() {
            var value = Weather.Description;
            // For every language but one, the description goes through the normal localization
            // with the same text in both slots.
            if (AppState.Language != StringTable.CachedString6()) return this.GetLocalizedText(value, value);
            var values = new[] { StringTable.CachedString289(), StringTable.CachedString290(), StringTable.CachedString291(), StringTable.CachedString292(), StringTable.CachedString293(), StringTable.CachedString294(), StringTable.CachedString295(), StringTable.CachedString296(), StringTable.CachedString297(), StringTable.CachedString298(), StringTable.CachedString299(), StringTable.CachedString300() };
            var translated = new[] { StringTable.CachedString301(), StringTable.CachedString302(), StringTable.CachedString303(), StringTable.CachedString304(), StringTable.CachedString305(), StringTable.CachedString306(), StringTable.CachedString307(), StringTable.CachedString308(), StringTable.CachedString309(), StringTable.CachedString310(), StringTable.CachedString311(), StringTable.CachedString312() };
            // The two arrays are matched by position. A description not in the list is returned
            // unchanged.
            var index = Array.IndexOf(values, value);
            return index < 0 ? value : translated[index];
        }

        /// <summary>
        /// Carries one file path into a remove button's click handler.
        /// </summary>
        private sealed class FileRemovalClosure {
            public MainForm Owner;
            public string file;

            public void Run() {
                // DrawFileList pulls the page index back on the next draw.
                Owner.AppState.Files.Remove(file);
                // Settings are saved after each removal, so the list change persists.
                Owner.SaveSettings();
            }
        }

        /// <summary>
        /// Carries an accepted notification to the UI thread, where it replaces the card in each
        /// window.
        /// </summary>
        private sealed class IncomingNotificationClosure {
            public Notification incoming;
            public MainForm Owner;

            public void Run() {
                // The card shows in every window. A replaced notification is disposed unless it
                // is the incoming one itself.
                foreach (var window in Owner.AllWindows()) {
                    var previous = window.activeNotification;
                    window.activeNotification = incoming;
                    if (previous != null && previous != incoming) previous.Dispose();
                }
            }
        }

        /// <summary>
        /// Holds the notification that was on screen when the card was drawn, so a click acts on
        /// that one even if another has replaced it since.
        /// </summary>
        private sealed class ActivateAction {
            public MainForm Owner;
            public Notification current;

            public void Run() {
                // Dismissed first, so the card goes away even when the action opens a dialog.
                current.Dismissed = true;
                current.Activate();
            }
        }

        /// <summary>
        /// Matches click areas by exact equality of the stored line time.
        /// </summary>
        private sealed class LineFinder {
            public double seconds;

            public bool Matches(ClickArea area) {
                return area.Time == seconds;
            }
        }

        /// <summary>
        /// Runs on the UI thread after a state change; the flag says whether the last voice command
        /// should be handled first.
        /// </summary>
        private sealed class DelayedRefreshClosure {
            public bool google;
            public MainForm Owner;

            public void Execute() {
                // The browser command is raised apart from CommandReceived, so it is run here like
                // any other voice command; either way every window is refreshed.
                if (google) Owner.OnVoiceCommandAsync(Owner.Voice.State.LastCommand);
                Owner.RefreshAllWindows();
            }
        }
    }
}
