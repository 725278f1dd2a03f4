/*
 * Main overlay bar form: it paints the captures and clipboard panel, the mute button,
 * hover-animated icons and the tooltip, manages the focus timer, and builds its windows. A primary
 * window creates the shared services, tray menu, timers and hooks, and one secondary window per
 * extra monitor takes the same objects by reference. Most public state changes forward to
 * primaryWindow and then loop over AllWindows, so every bar stays consistent. While drawing,
 * controls call AnimateHover, which eases a per-key hover level and records the hovered tooltip
 * target, and DrawTooltip reads that target later. Interactive drawing registers click areas
 * through AddHitArea as it paints.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Linq;
using Microsoft.Win32;
using ActionBar;
using App.LiveMonitor;
using App.Core;
using Localization;

namespace App {
public partial class MainForm : Form {
    /// <summary>
    /// Draws the panel in two halves split at the middle. Capture history is on the left, clipboard entries
    /// are on the right. Hit areas are registered only when interactive is true, so the same routine can
    /// paint without becoming clickable.
    /// </summary>
    private void DrawCapturesPanel(Graphics g, float width, bool interactive) {
        float half = width / 2f;
        int count = Copies.Entries.Count;
        // Keeps the first shown entry far enough back to fill a three-item window. With 5 entries
        // the index is capped at 2; with 2 or fewer it becomes 0.
        copiesIndex = Math.Min(copiesIndex, Math.Max(0, count - 3));
        // copiesScroll is fractional so scrolling can move smoothly. It stays within
        // 0..max(0, count-3) so the scrollbar ratio further down stays between 0 and 1.
        copiesScroll = Math.Max(0, Math.Min(Math.Max(0, count - 3), copiesScroll));
        TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString154(), StringTable.CachedString155()), 51f, 38f, half - 56f, 25f, 10f, this.GetForeColor(), true, false, false, false);
        TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString156(), StringTable.CachedString157()), half + 13f, 38f, half - 75f, 25f, 10f, this.GetForeColor(), true, false, false, false);
        using (Pen divider = new Pen(IconPainter.Line)) {
            // The vertical divider runs from y 42 to 151 at the midpoint, separating the two
            // halves.
            g.DrawLine(divider, half, 42f, half, 151f);
        }
        // With no captures, a muted hint and a button that runs CaptureScreen take the place of
        // the cards.
        if (historyStore.Entries.Count == 0) {
            TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString158(), StringTable.CachedString159()), 51f, 73f, half - 65f, 37f, 9f, this.GetMutedColor(), false, false, true, false);
            this.DrawTextButton(g, this.GetLocalizedText(StringTable.CachedString160(), StringTable.CachedString161()), new RectangleF(51f, 119f, half - 68f, 28f), CaptureScreen, true, interactive);
        } else {
            // Clamped like copiesIndex, so the three-card window never starts past the last three
            // captures.
            historyIndex = Math.Min(historyIndex, Math.Max(0, historyStore.Entries.Count - 3));
            // Three cards with two 4-pixel gaps share half - 66 pixels starting at x 51. For width
            // 520, half is 260, each card is about 64.67 wide, and the last card ends at x 253.
            float cardWidth = (half - 66f) / 3f;
            // Stops early when fewer than three captures remain from historyIndex.
            for (int i = 0; i < 3 && i + historyIndex < historyStore.Entries.Count; i++) {
                var entry = historyStore.Entries[i + historyIndex];
                RectangleF card = new RectangleF(51f + i * (cardWidth + 4f), 74f, cardWidth, 51f);
                TextPainter.FillRoundedRect(g, card, this.GetCardColor(), 8f);
                if (entry.Thumbnail != null) {
                    // The clip is saved and restored around the thumbnail, so the rounded clip
                    // applies only to this image and not to later drawing.
                    GraphicsState state = g.Save();
                    using (GraphicsPath path = TextPainter.CreateRoundedPath(card, 8f)) {
                        g.SetClip(path);
                    }
                    g.DrawImage(entry.Thumbnail, card);
                    g.Restore(state);
                }
                // Each card gets its own copier holding the loop-local entry, so each card copies
                // its own capture.
                if (interactive) this.AddHitArea(card, new ImageCopier { entry = entry, owner = this }.CopyToClipboard);
            }
            // Sits below the cards at y 130 and runs OpenDataFolderOnClick.
            this.DrawTextButton(g, this.GetLocalizedText(StringTable.CachedString162(), StringTable.CachedString163()), new RectangleF(51f, 130f, half - 68f, 23f), OpenDataFolderOnClick, false, interactive);
        }
        // right: Copies
        if (count == 0) { TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString164(), StringTable.CachedString165()), half + 13f, 73f, half - 65f, 44f, 9f, this.GetMutedColor(), false, false, true, false); return; }
        // Reached only when the clipboard has at least one entry. The viewport is 81 pixels tall
        // and rows are 27 apart (24 plus a 3-pixel gap), so three full rows fit.
        RectangleF viewport = new RectangleF(half + 13f, 70f, half - 65f, 81f);
        GraphicsState saved = g.Save();
        g.SetClip(viewport);
        // At a fractional scroll a fourth row shows partly, so up to four rows are drawn starting
        // from the floor of the scroll. At scroll 1.5, rows 1 to 4 are drawn and row 1 starts at y
        // 56.5, above the clip.
        int first = (int)Math.Floor(copiesScroll);
        for (int i = first; i < count && i < first + 4; i++) {
            var entry = Copies.Entries[i];
            var open = new Action(new EntryOpener { entry = entry, owner = this }.Open);
            // Each row is offset by its distance from the fractional scroll. Row 3 at scroll 1.5
            // lands at 70 + 1.5 × 27 = 110.5.
            float y = 70f + (float) (i - copiesScroll) * 27f;
            RectangleF row = new RectangleF(half + 13f, y, half - 65f, 24f);
            // The key joins a fixed prefix with the entry's key, so each clipboard row keeps its
            // own hover level.
            var hover = this.GetHoverLevel(StringTable.CachedString166() + entry.Key, row);
            // Full hover blends the card color 65 percent of the way toward the fixed highlight
            // color.
            TextPainter.FillRoundedRect(g, row, BlendColor(this.GetCardColor(), Color.FromArgb(56, 71, 88), (float) (hover * 0.65)), 7f);
            if (entry.Thumbnail != null) g.DrawImage(entry.Thumbnail, new RectangleF(row.X + 5f, y + 3f, 18f, 18f));
            else TextPainter.DrawText(g, entry.Kind == StringTable.CachedString167() ? StringTable.CachedString169() : StringTable.CachedString168(), row.X + 4f, y, 24f, 24f, 8f, IconPainter.Mint, true, true, false, false);
            // Blank or whitespace labels fall back to a localized placeholder.
            string label = string.IsNullOrWhiteSpace(entry.Label) ? this.GetLocalizedText(StringTable.CachedString170(), StringTable.CachedString171()) : entry.Label;
            TextPainter.DrawText(g, label, row.X + 32f, y, row.Width - 39f, 24f, 8.5f, this.GetForeColor(), false, false, false, true);
            // The hit area is cut to the viewport, so a row partly scrolled out is clickable only
            // where it is visible.
            if (interactive) { var visible = RectangleF.Intersect(row, viewport); this.AddHitArea(visible, open); }
        }
        // The viewport clip is removed before the scrollbar, which lies outside it at width - 48.
        g.Restore(saved);
        // The scrollbar appears only when entries exceed the three visible rows.
        if (count > 3) {
            // The thumb shrinks with more entries but never below 10 pixels. With 6 entries it is
            // 39 pixels on a 78-pixel track.
            float thumb = Math.Max(10f, 234f / count);
            TextPainter.FillRoundedRect(g, new RectangleF(width - 48f, 72f, 3f, 78f), this.GetCardColor(), 1.5f);
            // copiesScroll / (count - 3) stays between 0 and 1, so the thumb moves across the free
            // track length. With 6 entries and scroll 1.5 the thumb top sits at 72 + 39 × 0.5 =
            // 91.5.
            TextPainter.FillRoundedRect(g, new RectangleF(width - 48f, 72f + (78f - thumb) * (float) (copiesScroll / (count - 3)), 3f, thumb), this.GetMutedColor(), 1.5f);
        }
    }

    /// <summary>
    /// Forwards to the primary, which flags the active notification of every window as dismissed.
    /// </summary>
    public void DismissAllNotifications() {
        if (primaryWindow != this) { primaryWindow.DismissAllNotifications(); return; }
        foreach (MainForm window in this.AllWindows()) { if (window.activeNotification != null) window.activeNotification.Dismissed = true; }
    }

    /// <summary>
    /// Forwards to the primary. Muting dismisses notifications, stops sounds and playback, clears
    /// notice text and toast timing on all windows, and hides then re-shows the tray icon. Unmuting
    /// only clears the flag. Both cases save settings.
    /// </summary>
    public void SetMuted(bool muted) {
        if (primaryWindow != this) { primaryWindow.SetMuted(muted); return; }
        AppState.NotificationsMuted = muted;
        if (muted) { this.DismissAllNotifications(); Kick.StopSounds(); Twitch.StopPlayback(); if (alertSound != null) alertSound.Stop(); foreach (MainForm window in this.AllWindows()) { window.noticeText = StringTable.CachedString3(); window.toastUntilUtc = DateTime.MinValue; } if (trayIcon != null) { trayIcon.Visible = false; trayIcon.Visible = true; } }
        this.SaveSettings();
    }

    private void DrawMuteButton(Graphics g, float width) {
        RectangleF bounds = ToolbarLayout.MinusButtonBounds(width);
        // The hover key stays fixed while the icon and tooltip text switch with the muted state,
        // so the hover fade carries across the toggle.
        this.DrawHoverIcon(g, StringTable.CachedString172(), AppState.NotificationsMuted ? StringTable.CachedString173() : StringTable.CachedString172(), bounds, new RectangleF(bounds.X + 3, 9f, 16f, 16f), this.GetBarForeColor(bounds.X + 11f), AppState.NotificationsMuted ? this.GetLocalizedText(StringTable.CachedString176(), StringTable.CachedString177()) : this.GetLocalizedText(StringTable.CachedString174(), StringTable.CachedString175()));
        this.AddHitArea(bounds, ToggleMute);
    }
    /// <summary>
    /// Clears the tooltip target. It runs when the form is first shown.
    /// </summary>
    private void ResetTooltip() {
        tooltipKey = StringTable.CachedString3();
        tooltipText = StringTable.CachedString3();
    }
    /// <summary>
    /// The eased hover level is stored per key in hoverLevels, so each control fades on its own.
    /// In preview a synthetic pressed point stands in for the mouse.
    /// </summary>
    private float AnimateHover(string key, RectangleF bounds, string tip) {
        // In preview with a pressed point set, containment of that point replaces the real cursor
        // test, which lets RenderHoverSnapshot fake a hover.
        bool hovered = Program.Preview && pressedPoint != null ? bounds.Contains(pressedPoint.Value) : this.IsCursorOver(bounds);
        double level;
        // A missing key leaves level at 0, so a control starts out unhovered. RenderHoverSnapshot
        // seeds the same prefixed key with 1.
        hoverLevels.TryGetValue(StringTable.CachedString178() + key, out level);
        // Easing.Damp moves toward 1 while hovered and toward 0 otherwise. It uses rate 22 and
        // step frameStep, which the constructor sets to 1/120 to match the 120 Hz frame timer.
        level = Easing.Damp(level, hovered ? 1 : 0, 22d, frameStep);
        hoverLevels[StringTable.CachedString178() + key] = level;
        // A hovered control becomes the tooltip target only when the bar is not stowed and the
        // stow animation has settled.
        if (!isStowed && stowProgress < 0.01) {
            if (hovered) {
                tooltipKey = key;
                tooltipText = tip;
                tooltipBounds = bounds;
            }
        }
        // The eased level runs from 0 to 1 and drives scaling in DrawHoverIcon.
        return (float) level;
    }

    private void DrawHoverIcon(Graphics g, string key, string icon, RectangleF bounds, RectangleF iconBounds, Color color, string tip) {
        float hover = this.AnimateHover(key, bounds, tip);
        // Full hover enlarges the icon by 16 percent, centered on its original bounds. A 16-pixel
        // icon grows to 18.56 and shifts 1.28 pixels up and left.
        float scale = 1f + 0.16f * hover;
        RectangleF scaled = new RectangleF(iconBounds.X + iconBounds.Width * (1f - scale) / 2f, iconBounds.Y + iconBounds.Height * (1f - scale) / 2f, iconBounds.Width * scale, iconBounds.Height * scale);
        IconPainter.DrawIcon(g, icon, scaled, color, 1.85f);
    }
    internal static RectangleF GetIconBounds(RectangleF bounds) {
        // The icon side is the smaller bounds dimension minus 10, kept between 8 and 18. A 30×24
        // button gets a 14-pixel icon, and a 40×40 button is capped at 18.
        float size = Math.Max(8f, Math.Min(18f, Math.Min(bounds.Width, bounds.Height) - 10f));
        return new RectangleF(bounds.X + (bounds.Width - size) / 2f, bounds.Y + (bounds.Height - size) / 2f, size, size);
    }
    /// <summary>
    /// Draws the animated icon and registers its click area. Unlike DrawTextButton it always
    /// registers the area.
    /// </summary>
    private void DrawButton(Graphics g, string key, string icon, RectangleF bounds, Action action, Color color, string tip) {
        this.DrawHoverIcon(g, key, icon, bounds, GetIconBounds(bounds), color, tip);
        this.AddHitArea(bounds, action);
    }

    private void DrawTooltip(Graphics g, float width) {
        DateTime now = DateTime.UtcNow;
        // A new tooltip target restarts the delay clock and fades from zero, so moving between
        // controls shows no stale text.
        if (shownTooltipKey != tooltipKey) { shownTooltipKey = tooltipKey; tooltipSince = now; tooltipFade = 0; }
        // The tooltip needs text, a bar expanded past 0.8, no stow, and 220 ms on the same target.
        bool visible = tooltipText.Length > 0 && expandLevel > 0.8 && !isStowed && stowProgress < 0.01 && (now - tooltipSince).TotalMilliseconds >= 220;
        tooltipFade = Approach(tooltipFade, visible ? 1 : 0, 0.24);
        // Once visibility is lost the tooltip disappears at once rather than fading out.
        if (tooltipFade < 0.01 || !visible) return;
        // The box fits the measured text plus 22 pixels of padding, at least 108 and at most the
        // bar width minus 44.
        float tooltipWidth = Math.Min(width - 44f, Math.Max(108f, TextPainter.MeasureText(g, tooltipText, 8.5f, true).Width + 22f));
        // The box is centered over the hovered control and then kept at least 22 pixels inside
        // both bar edges.
        float left = Math.Max(22f, Math.Min(width - tooltipWidth - 22f, tooltipBounds.X + tooltipBounds.Width / 2f - tooltipWidth / 2f));
        // The global painter alpha is scaled for the fade and restored afterward. Without the
        // restore, everything drawn later would stay faded.
        float previousAlpha = TextPainter.Alpha; TextPainter.Alpha *= (float) tooltipFade;
        // While fading in, the box starts up to 3 pixels lower and settles at y 37.
        RectangleF box = new RectangleF(left, 37f + (float) (1d - tooltipFade) * 3f, tooltipWidth, 27f);
        TextPainter.FillRoundedRect(g, box, Color.FromArgb(247, 29, 38, 53), 8f);
        TextPainter.DrawText(g, tooltipText, box.X + 6f, box.Y, box.Width - 12f, box.Height, 8.5f, IconPainter.White, true, true, false, false);
        TextPainter.Alpha = previousAlpha;
    }

    /// <summary>
    /// Renders one frame with a chosen control shown as hovered. Panels are closed, language is set
    /// by the flag, and mute is cleared. The target string picks the time field, the progress bar
    /// or, by default, the mute button, and pressedPoint is placed at its horizontal center.
    /// </summary>
    internal void RenderHoverSnapshot(string path, bool primaryLanguage, string target = "bell") {
        showTranslation = false; translatorProgress = 0; drawerOpen = false; layoutProgress = 0; showLyrics = false; lyricsPanelProgress = 0; AppState.Language = primaryLanguage ? StringTable.CachedString6() : StringTable.CachedString16(); AppState.NotificationsMuted = false;
        RectangleF bounds = target == StringTable.CachedString179() ? ToolbarLayout.TimeFieldBounds(520) : target == StringTable.CachedString180() ? ToolbarLayout.ProgressBarBounds(520, Media.State.Playing ? 1 : 0) : ToolbarLayout.MinusButtonBounds(520);
        pressedPoint = new PointF(bounds.X + bounds.Width / 2f, 17f);
        // Backdating tooltipSince by 1 s gets past the 220 ms tooltip delay, so the tooltip shows
        // in the single captured frame.
        shownTooltipKey = target; tooltipSince = DateTime.UtcNow.AddSeconds(-1); tooltipFade = 1; hoverLevels[StringTable.CachedString178() + target] = 1;
        // The finally block clears pressedPoint even when rendering throws, so later frames use
        // the real cursor again.
        try { this.RenderSnapshot(path, true, 0); } finally { pressedPoint = null; }
    }
    /// <summary>
    /// Unparseable text returns false and leaves the timer unchanged.
    /// </summary>
    public bool TrySetFocusTime(string text) { int seconds; if (!DurationParser.TryParseDuration(text, out seconds)) return false; this.SetFocusSeconds(seconds); return true; }
    private void SetFocusSeconds(int seconds) {
        // Durations are clamped to between 1 second and 10800 seconds (three hours).
        seconds = Math.Max(1, Math.Min(10800, seconds));
        // Whether the timer runs is read before any change, from a non-null end time.
        bool running = Focus.End != null;
        AppState.FocusSeconds = seconds;
        // Minutes are rounded up, so 90 seconds is stored as 2 minutes.
        AppState.FocusMinutes = Math.Max(1, (int) Math.Ceiling(seconds / 60d));
        Focus.Left = seconds;
        // A running timer restarts its end time from now with the new length, while a stopped one
        // only changes its remaining seconds.
        if (running) Focus.End = DateTime.UtcNow.AddSeconds(seconds);
        this.SaveSettings();
    }
    /// <summary>
    /// isDialogOpen is set for as long as the modal dialog is open. The dialog is placed below the bar
    /// and clamped to the monitor's working area, and it is owned by the settings form when that form
    /// is visible.
    /// </summary>
    private void ShowFocusTimeDialog() { isDialogOpen = true; try { using (EntryPromptForm dialog = new EntryPromptForm(this)) { Rectangle area = Screen.FromControl(this).WorkingArea; dialog.Location = new Point(Math.Max(area.Left, Math.Min(area.Right - dialog.Width, Left + (Width - dialog.Width) / 2)), Math.Max(area.Top, Math.Min(area.Bottom - dialog.Height, Top + (int) (186 * dpiScale) + 12))); dialog.ShowDialog((primaryWindow.settingsForm == null || !primaryWindow.settingsForm.Visible) ? (IWin32Window) this : primaryWindow.settingsForm); } } finally { isDialogOpen = false; } }

    /// <summary>
    /// Both properties read the primary's state, so secondary windows report the same values.
    /// </summary>
    public bool Locked => primaryWindow.isLocked;
    public bool SettingsVisible => primaryWindow.settingsForm != null && primaryWindow.settingsForm.Visible;
    public MainForm() : this(null, 0) { }
    /// <summary>
    /// bw is the primary window for a secondary, or null when building the primary itself. bx is
    /// the monitor index.
    /// </summary>
    private MainForm(MainForm bw, int bx) {
        this.AutoScaleMode = AutoScaleMode.None;
        levelHistory = new float[29];
        nextLevelSample = DateTime.MinValue;
        autoHideAt = DateTime.MaxValue;
        clipboardWriter = new Action<string>(Clipboard.SetText);
        shownTooltipKey = StringTable.CachedString3();
        tooltipKey = StringTable.CachedString3();
        tooltipText = StringTable.CachedString3();
        clickAreas = new List<ClickArea>();
        openWindows = new List<MainForm>();
        startedAt = DateTime.UtcNow;
        hoverSince = DateTime.MaxValue;
        lastDragEnd = DateTime.UtcNow;
        nextWeatherLoad = DateTime.MinValue;
        nextServicePoll = DateTime.MinValue;
        contentVisibility = 1d;
        trackFade = 1d;
        currentPage = 1;
        rowCount = 1;
        dpiScale = 1f;
        lastScale = 1f;
        currentTrackKey = StringTable.CachedString3();
        noticeText = StringTable.CachedString3();
        pageDotWidths = new double[] { 18d, 6d, 6d, 6d, 6d };
        spectrumBars = new float[5];
        nextTopmostAt = DateTime.MinValue;
        nextBackdropSample = DateTime.MinValue;
        pageEnteredAt = DateTime.MinValue;
        hitScale = 1f;
        lastTickTime = DateTime.UtcNow;
        hoverEnd = DateTime.UtcNow;
        backdropTextColor = Color.White;
        coverTint = Color.FromArgb(48, 135, 255);
        coverColor = Color.FromArgb(48, 135, 255);
        flipDirection = 1;
        currentLineIndex = -2;
        lastLineIndex = -2;
        trackChangedAt = DateTime.UtcNow;
        lineChangedAt = DateTime.UtcNow;
        shownTitle = StringTable.CachedString3();
        shownArtist = StringTable.CachedString3();
        previousTitle = StringTable.CachedString3();
        previousArtist = StringTable.CachedString3();
        hitButtons = new List<KeyValuePair<RectangleF, Action>>();
        hoverLevels = new Dictionary<string, double>();
        iconCache = new Dictionary<string, Icon>(StringComparer.OrdinalIgnoreCase);
        obsStatusText = StringTable.CachedString3();
        sceneFade = new Dictionary<string, double>();
        positionSmoother = new SmoothingFilter();
        lastStepTime = DateTime.MinValue;
        itemAnimator = new ItemAnimator();
        // One frame step at 120 Hz, matching the frame timer rate set below. AnimateHover's easing
        // depends on it.
        frameStep = 1d / 120d;
        playToggledAt = DateTime.MinValue;
        urlOpener = new Action<string>(Program.OpenUrl);
        blockedRegions = new List<RectangleF>();
        // Only the primary outside preview requires a valid session, and it throws before any
        // service is created.
        if (bw == null && !Program.Preview && !OAuthClient.Instance.HasValidSession()) throw new SessionException(StringTable.CachedString181());
        primaryWindow = bw == null ? this : bw;
        monitorIndex = bx;
        // Only the primary creates and wires the shared services. Every notification source feeds
        // OnNotificationReceived.
        if (bw == null) {
            AppState = AppSettings.Load();
            // The recognizer gets two recording delegates that differ only in their last argument,
            // plus RecognizeSongAsync.
            Recognition = new VoiceRecorder((token, level) => AudioCapture.RecordAudio(token, level, 4), RecognizeSongAsync, (token, level) => AudioCapture.RecordAudio(token, level, 8));
            Translator = new TranslationSession();
            Copies = new ClipboardMonitor();
            historyStore = new CaptureHistory(null);
            // Voice stays disabled in settings when audio support is unavailable.
            if (!AudioSupport.Available) AppState.VoiceEnabled = false;
            Weather = new WeatherReport();
            Media = new MediaSessionMonitor();
            Media.SetEnabled(AppState.SpotifyEnabled);
            Lyrics = new LyricsFetcher();
            Gmail = new MailWatcher(null);
            // The resume flag is used once. Linking is enabled and saved, and then the flag is
            // cleared.
            if (Program.ResumeGmail && Gmail.Linked) { Gmail.SetEnabled(AppState, true); AppState.Save(); Program.ResumeGmail = false; }
            Gmail.AddNotificationHandler(new Action<Notification>(OnNotificationReceived));
            Gmail.AddCodeActivatedHandler(new Action<string>(CopyWithRetry));
            Gmail.AddLinkChangedHandler(new Action(SaveOnGmailCode));
            Telegram = new TelegramNotifier();
            telegramNotified = AppState.TelegramLinked;
            Telegram.AddNotificationHandler(new Action<Notification>(OnNotificationReceived));
            Telegram.AddAvatarHandler(new Action<string>(RefreshTelegramAvatar));
            Telegram.AddStateChangedHandler(new Action(UpdateTelegramLink));
            Twitch = new AlertHub(null);
            Twitch.AddAlertHandler(new Action<Notification>(OnNotificationReceived));
            YouTube = new VideoChannelMonitor(null);
            YouTube.AddNotificationHandler(new Action<Notification>(OnNotificationReceived));
            YouTube.AddChangeHandler(new Action(SaveOnYouTubeChange));
            WhatsApp = new WhatsAppSession();
            whatsAppNotified = AppState.WhatsAppLinked;
            WhatsApp.AddNotificationHandler(new Action<Notification>(OnNotificationReceived));
            WhatsApp.AddAvatarUpdatedHandler(new Action<string>(RefreshWhatsAppAvatar));
            WhatsApp.AddStateChangedHandler(new Action(UpdateWhatsAppLink));
            Discord = new NotificationWatcher();
            Discord.RefreshRequested += new Action(QueueDiscordCatalogRefresh);
            Discord.CatalogChanged += new Action(SaveOnDiscordCatalogChange);
            Discord.MessageReceived += new Action<Notification>(OnNotificationReceived);
            Kick = new KickChannelNotifier(null);
            Kick.Notified += new Action<Notification>(OnNotificationReceived);
            Voice = new VoiceListener();
            Voice.SetCommands(AppState);
            Voice.CommandReceived += new Action<VoiceCommand>(OnVoiceCommandAsync);
            Voice.WakeRecognized += new Action(OnWakeRecognized);
            Voice.GoogleRequested += new Action(OnGoogleRequested);
            Audio = new AudioMeter();
            // The countdown is built from the saved minutes, and then its remaining time is
            // replaced with the saved seconds.
            Focus = new CountdownState(AppState.FocusMinutes) { Left = AppState.TimerSeconds };
        } else {
            // Secondaries share the primary's objects by reference, so changes made through any
            // window are seen by all. isStowed is copied as a value at construction.
            AppState = primaryWindow.AppState;
            Recognition = primaryWindow.Recognition;
            Translator = primaryWindow.Translator;
            Copies = primaryWindow.Copies;
            historyStore = primaryWindow.historyStore;
            Weather = primaryWindow.Weather;
            Media = primaryWindow.Media;
            Lyrics = primaryWindow.Lyrics;
            Gmail = primaryWindow.Gmail;
            Telegram = primaryWindow.Telegram;
            Twitch = primaryWindow.Twitch;
            YouTube = primaryWindow.YouTube;
            WhatsApp = primaryWindow.WhatsApp;
            Discord = primaryWindow.Discord;
            Kick = primaryWindow.Kick;
            Voice = primaryWindow.Voice;
            isStowed = primaryWindow.isStowed;
            Audio = primaryWindow.Audio;
            Focus = primaryWindow.Focus;
        }
        FormBorderStyle = FormBorderStyle.None;
        // The window shows in the taskbar only in preview.
        ShowInTaskbar = Program.Preview;
        StartPosition = FormStartPosition.Manual;
        TopMost = true;
        Text = StringTable.CachedString182();
        Icon = new Icon(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.CachedString183()));
        AllowDrop = true;
        // Scale is DPI divided by 96 and never below 1. 144 DPI gives 1.5.
        using (Graphics graphics = CreateGraphics()) dpiScale = lastScale = Math.Max(1, graphics.DpiX / 96f);
        // Only the primary owns the tray icon, its menu and the display and foreground
        // subscriptions.
        if (bw == null) {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(StringTable.CachedString184(), null, OnSettingsMenuClick);
            menu.Items.Add(StringTable.CachedString185(), null, OnRestoreMenuClick);
            menu.Items.Add(StringTable.CachedString186(), null, (sender, ev) => SetMuted(!AppState.NotificationsMuted));
            menu.Items.Add(new ToolStripSeparator());
            // Exit ends the process directly and does not go through CloseAll.
            menu.Items.Add(StringTable.CachedString187(), null, (sender, ev) => Environment.Exit(0));
            // The menu is built once up front. The update item it adds refreshes its label and
            // visibility every time the menu opens, so they reflect the current state.
            BuildTrayMenu(menu);
            trayIcon = new NotifyIcon { Icon = Icon, Text = StringTable.CachedString182(), ContextMenuStrip = menu, Visible = true };
            // Double-clicking the tray icon unlocks the bar.
            trayIcon.DoubleClick += (sender, ev) => SetLocked(false);
            ContextMenuStrip = menu;
            SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged;
            winEventHook = NativeMethods.SubscribeWinEvent(new Action(OnForegroundChanged));
        }
        // One connection is started by the primary, and secondaries reuse its client.
        if (bw == null) StartObsConnection(); else obsClient = primaryWindow.obsClient;
        // Every window gets its own frame timer calling UpdateFrame 120 times a second.
        frameTimer = new NativeMethods.FrameTimer(this, UpdateFrame) { Rate = 120 };
        // The keyboard hook is created once by the primary and shared.
        keyboardHook = bw == null ? new KeyboardHook(this, AppState, OnKeybindAsync, !Program.Preview) : primaryWindow.keyboardHook;
        if (bw == null) {
            // The 500 ms timer exists only on the primary. Each tick queues OnTimerTick through
            // BeginInvoke and skips it after disposal.
            refreshTimer = new Timer { Interval = 500 };
            refreshTimer.Tick += (sender, ev) => {
                if (!IsDisposed) BeginInvoke(new Action(OnTimerTick));
            };
            refreshTimer.Start();
        }
        MouseDown += OnFormMouseDown;
        MouseMove += OnFormMouseMove;
        MouseUp += OnFormMouseUp;
        MouseWheel += OnFormMouseWheel;
        MouseClick += OnFormMouseClick;
        MouseDoubleClick += OnFormDoubleClick;
        DragEnter += OnFormDragEnter;
        DragOver += OnFormDragOver;
        DragLeave += OnFormDragLeave;
        DragDrop += OnFormDragDrop;
        Shown += (sender, ev) => ResetTooltip();
        // The load handler gets both this form and its primary (null for the primary) to finish
        // setup on load.
        Load += new LoadHandler { owner = this, parent = bw }.OnFormLoad;
    }
    /// <summary>
    /// Picks between the two texts based on the current settings.
    /// </summary>
    public string GetLocalizedText(string text, string localText) { return IconPainter.ResolveText(AppState, text, localText); }
    /// <summary>
    /// Shows the form without taking focus from the active window.
    /// </summary>
    protected override bool ShowWithoutActivation { get { return true; } }
    protected override CreateParams CreateParams { get {
        CreateParams cp = base.CreateParams;
        cp.ExStyle |= 524288;
        // One extended style bit is always set, and two more are added only outside preview.
        if (!Program.Preview) cp.ExStyle |= 134217728 | 128;
        return cp;
    } }
    protected override void WndProc(ref Message m) {
        // Every window re-syncs its state on this message before anything else. While
        // IsAutoHidden holds, it answers -1 and skips the base handler.
        if (m.Msg == 132) { this.SyncWindowState(false); if (this.IsAutoHidden()) { m.Result = (IntPtr) (-1); return; } }
        // Message 33 is answered with 3 and never reaches the base handler.
        if (m.Msg == 33) { m.Result = (IntPtr) 3; return; }
        // Only the primary handles message 797 by starting clipboard polling, and it skips this
        // while Copies is still null.
        if (m.Msg == 797 && primaryWindow == this && Copies != null) { Copies.StartPolling(); return; }
        base.WndProc(ref m);
    }
    /// <summary>
    /// Display changes are queued onto the form's thread and ignored after disposal.
    /// </summary>
    private void OnDisplaySettingsChanged(object sender, EventArgs e) { if (!IsDisposed) BeginInvoke(new Action(ApplyDisplayChange)); }
    private void KeepOnTop() { this.SyncWindowState(true);
        // When a hint exists, the work is handed to hintController and no window is forced
        // topmost.
        if (HasHint()) { primaryWindow.hintController.RefreshOverlays(); return; } foreach (MainForm window in this.AllWindows()) { NativeMethods.ForceTopmost(window); if (window.previewForm != null) NativeMethods.ForceTopmost(window.previewForm); } if (primaryWindow.hintController != null) primaryWindow.hintController.RefreshOverlays(); }
    public void SaveSettings() {
        // A failed save is logged and shown as a notice instead of being thrown.
        try { AppState.Save(); } catch (Exception ex) { Program.LogException(ex); this.ShowNotice(this.GetLocalizedText(StringTable.CachedString188(), StringTable.CachedString189())); }
    }
    public void RefreshScreens() {
        if (primaryWindow != this) { primaryWindow.RefreshScreens(); return; }
        this.SaveSettings();
        try { AppState.ResetAutostart(); } catch (Exception ex) { Program.LogException(ex); }
        nextWeatherLoad = DateTime.MinValue;
        // A saved device name, compared without regard to case, overrides a stale index when that
        // screen is still attached.
        if (AppState.Monitor >= 0 && !string.IsNullOrEmpty(AppState.MonitorDevice)) {
            int index = Array.FindIndex(Screen.AllScreens, screen => string.Equals(screen.DeviceName, AppState.MonitorDevice, StringComparison.OrdinalIgnoreCase));
            if (index >= 0) AppState.Monitor = index;
        }
        // A negative setting puts the primary on screen 0. Other values are clamped to the screens
        // present, so 5 with two screens gives 1.
        monitorIndex = AppState.Monitor < 0 ? 0 : Math.Max(0, Math.Min(AppState.Monitor, Screen.AllScreens.Length - 1));
        // Old secondaries are marked as closing before they close, so their close runs as part of
        // a rebuild. A copy of the list is iterated because closing can change it.
        foreach (MainForm window in openWindows.ToArray()) { window.isClosing = true; window.Close(); }
        openWindows.Clear();
        // A negative setting means one secondary for every other screen. Three screens give
        // secondaries on 1 and 2.
        if (AppState.Monitor < 0) {
            for (int monitor = 1; monitor < Screen.AllScreens.Length; monitor++) {
                MainForm window = new MainForm(this, monitor);
                openWindows.Add(window);
                window.Show();
                // New windows take the current lock state's click-through setting.
                NativeMethods.SetClickThrough(window, Locked);
            }
        }
        if (settingsForm != null) settingsForm.Invalidate();
    }
    public void OpenSettings() {
        if (primaryWindow != this) { primaryWindow.OpenSettings(); return; }
        // Every bar collapses and ignores hover for 750 ms so it does not reopen under the
        // settings form.
        foreach (MainForm window in this.AllWindows()) { window.isExpanded = false; window.hoverBlockedUntil = DateTime.UtcNow.AddMilliseconds(750); }
        // The settings form is recreated if it was never made or has been disposed.
        if (settingsForm == null || settingsForm.IsDisposed) settingsForm = new LiveMonitor.OverlayForm(this);
        settingsForm.ShowAtCursor();
        BeginConnectsHint();
        // The one-shot flag opens category 1 and is then cleared.
        if (Program.OpenConnections) { settingsForm.SelectCategory(1); Program.OpenConnections = false; }
    }
    private IEnumerable<MainForm> AllWindows() {
        yield return primaryWindow;
        // The secondaries are iterated from a copied array, so closing windows during the loop
        // does not disturb it.
        foreach (MainForm window in primaryWindow.openWindows.ToArray()) yield return window;
    }
    public void SetLocked(bool locked) {
        if (primaryWindow != this) { primaryWindow.SetLocked(locked); return; }
        isLocked = locked;
        // Locking turns ghost mode on, but unlocking here does not turn it off. ExitGhostMode does
        // that.
        if (locked) AppState.Ghost = true;
        // Every window is collapsed and set click-through to match the lock. Unlocking also
        // disposes any preview form.
        foreach (MainForm window in this.AllWindows()) { window.isExpanded = false; window.hoverSince = DateTime.MaxValue; NativeMethods.SetClickThrough(window, locked); if (!locked && window.previewForm != null) { window.previewForm.Dispose(); window.previewForm = null; } }
        this.SaveSettings();
        // A balloon tip on the primary's tray icon announces locking unless notifications are
        // muted.
        if (locked && !AppState.NotificationsMuted) trayIcon.ShowBalloonTip(3500, StringTable.CachedString182(), this.GetLocalizedText(StringTable.CachedString190(), StringTable.CachedString191()), ToolTipIcon.Info);
    }
    /// <summary>
    /// Unlocks, clears ghost mode, and saves again, because SetLocked saved while ghost mode was
    /// still set.
    /// </summary>
    public void ExitGhostMode() { primaryWindow.SetLocked(false); primaryWindow.AppState.Ghost = false; primaryWindow.SaveSettings(); }
    private void ResumeFromStow() { this.SetStowed(false); }
    public bool Stowed { get { return isStowed; } }
    public void SetStowed(bool stowed) {
        if (primaryWindow != this) { primaryWindow.SetStowed(stowed); return; }
        // Stowing stops recognition and translation and closes the drawer, translation and scene
        // panels on every window.
        if (stowed) { Recognition.Stop(); Translator.Cancel(); foreach (MainForm window in this.AllWindows()) { window.drawerOpen = false; window.showTranslation = false; window.isObsPanelOpen = false; } }
        // Each window collapses and ignores hover for 600 ms after the change.
        foreach (MainForm window in this.AllWindows()) { window.isStowed = stowed; window.isExpanded = false; window.hoverSince = DateTime.MaxValue; window.hoverBlockedUntil = DateTime.UtcNow.AddMilliseconds(600); }
        // Only unstowing clears ghost mode, saves and finishes the restore hint. Stowing saves
        // nothing.
        if (!stowed) { AppState.Ghost = false; this.SaveSettings(); if (hintController != null) hintController.FinishRestoreEye(); }
    }
    /// <summary>
    /// Unstows, and also unlocks and leaves ghost mode when the bar is locked.
    /// </summary>
    public void Restore() { this.SetStowed(false); if (isLocked) this.ExitGhostMode(); }
    private void SetVolumeAt(float x) {
        // Converts a screen x to a 0 to 1 volume along volumeBounds. With scale 1.5, x 300, left
        // offset 10 and bounds at 150 with width 80, the result is (200 − 10 − 150) / 80 = 0.5.
        // Nothing happens before the bounds have a width.
        if (volumeBounds.Width > 0f) Audio.SetVolume((float) Math.Max(0, Math.Min(1, (x / dpiScale - this.GetLeftOffset() - volumeBounds.X) / volumeBounds.Width)));
    }
    /// <summary>
    /// Forwards to the primary, which closes the auxiliary forms and the secondaries first.
    /// </summary>
    public void CloseAll() {
        if (primaryWindow != this) { primaryWindow.CloseAll(); return; }
        // The primary is marked as closing before the secondaries close, then closes last.
        isClosing = true;
        if (whatsNewWindow != null) whatsNewWindow.Close();
        if (hintController != null) hintController.Dispose();
        if (settingsForm != null) settingsForm.Dispose();
        foreach (MainForm window in openWindows.ToArray()) { window.isClosing = true; window.Close(); }
        openWindows.Clear();
        Close();
    }
}
}
