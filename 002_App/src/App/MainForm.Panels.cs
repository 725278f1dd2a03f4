/*
 * Draws the weather, focus timer, notification card, scene list and album art panels of the main
 * window, and handles file hit-testing, file dragging and service, chat and window state for it.
 * The drawing methods take a Graphics already scaled to layout units and call DrawTextButton,
 * AddHitArea and DrawIconAction, so buttons are only clickable when a panel is drawn with
 * interactive set. UpdateAnimations advances fadeProgress, obsScroll and the per-scene fades each
 * frame, and DrawContentLayers, DrawSceneList and HandleListScroll read them back. Window-wide
 * state such as click-through, auto-hide and the scene client lives on primaryWindow; other
 * windows either forward to it or return early. Chat muting and blocking edit AppState, dismiss
 * matching cards in every window from AllWindows and then call SaveSettings.
 */
using App.LiveMonitor;
using App.Core;
using ActionBar;
using Localization;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using Microsoft.Web.WebView2.WinForms;

using System.Runtime.InteropServices;

namespace App;

public partial class MainForm : Form {

    private void DrawWeatherPanel(Graphics g, float width, bool interactive) {
        // Seconds since system start, passed to the icon renderer as an animation clock; each
        // hourly icon below adds i*0.3 so the columns do not animate in step.
        double time=Environment.TickCount/1000d;
        WeatherIconRenderer.DrawWeatherIcon(g,new RectangleF(51f,44f,33f,33f),Weather.Code,Weather.Day,time);
        TextPainter.DrawText(g, Weather.Temperature, 89f, 43f, 84f,43f,
            25f, GetForeColor(), true, false, false, false);
        TextPainter.DrawText(g, GetLocalizedWeatherText(), 51f, 83f, 124f, 23f, 8.5f, GetMutedColor(), false, false, false,
            false);
        // The wind line falls back to a separate string when Weather.Wind is empty.
        TextPainter.DrawText(g, Weather.Wind.Length>0?StringTable.CachedString313()+Weather.Wind:StringTable.CachedString3(),
            51f, 106f, 124f, 21f, 7f, GetMutedColor(), false, false, false, false);
        // With no city set, a localized fallback is shown; otherwise only the text before the
        // first comma, so a stored "Name, Region" shows as "Name".
        TextPainter.DrawText(g,
            string.IsNullOrWhiteSpace(AppState.City)
            ?GetLocalizedText(StringTable.CachedString314(),StringTable.CachedString315())
            :AppState.City.Split(',')[0],184f, 40f, width - 235f, 22f, 10f, GetForeColor(),
            true, false, false, false);
        // The area right of the current conditions is split into six equal columns. For example,
        // width 600 gives (600-235)/6 ≈ 60.8 units per column, and each card is drawn 4 units
        // narrower to leave a gap.
        float columnWidth = (width-235f)/6f;
        // At most six hours are drawn even if more are loaded, matching the six columns.
        for(int i=0;i<Weather.Hours.Count&&i<6;i++) {
            HourForecast hour=Weather.Hours[i];float left=184f+i*columnWidth;
            TextPainter.FillRoundedRect(g,new RectangleF(left,68f,columnWidth-4f,84f),GetCardColor(),9f);
            TextPainter.DrawText(g,hour.Time.ToString(StringTable.CachedString198()), left,71f,columnWidth-4f,17f,7f,GetMutedColor(),false,true,false,false);
            WeatherIconRenderer.DrawWeatherIcon(g,new RectangleF(left+(columnWidth-4f)/2f-11f,91f,22f,22f),
                hour.Code,hour.Day,time+i*0.3);
            TextPainter.DrawText(g, hour.Temperature.ToString(StringTable.CachedString316())+StringTable.CachedString317(), left,
                115f, columnWidth - 4f, 20f, 10f, GetForeColor(), true, true, false, false);
            // The rain figure is drawn in a blue tone only when it is above zero, and muted
            // otherwise.
            TextPainter.DrawText(g, hour.Rain+StringTable.CachedString267(), left, 135f, columnWidth-4f, 15f, 6.5f,
                hour.Rain>0?Color.FromArgb(109,184,255):GetMutedColor(), false, true,false,false);
        }
        // With no hourly data, a message fills the column area instead, and it differs depending
        // on whether a reload is still running.
        if(Weather.Hours.Count==0)
            TextPainter.DrawText(g,Weather.Busy
                ?GetLocalizedText(StringTable.CachedString320(),StringTable.CachedString321())
                :GetLocalizedText(StringTable.CachedString318(),StringTable.CachedString319()),
                184f,82f,width-235f,55f,9f,GetMutedColor(),false,true,true,false);
        // While busy the reload button keeps a fixed label instead of the localized one, and it
        // still calls ReloadWeather when clicked.
        DrawTextButton(g, Weather.Busy?StringTable.CachedString324():GetLocalizedText(StringTable.CachedString322(), StringTable.CachedString323()), new RectangleF(51f, 133f, 111f, 29f), ReloadWeather, false, interactive);
    }
    private void AddFocusMinutes(int minutes) {
        // Remaining time is rounded up to whole seconds before the minutes are added. For example,
        // 89.2 s remaining plus 1 minute gives 90 + 60 = 150 s.
        SetFocusSeconds((int)Math.Ceiling(Focus.Remaining) + minutes * 60);
    }
    private void DrawFocusPanel(Graphics g, float width, bool interactive) {
        TextPainter.DrawText(g, GetLocalizedText(StringTable.CachedString325(), StringTable.CachedString326()), 0f, 43f, width, 23f, 9f, GetMutedColor(), false, true, false, false);
        TextPainter.DrawText(g, FormatDuration(Focus.Remaining), 0f, 66f, width, 58f, 36f, GetForeColor(), true, true, false, false);
        // The large time readout is itself a hit area that opens the time dialog, but only when
        // the panel is drawn interactively.
        if (interactive) AddHitArea(new RectangleF(width / 2f - 91f, 66f, 182f, 58f), new Action(ShowFocusTimeDialog));
        DrawTextButton(g, StringTable.CachedString327(), new RectangleF(width / 2f - 150f, 82f, 46f, 31f), SubtractFocusMinute, false, interactive);
        DrawTextButton(g, StringTable.CachedString328(), new RectangleF(width / 2f + 104f, 82f, 46f, 31f), AddFocusMinute, false, interactive);
        // The main button label has three states: one while a run is timed (End has a value), one
        // while paused, and one otherwise.
        DrawTextButton(g, Focus.End.HasValue ? GetLocalizedText(StringTable.CachedString333(), StringTable.CachedString334()) : Focus.Paused ? GetLocalizedText(StringTable.CachedString331(), StringTable.CachedString332()) : GetLocalizedText(StringTable.CachedString329(), StringTable.CachedString330()), new RectangleF(width / 2f - 95f, 133f, 116f, 30f), ToggleFocusTimer, true, interactive);
        DrawTextButton(g, GetLocalizedText(StringTable.CachedString335(), StringTable.CachedString336()), new RectangleF(width / 2f + 32f, 133f, 63f, 30f), ResetFocusTimer, false, interactive);
    }
    /// <summary>
    /// Formats seconds as whole minutes and seconds; fractions are truncated and negative input is
    /// clamped to zero. For example, 125.7 gives 2 minutes and 5 seconds, each part formatted with
    /// the same format string.
    /// </summary>
    public static string FormatDuration(double seconds) {
        int totalSeconds = (int)Math.Max(0d, seconds);
        int minutes = totalSeconds / 60;
        return minutes.ToString(StringTable.CachedString337()) + StringTable.CachedString338() + (totalSeconds % 60).ToString(StringTable.CachedString337());
    }
    private Icon LoadFileIcon(string path) {
        // Results are cached per path, but a lookup that yields no icon is not cached, so that
        // path is queried again on the next call.
        Icon icon;
        if (iconCache.TryGetValue(path, out icon))
            return icon;
        try {
            var info = new ShellFileInfo();
            SHGetFileInfo(path, 0U, ref info, (uint)Marshal.SizeOf<ShellFileInfo>(info), 0x100);
            if (info.hIcon != IntPtr.Zero) {
                // The icon is cloned because the native handle is destroyed right after, and the
                // cached Icon must not depend on it.
                icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
                DestroyIcon(info.hIcon);
                iconCache[path] = icon;
                return icon;
            }
        }catch{}
        return null;
    }
    /// <summary>
    /// Maps a mouse point to the file tile under it, or null when files can't be picked in the
    /// current state: another page, not fully expanded or visible, a drag over the window, or
    /// locked.
    /// </summary>
    private string HitTestFile(Point point) {
        if (GetLayout().IsSideEdge() && isObsPanelOpen) return null;
        if (currentPage != 0 || expandLevel < 0.98 || contentVisibility < 0.98 || isFileDragOver || Locked) return null;
        // Side-edge layouts use their own lookup; the grid math below only applies to the
        // horizontal layout.
        if (GetLayout().IsSideEdge()) return GetFileAt(point);
        // Converts device pixels to layout units and removes the slide offset so the grid lines up
        // with what is drawn.
        float x = point.X/dpiScale-GetLeftOffset();float y = point.Y/dpiScale;
        // Tiles sit on an 84-unit pitch from x = 51, five per page. For example, x = 150 gives
        // column (150-51)/84 = 1.
        int column = (int)((x-51f)/84f);
        // The x < 51 check is needed because integer truncation maps slightly negative offsets to
        // column 0. A point is rejected in the 6-unit gap after each 78-wide tile, outside y 43 to
        // 139, and in the top-right corner of each tile (x past 61 into the tile with y below 62).
        if (x < 51f || column < 0 || column >= 5 || x > 51 + column * 84 + 78 || y < 43f || y > 139f || (x > 51 + column * 84 + 61 && y < 62f))
            return null;
        // The page index times five gives the first file of the visible page; a column past the
        // end of the list returns null.
        int index = filePageIndex * 5 + column;
        if (index >= AppState.Files.Count) return null;
        return AppState.Files[index];
    }
    /// <summary>
    /// Active volume dragging and scrubbing take every move first, then the general handler gets a
    /// chance; only after that can a left-button press on a file turn into a drag.
    /// </summary>
    private void OnFormMouseMove(object sender, MouseEventArgs e) {
        if (isVolumeDragging) {
            SetVolumeAt(e.X);
            return;
        }
        if (isScrubbing) {
            UpdateScrubPosition(e.X);
            return;
        }
        if (HandleMouseMove(e))
            return;
        if (e.Button != MouseButtons.Left || pressedFile == null || isDragging)
            return;
        // The drag starts only once the pointer has moved half the system drag size from the press
        // point on either axis.
        if (Math.Abs(e.X - lastMouseLocation.X) < SystemInformation.DragSize.Width / 2 && Math.Abs(e.Y - lastMouseLocation.Y) < SystemInformation.DragSize.Height / 2)
            return;
        string path = pressedFile;
        // The pressed file is cleared before dragging, so one press starts at most one drag even
        // if the path no longer exists.
        pressedFile = null;
        if (!File.Exists(path) && !Directory.Exists(path)) {
            ShowNotice(GetLocalizedText(StringTable.CachedString339(), StringTable.CachedString340()));
            return;
        }
        // isDragging blocks re-entry while DoDragDrop runs its own modal loop, and the finally
        // block clears it and records when the drag ended even if the drop throws.
        isDragging = true;
        try {
            DoDragDrop(new DataObject(DataFormats.FileDrop, new[] { path }), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
        } finally {
            isDragging = false;
            lastDragEnd = DateTime.UtcNow;
        }
    }
    private void ShowFilePicker() {
        // The dialog flag is held while the modal dialog is open and cleared in finally, whatever
        // the dialog result.
        isDialogOpen = true;
        try {
            using (OpenFileDialog dialog = new OpenFileDialog()) {
                dialog.Multiselect = true;
                dialog.Title = GetLocalizedText(StringTable.CachedString341(), StringTable.CachedString342());
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    // Paths already in the list are skipped with a case-insensitive comparison, so
                    // picking the same file twice adds it once.
                    foreach (string file in dialog.FileNames)
                        if (!AppState.Files.Contains(file, StringComparer.OrdinalIgnoreCase))
                            AppState.Files.Add(file);
                    // Settings are saved only when the dialog is accepted.
                    SaveSettings();
                }
            }
        } finally {
            isDialogOpen = false;
            // The end time is recorded like after a drag, both on accept and on cancel.
            lastDragEnd = DateTime.UtcNow;
        }
    }
    private void DrawNotificationPanel(Graphics g, float width) {
        // The notification is captured in a local so the button lambdas stay bound to this
        // notification even if activeNotification changes before a click.
        Notification current = activeNotification;
        if (current == null) return;
        // As notificationProgress goes from 0 to 1 the card slides up 8 units into place.
        float top = 42f + (float)(1 - notificationProgress) * 8f;
        RectangleF avatarBounds = new RectangleF(25f, top, 36f, 36f);
        // Without an avatar image, a brand-colored circle with a service icon is drawn in the same
        // bounds.
        if (current.Avatar != null)
            IconPainter.DrawImageCover(g, current.Avatar, avatarBounds, 1f, 18f);
        else {
            TextPainter.FillRoundedRect(g, avatarBounds, ServiceStyle.GetBrandColor(StringTable.CachedString78()), 18f);
            IconPainter.DrawIcon(g, StringTable.CachedString78(), new RectangleF(31f, top + 6f, 24f, 24f), Color.White, 1.7f);
        }
        TextPainter.DrawText(g, current.Name, 73f, top - 3f, width - 97f, 22f, 11f, GetForeColor(), true, false, false, false);
        TextPainter.DrawText(g, current.Body, 73f, top + 19f, width - 97f, 20f, 8.5f, GetMutedColor(), false, false, false, false);
        // Two equal buttons share the width left after the 25-unit side margins and the 15-unit
        // gap between them.
        float buttonWidth = (width - 65f) / 2f;
        // When notifications are muted or the call is no longer active, the buttons are drawn
        // without hit areas.
        bool active = !AppState.NotificationsMuted && current.IsActive(DateTime.UtcNow);
        DrawTextButton(g, GetLocalizedText(StringTable.CachedString343(), StringTable.CachedString344()), new RectangleF(25f, top + 46f, buttonWidth, 30f), () => DeclineIfCurrent(current), false, active);
        DrawTextButton(g, GetLocalizedText(StringTable.CachedString345(), StringTable.CachedString346()), new RectangleF(40f + buttonWidth, top + 46f, buttonWidth, 30f), () => AnswerIfCurrent(current), true, active);
    }
    // A button acts only while its call is still the one on the card and still active; the card is
    // dismissed before the call's own action runs.
    private void DeclineIfCurrent(Notification call) {
        // A stale click is ignored, so decline cannot act on a card that has been replaced or has
        // expired.
        if (call != activeNotification || !call.IsActive(DateTime.UtcNow)) return;
        call.Dismissed = true;
        call.Decline?.Invoke();
    }
    private void AnswerIfCurrent(Notification call) {
        if (call != activeNotification || !call.IsActive(DateTime.UtcNow)) return;
        call.Dismissed = true;
        call.Answer?.Invoke();
    }
    /// <summary>
    /// Maps a service kind string to its enabled setting; an unknown kind returns false because the
    /// last case is an and rather than a fallback.
    /// </summary>
    public bool IsServiceEnabled(string kind) =>
        kind==StringTable.CachedString211()?AppState.ObsEnabled
        :kind==StringTable.CachedString192()?AppState.GmailEnabled
        :kind==StringTable.CachedString347()?AppState.SpotifyEnabled
        :kind==StringTable.CachedString77()?AppState.DiscordEnabled
        :kind==StringTable.CachedString252()?AppState.KickEnabled
        :kind==StringTable.CachedString249()?AppState.TelegramEnabled
        :kind==StringTable.CachedString348()?AppState.TwitchEnabled
        :kind==StringTable.CachedString349()?AppState.YouTubeEnabled
        :kind==StringTable.CachedString78() && AppState.WhatsAppEnabled;
    /// <summary>
    /// Unlike IsServiceEnabled, this covers fewer kinds and returns true for any kind it doesn't
    /// list, so those kinds are always allowed.
    /// </summary>
    private bool IsServiceAllowed(string kind) =>
        kind==StringTable.CachedString192()?AppState.GmailEnabled
        :kind==StringTable.CachedString77()?AppState.DiscordEnabled
        :kind==StringTable.CachedString252()?AppState.KickEnabled
        :kind==StringTable.CachedString78()?AppState.WhatsAppEnabled
        :kind==StringTable.CachedString249()?AppState.TelegramEnabled
        :kind==StringTable.CachedString348()?AppState.TwitchEnabled
        :kind==StringTable.CachedString349()?AppState.YouTubeEnabled
        :true;
    public void ShowAppNotFound(string name, Form owner) =>
        MessageBox.Show(owner,
            string.Format(GetLocalizedText(StringTable.CachedString350(),
            StringTable.CachedString351()), name),
            StringTable.CachedString182(), MessageBoxButtons.OK, MessageBoxIcon.Information);
    /// <summary>
    /// Stores the channel state through ChatStore, and only when enabled is false dismisses cards
    /// for that channel in every window before saving.
    /// </summary>
    public void SetChannelMuted(string channelId, bool enabled) {
        ChatStore.SetChatBlocked(AppState, channelId, enabled);
        if (!enabled)
            foreach (MainForm form in AllWindows())
                if (form.activeNotification != null && form.activeNotification.Kind == StringTable.CachedString77() && form.activeNotification.ChannelId == channelId)
                    form.activeNotification.Dismissed = true;
        SaveSettings();
    }
    public void SetWhatsAppChatBlocked(string id, bool enabled) {
        // Ids rejected by the session validator are ignored without any change or save.
        if (!WhatsAppSession.IsValidChatId(id)) return;
        if (AppState.WhatsAppBlockedChats == null)
            AppState.WhatsAppBlockedChats = new List<string>();
        // Any existing entry for the id is removed case-insensitively first, so the list holds at
        // most one entry per id, and the id stays in the list only when enabled is false.
        AppState.WhatsAppBlockedChats.RemoveAll(chat => string.Equals(chat, id, StringComparison.OrdinalIgnoreCase));
        if (!enabled)
            AppState.WhatsAppBlockedChats.Add(id);
        if (!enabled)
            foreach (MainForm form in AllWindows())
                if (form.activeNotification != null && form.activeNotification.Kind == StringTable.CachedString78() && form.activeNotification.ChannelId == id)
                    form.activeNotification.Dismissed = true;
        SaveSettings();
    }
    /// <summary>
    /// Dismisses the active card of the given kind in every window; cards of other kinds are left
    /// alone.
    /// </summary>
    public void DismissNotifications(string kind) {
        foreach (MainForm form in AllWindows())
            if (form.activeNotification != null && form.activeNotification.Kind == kind)
                form.activeNotification.Dismissed = true;
    }
    public void SetTelegramChatBlocked(string id, bool enabled) {
        // Follows the same remove-then-add pattern as the WhatsApp list, so repeated calls never
        // add duplicates.
        if (!TelegramNotifier.IsChatIdValid(id)) return;
        if (AppState.TelegramBlockedChats == null)
            AppState.TelegramBlockedChats = new List<string>();
        AppState.TelegramBlockedChats.RemoveAll(chat => string.Equals(chat, id, StringComparison.OrdinalIgnoreCase));
        if (!enabled)
            AppState.TelegramBlockedChats.Add(id);
        if (!enabled)
            foreach (MainForm form in AllWindows())
                if (form.activeNotification != null && form.activeNotification.Kind == StringTable.CachedString249() && form.activeNotification.ChannelId == id)
                    form.activeNotification.Dismissed = true;
        SaveSettings();
    }
    /// <summary>
    /// Swaps in a fresh avatar on every window whose active card shows this chat; the old image is
    /// disposed only when a new one was actually returned.
    /// </summary>
    private void RefreshTelegramAvatar(string chatId) {
        if (IsDisposed) return;
        foreach (MainForm form in AllWindows()){
            if (form.activeNotification != null && form.activeNotification.Kind==StringTable.CachedString249() && form.activeNotification.ChannelId == chatId) {
            Image avatar = Telegram.GetAvatar(chatId);
                if (avatar != null) {
                    if (form.activeNotification.Avatar != null)
                        form.activeNotification.Avatar.Dispose();
                    form.activeNotification.Avatar = avatar;
                }
            }
        }
    }
    private void RefreshWhatsAppAvatar(string chatId) {
        if (IsDisposed) return;
        foreach (MainForm form in AllWindows()){
            if (form.activeNotification != null && form.activeNotification.Kind==StringTable.CachedString78() && form.activeNotification.ChannelId == chatId) {
            Image avatar = WhatsApp.GetChatAvatar(chatId);
                if (avatar != null) {
                    if (form.activeNotification.Avatar != null)
                        form.activeNotification.Avatar.Dispose();
                    form.activeNotification.Avatar = avatar;
                }
            }
        }
    }
    /// <summary>
    /// Auto-hide is computed only on the primary window, so every window reads it from there.
    /// </summary>
    internal bool IsAutoHidden() => primaryWindow.isAutoHidden;
    /// <summary>
    /// Runs only on the primary window, which applies the result to all windows; calls on other
    /// windows are forwarded.
    /// </summary>
    private void SyncWindowState(bool force = false) {
        if (primaryWindow != this) {
            primaryWindow.SyncWindowState(force);
            return;
        }
        // Unless forced, updates are throttled to one per 35 ms.
        if (!force && DateTime.UtcNow < nextSyncTime)
            return;
        nextSyncTime = DateTime.UtcNow.AddMilliseconds(35d);
        // Preview mode never auto-hides.
        bool hidden = !Program.Preview && NativeMethods.ShouldAutoHide();
        isAutoHidden = hidden;
        foreach (MainForm form in AllWindows()) {
            bool clickThrough = Locked || hidden;
            // Click-through is changed only when it differs from the cached flag, which avoids
            // redundant native calls on every sync.
            if (form.isClickThrough != clickThrough) {
                NativeMethods.SetClickThrough(form, clickThrough);
                form.isClickThrough = clickThrough;
            }
            if (form.previewForm != null)
                NativeMethods.SetClickThrough(form.previewForm, hidden);
            // While hidden, each window drops any drag, collapses, resets its hover timer and
            // releases mouse capture from a volume or scrub drag, so no interaction is left
            // half-done when it reappears.
            if (hidden) {
                form.ResetDrag();
                form.isExpanded = false;
                form.hoverSince = DateTime.MaxValue;
                if (form.isVolumeDragging || form.isScrubbing) {
                    form.isVolumeDragging = form.isScrubbing = false; form.Capture = false;
                }
            }
        }
    }
    /// <summary>
    /// Only the primary window owns the scene client. A one-shot connect request is consumed so it
    /// runs once; otherwise the client starts its periodic check. Preview mode starts neither.
    /// </summary>
    private void StartObsConnection() {
        if (primaryWindow != this) return;
        obsClient = new RelayClient();
        obsClient.AddChanged(OnObsChanged);
        if (!Program.Preview) {
            if (Program.ConnectObs) {
                Program.ConnectObs = false;
                ConnectObs();
            }else
                obsClient.RunPeriodicCheck(AppState);
        }
    }
    internal bool IsObsConnected() => AppState.ObsEnabled && obsClient != null && obsClient.isConnected;
    /// <summary>
    /// The monitor index is clamped to the existing screens. Width is the working area in layout
    /// units minus the bar width and a 28-unit margin, clamped to 180–248; for example 1920 px at
    /// 1.25 scale with a total width of 1200 gives 1536-1200-28 = 308, so 248.
    /// </summary>
    private float GetPanelWidth() {
        Rectangle area=Screen.AllScreens[Math.Max(0,Math.Min(monitorIndex,Screen.AllScreens.Length-1))].WorkingArea;
        return Math.Max(180f,Math.Min(248f,area.Width/Math.Max(0.8f,dpiScale)-GetTotalWidth()-28f));
    }
    /// <summary>
    /// The side panel slides in by its width scaled by the open fade and by the expansion level
    /// clamped to 0–1, so a collapsed bar shows no offset.
    /// </summary>
    private float GetSlideOffset() => GetPanelWidth()*(float)fadeProgress*(float)Math.Max(0d,Math.Min(1d,expandLevel));
    /// <summary>
    /// Side-edge layouts don't shift content sideways and draw the scene list separately.
    /// </summary>
    private float GetLeftOffset() => GetLayout().IsSideEdge()?0f:GetSlideOffset();
    /// <summary>
    /// Frames stay active while the panel fade, the list scroll or any scene highlight is still
    /// moving, or while a gesture runs.
    /// </summary>
    private bool NeedsRedraw() => Math.Abs(fadeProgress-(isObsPanelOpen?1:0))>0.001||Math.Abs(obsScroll-obsScrollTarget)>0.05||hasSceneAnimation||isGesturing;
    private void ToggleObsPanel() {
        if(!IsObsConnected()) return;
        isObsPanelOpen = !isObsPanelOpen;
        // Opening the scene panel closes the drawer, recognition, the translator and lyrics,
        // clears the status text, and resets scrolling so the list starts at the top.
        if(isObsPanelOpen){drawerOpen=false;Recognition.Stop();CloseTranslator();showLyrics=false;obsStatusText=StringTable.CachedString3();obsScroll=obsScrollTarget=0d;ResetDrag();}
            // The timer rate is raised and woken so the open or close animation runs smoothly.
            frameTimer.Rate = 120;frameTimer.Wake();
    }
    /// <summary>
    /// Until playOverrideUntil passes, a locally set playing state overrides the one reported by the
    /// media source.
    /// </summary>
    private bool IsMediaPlaying() => DateTime.UtcNow<playOverrideUntil?overridePlaying:Media.State.Playing;
    private void UpdateMediaProgress(double elapsed) {
        MediaTrack track=Media.State;
        // The position comes from the scrub target while scrubbing, then from a held seek position
        // until heldSeekUntil, and only then from the reported track time.
        double position=isScrubbing?pendingSeek:DateTime.UtcNow<heldSeekUntil?heldSeekPosition:track.Current;
        // Title and artist joined with a separator form the track key passed to the smoother with
        // the position.
        positionSmoother.Smooth(track.Title + StringTable.CachedString193() + track.Artist, position, elapsed, snapshotPath != null);
    }
    private double GetSmoothedPosition() => positionSmoother.Smoothed;
    private void UpdateAnimations(double elapsed) {
        // The panel is forced closed whenever the connection drops.
        if(!IsObsConnected()) isObsPanelOpen=false;
        // In snapshot mode the fade jumps straight to its target instead of damping, so a captured
        // frame shows the final state.
        fadeProgress = snapshotPath != null ? (isObsPanelOpen ? 1 : 0) : Easing.Damp(fadeProgress,(isObsPanelOpen?1:0),21d,elapsed);
        obsScroll = Easing.Damp(obsScroll,obsScrollTarget,27d,elapsed);hasSceneAnimation=false;
        // Each scene damps toward 1 if it is the current one and toward 0 otherwise; a gap above
        // 0.004 keeps the animation flag set.
        foreach(string name in obsClient.state.Items) {
            sceneFade.TryGetValue(name,out double current);
            double target = (obsClient.state.Label==name?1:0);
            double value = Easing.Damp(current,target,24d,elapsed);
            sceneFade[name]=value;hasSceneAnimation|=Math.Abs(value-target)>0.004;
        }
        // Fade entries for scenes no longer present are dropped; ToArray copies the keys first so
        // removing them doesn't change the collection being enumerated.
        foreach(string stale in sceneFade.Keys.Where(IsGoneScene).ToArray())
            sceneFade.Remove(stale);
        // Clearing the list bounds when fully closed stops HandleListScroll from claiming wheel
        // events.
        if(!isObsPanelOpen&&fadeProgress<0.001)obsListBounds=RectangleF.Empty;
    }
    private void DrawContentLayers(Graphics g, float width) {
        // Content loses 208 units per layout step plus the slide offset, so pages shrink rather
        // than being pushed off the edge.
        float offset = GetSlideOffset();float contentWidth = width - 208f * (float)layoutProgress - offset;
        // Each layer is drawn in its own saved state so its translation and clip don't leak into
        // the next; contentShiftX records the shift in effect while each layer draws.
        GraphicsState state = g.Save();
        g.TranslateTransform(offset, 0f);contentShiftX=offset;
        g.SetClip(new RectangleF(20f, 35f, Math.Max(1f, contentWidth-40f), GetCurrentHeight() - 40), CombineMode.Intersect);
        DrawPages(g, contentWidth);
        g.Restore(state);pageShiftX=0f;
        state = g.Save();
        g.TranslateTransform(offset, 0f);contentShiftX=offset;
        DrawModeBar(g, contentWidth);
        g.Restore(state);contentShiftX=0f;
        // The recognition panel is drawn without the slide translation and at full width.
        DrawRecognitionPanel(g, width);
        state = g.Save();
        g.TranslateTransform(offset, 0f);contentShiftX=offset;
        DrawTranslatorPanel(g, width - offset);
        g.Restore(state);contentShiftX=0f;
        // The scene list is drawn in the strip the slide opened on the left, once the strip is
        // wider than 20 units.
        if(fadeProgress>0.001&&offset>20)
        {
            state=g.Save();g.SetClip(new RectangleF(16f,36f,Math.Max(1f,offset-21f),GetCurrentHeight()-44),CombineMode.Intersect);
            // The list rectangle starts at offset - panel width, so it slides in with the content,
            // and its alpha is scaled by the fade and restored after.
            float alpha=TextPainter.Alpha;TextPainter.Alpha*=(float)fadeProgress;DrawSceneList(g,new RectangleF(offset-GetPanelWidth()+20f,38f,GetPanelWidth()-33f,GetCurrentHeight()-48),isObsPanelOpen);
            TextPainter.Alpha=alpha;g.Restore(state);
            // The divider alpha is fadeProgress*100, so it reaches at most 100 out of 255 when
            // fully open.
            using(Pen pen=new Pen(TextPainter.ApplyAlpha(Color.FromArgb((int)(fadeProgress*100d),IconPainter.Mint)),1f))
                g.DrawLine(pen,offset-3,45,offset-3,GetCurrentHeight()-19);
        }
        else obsListBounds=RectangleF.Empty;
    }
    private void DrawScenePanel(Graphics g) {
        RectangleF bounds = GetContentBounds();
        // The global alpha is scaled by the fade for the list and restored afterward.
        float alpha=TextPainter.Alpha;TextPainter.Alpha*=(float)fadeProgress;
        DrawSceneList(g,new RectangleF(bounds.X,bounds.Y-12f,bounds.Width,bounds.Height+35f),isObsPanelOpen);
        TextPainter.Alpha=alpha;
    }
    private void DrawSceneList(Graphics g, RectangleF bounds, bool interactive) {
        IconPainter.DrawIcon(g,StringTable.CachedString211(),new RectangleF(bounds.X+1,bounds.Y+3,17,17),GetForeColor(),1.7f);
        // Custom status text shows until obsStatusUntil, then a default title.
        TextPainter.DrawText(g,DateTime.UtcNow<obsStatusUntil?obsStatusText:StringTable.CachedString352()+GetLocalizedText(StringTable.CachedString353(),StringTable.CachedString354()),bounds.X+26,bounds.Y,bounds.Width-58,23,9f,GetForeColor(),true,false,false,false);
        DrawIconAction(g,StringTable.CachedString101(),new RectangleF(bounds.Right-27,bounds.Y-2,27,25),CloseObsPanel,GetMutedColor(),interactive);
        RectangleF list=new RectangleF(bounds.X,bounds.Y+28,bounds.Width,bounds.Height-28);
        // The stored bounds are clipped to the current clip so wheel hit-testing only covers the
        // visible part.
        obsListBounds=RectangleF.Intersect(list,g.ClipBounds);
        // Rows sit on a 28-unit pitch with 25-unit height, so the last row needs no 3-unit gap.
        // For example, 10 scenes in a 150-unit list give 280-3-150 = 127 of scroll.
        float maxScroll = Math.Max(0,obsClient.state.Items.Length*28-3-list.Height);
        // Both the target and the current scroll are clamped, so a shrinking scene list never
        // leaves the view past its end.
        obsScrollTarget=Math.Max(0,Math.Min(maxScroll,obsScrollTarget));obsScroll=Math.Max(0,Math.Min(maxScroll,obsScroll));
        GraphicsState clipState=g.Save();g.SetClip(list,CombineMode.Intersect);
        for(int i=0;i<obsClient.state.Items.Length;i++)
        {
            string name=obsClient.state.Items[i];
            RectangleF row=new RectangleF(list.X,list.Y+i*28-(float)obsScroll,list.Width-7,25);
            // Rows fully outside the list are skipped before any drawing or hit area.
            if(row.Bottom<=list.Top||row.Top>=list.Bottom)continue;
            sceneFade.TryGetValue(name,out double fade);
            float hover=(float)GetHoverLevel(StringTable.CachedString355()+name,row);
            // The row color blends toward a highlight by the scene's fade, then toward a hover
            // tint by 30 percent of the hover level.
            TextPainter.FillRoundedRect(g,row,ColorExtractor.Blend(ColorExtractor.Blend(GetCardColor(),Color.FromArgb(43,64,101),(float)fade),Color.FromArgb(55,73,103),hover*0.3f),7f);
            if(fade>0.005)TextPainter.FillRoundedRect(g,new RectangleF(row.X+1,row.Y+5,2,15),Color.FromArgb((int)(fade*255d),IconPainter.Mint),1f);
            float shift = (float)fade*3f;
            TextPainter.DrawText(g,name,row.X+10+shift,row.Y,row.Width-33-shift,row.Height,9f,GetForeColor(),true,false,false,false);
            if(obsClient.state.Label==name)TextPainter.DrawText(g,StringTable.CachedString356(),row.Right-22,row.Y,16,row.Height,7.5f,IconPainter.Mint,true,true,false,false);
            if(interactive&&!isGesturing)
            {
                RectangleF hit=RectangleF.Intersect(row,list);
                // Hit areas are clipped to the visible list and are not added during a gesture, so
                // a swipe can't switch scenes.
                if(hit.Width>0&&hit.Height>0)AddHitArea(hit,() => obsClient.SwitchSceneAsync(name));
            }
        }
        g.Restore(clipState);
        if(maxScroll>0)
        {
            // Thumb length is the visible fraction of the content with a minimum of 18; for the
            // example above, 150*150/280 ≈ 80.
            float thumb=Math.Max(18f,list.Height*list.Height/Math.Max(1,obsClient.state.Items.Length*28));
            TextPainter.FillRoundedRect(g,new RectangleF(list.Right-3,list.Y,2,list.Height),IconPainter.Line,1f);
            // The thumb moves through the free track in proportion to obsScroll/maxScroll; it is
            // only drawn when maxScroll is above zero, so this never divides by zero.
            TextPainter.FillRoundedRect(g,new RectangleF(list.Right-3,list.Y+(list.Height-thumb)*(float)(obsScroll/maxScroll),2,thumb),IconPainter.Mint,1f);
        }
        // A not-connected message takes priority over the empty-list message.
        if(!IsObsConnected()) TextPainter.DrawText(g,GetLocalizedText(StringTable.CachedString357(),StringTable.CachedString358()),list.X,list.Y,list.Width,42,10f,GetMutedColor(),false,true,true,false);
        else if(obsClient.state.Items.Length == 0) TextPainter.DrawText(g, GetLocalizedText(StringTable.CachedString359(),StringTable.CachedString360()),list.X,list.Y,list.Width,42,10f,GetMutedColor(),false,true,true,false);
    }
    /// <summary>
    /// Wheel events count only while the panel is more than half faded in and the pointer, in
    /// layout units, is over the visible list.
    /// </summary>
    private bool HandleListScroll(MouseEventArgs e) {
        if(!isObsPanelOpen||fadeProgress<0.5||!obsListBounds.Contains(new PointF(e.X/dpiScale,e.Y/dpiScale))) return false;
        float maxScroll=Math.Max(0,obsClient.state.Items.Length*28-3-obsListBounds.Height);
        // One 120-unit wheel notch moves the target 56 units, two rows; scrolling up (positive
        // delta) lowers the target, clamped to the range.
        obsScrollTarget=Math.Max(0,Math.Min(maxScroll,obsScrollTarget-e.Delta/120d*56d));
        frameTimer.Rate = 120;frameTimer.Wake();
        return true;
    }
    private void DrawAlbumArt(Graphics g, RectangleF bounds, float radius) {
        DateTime now=DateTime.UtcNow;double since=(now-lastStepTime).TotalSeconds;
        // For 0.25 s after a media step, a sine bump rises and falls once and adds up to 2.5
        // degrees of tilt in the step direction.
        float bump=since>=0&&since<0.25?(float)Math.Sin(since/0.25*Math.PI):0f;
        float progress=(float)trackFade;
        // A new cover starts turned 6 degrees toward flipDirection and straightens as trackFade
        // goes to 1. For example, at progress 0.5 the tilt is 3 degrees plus any bump.
        float angle=flipDirection*(1f-progress)*6f+mediaStep*bump*2.5f;
        GraphicsState state;
        // The outgoing cover fades out while turning and sliding the other way, and is only drawn
        // until the transition finishes.
        if(placeholderArt != null&&progress<1f)
        {
            state=g.Save();
            g.TranslateTransform(bounds.X+bounds.Width/2f,bounds.Y+bounds.Height/2f);
            g.RotateTransform(-flipDirection*progress*6f);
            IconPainter.DrawImageCover(g,placeholderArt,new RectangleF(-bounds.Width/2f-flipDirection*progress*13f,-bounds.Height/2f,
                bounds.Width,bounds.Height),1f-progress,radius);
            g.Restore(state);
        }
        if(albumArt != null)
        {
            state=g.Save();
            // The new cover slides in from 14 units aside and grows from 96.5 to 100 percent while
            // its opacity follows progress.
            g.TranslateTransform(bounds.X+bounds.Width/2f+flipDirection*(1f-progress)*14f,
                bounds.Y+bounds.Height/2f);g.RotateTransform(angle);
            float scale=1f-0.035f*(1f-progress);g.ScaleTransform(scale,scale);
            IconPainter.DrawImageCover(g,albumArt,new RectangleF(-bounds.Width/2f,-bounds.Height/2f,bounds.Width,
                bounds.Height),progress,radius);
            g.Restore(state);
        }
        else IconPainter.DrawIcon(g,StringTable.CachedString131(),new RectangleF(bounds.X+bounds.Width/2f-13,bounds.Y+bounds.Height/2f-13,26,26),coverTint,1.7f);
    }

}
