/*
 * Routes the bar window's mouse, wheel, drag-and-drop, tray and context-menu events into
 * MainForm's state fields, and holds the small command methods that buttons and menus call. A
 * mouse press chooses between volume dragging, seek scrubbing and a general press by testing
 * seekBounds and volumeBounds in unscaled layout units. The release then finishes whichever of
 * these is active, and for scrubbing it awaits SeekToAsync with pendingSeek. A click is tested
 * against clickAreas first, then hitButtons, then the notification strip. Several callbacks post
 * their work through BeginInvoke after a disposal check, and nested helper types carry the context
 * for async commands, clipboard copies with retries, and the load and context-menu handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics;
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
        /// <summary>
        /// Fixed sequence of five mode values in which 0 comes after 1 through 4.
        /// </summary>
        private static readonly int[] modeOrder = new int[] { 1, 2, 3, 4, 0 };


        /// <summary>
        /// Flips the persisted mute flag through SetMuted; ToggleNotifications below does the same.
        /// </summary>
        private void ToggleMute()
        {
            SetMuted(!AppState.NotificationsMuted);
        }

        private void SaveOnGmailCode()
        {
            SaveSettings();
        }

        /// <summary>
        /// Saves only the first time the link is seen as active: telegramNotified latches to true
        /// so later calls skip SaveSettings, and nothing here resets it. The open settings window
        /// is repainted on every call so its link status redraws.
        /// </summary>
        private void UpdateTelegramLink()
        {
            if (AppState.TelegramLinked && !telegramNotified)
            {
                telegramNotified = true;
                SaveSettings();
            }
            if (settingsForm != null && !settingsForm.IsDisposed)
            {
                settingsForm.Invalidate();
            }
        }

        private void SaveOnYouTubeChange()
        {
            SaveSettings();
        }

        /// <summary>
        /// Same latch pattern as UpdateTelegramLink, using whatsAppNotified as the one-time flag.
        /// </summary>
        private void UpdateWhatsAppLink()
        {
            if (AppState.WhatsAppLinked && !whatsAppNotified)
            {
                whatsAppNotified = true;
                SaveSettings();
            }
            if (settingsForm != null && !settingsForm.IsDisposed)
            {
                settingsForm.Invalidate();
            }
        }

        /// <summary>
        /// Posts RefreshDiscordCatalog to the form's message loop. BeginInvoke needs a window
        /// handle, so the call is skipped when the form is disposed or has no handle, and an
        /// InvalidOperationException from a handle torn down between the check and the call is
        /// swallowed.
        /// </summary>
        private void QueueDiscordCatalogRefresh()
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            try
            {
                BeginInvoke(new Action(RefreshDiscordCatalog));
            }
            catch (InvalidOperationException) { }
        }

        private void SaveOnDiscordCatalogChange()
        {
            SaveSettings();
        }

        /// <summary>
        /// Both entry points funnel into OnGoogleStateChanged: recognising the wake word passes
        /// false and an explicit request passes true.
        /// </summary>
        private void OnWakeRecognized()
        {
            OnGoogleStateChanged(false);
        }

        private void OnGoogleRequested()
        {
            OnGoogleStateChanged(true);
        }

        private void OnSettingsMenuClick(object sender, EventArgs e)
        {
            OpenSettings();
        }

        private void OnRestoreMenuClick(object sender, EventArgs e)
        {
            Restore();
        }

        private void OnStowMenuClick(object sender, EventArgs e)
        {
            SetStowed(true);
        }

        private void OnExitMenuClick(object sender, EventArgs e)
        {
            CloseAll();
        }

        private void OnSettingsItemClick(object sender, EventArgs e)
        {
            OpenSettings();
        }

        /// <summary>
        /// Re-asserts top-most placement through RaiseWindows on the message loop; only disposal is
        /// checked here, not whether the handle exists.
        /// </summary>
        private void OnForegroundChanged()
        {
            if (!IsDisposed)
            {
                BeginInvoke(new Action(RaiseWindows));
            }
        }

        private void OnFormMouseDown(object sender, MouseEventArgs e)
        {
            // Presses are ignored while a hint is shown, the bar is stowed or auto-hidden, or a
            // capture is in progress.
            if (HasHint() || isStowed || IsAutoHidden() || isCapturing)
            {
                return;
            }
            // In the side-edge layout with the OBS panel open, both sliders are disabled by
            // emptying their bounds, and the conditional lines below keep them empty.
            if (GetLayout().IsSideEdge() && isObsPanelOpen)
            {
                seekBounds = volumeBounds = RectangleF.Empty;
            }
            // The seek bar is only live on page 1 with a known duration, and the volume bar only
            // on page 1 with a non-empty title; otherwise the bounds are emptied so the Contains
            // tests below fail.
            seekBounds = currentPage == 1 && Media.State.Duration > 0 ? seekBounds : RectangleF.Empty;
            volumeBounds = currentPage == 1 && Media.State.Title.Length > 0 ? volumeBounds : RectangleF.Empty;
            // The hit test converts the device-pixel point to unscaled units: divide by dpiScale,
            // then subtract the left offset from X only. Example: with dpiScale 1.5 and a left
            // offset of 10, a press at X 300 is tested at 190. Volume wins over seeking and
            // returns before HandleMouseDown, so a volume press never starts a general press.
            if (e.Button == MouseButtons.Left && currentPage == 1 && expandLevel > 0.98 && volumeBounds.Contains(new PointF(e.X / dpiScale - GetLeftOffset(), e.Y / dpiScale)))
            {
                isVolumeDragging = true;
                // Capturing keeps move and release events coming to this form even if the pointer
                // leaves it during the drag.
                Capture = true;
                SetVolumeAt(e.X);
                return;
            }
            // The press location and the file row under it are kept for later drag and
            // double-click handling; the release clears pressedFile.
            lastMouseLocation = e.Location;
            pressedFile = HitTestFile(e.Location);
            // Scrubbing starts only once the expand animation has nearly finished (above 0.98), so
            // a press during the animation cannot hit a bar that is still moving.
            if (e.Button == MouseButtons.Left && currentPage == 1 && expandLevel > 0.98 && seekBounds.Contains(new PointF(e.X / dpiScale - GetLeftOffset(), e.Y / dpiScale)) && Media.State.Duration > 0)
            {
                isScrubbing = true;
                Capture = true;
                UpdateScrubPosition(e.X);
            }
            // A scrub press does not return early, so the general press handling still runs after
            // it.
            HandleMouseDown(e);
        }

        private async void OnFormMouseUp(object sender, MouseEventArgs e)
        {
            // A volume drag applies the final pointer position, then releases capture; the release
            // does not stop here, so EndDrag still runs.
            if (isVolumeDragging)
            {
                SetVolumeAt(e.X);
                isVolumeDragging = false;
                Capture = false;
            }
            // EndDrag and clearing pressedFile happen on every release, before the scrub check.
            EndDrag();
            pressedFile = null;
            if (!isScrubbing)
            {
                return;
            }
            // The release position updates pendingSeek one last time. The flags and capture are
            // cleared before awaiting, so input that arrives while the seek completes is not
            // treated as scrubbing.
            UpdateScrubPosition(e.X);
            isScrubbing = false;
            Capture = false;
            await SeekToAsync(pendingSeek);
        }

        private void OnFormMouseWheel(object sender, MouseEventArgs e)
        {
            if (HasHint() || IsAutoHidden())
            {
                return;
            }
            // Wheel input is offered in priority order, list scrolling first and then
            // HandleMouseWheel, and the first handler returning true consumes it.
            if (HandleListScroll(e))
            {
                return;
            }
            if (HandleMouseWheel(e))
            {
                return;
            }
            // Page 2 scrolls the copies list by the raw wheel delta.
            if (currentPage == 2)
            {
                ScrollCopies(e.Delta);
                return;
            }
            // For untimed lyrics the wheel steps the manual line index: a positive delta (wheel
            // up) moves one line back and a negative one moves one line forward, clamped to
            // 0..Count-1. Example: with 10 lines at index 9, wheel down gives Min(9, 10) = 9. With
            // no lines the upper bound is -1 and Max lifts the index to 0.
            if (currentPage == 1 && showLyrics && !Lyrics.Document.Timed)
            {
                fallbackLineIndex = Math.Max(0, Math.Min(Lyrics.Document.Lines.Count - 1, fallbackLineIndex - (e.Delta > 0 ? 1 : -1)));
            }
        }

        private void OnFormMouseClick(object sender, MouseEventArgs e)
        {
            // While a swipe or a snap is in progress, only clicks in the top 35
            // unscaled pixels are handled.
            if (isSwiping || isSnapping)
            {
                if (e.Y / dpiScale >= 35)
                {
                    return;
                }
            }
            if (HasHint() || IsAutoHidden())
            {
                return;
            }
            // A left click is ignored while the stow animation is above 0.01, so a click can never
            // land on a half-animated bar.
            if (e.Button != MouseButtons.Left || isDragging || Locked || isStowed || stowProgress > 0.01)
            {
                return;
            }
            // Line areas are checked before buttons. ToArray iterates a snapshot, so a handler
            // that rebuilds clickAreas or hitButtons does not disturb the loop.
            PointF point = new PointF(e.X / dpiScale, e.Y / dpiScale);
            foreach (ClickArea area in clickAreas.ToArray())
            {
                if (area.Rect.Contains(point))
                {
                    // SeekToLineAsync is not awaited; the click returns at once.
                    SeekToLineAsync(area);
                    return;
                }
            }
            foreach (KeyValuePair<RectangleF, Action> kvp in hitButtons.ToArray())
            {
                if (kvp.Key.Contains(point))
                {
                    kvp.Value();
                    return;
                }
            }
            // A click in the top 35 unscaled pixels dismisses all notifications, but only when no
            // area or button took it and the notification is more than 10% shown.
            if (activeNotification != null && notificationProgress > 0.1 && point.Y < 35)
            {
                DismissAllNotifications();
            }
        }

        private void OnFormDoubleClick(object sender, MouseEventArgs e)
        {
            if (HasHint() || IsAutoHidden())
            {
                return;
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (isStowed)
            {
                // While stowed, a double click restores the bar either in the side-docked layout
                // or when the click falls within 24 unscaled pixels of the horizontal centre.
                if (GetLayout().IsSideEdge() || Math.Abs(e.X / dpiScale - GetBodyWidth() / 2f) < 24)
                {
                    Restore();
                }
                return;
            }
            // A locked bar ignores double clicks on rows, while the stowed restore above still
            // works.
            if (Locked)
            {
                return;
            }
            // A double click on a file row opens its path through Program.OpenUrl when it exists
            // as a file or a directory. A row whose path no longer exists shows a notice instead,
            // and a click outside every row does nothing.
            string path = HitTestFile(e.Location);
            if (path != null)
            {
                if (File.Exists(path) || Directory.Exists(path))
                {
                    Program.OpenUrl(path);
                    return;
                }
                ShowNotice(GetLocalizedText("⚠ Bu satirda acilabilecek bir konum yok.", "⚠ There is no needed link or location on this row."));
            }
        }

        private void OnFormDragEnter(object sender, DragEventArgs e)
        {
            // File drops are accepted only while the bar is interactive. Link is preferred when
            // the source allows it, otherwise Copy, and entering snaps to page 0 and expands the
            // bar.
            if (!HasHint() && !IsAutoHidden() && !Locked && !isStowed && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = (e.AllowedEffect & DragDropEffects.Link) != 0 ? DragDropEffects.Link : DragDropEffects.Copy;
                isFileDragOver = true;
                SnapToPage(0);
                isExpanded = true;
            }
        }

        private void OnFormDragOver(object sender, DragEventArgs e)
        {
            // Keeps the drop effect set during the drag and stamps lastDragEnd on every move.
            if (!HasHint() && !IsAutoHidden() && !Locked && !isStowed && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = (e.AllowedEffect & DragDropEffects.Link) != 0 ? DragDropEffects.Link : DragDropEffects.Copy;
                lastDragEnd = DateTime.UtcNow;
            }
        }

        private void OnFormDragLeave(object sender, EventArgs e)
        {
            // Leaving clears the drag-over flag and stamps the time, just as a drop does.
            isFileDragOver = false;
            lastDragEnd = DateTime.UtcNow;
        }

        private void OnFormDragDrop(object sender, DragEventArgs e)
        {
            isFileDragOver = false;
            // The drop rechecks only HasHint and Locked, not the stowed or auto-hidden state.
            if (HasHint() || Locked)
            {
                return;
            }
            if (!(e.Data.GetData(DataFormats.FileDrop) is string[] paths))
            {
                return;
            }
            int added = 0;
            // Paths that exist and are not already listed, compared case-insensitively, are
            // appended. Paths that do not exist and duplicates are skipped and not counted.
            foreach (string path in paths)
            {
                if (File.Exists(path) || Directory.Exists(path))
                {
                    if (!AppState.Files.Contains(path, StringComparer.OrdinalIgnoreCase))
                    {
                        AppState.Files.Add(path);
                        added++;
                    }
                }
            }
            // Settings are saved even when nothing was added.
            SaveSettings();
            // Jumps to the last page of five rows. Example: 12 files give (12 - 1) / 5 = 2, the
            // third page. With zero files, -1 / 5 truncates to 0 and Max keeps the index at 0.
            filePageIndex = Math.Max(0, (AppState.Files.Count - 1) / 5);
            // The notice shows the number of rows actually added, which can be 0.
            ShowNotice(added + GetLocalizedText(" yol eklendi.", " rows were added."));
            lastDragEnd = DateTime.UtcNow;
        }

        private void RefreshDiscordCatalog()
        {
            // Skips the catalog refresh when the form was disposed between the post and this
            // callback.
            if (!IsDisposed)
            {
                Discord.RefreshCatalog(AppState);
            }
        }

        private void RaiseWindows()
        {
            KeepOnTop();
        }

        private void ApplyDisplayChange()
        {
            RefreshScreens();
        }

        private bool IsConfiguredMonitor(Screen screen)
        {
            // Matches the screen by device name against the saved monitor device with an exact,
            // case-sensitive string comparison.
            return screen.DeviceName == AppState.MonitorDevice;
        }

        private void StowWithHint()
        {
            // Stows this bar first, then asks primaryWindow to show its restore panel.
            SetStowed(true);
            primaryWindow.ShowRestorePanelUnlessPreview();
        }

        private void ToggleNotifications()
        {
            SetMuted(!AppState.NotificationsMuted);
        }

        private void PreviousPage()
        {
            // GetPageAt with -1 or 1 picks the neighbouring page, and SnapToPage moves the view
            // there.
            SnapToPage(GetPageAt(-1));
        }

        private void NextPage()
        {
            SnapToPage(GetPageAt(1));
        }

        private void PageUp()
        {
            // The file page index never goes below 0.
            filePageIndex = Math.Max(0, filePageIndex - 1);
        }

        private void PageDown()
        {
            // The upper limit is the last page of five rows, (Count - 1) / 5. With an empty list
            // this is 0, because integer division truncates -1 / 5 to 0.
            filePageIndex = Math.Min((AppState.Files.Count - 1) / 5, filePageIndex + 1);
        }

        private void OpenMediaApp()
        {
            LaunchMediaApp();
        }

        private void ReloadLyrics()
        {
            RefreshLyrics();
        }

        private void StopVoiceSession()
        {
            Voice.State.StopSession();
        }

        private void ReloadWeather()
        {
            RefreshWeather();
        }

        private void SubtractFocusMinute()
        {
            AddFocusMinutes(-1);
        }

        private void AddFocusMinute()
        {
            AddFocusMinutes(1);
        }

        private void ToggleFocusTimer()
        {
            // The timer counts as running while End has a value. Pausing copies Remaining into
            // Left and clears End; resuming sets End to now plus Left seconds. Example: pausing
            // with 90 seconds left and resuming later puts End 90 seconds after the resume.
            if (Focus.End.HasValue)
            {
                Focus.Left = Focus.Remaining;
                Focus.End = null;
                Focus.Paused = true;
                return;
            }
            Focus.End = DateTime.UtcNow.AddSeconds(Focus.Left);
            Focus.Paused = false;
        }

        private void ResetFocusTimer()
        {
            // Reset stops the timer and reloads the configured TimerSeconds without pausing, so
            // the next toggle starts a full run.
            Focus.End = null;
            Focus.Left = AppState.TimerSeconds;
            Focus.Paused = false;
        }

        private void OnObsChanged()
        {
            // The post is wrapped in a catch-all, so a form whose handle is gone does not throw
            // back to the caller.
            try
            {
                if (!IsDisposed)
                {
                    BeginInvoke(new Action(RefreshAllWindows));
                }
            }
            catch { }
        }

        private void RefreshAllWindows()
        {
            foreach (MainForm window in AllWindows())
            {
                // A window whose OBS connection is down has its panel closed; this runs for every
                // MainForm that AllWindows returns.
                if (!window.IsObsConnected())
                {
                    window.isObsPanelOpen = false;
                }
                // Every window's frame timer is set to rate 120 and woken. The panel flag
                // stays set only on windows where IsObsConnected() returns true.
                window.frameTimer.Rate = 120;
                window.frameTimer.Wake();
            }
            // The settings window is repainted once after all the bars are updated.
            if (settingsForm != null && !settingsForm.IsDisposed)
            {
                settingsForm.Invalidate();
            }
        }

        private bool IsGoneScene(string id)
        {
            // A scene id counts as gone when the client's current item list does not contain it.
            return !obsClient.state.Items.Contains(id);
        }

        private void CloseObsPanel()
        {
            isObsPanelOpen = false;
        }

        private static bool IsVisibleWindow(MainForm window)
        {
            // Predicate form of the Visible property, for use where a window filter is needed.
            return window.Visible;
        }

        private void OpenMediaAppAgain()
        {
            LaunchMediaApp();
        }

        private void PageUpAgain()
        {
            filePageIndex = Math.Max(0, filePageIndex - 1);
        }

        private void SubtractFocusMinuteAgain()
        {
            AddFocusMinutes(-1);
        }

        private void AddFocusMinuteAgain()
        {
            AddFocusMinutes(1);
        }

        private void ToggleFocusTimerAgain()
        {
            if (Focus.End.HasValue)
            {
                Focus.Left = Focus.Remaining;
                Focus.End = null;
                Focus.Paused = true;
                return;
            }
            Focus.End = DateTime.UtcNow.AddSeconds(Focus.Left);
            Focus.Paused = false;
        }

        private void ResetFocusTimerAgain()
        {
            Focus.End = null;
            Focus.Left = AppState.TimerSeconds;
            Focus.Paused = false;
        }

        private void StopListening()
        {
            drawerOpen = false;
            // The drawer is closed before recognition is stopped.
            Recognition.Stop();
        }

        /// <summary>
        /// The mouse is captured only when the bar is not stowed and something is visible (the bar expanded,
        /// an expand level above 0.1, or a notification progress above 0.1), and even then only while the cursor is
        /// inside the anchor.
        /// </summary>
        private static bool ShouldCaptureMouse(MainForm window)
        {
            if (!window.isStowed)
            {
                if (window.isExpanded || window.expandLevel > 0.1 || window.notificationProgress > 0.1)
                {
                    // Cursor.Position is in screen coordinates, so IsPointInAnchor is given a
                    // screen-space point.
                    return window.IsPointInAnchor(Cursor.Position);
                }
            }
            return false;
        }

        /// <summary>
        /// Because the method is async void, a fault from SendCommandAsync is raised on the UI
        /// synchronization context rather than returned to a caller.
        /// </summary>
        private async void TogglePlayback()
        {
            // Command 0 toggles play and pause of the current media session.
            await Media.SendCommandAsync(0);
        }

        /// <summary>
        /// Runs TranslateStateMachine directly. State -1 marks a fresh run, and Start runs MoveNext
        /// synchronously up to the first incomplete await, so the view changes inside it take
        /// effect before this method returns.
        /// </summary>
        private void StartTranslation()
        {
            TranslateStateMachine stateMachine = default(TranslateStateMachine);
            stateMachine.Owner = this;
            stateMachine.Builder = AsyncVoidMethodBuilder.Create();
            stateMachine.State = -1;
            AsyncVoidMethodBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
        }

        /// <summary>
        /// Starts ToggleListeningStateMachine the same way; the drawer state flips synchronously,
        /// before any recording is awaited.
        /// </summary>
        private void ToggleListening()
        {
            ToggleListeningStateMachine stateMachine = default(ToggleListeningStateMachine);
            stateMachine.Owner = this;
            stateMachine.Builder = AsyncVoidMethodBuilder.Create();
            stateMachine.State = -1;
            AsyncVoidMethodBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
        }

        /// <summary>
        /// Starts RestartListeningStateMachine the same way as the two methods above.
        /// </summary>
        private void RestartListening()
        {
            RestartListeningStateMachine stateMachine = default(RestartListeningStateMachine);
            stateMachine.Owner = this;
            stateMachine.Builder = AsyncVoidMethodBuilder.Create();
            stateMachine.State = -1;
            AsyncVoidMethodBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
        }

        private static bool MatchesTimeKey(KeyValuePair<string, RectangleF> entry)
        {
            // Predicate over a key-to-rectangle entry, true only for the key held in
            // StringTable.CachedString202.
            return entry.Key == StringTable.CachedString202();
        }

        private float GetOpacityForKey(string key)
        {
            // Five exact keys and one key prefix take the faded path. Example: an expand level of
            // 1.02 clamps to 1 and one of -0.05 clamps to 0.
            if (!(key == StringTable.CachedString211()) && !(key == StringTable.CachedString214()) && !(key == StringTable.CachedString217()) && !(key == StringTable.CachedString207()) && !(key == StringTable.CachedString98()) && !key.StartsWith(StringTable.CachedString218()))
            {
                return 1f;
            }
            // The keys listed above fade in with the expand level, which is clamped to 0..1. Every
            // other key is drawn fully opaque.
            return (float)Math.Max(0d, Math.Min(1d, expandLevel));
        }

        private void OnUpdateItemClick(object sender, EventArgs e)
        {
            ShowUpdateDialog();
        }

        private void OnTrayMenuOpening(object sender, CancelEventArgs e)
        {
            bool available = GetReleaseInfo() != null;
            updateMenuItem.Visible = updateMenuSeparator.Visible = available;
            if (available)
            {
                updateMenuItem.Text = GetLocalizedText("🛠 Bileşenler ve GitHub sürüm kontrolü", "🛠 Components and GitHub version check") + " | " + new Version(GetReleaseInfo().version).ToString(3);
            }
        }

        private static Task<UpdatePackage> CheckForUpdatesAsync()
        {
            // Hands the running assembly's version to UpdateManager.CheckForUpdateAsync.
            return UpdateManager.CheckForUpdateAsync(typeof(Program).Assembly.GetName().Version);
        }

        private void ApplyUpdateInfo(UpdatePackage manifest)
        {
            // Update results that arrive after disposal or while closing are dropped.
            if (isClosing || IsDisposed)
            {
                return;
            }
            // updatePending is set only while notifications are unmuted; a muted user still gets
            // the menu entry, but no pending flag.
            updatePending = !AppState.NotificationsMuted;
            if (updateMenuItem != null)
            {
                updateMenuItem.Visible = updateMenuSeparator.Visible = true;
            }
            if (settingsForm != null && !settingsForm.IsDisposed)
            {
                settingsForm.Invalidate();
            }
        }

        /// <summary>
        /// The bar counts as busy, and recognition as not idle, while a call is active at the
        /// current time, the bar is expanded, or isStowed is set. Otherwise the result is the Locked
        /// flag.
        /// </summary>
        private static bool IsBarBusy(MainForm window)
        {
            if (window.activeNotification == null || !window.activeNotification.IsActive(DateTime.UtcNow))
            {
                if (!window.isExpanded && !window.isStowed)
                {
                    return window.Locked;
                }
            }
            return true;
        }

        private static bool ShouldHideOnScreen(Screen screen)
        {
            // Delegates to a native check on the screen's full bounds.
            return NativeMethods.ShouldHideOnMonitor(screen.Bounds);
        }

        private static bool MatchesBadgeKey(KeyValuePair<string, RectangleF> entry)
        {
            return entry.Key == StringTable.CachedString207();
        }

        private static bool MatchesBadgeKeyAlt(KeyValuePair<string, RectangleF> entry)
        {
            return entry.Key == StringTable.CachedString207();
        }

        /// <summary>
        /// A clickable line region. Rect is compared against unscaled click points in
        /// OnFormMouseClick, and Time and Key travel with the area to SeekToLineAsync.
        /// </summary>
        private sealed class ClickArea
        {
            public RectangleF Rect;

            public double Time;

            public string Key;
        }

        /// <summary>
        /// Async body behind StartTranslation. State -1 runs the synchronous part, 0 means it is
        /// suspended on the translation task, and -2 means finished; the result or any exception is
        /// handed to the AsyncVoidMethodBuilder.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct TranslateStateMachine : IAsyncStateMachine
        {
            public int State;

            public AsyncVoidMethodBuilder Builder;

            public MainForm Owner;

            private TaskAwaiter pendingAwaiter;

            void IAsyncStateMachine.MoveNext()
            {
                try
                {
                    TaskAwaiter awaiter;
                    if (State != 0)
                    {
                        // On the first run it hides the OBS panel, the drawer and the lyrics,
                        // stops recognition, resets both scroll positions and expands the bar
                        // before the translation starts, so the view switches at once.
                        Owner.isObsPanelOpen = false;
                        Owner.showTranslation = true;
                        Owner.drawerOpen = false;
                        Owner.Recognition.Stop();
                        Owner.showLyrics = false;
                        Owner.lyricsScrollOffset = Owner.translatorScrollTarget = 0f;
                        Owner.isExpanded = true;
                        awaiter = Owner.Translator.Translate(LanguageCatalog.ResolveLanguage(Owner.AppState)).GetAwaiter();
                        // When the task is not done yet, the awaiter is stored in the struct and
                        // the builder calls MoveNext again later with State 0.
                        if (!awaiter.IsCompleted)
                        {
                            State = 0;
                            pendingAwaiter = awaiter;
                            Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        // The resume path takes back the stored awaiter and clears the field.
                        awaiter = pendingAwaiter;
                        pendingAwaiter = default(TaskAwaiter);
                        State = -1;
                    }
                    // GetResult rethrows a failed translation, and the catch routes it to
                    // SetException.
                    awaiter.GetResult();
                }
                catch (Exception ex)
                {
                    State = -2;
                    Builder.SetException(ex);
                    return;
                }
                State = -2;
                Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// Async body behind ToggleListening. It flips drawerOpen: closing stops recognition, while
        /// opening closes the translator, hides the lyrics and starts recording unless recognition
        /// is already busy.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct ToggleListeningStateMachine : IAsyncStateMachine
        {
            public int State;

            public AsyncVoidMethodBuilder Builder;

            public MainForm Owner;

            private TaskAwaiter pendingAwaiter;

            void IAsyncStateMachine.MoveNext()
            {
                try
                {
                    TaskAwaiter awaiter = default(TaskAwaiter);
                    bool awaited = false;
                    if (State != 0)
                    {
                        Owner.isObsPanelOpen = false;
                        Owner.drawerOpen = !Owner.drawerOpen;
                        // On both branches autoHideAt is pushed to the latest possible time.
                        Owner.autoHideAt = DateTime.MaxValue;
                        if (!Owner.drawerOpen)
                        {
                            Owner.Recognition.Stop();
                        }
                        else
                        {
                            if (Owner.showTranslation)
                            {
                                Owner.CloseTranslator();
                            }
                            Owner.showLyrics = false;
                            // recognitionDeadline is reset to MinValue before recording starts.
                            Owner.recognitionDeadline = DateTime.MinValue;
                            // When recognition is already busy nothing is awaited and awaited
                            // stays false.
                            if (!Owner.Recognition.State.Busy)
                            {
                                awaiter = Owner.Recognition.RecordAsync().GetAwaiter();
                                if (!awaiter.IsCompleted)
                                {
                                    State = 0;
                                    pendingAwaiter = awaiter;
                                    Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                                    return;
                                }
                                awaited = true;
                            }
                        }
                    }
                    else
                    {
                        awaiter = pendingAwaiter;
                        pendingAwaiter = default(TaskAwaiter);
                        State = -1;
                        awaited = true;
                    }
                    // awaited guards GetResult because the default awaiter holds no task to read.
                    if (awaited)
                    {
                        awaiter.GetResult();
                    }
                }
                catch (Exception ex)
                {
                    State = -2;
                    Builder.SetException(ex);
                    return;
                }
                State = -2;
                Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// Async body behind RestartListening. Unlike ToggleListening, it leaves the drawer, the
        /// lyrics and the translator alone: it only pushes autoHideAt out and records when
        /// recognition is idle.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct RestartListeningStateMachine : IAsyncStateMachine
        {
            public int State;

            public AsyncVoidMethodBuilder Builder;

            public MainForm Owner;

            private TaskAwaiter pendingAwaiter;

            void IAsyncStateMachine.MoveNext()
            {
                try
                {
                    TaskAwaiter awaiter = default(TaskAwaiter);
                    bool awaited = false;
                    if (State != 0)
                    {
                        Owner.autoHideAt = DateTime.MaxValue;
                        if (!Owner.Recognition.State.Busy)
                        {
                            awaiter = Owner.Recognition.RecordAsync().GetAwaiter();
                            if (!awaiter.IsCompleted)
                            {
                                State = 0;
                                pendingAwaiter = awaiter;
                                Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                                return;
                            }
                            awaited = true;
                        }
                    }
                    else
                    {
                        awaiter = pendingAwaiter;
                        pendingAwaiter = default(TaskAwaiter);
                        State = -1;
                        awaited = true;
                    }
                    if (awaited)
                    {
                        awaiter.GetResult();
                    }
                }
                catch (Exception ex)
                {
                    State = -2;
                    Builder.SetException(ex);
                    return;
                }
                State = -2;
                Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// Copies a code to the clipboard with retries. Run calls SetDataObject, which retries 2
        /// times 20 ms apart. After the first failure it creates a 50 ms WinForms timer whose ticks
        /// invoke copy, and it gives up at 12 failed attempts. The timer is disposed on success,
        /// when giving up, or when the owner has been disposed.
        /// </summary>
        private sealed class ClipboardTextCopier
        {
            public int attempts;

            public Action copy;

            public System.Windows.Forms.Timer retry;

            public MainForm owner;

            public string code;

            public void Run()
            {
                if (owner.IsDisposed)
                {
                    if (retry != null)
                    {
                        retry.Dispose();
                    }
                    return;
                }
                try
                {
                    // The true flag keeps the data on the clipboard after the process exits, and
                    // the next two arguments are the retry count and the delay in milliseconds.
                    Clipboard.SetDataObject(MainForm.CreateClipboardData(code), true, 2, 20);
                    if (retry != null)
                    {
                        retry.Dispose();
                    }
                    owner.ShowNotice(owner.GetLocalizedText("🔗 Giriş kodu kopyalandı.", "🔗 Entry code has been copied."));
                }
                catch
                {
                    // Example: the first failure starts the timer and later failures reuse it,
                    // until the 12th failure brings attempts to 12, disposes the timer and shows
                    // the failure notice.
                    if (++attempts >= 12)
                    {
                        if (retry != null)
                        {
                            retry.Dispose();
                        }
                        owner.ShowNotice(owner.GetLocalizedText("⚠ Kod panoya geçici olarak kopyalanamadı.", "⚠ The code could not be temporarily copied to the clipboard."));
                        return;
                    }
                    if (retry == null)
                    {
                        retry = new System.Windows.Forms.Timer
                        {
                            Interval = 50
                        };
                        retry.Tick += OnRetryTick;
                        retry.Start();
                    }
                }
            }

            public void OnRetryTick(object sender, EventArgs e)
            {
                copy();
            }
        }

        /// <summary>
        /// Loads a saved capture from its file and places it on the clipboard. Any failure, either
        /// in reading the file or in setting the clipboard, produces the failure notice instead.
        /// </summary>
        private sealed class ImageCopier
        {
            public CaptureEntry entry;

            public MainForm owner;

            public void CopyToClipboard()
            {
                try
                {
                    using (Image image = Image.FromFile(entry.FilePath))
                    {
                        Clipboard.SetImage(image);
                    }
                    owner.ShowNotice(owner.GetLocalizedText("💾 Kayıtlı ekran görüntüsü panoya kopyalandı.", "💾 Copied saved screenshot to clipboard."));
                }
                catch
                {
                    owner.ShowNotice(owner.GetLocalizedText("⚠ Ekran görüntüsü panoya kopyalanamadı.", "⚠ The screenshot could not be copied to the clipboard."));
                }
            }
        }

        /// <summary>
        /// Puts a saved clipboard item back through ClipboardMonitor.TrySetClipboard and reports
        /// the boolean outcome as a notice.
        /// </summary>
        private sealed class EntryOpener
        {
            public ClipboardItem entry;

            public MainForm owner;

            public void Open()
            {
                bool ok = ClipboardMonitor.TrySetClipboard(entry);
                owner.ShowNotice(ok ? owner.GetLocalizedText("🧱 GIF olarak pinlenip panoya kopyalandı.", "🧱 Copied as pinned GIF.") : owner.GetLocalizedText("⚠ GIF oluşturulamadı.", "⚠ GIF could not be created."));
            }
        }

        /// <summary>
        /// Load-time setup for a form and its parent. Every form records startedAt, but only a form
        /// without a parent plays the start sound, refreshes the screens, shows first-run or
        /// settings, attaches the copies monitor, checks for updates and may enable voice.
        /// </summary>
        private sealed class LoadHandler
        {
            public MainForm owner;

            public MainForm parent;

            public void OnFormLoad(object sender, EventArgs e)
            {
                owner.startedAt = DateTime.UtcNow;
                if (parent == null)
                {
                    // The sound file is looked up in the application base directory. Playback
                    // errors are swallowed so that the rest of loading still runs.
                    owner.alertSound = new SoundPlayer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "communication_first_time.wav"));
                    if (!owner.AppState.NotificationsMuted)
                    {
                        try
                        {
                            owner.alertSound.Play();
                        }
                        catch { }
                    }
                    owner.RefreshScreens();
                    // Outside preview the what's-new or first-run flow runs; in preview, settings
                    // open only when Program.ShowSettings is set.
                    if (!Program.Preview)
                    {
                        owner.ShowWhatsNewOrFirstRun();
                    }
                    else if (Program.ShowSettings)
                    {
                        owner.OpenSettings();
                    }
                    if (!Program.Preview)
                    {
                        // Attach receives the form's window handle, which exists by the time Load
                        // runs.
                        owner.Copies.Attach(owner.Handle);
                        owner.CheckForUpdates();
                    }
                    // Voice is enabled only with audio support, outside preview, and when it is
                    // turned on in the settings.
                    if (AudioSupport.Available && !Program.Preview && owner.AppState.VoiceEnabled)
                    {
                        owner.EnableVoice();
                    }
                }
            }
        }

        /// <summary>
        /// Relabels the context menu every time it opens, so the labels follow the current
        /// language. Items 0, 1, 2 and 4 are rewritten by index and item 3 is left as it is, so
        /// inserting or reordering items would shift these labels.
        /// </summary>
        private sealed class ContextMenuOpeningHandler
        {
            public LoadHandler load;

            public ContextMenuStrip menu;

            public void OnOpening(object sender, CancelEventArgs e)
            {
                // The menu is not shown at all while a hint is active.
                if (load.owner.HasHint())
                {
                    e.Cancel = true;
                    return;
                }
                menu.Items[0].Text = load.owner.GetLocalizedText("🔒 Süre okumasını engelle", "🔒 Prevent time reading");
                menu.Items[1].Text = load.owner.GetLocalizedText("↔ Taşıma modu", "↔ Move mode");
                menu.Items[2].Text = load.owner.GetLocalizedText("🎵 Spotify oynatıcı kontrolü", "🎵 Spotify player control");
                menu.Items[4].Text = load.owner.GetLocalizedText("🎯 Odaklanma kontrolü", "🎯 Focus control");
            }
        }
    }
}
