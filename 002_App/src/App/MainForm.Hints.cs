/*
 * Runs the bar window's per-frame animation, paints the play/pause button and the laid-out bar
 * items, drives horizontal page swiping, locates targets for guided hints, and handles update
 * notices plus the what's-new and first-run flow. Hint, settings and update calls made on a
 * secondary window are forwarded to primaryWindow, so that window's hintController, settingsForm
 * and update state are the ones used. Swiping moves through three flags: HandleMouseDown arms
 * isSwipePending, HandleMouseMove turns it into isSwiping after 4 units, and EndDrag or SnapToPage
 * sets isSnapping. StepMotion then springs dragOffsetX each frame and commits the page, while
 * DrawPages reads the same fields to paint both pages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using ActionBar;
using App.Core;
using App.LiveMonitor;
using Localization;

namespace App
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Called once per frame. It stores elapsed in frameStep so DrawItems hands the same step to
    /// itemAnimator.
    /// </summary>
    private void AdvanceAnimation(double elapsed)
    {
      frameStep = elapsed;
      // The targets are how far the computed bar size exceeds the base size, floored at 0. For
      // example, a computed width of 300 against a current width of 260 gives a target of 40.
      double widthTarget = Math.Max(0, ActionBarLayout.ComputeBarWidth(GetLayout(), Media.State.Playing, IsDiscordVoiceActive(), GetDiscordFlags(), IsObsConnected()) - GetCurrentWidth());
      double heightTarget = Math.Max(0, ActionBarLayout.ComputeBarHeight(GetLayout(), Media.State.Playing, IsDiscordVoiceActive(), GetDiscordFlags(), IsObsConnected()) - GetLayout().SideHeight);
      // While snapshotPath is set, both values jump straight to their targets instead of damping,
      // so a snapshot shows the settled layout.
      extraWidth = snapshotPath != null ? widthTarget : Easing.Damp(extraWidth, widthTarget, 20d, elapsed);
      sideHeightOffset = snapshotPath != null ? heightTarget : Easing.Damp(sideHeightOffset, heightTarget, 20d, elapsed);
      // Moving between a side edge and a top edge resets itemAnimator, so items are not animated
      // from positions in the other orientation.
      if (wasSideEdge != GetLayout().IsSideEdge()) { itemAnimator.Reset(); wasSideEdge = GetLayout().IsSideEdge(); }
      bool playing = IsMediaPlaying();
      // On the first call, lastPlaying and playingLevel are seeded from the current state, so no
      // toggle animation plays at startup.
      if (!playStateKnown) { playStateKnown = true; lastPlaying = playing; playingLevel = playing ? 1 : 0; }
      // playToggledAt restarts only when more than 0.3 s have passed since its last restart, so
      // rapid toggles do not keep retriggering the pop.
      if (playing != lastPlaying) { lastPlaying = playing; if ((DateTime.UtcNow - playToggledAt).TotalSeconds > 0.3) playToggledAt = DateTime.UtcNow; }
      playingLevel = Easing.Damp(playingLevel, playing ? 1 : 0, 24d, elapsed);
    }

    /// <summary>
    /// windowBounds is copied into a local before the Contains test.
    /// </summary>
    private bool IsPointInAnchor(Point point)
    { Rectangle anchor = windowBounds; return anchor.Contains(point); }

    /// <summary>
    /// Returns true only when this window is idle, meaning no capture, dialog, settings, open
    /// context menu, auto-hide or hint, and some window from AllWindows passes ShouldCaptureMouse.
    /// Any of those states yields false.
    /// </summary>
    internal bool HasBlockingWindow()
    {
      if (!isCapturing && !isDialogOpen && !SettingsVisible && (ContextMenuStrip == null || !ContextMenuStrip.Visible) && !IsAutoHidden() && !HasHint())
        return AllWindows().Any(ShouldCaptureMouse);
      return false;
    }

    /// <summary>
    /// Resets every window from AllWindows to a collapsed, idle state. Setting hoverSince to
    /// DateTime.MaxValue stops a hover timer from elapsing until hover starts again. Notifications
    /// are dismissed only when notificationProgress is above 0.1. Each timer is set to 120 and
    /// woken so the collapse gets drawn.
    /// </summary>
    internal void CollapseAll()
    { foreach (MainForm others in AllWindows()) { others.isExpanded = false; others.hoverSuppressed = true; others.hoverSince = DateTime.MaxValue; others.ResetDrag(); others.drawerOpen = false; others.Recognition.Stop(); others.CloseTranslator(); others.showLyrics = false; others.isObsPanelOpen = false; if (others.notificationProgress > 0.1) others.DismissAllNotifications(); others.frameTimer.Rate = 120; others.frameTimer.Wake(); } }

    private void DrawPlayPauseButton(Graphics graphics, RectangleF bounds, Color color, bool interactive)
    {
      double sinceToggle = (DateTime.UtcNow - playToggledAt).TotalSeconds;
      // The pop follows a half sine over 0.24 s after a toggle. At 0.12 s, sin(π/2) = 1 gives a
      // scale of 1.12, and at 0 s or 0.24 s it is 1. A negative sinceToggle also gives 1.
      float pop = sinceToggle >= 0d && sinceToggle < 0.24 ? 1f + 0.12f * (float)Math.Sin(Math.PI * sinceToggle / 0.24) : 1f;
      float hover = (float)GetHoverLevel(StringTable.CachedString379(), bounds);
      // The hover background reaches at most an alpha of 38 out of 255.
      if (hover > 0.01) TextPainter.FillRoundedRect(graphics, bounds, Color.FromArgb((int)(hover * 38f), GetForeColor()), 8f);
      float alpha = TextPainter.Alpha;
      // At full pop and full hover, the size is 18 × 1.12 × 1.1 ≈ 22.2.
      float size = 18f * pop * (1f + 0.1f * hover);
      // The transform is saved and restored so the translate and rotate here do not affect later
      // drawing.
      GraphicsState state = graphics.Save();
      graphics.TranslateTransform(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
      // sin(playingLevel·π) is 0 at both ends and 1 halfway, so the icon tilts up to −12° only
      // while playingLevel is moving.
      graphics.RotateTransform((float)(Math.Sin(playingLevel * Math.PI) * -12d));
      var icon = new RectangleF(-size / 2f, -size / 2f, size, size);
      // The two icons crossfade: the first is drawn at 1 − playingLevel of the shared
      // TextPainter.Alpha and the second at playingLevel. The original alpha is put back
      // afterwards.
      TextPainter.Alpha = alpha * (float)(1d - playingLevel);
      IconPainter.DrawIcon(graphics, StringTable.CachedString380(), icon, GetForeColor(), 1.7f);
      TextPainter.Alpha = alpha * (float)playingLevel;
      IconPainter.DrawIcon(graphics, StringTable.CachedString381(), icon, GetForeColor(), 1.7f);
      TextPainter.Alpha = alpha;
      graphics.Restore(state);
      // The click target is registered only when interactive is true.
      if (interactive) AddHitArea(bounds, TogglePlayback);
    }

    /// <summary>
    /// Computes the centre of where the bar would dock, relative to the current window and divided
    /// by dpiScale. A top bar gives x at its centre with y fixed at 17. A side bar gives x = 0 with
    /// y at its centre.
    /// </summary>
    private PointF CalculateAnchorPoint(bool side)
    {
      // monitorIndex is clamped into the range of Screen.AllScreens, so a stale index past the
      // last screen falls back to the last one and a negative one to the first.
      Rectangle area = Screen.AllScreens[Math.Max(0, Math.Min(monitorIndex, Screen.AllScreens.Length - 1))].WorkingArea;
      Size size = new Size((int)Math.Ceiling((double)((side ? GetLayout().SideWidth : GetTotalWidth()) * dpiScale)), (int)Math.Ceiling((double)((side ? GetLayout().SideHeight + (int)Math.Ceiling(sideHeightOffset) : GetCurrentHeight()) * dpiScale)));
      Rectangle bounds = DockLayout.ComputePosition(area, size, GetLayout(), false);
      if (!side) return new PointF((bounds.Left + size.Width / 2 - windowBounds.Left) / dpiScale, 17f);
      return new PointF(0f, (bounds.Top + size.Height / 2 - windowBounds.Top) / dpiScale);
    }

    /// <summary>
    /// amount is clamped to [0, 1] and each field is interpolated separately. For example, from
    /// (0,0,10,10) to (10,0,20,10) at 0.5 gives (5,0,15,10).
    /// </summary>
    internal static RectangleF LerpRect(RectangleF from, RectangleF to, float amount)
    {
      float t = Math.Max(0f, Math.Min(1f, amount));
      return new RectangleF(from.X + (to.X - from.X) * t, from.Y + (to.Y - from.Y) * t, from.Width + (to.Width - from.Width) * t, from.Height + (to.Height - from.Height) * t);
    }

    private void DrawItems(Graphics graphics, List<KeyValuePair<string, RectangleF>> items, PointF anchor)
    {
      bool isSnapshot = snapshotPath != null;
      // While stowing, the item keyed by CachedString202 is added at the anchor if the layout
      // lacks it, so that item can fly to the stowed spot.
      if (stowProgress > 0.001 && !items.Any(MatchesTimeKey))
        items.Add(new KeyValuePair<string, RectangleF>(StringTable.CachedString202(), new RectangleF(anchor.X - 14f, anchor.Y - 14f, 28f, 28f)));
      foreach (LayoutItem item in itemAnimator.Advance(items, anchor, frameStep, GetOpacityForKey, isSnapshot))
      {
        float alpha = TextPainter.Alpha;
        // TextPainter.Alpha is shared, so it is saved per item and restored after drawing. Every
        // item except the CachedString202 one fades with 1 − stowProgress.
        TextPainter.Alpha = alpha * item.Scale * (item.Label == StringTable.CachedString202() ? 1f : 1f - (float)stowProgress);
        RectangleF bounds = item.Bounds;
        if (item.Label == StringTable.CachedString202())
        {
          // The stowed target is a 28×28 box centred in the side window, or centred horizontally
          // at y = −2 on a top bar. Its bounds slide there as stowProgress goes from 0 to 1.
          RectangleF target = GetLayout().IsSideEdge() ? new RectangleF(sideWindowWidth / 2f - 14f, sideWindowHeight / 2f - 14f, 28f, 28f) : new RectangleF(backBuffer.Width / dpiScale / 2f - 14f, -2f, 28f, 28f);
          bounds = LerpRect(bounds, target, (float)stowProgress);
        }
        DrawBarItem(graphics, item.Label, bounds);
        TextPainter.Alpha = alpha;
      }
    }

    /// <summary>
    /// Always true while stowed. Otherwise the point must hit a button or click area, or fall on
    /// seekBounds or volumeBounds. Those two count only on page 1 when expandLevel is above 0.98,
    /// and they are tested after subtracting GetLeftOffset from x.
    /// </summary>
    internal bool IsHitInteractive(PointF point)
    {
      var tester = new PointHitTester();
      tester.point = point;
      return isStowed || hitButtons.Any(tester.ContainsButton) || clickAreas.Any(tester.ContainsArea) || currentPage == 1 && expandLevel > 0.98 && (seekBounds.Contains(new PointF(tester.point.X - GetLeftOffset(), tester.point.Y)) || volumeBounds.Contains(new PointF(tester.point.X - GetLeftOffset(), tester.point.Y)));
    }

    private void UpdateCursor()
    {
      // The cursor is left alone during a window drag, auto-hide or capture.
      if (isDragging || IsAutoHidden() || isCapturing) return;
      Point client = PointToClient(Cursor.Position);
      // The cursor position is divided by dpiScale to match the layout units. An active gesture
      // shows a resize cursor and an interactive point shows a hand.
      Cursor cursor = IsGestureActive() ? Cursors.SizeWE : IsHitInteractive(new PointF(client.X / dpiScale, client.Y / dpiScale)) ? Cursors.Hand : Cursors.Default;
      if (Cursor != cursor) Cursor = cursor;
    }

    /// <summary>
    /// Returns a fixed string from StringTable when the registry key under ClassesRoot exists.
    /// Otherwise, or on any registry error, it returns path unchanged.
    /// </summary>
    internal static string ResolveProtocolPath(string path)
    {
      try
      {
        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(StringTable.CachedString382()))
        {
          if (key != null) return StringTable.CachedString383();
        }
      }
      catch { }
      return path;
    }

    private void OpenDataFolder()
    {
      string folder = primaryWindow.historyStore.FolderPath();
      // The folder is created before it is opened, so the opener always receives an existing
      // directory.
      Directory.CreateDirectory(folder);
      urlOpener(ResolveProtocolPath(folder));
    }

    /// <summary>
    /// A false return lets ShowWhatsNewOrFirstRun continue to first-run setup. When a window is
    /// already open it returns true without opening another. FormClosedHandler keeps the window it
    /// opened so the close handler can tell it apart from a later one.
    /// </summary>
    private bool ShowWhatsNew()
    {
      var handler = new FormClosedHandler();
      handler.Owner = this;
      if (Program.Preview || !WhatsNewHelper.ShouldShowWhatsNew(AppState)) return false;
      if (whatsNewWindow != null && !whatsNewWindow.IsDisposed) return true;
      handler.window = whatsNewWindow = new OnboardingForm(AppState);
      handler.window.FormClosed += handler.OnFormClosed;
      handler.window.Show();
      return true;
    }

    internal UpdatePackage GetReleaseInfo()
    { return primaryWindow.updateChecker != null ? primaryWindow.updateChecker.Latest : null; }

    private void BuildTrayMenu(ContextMenuStrip strip)
    {
      // The separator and update entry start hidden and are kept in fields so they can be shown
      // once an update is known.
      updateMenuSeparator = new ToolStripSeparator { Visible = false };
      strip.Items.Add(updateMenuSeparator);
      updateMenuItem = strip.Items.Add(GetLocalizedText(StringTable.CachedString384(), StringTable.CachedString385()), null, OnUpdateItemClick);
      updateMenuItem.Visible = false;
      strip.Opening += OnTrayMenuOpening;
    }

    private void CheckForUpdates()
    {
      // The check is created only outside preview, only in the primary window, and only when the
      // running executable path equals UpdateManager.GetStagingRoot().
      if (Program.Preview || primaryWindow != this || !UpdateManager.PathsEqual(Application.ExecutablePath, UpdateManager.GetStagingRoot())) return;
      Version version = typeof(Program).Assembly.GetName().Version;
      // The checker starts from the assembly version and the current UTC time. Its Updated event
      // runs ApplyUpdateInfo.
      updateChecker = new UpdateChecker(version, CheckForUpdatesAsync, DateTime.UtcNow, null);
      updateChecker.Updated += ApplyUpdateInfo;
    }

    internal static bool NoneTrue(bool first, bool second, bool third)
    { return !first && !second && !third; }

    private void NotifyIfPending()
    {
      // Nothing happens unless an update is pending, release info exists and the update dialog is
      // closed.
      if (!updatePending || GetReleaseInfo() == null || isUpdateDialogOpen) return;
      // When notifications are muted, the pending flag is cleared, so the notice is dropped rather
      // than postponed.
      if (AppState.NotificationsMuted) { updatePending = false; return; }
      // If any bar is busy or something blocks, the method returns with updatePending still set,
      // so a later call tries again.
      bool anyBusy = AllWindows().Any(IsBarBusy);
      bool blocked = isCapturing || isDialogOpen || HasHint() || IsAutoHidden() || (whatsNewWindow != null && !whatsNewWindow.IsDisposed) || Screen.AllScreens.Any(ShouldHideOnScreen);
      // NotificationsMuted is already known to be false here, so only anyBusy and blocked decide
      // the outcome.
      if (!NoneTrue(AppState.NotificationsMuted, anyBusy, blocked)) return;
      updatePending = false;
      OnNotificationReceived(new Notification
      {
        Kind = StringTable.CachedString386(),
        Name = GetLocalizedText(StringTable.CachedString387(), StringTable.CachedString388()),
        Body = GetLocalizedText(StringTable.CachedString384(), StringTable.CachedString385()) + StringTable.CachedString389() + new Version(GetReleaseInfo().version).ToString(3),
        Activate = ShowUpdateDialog
      });
    }

    internal void ShowUpdateDialog()
    {
      // Calls on a secondary window are forwarded, so only the primary window's isUpdateDialogOpen
      // guards the modal dialog.
      if (primaryWindow != this) { primaryWindow.ShowUpdateDialog(); return; }
      // isUpdateDialogOpen stops re-entry while the modal dialog is up. It is cleared in the
      // finally block whatever happens.
      if (isUpdateDialogOpen || GetReleaseInfo() == null || isClosing) return;
      isUpdateDialogOpen = true;
      DismissNotifications(StringTable.CachedString386());
      try
      {
        if (settingsForm != null && !settingsForm.IsDisposed) settingsForm.RefreshVoicePanel();
        // The settings panel is refreshed and settings are saved before the modal dialog opens. If
        // the dialog reports a launch, every window is closed straight away.
        SaveSettings();
        using (var dialog = new UpdateDialog(new[] { StringTable.CachedString390() }, GetReleaseInfo(), AppState))
        {
          dialog.ShowDialog();
          if (dialog.IsLaunched()) { CloseAll(); return; }
        }
      }
      catch (Exception ex)
      {
        // Only the exception's type name is logged. The user sees a localized notice instead of an
        // error.
        Program.LogException(new Exception(StringTable.CachedString391() + ex.GetType().Name));
        ShowNotice(GetLocalizedText(StringTable.CachedString392(), StringTable.CachedString393()));
      }
      finally { isUpdateDialogOpen = false; }
    }

    internal string GetUserId()
    {
      // Outside preview, this is the signed-in session's UserId, or a fixed fallback string when
      // there is no session. Preview always uses another fixed id.
      if (!Program.Preview)
        return OAuthClient.Instance.GetSession() != null ? OAuthClient.Instance.GetSession().UserId : StringTable.CachedString3();
      return StringTable.CachedString394();
    }

    /// <summary>
    /// These hint accessors all read primaryWindow.hintController and treat a null controller as
    /// HintMode.None.
    /// </summary>
    internal bool IsSettingsHintActive()
    { return primaryWindow.hintController != null && primaryWindow.hintController.IsSettingsMode(); }

    internal HintMode GetHintMode()
    { return primaryWindow.hintController != null ? primaryWindow.hintController.CurrentMode() : HintMode.None; }

    internal bool HasHint()
    { return GetHintMode() != HintMode.None; }

    internal void ForwardHintClick(Point point, int clicks)
    { if (primaryWindow.hintController != null) primaryWindow.hintController.HandleClick(point, clicks); }

    internal void SelectConnectionsCategory()
    { if (primaryWindow.settingsForm != null && primaryWindow.settingsForm.Visible) primaryWindow.settingsForm.SelectCategory(1); }

    private void ShowWhatsNewOrFirstRun()
    { if (ShowWhatsNew()) return; RunFirstRunSetup(); }

    private void RunFirstRunSetup()
    {
      // FirstRun is cleared and saved before the rest of the setup.
      AppState.FirstRun = false;
      SaveSettings();
      // A user who has not been guided gets unstowed and shown the Settings hint. Otherwise
      // settings open only when the ShowSettings start flag is set.
      if (WindowGeometry.IsNotGuided(AppState, GetUserId()))
      {
        if (isStowed) SetStowed(false);
        hintController = new HintController(this, HintMode.Settings);
        return;
      }
      if (Program.ShowSettings) OpenSettings();
    }

    public void ShowSettingsPanel()
    {
      // Any current hint controller is disposed before a new one replaces it. The window is stowed
      // and then restored before the Settings hint starts.
      if (primaryWindow != this) { primaryWindow.ShowSettingsPanel(); return; }
      if (hintController != null) hintController.Dispose();
      if (settingsForm != null) settingsForm.Hide();
      SetStowed(true);
      Restore();
      hintController = new HintController(this, HintMode.Settings);
    }

    public void ShowRestorePanel()
    {
      // Like ShowSettingsPanel, but the window stays stowed and the hint points at the restore
      // control.
      if (primaryWindow != this) { primaryWindow.ShowRestorePanel(); return; }
      if (hintController != null) hintController.Dispose();
      if (settingsForm != null) settingsForm.Hide();
      SetStowed(true);
      hintController = new HintController(this, HintMode.RestoreEye);
    }

    internal bool TryCompleteHint()
    {
      // Returns false when there is no active hint. Otherwise it completes the hint and returns
      // true.
      if (primaryWindow.hintController == null || primaryWindow.hintController.CurrentMode() == HintMode.None) return false;
      primaryWindow.hintController.Complete();
      return true;
    }

    internal void BeginConnectsHint()
    { if (primaryWindow.hintController != null) primaryWindow.hintController.BeginConnects(); }

    internal void FinishConnectsHint()
    { if (primaryWindow.hintController != null) primaryWindow.hintController.FinishConnects(); }

    /// <summary>
    /// Only a hint currently in Connects mode is completed.
    /// </summary>
    internal void CompleteConnectsHint()
    { if (primaryWindow.hintController != null && primaryWindow.hintController.CurrentMode() == HintMode.Connects) primaryWindow.hintController.Complete(); }

    private void ShowRestorePanelUnlessPreview()
    { if (!Program.Preview) ShowRestorePanelIfAllowed(); }

    internal void ShowRestorePanelIfAllowed()
    {
      // The restore hint is shown only when IsNotEyeHinted is true for this user.
      if (!WindowGeometry.IsNotEyeHinted(AppState, GetUserId())) return;
      if (hintController != null) hintController.Dispose();
      hintController = new HintController(this, HintMode.RestoreEye);
    }

    internal Rectangle GetPanelBounds(HintMode mode)
    {
      // Connects uses the settings form's bounds. RestoreEye uses a 34×30 box, scaled by dpiScale,
      // centred on the top of the window. Every other mode uses a 520×198 panel docked on the
      // clamped screen's full bounds.
      if (mode == HintMode.Connects && primaryWindow.settingsForm != null) return primaryWindow.settingsForm.Bounds;
      Rectangle screen = Screen.AllScreens[Math.Max(0, Math.Min(monitorIndex, Screen.AllScreens.Length - 1))].Bounds;
      Rectangle panel = DockLayout.ComputePosition(screen, new Size((int)(520f * dpiScale), (int)(198f * dpiScale)), GetLayout(), false);
      if (mode == HintMode.RestoreEye)
        return new Rectangle(windowBounds.Left + windowBounds.Width / 2 - (int)(17f * dpiScale), windowBounds.Top, (int)(34f * dpiScale), (int)(30f * dpiScale));
      return panel;
    }

    /// <summary>
    /// Returns the screen rectangle a hint should point at, or Rectangle.Empty while the target is
    /// not ready. That includes a hidden window, empty bounds, or the first 1.5 s after startedAt.
    /// </summary>
    internal Rectangle GetVisiblePanelBounds(HintMode mode)
    {
      if (mode == HintMode.Connects)
      {
        if (primaryWindow.settingsForm == null || !primaryWindow.settingsForm.Visible) return Rectangle.Empty;
        return primaryWindow.settingsForm.RectangleToScreen(Rectangle.Round(primaryWindow.settingsForm.GetCategoryRect(1)));
      }
      if (!Visible || windowBounds.IsEmpty || (DateTime.UtcNow - startedAt).TotalSeconds < 1.5) return Rectangle.Empty;
      if (mode == HintMode.Settings)
      {
        // The Settings target exists only when the bar is fully expanded and not stowed or
        // stowing.
        if (isStowed || stowProgress > 0.01 || expandLevel < 0.98) return Rectangle.Empty;
        float width = windowBounds.Width / dpiScale;
        // On side edges the horizontal layout uses a width of 520, then is replaced by the
        // vertical layout below. The vertical x origin is sideWindowWidth − 40 for the
        // CachedString232 edge and 2 otherwise.
        List<KeyValuePair<string, RectangleF>> items = ActionBarLayout.LayoutHorizontalItems(GetLayout(), GetLayout().IsSideEdge() ? 520f : width, true, mediaLevel > 0.02, AppState.DiscordEnabled && Discord.VoiceActive, 7, false);
        // If no item matches, Find returns a default pair, which gives an empty rectangle at the
        // window's top-left.
        RectangleF rect = items.Find(MatchesBadgeKey).Value;
        if (GetLayout().IsSideEdge())
        {
          List<KeyValuePair<string, RectangleF>> vertical = ActionBarLayout.LayoutVerticalItems(GetLayout(), GetLayout().Edge == StringTable.CachedString232() ? sideWindowWidth - 42f + 2f : 2f, sideWindowHeight, true, Media.State.Playing, AppState.DiscordEnabled && Discord.VoiceActive, 7, false);
          rect = vertical.Find(MatchesBadgeKeyAlt).Value;
        }
        // Layout units are multiplied by dpiScale and offset by windowBounds to get screen pixels.
        return new Rectangle(windowBounds.Left + (int)(rect.X * dpiScale), windowBounds.Top + (int)(rect.Y * dpiScale), (int)(rect.Width * dpiScale), (int)(rect.Height * dpiScale));
      }
      if (mode == HintMode.RestoreEye)
      {
        // The RestoreEye target appears only once stowProgress reaches 0.98. A side bar then
        // points at the whole window.
        if (stowProgress < 0.98) return Rectangle.Empty;
        if (GetLayout().IsSideEdge()) return windowBounds;
        return new Rectangle(windowBounds.Left + windowBounds.Width / 2 - (int)(17f * dpiScale), windowBounds.Top, (int)(34f * dpiScale), (int)(30f * dpiScale));
      }
      return Rectangle.Empty;
    }

    /// <summary>
    /// Called while painting in hit-test mode to record a drawn area that blocks swipes. The area
    /// is clipped first, and empty results are skipped. Only the top-left and bottom-right corners
    /// are mapped through the current transform, which is enough for translation and scaling. The
    /// result is divided by dpiScale.
    /// </summary>
    private void AddClippedBounds(Graphics graphics, RectangleF bounds)
    {
      bounds = RectangleF.Intersect(bounds, graphics.ClipBounds);
      if (bounds.IsEmpty) return;
      PointF[] corners = { new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Bottom) };
      using (Matrix transform = graphics.Transform) transform.TransformPoints(corners);
      blockedRegions.Add(RectangleF.FromLTRB(corners[0].X / dpiScale, corners[0].Y / dpiScale, corners[1].X / dpiScale, corners[1].Y / dpiScale));
    }

    /// <summary>
    /// Decides whether a press can start a swipe. Side edges use HitTest. A top bar must hit the
    /// body band, which runs from y 35 to 186 and across a width shrunk by 208·layoutProgress. The
    /// press must also fall inside the outline path and miss every control.
    /// </summary>
    private bool IsInteractivePoint(PointF point)
    {
      if (GetLayout().IsSideEdge()) return HitTest(point);
      // absolute keeps the unshifted point, because blockedRegions is compared against that point.
      PointF absolute = point;
      float width = GetBodyWidth() - 208f * (float)layoutProgress - GetLeftOffset();
      point.X -= GetLeftOffset();
      if (point.Y < 35f || point.Y >= 186f || point.X < 0f || point.X >= width) return false;
      using (GraphicsPath outline = DockLayout.CreateOutline(width, 186f, GetLayout(), 1f))
      {
        if (!outline.IsVisible(point)) return false;
      }
      blockedRegions.Clear();
      // Paint is re-run with isHitTesting set so drawing code fills blockedRegions. The
      // try/finally clears the flag even if Paint throws.
      isHitTesting = true;
      try { Paint(); }
      finally { isHitTesting = false; }
      if (blockedRegions.Exists(region => region.Contains(absolute))) return false;
      // The two 22×22 boxes at y 83, one 18 in from the left and one 40 in from the right, never
      // start a swipe.
      if (new RectangleF(18f, 83f, 22f, 22f).Contains(point) || new RectangleF(width - 40f, 83f, 22f, 22f).Contains(point)) return false;
      float total = 0f;
      // The page dots are centred with 7-unit gaps. For widths 6, 6 and 20, the total is
      // 6+7+6+7+20 = 46, so the first dot starts at width/2 − 23 on y 174.
      foreach (double sample in pageDotWidths) total += (float)sample + 7f;
      total -= 7f;
      float x = width / 2f - total / 2f;
      foreach (double sample in pageDotWidths)
      {
        if (new RectangleF(x, 174f, (float)sample, 3.5f).Contains(point)) return false;
        x += (float)sample + 7f;
      }
      return true;
    }

    /// <summary>
    /// While snapping, this returns the page being moved to.
    /// </summary>
    private int GetActivePage()
    { return !isSnapping ? currentPage : committedPage; }

    private bool IsGestureActive()
    { return isSwipePending || isSwiping || isSnapping; }

    /// <summary>
    /// A top bar swipes by its total width minus 40. A side bar swipes by contentWidth − 16, but
    /// never less than 150.
    /// </summary>
    private float GetSwipeLimit()
    { return !GetLayout().IsSideEdge() ? GetTotalWidth() - 40 : Math.Max(150f, contentWidth - 16f); }

    private void HandleMouseDown(MouseEventArgs e)
    {
      // Only a left press on a fully expanded, idle bar with no hint, auto-hide, stow or other
      // drag can arm a swipe.
      if (e.Button != MouseButtons.Left || expandLevel < 0.98 || HasHint() || IsAutoHidden() || isStowed || isVolumeDragging || isScrubbing || isDragging || isSnapping) return;
      PointF point = new PointF(e.X / dpiScale, e.Y / dpiScale);
      if (!IsInteractivePoint(point)) return;
      isSwipePending = true;
      swipeStartedAt = swipeMovedAt = DateTime.UtcNow;
      dragOrigin = e.Location;
      dragOffsetX = swipeTarget = dragVelocity = 0d;
      // dragStartIndex and committedPage both start at the current page, so a cancelled swipe
      // returns to it.
      dragStartIndex = committedPage = currentPage;
    }

    private bool HandleMouseMove(MouseEventArgs e)
    {
      // The return value tells the caller whether the move was consumed. If the button is released
      // mid-move, EndDrag runs.
      if (!isSwipePending && !isSwiping) return false;
      if ((e.Button & MouseButtons.Left) == 0) { EndDrag(); return true; }
      double dx = (e.X - dragOrigin.X) / dpiScale;
      if (isSwipePending)
      {
        // Movement under 4 units stays a pending press. Once past it, the swipe captures the
        // mouse.
        if (Math.Abs(dx) < 4d) return false;
        isSwipePending = false;
        isSwiping = true;
        Capture = true;
        isExpanded = true;
      }
      // dt is floored at 1 ms so the velocity stays finite.
      double dt = Math.Max(0.001, (DateTime.UtcNow - swipeMovedAt).TotalSeconds);
      // The drag is clamped to 96% of the swipe limit. For example, a limit of 300 allows ±288.
      double clamped = Math.Max(-GetSwipeLimit() * 0.96, Math.Min(GetSwipeLimit() * 0.96, dx));
      // Velocity is an exponential blend of 40% old and 60% new.
      dragVelocity = dragVelocity * 0.4 + (clamped - swipeTarget) / dt * 0.6;
      swipeTarget = clamped;
      swipeMovedAt = DateTime.UtcNow;
      // committedPage previews the neighbour in the direction of the damped dragOffsetX: negative
      // gives the +1 page, otherwise the −1 page.
      committedPage = GetPageAt(dragOffsetX < 0d ? 1 : -1);
      frameTimer.Rate = 120;
      return true;
    }

    private void EndDrag()
    {
      if (!isSwiping) { isSwipePending = false; return; }
      // If the pointer has not moved for more than 90 ms before release, it counts as still, so
      // the decision rests on distance alone.
      if ((DateTime.UtcNow - swipeMovedAt).TotalMilliseconds > 90d) dragVelocity = 0d;
      bool commit = SpringMath.IsOutsideDeadZone(dragOffsetX, dragVelocity, (double)GetSwipeLimit());
      // A committed swipe springs to ±limit in the drag's direction. A cancelled one springs back
      // to 0 and restores committedPage.
      dragDistance = commit ? Math.Sign(dragOffsetX) * GetSwipeLimit() : 0f;
      if (!commit) committedPage = dragStartIndex;
      isSwiping = isSwipePending = false;
      isSnapping = true;
      Capture = false;
      isExpanded = true;
    }

    private void ResetDrag()
    {
      isSwiping = isSwipePending = isSnapping = false;
      dragOffsetX = dragVelocity = 0d;
      Capture = false;
    }

    private void SnapToPage(int page)
    {
      if (page == currentPage) return;
      dragStartIndex = currentPage;
      committedPage = page;
      // Steps are counted forward through modeOrder modulo 5. Going from index 4 to index 1 gives
      // (1−4+5)%5 = 2, so the page slides to −limit. Going from index 1 to index 4 gives 3, so it
      // slides to +limit.
      int steps = (Array.IndexOf(modeOrder, page) - Array.IndexOf(modeOrder, currentPage) + 5) % 5;
      dragDistance = steps <= 2 ? -GetSwipeLimit() : GetSwipeLimit();
      dragOffsetX = dragVelocity = 0d;
      isSnapping = true;
      isSwiping = isSwipePending = false;
      frameTimer.Rate = 120;
    }

    private void StepMotion(double elapsed)
    {
      // Control.MouseButtons catches a button release that no mouse event reported.
      if (isSwiping && (Control.MouseButtons & MouseButtons.Left) == 0) EndDrag();
      if (isSwipePending && (Control.MouseButtons & MouseButtons.Left) == 0) isSwipePending = false;
      // While swiping, the offset follows swipeTarget at rate 65.
      if (isSwiping) dragOffsetX = Easing.Damp(dragOffsetX, swipeTarget, 65d, elapsed);
      if (isSnapping)
      {
        SpringMath.StepSpring(ref dragOffsetX, ref dragVelocity, dragDistance, elapsed);
        // The page commits only once StepSpring leaves the offset exactly at dragDistance with
        // zero velocity. The offset is then reset, and pageEnteredAt is back-dated by 1 s.
        if (dragOffsetX == dragDistance && dragVelocity == 0d)
        {
          currentPage = committedPage;
          isSnapping = false;
          dragOffsetX = 0d;
          contentVisibility = 1d;
          pageEnteredAt = DateTime.UtcNow.AddSeconds(-1d);
        }
      }
      if (isSwiping || isSnapping) isExpanded = true;
      // The timer runs at 120 while anything moves or expandLevel is mid-transition, and at 60
      // otherwise.
      frameTimer.Rate = NeedsFrames() || IsGestureActive() || (expandLevel > 0.001 && expandLevel < 0.999) ? 120 : 60;
    }

    private void DrawPages(Graphics graphics, float width)
    {
      if (!isSwiping && !isSnapping)
      {
        // At rest, the current page is shifted by rowCount × (1 − contentVisibility) × 14, so it
        // slides in as contentVisibility rises to 1.
        pageShiftX = (float)(rowCount * (1d - contentVisibility) * 14d);
        GraphicsState state = graphics.Save();
        graphics.TranslateTransform(pageShiftX, 0f);
        DrawPage(graphics, width, currentPage, true);
        graphics.Restore(state);
        pageShiftX = 0f;
        return;
      }
      // If no page is committed yet, the incoming page is the neighbour in the drag direction,
      // placed one swipe limit beyond the outgoing page.
      int next = committedPage == dragStartIndex ? GetPageAt(dragOffsetX < 0d ? 1 : -1) : committedPage;
      float offset = (float)dragOffsetX;
      float span = offset < 0f ? GetSwipeLimit() : -GetSwipeLimit();
      GraphicsState current = graphics.Save();
      graphics.TranslateTransform(offset, 0f);
      DrawPage(graphics, width, dragStartIndex, false);
      graphics.Restore(current);
      GraphicsState incoming = graphics.Save();
      graphics.TranslateTransform(offset + span, 0f);
      DrawPage(graphics, width, next, false);
      graphics.Restore(incoming);
      // After a moving pair is drawn, hit targets are cleared so pages in motion cannot be
      // clicked.
      hitButtons.Clear();
      clickAreas.Clear();
      pageShiftX = 0f;
    }

    private void BeginDiscordVoiceAction(string action)
    { if (AppState.DiscordEnabled && Discord.VoiceActive) Discord.TryBeginVoice(action); }

    private void DrawDiscordControls(Graphics graphics, float width)
    {
      // Drawn only while Discord is enabled and a voice session is active.
      if (!AppState.DiscordEnabled || !Discord.VoiceActive) return;
      List<KeyValuePair<string, RectangleF>> items = ActionBarLayout.LayoutHorizontalItems(GetLayout(), width, true, mediaLevel > 0.02, false, 7, false);
      // Buttons start 4 units right of the last bar item, or at the centre when there are no
      // items.
      float x = items.Count != 0 ? items.Last().Value.Right + 4f : width / 2f;
      string[] actions = { StringTable.CachedString219(), StringTable.CachedString220(), StringTable.CachedString221() };
      string[] icons = { Discord.VoiceMuted ? StringTable.CachedString225() : StringTable.CachedString224(), Discord.VoiceDeafened ? StringTable.CachedString223() : StringTable.CachedString222(), StringTable.CachedString221() };
      string[] tips = { GetLocalizedText(StringTable.CachedString230(), StringTable.CachedString231()), GetLocalizedText(StringTable.CachedString228(), StringTable.CachedString229()), GetLocalizedText(StringTable.CachedString226(), StringTable.CachedString227()) };
      bool[] visible = { AppState.DiscordShowMute, AppState.DiscordShowDeafen, AppState.DiscordShowLeave };
      // Hidden buttons take no space. Each shown button is 26×30 and the next starts 29 units
      // further on.
      for (int i = 0; i < 3; i++)
      {
        var invoker = new ActionInvoker();
        invoker.Owner = this;
        if (visible[i])
        {
          invoker.action = actions[i];
          // Only mute (i = 0) and deafen (i = 1) have an active state. The third button, and any
          // active one, is drawn in red.
          bool active = i == 0 ? Discord.VoiceMuted : i == 1 && Discord.VoiceDeafened;
          DrawButton(graphics, StringTable.CachedString218() + invoker.action, icons[i], new RectangleF(x, 2f, 26f, 30f), invoker.Invoke, i == 2 || active ? Color.FromArgb(248, 111, 126) : GetBarForeColor(x + 13f), tips[i]);
          x += 29f;
        }
      }
    }

    private void CloseRecognitionDrawer()
    { drawerOpen = false; Recognition.Stop(); }

    /// <summary>
    /// Lyrics nudges move the offset by 0.25 in either direction. ResetPosition passes 0 with the
    /// reset flag set.
    /// </summary>
    private void NudgeLeft()
    { AdjustLyricsOffset(-0.25, false); }

    private void NudgeRight()
    { AdjustLyricsOffset(0.25, false); }

    private void ResetPosition()
    { AdjustLyricsOffset(0d, true); }

    private void OpenDataFolderOnClick()
    { OpenDataFolder(); }

    /// <summary>
    /// Holds the point so the tests can be passed to Any as method groups.
    /// </summary>
    private sealed class PointHitTester
    {
      public PointF point;

      public bool ContainsArea(ClickArea area)
      { return area.Rect.Contains(point); }

      public bool ContainsButton(KeyValuePair<RectangleF, Action> button)
      { return button.Key.Contains(point); }
    }

    private sealed class FormClosedHandler
    {
      public MainForm Owner;

      public OnboardingForm window;

      /// <summary>
      /// The notes count as seen once the window closes, so they come back only for a newer
      /// release.
      /// </summary>
      public void OnFormClosed(object sender, FormClosedEventArgs e)
      {
        WhatsNewHelper.MarkWhatsNewSeen(Owner.AppState);
        Owner.SaveSettings();
        // The field is cleared only if it still refers to this window, so a newer what's-new
        // window is kept.
        if (Owner.whatsNewWindow == window) Owner.whatsNewWindow = null;
      }
    }

    /// <summary>
    /// Binds one voice action string to a parameterless callback for DrawButton.
    /// </summary>
    private sealed class ActionInvoker
    {
      public MainForm Owner;

      public string action;

      public void Invoke()
      { Owner.BeginDiscordVoiceAction(action); }
    }
  }
}
