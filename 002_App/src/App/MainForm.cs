//==============================================================================
// 
// Media Island 的主要視窗Form，負責所有功能的實現以及與其他類別之間的交互。
// 
//==============================================================================
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Media;
using System.Runtime.InteropServices;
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
        /// These sizes match literals used further down: the 108 clip height in DrawTranslatorPanel
        /// and the 208 drawer width in DrawRecognitionPanel, which write the numbers directly
        /// rather than reading these constants.
        /// </summary>
        private const int TranslatorPanelHeight = 108, RecognitionPanelWidth = 208,HistoryPadding = 5;
        private const float DefaultAlpha = 1.0f;
        public const int ExpandedWidth = 520,ExpandedHeight = 186;
        private const float HeaderHeight = 42f;
        /// <summary>
        /// Each frame reads Translator.State and compares its reference with lastTranslatorState;
        /// CloseTranslator calls Cancel on it.
        /// </summary>
        public TranslationSession Translator;
        private bool showTranslation;
        /// <summary>
        /// Open amount of the translator panel, eased toward 0 or 1 by UpdateAnimations;
        /// DrawTranslatorPanel draws nothing below 0.01.
        /// </summary>
        private double translatorProgress;
        /// <summary>
        /// lyricsScrollOffset is the drawn offset and eases toward translatorScrollTarget.
        /// lyricsMaxScroll is recomputed on every panel draw from the measured text height, and
        /// both values are clamped to 0..lyricsMaxScroll.
        /// </summary>
        private float lyricsScrollOffset, translatorScrollTarget, lyricsMaxScroll;
        /// <summary>
        /// Area of the panel's text, in logical units. It stays empty unless the panel was drawn
        /// while showTranslation was set, so HandleMouseWheel ignores the wheel over a hidden or
        /// closing panel.
        /// </summary>
        private RectangleF lyricsViewport;
        /// <summary>
        /// Used only for a reference comparison, so a new state object resets the scroll position
        /// but changing fields on the same object does not.
        /// </summary>
        private TranslationResult lastTranslatorState;
        /// <summary>
        /// UTC time until which the panel shows the "copied" label instead of the copy label.
        /// </summary>
        private DateTime copiedUntil;
        public VoiceRecorder Recognition;
        private bool drawerOpen;
        /// <summary>
        /// layoutProgress is the open amount of the recognition drawer (0..1). levelSmoothed is
        /// Recognition.Level with a fast rise and a slow fall.
        /// </summary>
        private double layoutProgress, levelSmoothed;
        /// <summary>
        /// Ring of the last 29 smoothed levels, index 0 newest; UpdateRecognition shifts it and
        /// DrawWaveform reads it mirrored around the centre bar.
        /// </summary>
        private readonly float[] levelHistory = new float[29];
        /// <summary>
        /// nextLevelSample limits history shifts to one per 25 ms. autoHideAt is DateTime.MaxValue
        /// except for ten seconds after a CachedString106 state arrives.
        /// </summary>
        private DateTime nextLevelSample, recognitionDeadline, autoHideAt;
        private CaptureState lastRecognitionState;
        private ChimePlayer chime;
        internal Action<String> clipboardWriter;
        public ClipboardMonitor Copies;
        /// <summary>
        /// List positions moved one step per wheel notch by ScrollCopies and clamped against each
        /// list's entry count.
        /// </summary>
        private int copiesIndex,historyIndex;
        private double copiesScroll;
        private String shownTooltipKey = "";
        private string tooltipKey;
        private string tooltipText;
        private RectangleF tooltipBounds;
        private DateTime tooltipSince;
        private double tooltipFade;
        private PointF? pressedPoint;
        public MailWatcher Gmail;
        public AppSettings AppState;
        public WeatherReport Weather;
        public MediaSessionMonitor Media;
        public LyricsFetcher Lyrics;
        public TelegramNotifier Telegram;
        public AlertHub Twitch;
        public VideoChannelMonitor YouTube;
        private bool telegramNotified;
        public WhatsAppSession WhatsApp;
        private bool whatsAppNotified;
        public NotificationWatcher Discord;
        public KickChannelNotifier Kick;
        public VoiceListener Voice;
        private double voicePanelProgress = 0, voiceLevel = 0;
        private readonly List<ClickArea> clickAreas = new List<ClickArea>();
        private bool isStowed;
        private bool isLocked;
        private double stowProgress = 0;
        private bool isVolumeDragging;
        private RectangleF volumeBounds;
        private Notification activeNotification;
        private double notificationProgress;
        public AudioMeter Audio;
        public CountdownState Focus;
        private MainForm primaryWindow;
        private readonly List<MainForm> openWindows = new List<MainForm>();
        private int monitorIndex = 0;
        private NotifyIcon trayIcon;
        private LiveMonitor.OverlayForm settingsForm;
        private Boolean showAll = false;
        private NativeMethods.FrameTimer frameTimer;
        private System.Windows.Forms.Timer refreshTimer;
        private DateTime startedAt, hoverSince, lastDragEnd, nextWeatherLoad, nextServicePoll;
        private bool isExpanded, isFileDragOver, isDragging, isClosing, isDialogOpen;
        private double expandLevel, mediaLevel, ghostLevel, contentVisibility, trackFade;
        private int currentPage, rowCount, filePageIndex;
        private float dpiScale, lastScale;
        private Point lastMouseLocation;
        private string pressedFile, currentTrackKey, noticeText;
        private DateTime toastUntilUtc = DateTime.MinValue;
        private Image albumArt, placeholderArt;
        private SoundPlayer alertSound;
        private double[] pageDotWidths = new double[24];
        private readonly float[] spectrumBars = new float[24];
        private DateTime hoverBlockedUntil;
        private NativeMethods.DibCanvas backBuffer, backdropLine;
        private TrayIconForm previewForm;
        private IDisposable winEventHook;
        private DateTime nextTopmostAt = DateTime.MinValue;
        private DateTime nextBackdropSample = DateTime.MinValue;
        private DateTime pageEnteredAt = DateTime.MinValue;
        public long PresentedFrames;
        public int LastPageDrawCount;
        private float pageShiftX,contentShiftX;
        private Rectangle windowBounds;
        private float hitScale;
        private double expandVelocity;
        private DateTime lastTickTime, hoverEnd;
        private Color backdropTextColor,coverTint,coverColor;
        private bool showLyrics,isScrubbing;
        private double lyricsPanelProgress,pendingSeek,stepBump;
        private RectangleF seekBounds;
        private int flipDirection,currentLineIndex,lastLineIndex,fallbackLineIndex;
        private DateTime trackChangedAt,lineChangedAt;
        private string shownTitle = "";
        private string shownArtist = "";
        private string previousTitle = "";
        private string previousArtist = "";
        private readonly List<KeyValuePair<RectangleF, Action>> hitButtons = new List<KeyValuePair<RectangleF, Action>>();
        private readonly Dictionary<string, double> hoverLevels = new Dictionary<string, double>();
        private readonly Dictionary<string, Icon> iconCache = new Dictionary<string, Icon>();
        private string snapshotPath = null;
        // 綁定界面狀態的欄位
        private int voiceRequest;
        private bool isAutoHidden;
        private bool isClickThrough;
        private DateTime nextSyncTime;
        internal RelayClient obsClient;
        private bool isObsPanelOpen;
        private bool isGesturing;
        private double fadeProgress,obsScroll,obsScrollTarget;
        private string obsStatusText = "";
        private DateTime obsStatusUntil;
        private RectangleF obsListBounds;
        private readonly Dictionary<string, double> sceneFade = new Dictionary<string, double>();
        private bool hasSceneAnimation;
        private readonly SmoothingFilter positionSmoother;
        private double heldSeekPosition;
        private DateTime heldSeekUntil, lastStepTime;
        private DateTime playOverrideUntil;
        private bool overridePlaying;
        private int mediaStep;
        internal CaptureHistory historyStore;
        private bool isCapturing;
        private float sideWindowWidth;
        private float sideWindowHeight,contentWidth;
        private float sidebarInset;
        private readonly ItemAnimator itemAnimator;
        private double frameStep, playingLevel;
        private double extraWidth,sideHeightOffset;
        private bool playStateKnown,lastPlaying;
        private bool wasSideEdge,hoverSuppressed;
        private DateTime playToggledAt;
        internal Action<String> urlOpener;
        private OnboardingForm whatsNewWindow;
        private UpdateChecker updateChecker;
        private bool updatePending,isUpdateDialogOpen;
        private ToolStripItem updateMenuItem;
        private ToolStripSeparator updateMenuSeparator;
        private HintController hintController;
        private readonly List<RectangleF> blockedRegions = new List<RectangleF>();
        private bool isHitTesting,isSwipePending;
        private bool isSwiping,isSnapping;
        private DateTime swipeStartedAt,swipeMovedAt;
        private Point dragOrigin;
        private double dragOffsetX,swipeTarget,dragVelocity,dragDistance;
        private int dragStartIndex,committedPage;
        internal KeyboardHook keyboardHook;
        

        // 基本方法成員
        private void CloseTranslator()
        {
            showTranslation = false;
            Translator.Cancel();
        }
        private void UpdateAnimations()
        {
            // Direction follows showTranslation; the 0.19 rate is handed to Approach as is.
            translatorProgress = Approach(translatorProgress, showTranslation ? 1 : 0, 0.19); // 動畫進出
            // Moves a quarter of the remaining distance per call, e.g. target 60 from 0 gives 15,
            // then 26.25, then about 34.7, so the offset approaches the target and never
            // overshoots it.
            lyricsScrollOffset += (translatorScrollTarget - lyricsScrollOffset) * 0.25f;
            TranslationResult state = Translator.State;
            // A new state object scrolls both the target and the drawn offset back to the top at
            // once, so new text is never shown part-way down.
            if (!ReferenceEquals(state, lastTranslatorState)) { lastTranslatorState = state; lyricsScrollOffset = translatorScrollTarget = 0; }
        }


        /// <summary>
        /// Returns true when the wheel event was used. Pixel coordinates are divided by dpiScale,
        /// and GetLeftOffset is subtracted from x, so they match lyricsViewport's logical units.
        /// </summary>
        private Boolean HandleMouseWheel(MouseEventArgs e) {
            if (!showTranslation || !lyricsViewport.Contains(new PointF(e.X / dpiScale - this.GetLeftOffset(), e.Y / dpiScale))) return false;
            // One notch (Delta 120) moves 30 units, and wheel-up (positive Delta) scrolls toward
            // the top: Delta -240 from target 10 gives 70, then it is clamped to lyricsMaxScroll.
            translatorScrollTarget = Math.Max(0, Math.Min(lyricsMaxScroll, translatorScrollTarget - (e.Delta / 120f) * 30f));
            return true;
        }
        /// <summary>
        /// Maps a state status string to a localized message by exact string comparison against
        /// string-table entries; any status not listed falls through to the last pair.
        /// </summary>
        private String LocalizeLanguage(String status)
        {
            if (status == StringTable.CachedString0()) return this.GetLocalizedText(StringTable.CachedString80(), StringTable.CachedString81());
            if (status == StringTable.CachedString1()) return this.GetLocalizedText(StringTable.CachedString82(), StringTable.CachedString83());
            if (status == StringTable.CachedString63()) return this.GetLocalizedText(StringTable.CachedString84(), StringTable.CachedString85());
            if (status == StringTable.CachedString68()) return this.GetLocalizedText(StringTable.CachedString86(), StringTable.CachedString87());
            if (status == StringTable.CachedString64()) return this.GetLocalizedText(StringTable.CachedString88(), StringTable.CachedString89());
            if (status == StringTable.CachedString79()) return this.GetLocalizedText(StringTable.CachedString90(), StringTable.CachedString91());
            if (status == StringTable.CachedString67()) return this.GetLocalizedText(StringTable.CachedString92(), StringTable.CachedString93());
            return this.GetLocalizedText(StringTable.CachedString94(), StringTable.CachedString95());
        }
        /// <summary>
        /// Fills the localized format string with the display names of the source and target
        /// languages, both resolved in the current AppState.Language.
        /// </summary>
        private String FormatTranslation(TranslationResult result) { return String.Format(this.GetLocalizedText(StringTable.CachedString96(), StringTable.CachedString97()), LanguageCatalog.GetDisplayName(result.Source, AppState.Language), LanguageCatalog.GetDisplayName(result.Target, AppState.Language)); }
        /// <summary>
        /// Copies only in the CachedString66 status, the same status in which DrawTranslatorPanel
        /// shows the text. A clipboard exception is swallowed and leaves copiedUntil unchanged, so
        /// no "copied" label appears.
        /// </summary>
        private void CopyTranslation()
        {
            TranslationResult state = Translator.State;
            if (state.Status != StringTable.CachedString66()) return;
            // The 1.8 seconds set here is the period during which DrawTranslatorPanel draws the
            // confirmation label.
            try { Clipboard.SetText(state.Text); copiedUntil = DateTime.UtcNow.AddSeconds(1.8); } catch { }
        }

        private void DrawTranslatorToggle(Graphics g, float width)
        {
            RectangleF bounds = ToolbarLayout.ClockIconBounds(width, (float)mediaLevel);
            // The icon turns the fixed blue accent while the panel is open; otherwise the colour
            // comes from GetBarForeColor, sampled near the icon's centre (x + 14).
            this.DrawButton(g, StringTable.CachedString98(), StringTable.CachedString98(), bounds, StartTranslation, showTranslation ? Color.FromArgb(112, 183, 255) : GetBarForeColor(bounds.X + 14f),
                   this.GetLocalizedText(StringTable.CachedString99(), StringTable.CachedString100()));
        }
        private void DrawTranslatorPanel(Graphics g, float width)
        {
            // Cleared before the early return, so a closed panel stops taking wheel events on the
            // very next frame.
            lyricsViewport = RectangleF.Empty;
            if (translatorProgress < 0.01) return;
            float previousAlpha = TextPainter.Alpha;
            // Opacity reaches full at two thirds of the slide (progress 0.67 × 1.5 ≈ 1). It
            // multiplies the existing alpha, which is restored at the end.
            TextPainter.Alpha *= Math.Min(1f, (float)translatorProgress * 1.5f);
            GraphicsState saved = g.Save();
            // The clip grows downward from the bottom of the current content by 108 × progress, so
            // the panel appears to unroll from the top; at progress 0.5 only 54 units are visible.
            g.SetClip(new RectangleF(24f, GetCurrentHeight(), width - 48f, 108f * (float)translatorProgress), CombineMode.Intersect);
            float top = GetCurrentHeight() + 8;
            using (Pen divider = new Pen(TextPainter.ApplyAlpha(Color.FromArgb(50, 108, 160, 214)), 1))
                g.DrawLine(divider, 36f, top, width - 36f, top);
            TranslationResult state = Translator.State;
            IconPainter.DrawIcon(g, StringTable.CachedString98(), new RectangleF(47f, top + 12f, 19f, 19f), Color.FromArgb(112, 183, 255), 1.7f);
            TextPainter.DrawText(g, state.Status == StringTable.CachedString66() ?
                  this.FormatTranslation(state) : this.GetLocalizedText(StringTable.CachedString99(), StringTable.CachedString100()), 76f, top + 8f, width - 174f, 27f, 9f, GetMutedColor(), true, false, false, true);
            // The close action is passed showTranslation, so it is live only while the panel is
            // meant to be open and not while it fades out.
            this.DrawIconAction(g, StringTable.CachedString101(), new RectangleF(width - 65f, top + 6f, 27f, 28f), CloseTranslator, this.GetMutedColor(), showTranslation);
            if (state.Status == StringTable.CachedString66()) {
                TextPainter.DrawText(g, DateTime.UtcNow < copiedUntil ? this.GetLocalizedText(StringTable.CachedString104(), StringTable.CachedString105()) : this.GetLocalizedText(StringTable.CachedString102(), StringTable.CachedString103()), width - 134f, top + 10f,
                      66f, 23f, 8f, GetForeColor(), true, true, false, false);
                // The copy target covers the label together with a margin around it, and is
                // registered only while open, for the same reason as the close button.
                if (showTranslation) this.AddHitArea(new RectangleF(width - 140f, top + 6f, 73f, 29f), CopyTranslation);
                RectangleF area = new RectangleF(49f, top + 39f, width - 98f, 49f);
                // The text height is at least the 49-unit box. The measured wrapped height plus 5
                // gives room at the bottom when scrolled to the end.
                float textHeight = Math.Max(area.Height, TextPainter.MeasureTextWrapped(g, state.Text, 12.5f, true, area.Width).Height + 5f);
                lyricsMaxScroll = Math.Max(0f, textHeight - area.Height);
                // Re-clamped every frame because the text can change or shrink between frames, and
                // a stale target could otherwise leave the view past the last line.
                translatorScrollTarget = Math.Max(0f, Math.Min(lyricsMaxScroll, translatorScrollTarget));
                lyricsScrollOffset = Math.Max(0f, Math.Min(lyricsMaxScroll, lyricsScrollOffset));
                GraphicsState textState = g.Save();
                g.SetClip(area, CombineMode.Intersect);
                // The text is shifted up by the scroll offset inside a clip of the box, so only
                // the visible slice is drawn.
                TextPainter.DrawText(g, state.Text, area.X, area.Y - lyricsScrollOffset, area.Width, textHeight, 12.5f, GetForeColor(), true, false, true, true);
                g.Restore(textState);
                // Set after drawing so the wheel handler tests against exactly the box that was
                // drawn this frame.
                if (showTranslation) lyricsViewport = area;
                if (lyricsMaxScroll > 0) {
                    // The thumb is proportional to the share of text visible, with a minimum of
                    // 12: box 49 and text 98 give a thumb of 24.5; at offset 24.5 of max 49 its
                    // top sits 12.25 below the box top.
                    float thumb = Math.Max(12f, area.Height * area.Height / textHeight);
                    TextPainter.FillRoundedRect(g, new RectangleF(width - 39, area.Y, 2, area.Height), IconPainter.Line, 1f);
                    TextPainter.FillRoundedRect(g, new RectangleF(width - 39f, area.Y + (area.Height - thumb) * lyricsScrollOffset / lyricsMaxScroll, 2f, thumb),
                        Color.FromArgb(112, 183, 255), 1f);
                }
            } else {
                // While busy the status is drawn in the stronger colour, and it stays muted once
                // it has settled on a non-text status.
                TextPainter.DrawText(g, this.LocalizeLanguage(state.Status), 49f, top + 39f, width - 98f, 49f, 11f, state.Busy ? GetForeColor() : GetMutedColor(), state.Busy, false, true, true);
                if (state.Busy) {
                    // Masking with int.MaxValue keeps TickCount non-negative after wrap-around.
                    // The modulo gives a phase from 0 to 1 that repeats every 1.1 seconds.
                    float phase = (Environment.TickCount & int.MaxValue) % 1100 / 1100f;
                    TextPainter.FillRoundedRect(g, new RectangleF(49f, top + 94f, width - 98f, 2f), IconPainter.Line, 1f);
                    // The 46-unit block travels width − 144, so its right end stops exactly at the
                    // track's end (49 + width − 144 + 46 = width − 49).
                    TextPainter.FillRoundedRect(g, new RectangleF(49f + phase * (width - 144f), top + 94f, 46f, 2f), Color.FromArgb(112, 183, 255), 1f);
                }
            }
            // The graphics state and TextPainter.Alpha are both put back so later drawing is
            // neither clipped nor faded by this panel.
            g.Restore(saved);
            TextPainter.Alpha = previousAlpha;
        }
        /// <summary>
        /// Forces a fully open translator panel and closed drawer and lyrics, setting progress
        /// values directly so there is no animation. It then installs a ready state and renders a
        /// snapshot.
        /// </summary>
        internal void ShowTranslation(String title, string text, string source, string target, bool primaryLanguage) {
            showTranslation = true; translatorProgress = 1; 
            drawerOpen = false; layoutProgress = 0; showLyrics = false; lyricsPanelProgress = 0;
            AppState.Language = primaryLanguage ? StringTable.CachedString6() : StringTable.CachedString16();
            // A new state object also makes the next UpdateAnimations call reset the scroll
            // position to the top.
            Translator.State = new TranslationResult { Status = StringTable.CachedString66(), Text = text, Source = source, Target = target };
            this.RenderSnapshot(title, true, 0);
        }
        /// <summary>
        /// Sits 162 units left of the centre line near the top edge; DrawRecognitionToggle places
        /// its button here.
        /// </summary>
        public static RectangleF GetTranslatorButtonBounds(float width) { return new RectangleF(width / 2 - 162, 2f, 28, 30); }
        private void OnRecognitionTick()
        {
            UpdateRecognition(DateTime.UtcNow);
        }
        /// <summary>
        /// Called from OnRecognitionTick with the current UTC time; the time is a parameter so it
        /// can also be driven with a fixed clock.
        /// </summary>
        internal void UpdateRecognition(DateTime now)
        {
            // 平滑物件的振幅、視圖顯示狀態的轉換以及自動隱藏模式的切換等。
            levelSmoothed = Approach(levelSmoothed, Recognition.Level, Recognition.Level > levelSmoothed ? 0.65 : 0.17);
            // The history shifts at most once per 25 ms however often this runs, so 29 samples
            // cover about 0.7 s of input when ticks are frequent enough.
            if (now >= nextLevelSample) {
                nextLevelSample = now.AddMilliseconds(25);
                // Shifts from the end toward the front so each value moves one slot older without
                // being overwritten first.
                for (int i = levelHistory.Length - 1; i > 0; i--) levelHistory[i] = levelHistory[i - 1];
                levelHistory[0] = (float)levelSmoothed; // 更新頻譜
            }
            CaptureState state = Recognition.State;
            // Reacts once per new state object. A CachedString106 state starts a ten-second
            // auto-hide timer, and any other state cancels it.
            if (!ReferenceEquals(state, lastRecognitionState)) {
                lastRecognitionState = state;
                autoHideAt = state.Status == StringTable.CachedString106() ? now.AddSeconds(10) : DateTime.MaxValue;
                // Only the primary window chimes, so several monitor windows sharing one state do
                // not sound together. Muting and preview mode suppress it, and the player is
                // created on first use.
                if (ReferenceEquals(primaryWindow, this) && state.Status == StringTable.CachedString106() && !AppState.NotificationsMuted && !Program.Preview) {
                    if (chime == null) chime = new ChimePlayer();
                    chime.Play();
                }
            }
            // Closes the drawer once ten seconds have passed, but only while the result status
            // still holds; layoutProgress then eases it shut.
            if (drawerOpen && state.Status == StringTable.CachedString106() && now >= autoHideAt) {
                drawerOpen = false; autoHideAt = DateTime.MaxValue;
            }
            layoutProgress = Approach(layoutProgress, drawerOpen ? 1 : 0, 0.18); // 動畫進出
        }

        /// <summary>
        /// Writes through clipboardWriter rather than Clipboard directly. A failure sets the
        /// deadline to MinValue so the label reverts to "copy" at once.
        /// </summary>
        private void CopyRecognitionTitle()
        {
            CaptureState state = Recognition.State;
            if (state.Status != StringTable.CachedString106()) return;
            try { clipboardWriter(state.Title); recognitionDeadline = DateTime.UtcNow.AddSeconds(1.8); } catch { recognitionDeadline = DateTime.MinValue; }
        }
        /// <summary>
        /// Same pattern as LocalizeLanguage: exact comparisons against string-table statuses, two
        /// statuses sharing the first message, and a final fallback.
        /// </summary>
        private String LocalizeRecognitionStatus(String status)
        {
            if (status == StringTable.CachedString107() || status == StringTable.CachedString108()) return this.GetLocalizedText(StringTable.CachedString113(), StringTable.CachedString114());
            if (status == StringTable.CachedString109()) return this.GetLocalizedText(StringTable.CachedString115(), StringTable.CachedString116());
            if (status == StringTable.CachedString110()) return this.GetLocalizedText(StringTable.CachedString117(), StringTable.CachedString118());
            if (status == StringTable.CachedString111()) return this.GetLocalizedText(StringTable.CachedString119(), StringTable.CachedString120());
            if (status == StringTable.CachedString79()) return this.GetLocalizedText(StringTable.CachedString121(), StringTable.CachedString122());
            if (status == StringTable.CachedString112()) return this.GetLocalizedText(StringTable.CachedString123(), StringTable.CachedString124());
            if (status == StringTable.CachedString67()) return this.GetLocalizedText(StringTable.CachedString125(), StringTable.CachedString126());
            if (status == StringTable.CachedString2()) return this.GetLocalizedText(StringTable.CachedString127(), StringTable.CachedString128());
            return this.GetLocalizedText(StringTable.CachedString129(), StringTable.CachedString130());
        }
        private void DrawRecognitionPanel(Graphics g, float width)
        {
            if (layoutProgress < 0.01) return;
            // The drawer widens from the right edge as layoutProgress grows: at 0.5 it is 104
            // wide, starting at width − 104.
            float panelWidth = 208 * (float)layoutProgress;
            float left = width - panelWidth;

            GraphicsState saved = g.Save();
            // The clip leaves out the rightmost 17 units of the drawer and limits drawing to the
            // band from y 36 to y 168.
            g.SetClip(new RectangleF(left, 36, panelWidth - 17, 132), CombineMode.Intersect);
            float previousAlpha = TextPainter.Alpha;
            TextPainter.Alpha *= Math.Min(1, (float)layoutProgress * 1.5f);
            
            Color accent = Color.FromArgb(82, 174, 255);
            using (Pen divider = new Pen(TextPainter.ApplyAlpha(Color.FromArgb(50, 122, 177, 235)), 1))
                g.DrawLine(divider, left + 2f, 49, left + 2f, 154);
            
            {
            float x = left + 15;
            {
            float innerWidth = 160;
            CaptureState state = Recognition.State;
            IconPainter.DrawIcon(g, StringTable.CachedString131(), new RectangleF(x + 2f, 43, 14, 14), accent, 1.7f);
            TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString132(), StringTable.CachedString133()), x + 22, 39, innerWidth - 39, 22, 8.5f,
                  GetForeColor(), true, false, false, true);
            this.DrawIconAction(g, StringTable.CachedString101(), new RectangleF(width - 45f, 34, 25, 27), CloseRecognitionDrawer, GetMutedColor(), drawerOpen);
            if (state.Status == StringTable.CachedString106()) {
                // The hover level under this key drives a highlight whose alpha scales up to 40
                // over the title card.
                float hover = (float)this.GetHoverLevel(StringTable.CachedString134(), new RectangleF(x, 68, innerWidth, 54));
                if (hover > 0.01)
                    TextPainter.FillRoundedRect(g, new RectangleF(x - 2, 68, innerWidth + 4, 54), Color.FromArgb((int)(hover * 40), 67, 156, 255), 8);
                TextPainter.DrawText(g, state.Title, x, 67, innerWidth, 49, 12f, GetForeColor(), true, true, true, false);
                TextPainter.DrawText(g, state.Artist, x, 113, innerWidth, 18, 8f, GetMutedColor(), false, true, false, false);
                TextPainter.DrawText(g, DateTime.UtcNow < recognitionDeadline ?
                      this.GetLocalizedText(StringTable.CachedString104(), StringTable.CachedString105()) : this.GetLocalizedText(StringTable.CachedString102(), StringTable.CachedString103()), x, 136, innerWidth, 19, 8f, accent, true, true, false, false);
                // The copy target spans the title, artist and copy label (y 66 to 154) and is
                // registered only while the drawer is open.
                if (drawerOpen) this.AddHitArea(new RectangleF(x - 3, 66, innerWidth + 6, 88), CopyRecognitionTitle);
                this.DrawIconAction(g, StringTable.CachedString135(), new RectangleF(width - 45f, 143, 25, 25), RestartListening, accent, drawerOpen);
            } else {
                // The non-result view shows the live waveform with the localized status beneath
                // it.
                this.DrawWaveform(g, new RectangleF(x, 69, innerWidth, 49), accent);
                TextPainter.DrawText(g, this.LocalizeRecognitionStatus(state.Status), x, 120, innerWidth, 31, 9f, state.Busy ? GetForeColor() : GetMutedColor(), state.Busy, true, true, false);
                if (state.Busy) {
                    // The small hint line picks one of two localized pairs depending on whether
                    // the status is CachedString107.
                    TextPainter.DrawText(g, this.GetLocalizedText(state.Status == StringTable.CachedString107() ?
                          StringTable.CachedString137() : StringTable.CachedString136(), state.Status == StringTable.CachedString107() ? StringTable.CachedString139() : StringTable.CachedString138()), x, 152, innerWidth, 16, 6.5f, GetMutedColor(), false, true, false, false);
                } else {
                    TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString140(), StringTable.CachedString141()), x, 151, innerWidth, 18, 8f, accent, true, true, false, false);
                    // The retry target exists only when not busy and while the drawer is open.
                    if (drawerOpen) this.AddHitArea(new RectangleF(x, 146, innerWidth, 24), RestartListening);
                }
            }
            // Alpha and graphics state are restored together before leaving the nested scopes.
            TextPainter.Alpha = previousAlpha; g.Restore(saved);
            }}
        }
        /// <summary>
        /// Maps a level to a bar height from 3 to 44. The input is clamped to 0..1 and raised to
        /// 0.72, which lifts quiet levels: 0.5 gives about 0.607, so 3 + 41 × 0.607 ≈ 27.9.
        /// </summary>
        internal static float LevelToBarHeight(float level) {
            return 3 + 41 * (float)Math.Pow(Math.Max(0, Math.Min(1, level)), 0.72);
        }
        private void DrawWaveform(Graphics g, RectangleF bounds, Color color)
        {
            // The width is split into 29 equal slots, one per bar, with each bar centred in its
            // slot.
            float step = bounds.Width / 29;
            float centerY = bounds.Y + bounds.Height / 2;
            float level = (float)levelSmoothed;
            using (GraphicsPath glow = new GraphicsPath()) {
                glow.AddEllipse(bounds.X - 8, centerY - 20, bounds.Width + 16, 40);
                using (PathGradientBrush brush = new PathGradientBrush(glow)) {
                    // The glow alpha runs from 12 at silence to 92 at a level of 1 or more.
                    brush.CenterColor = TextPainter.ApplyAlpha(Color.FromArgb((int)(12 + Math.Min(1, level) * 80), 36, 140, 255));
                    brush.SurroundColors = new[] { Color.Transparent };
                    g.FillPath(brush, glow);
                }
            }
            for (int i = 0; i < 29; i++) {
                // Bar i reads history index |i − 14| × 2: the centre bar (i 14) shows the newest
                // sample, i 0 and i 28 show index 28, and i 15 shows index 2, so sound spreads
                // outward from the middle and only even indexes are drawn.
                float sample = levelHistory[Math.Abs(i - 14) * 2], barHeight = LevelToBarHeight(sample), barX = bounds.X + step * i + step / 2;
                // A wide translucent stroke drawn first gives each bar a halo, with alpha 24 + 40
                // × sample.
                using (Pen halo = new Pen(TextPainter.ApplyAlpha(Color.FromArgb((int)(24 + sample * 40), color)), 6)) {
                    halo.StartCap = halo.EndCap = LineCap.Round;
                    g.DrawLine(halo, barX, centerY - barHeight / 2, barX, centerY + barHeight / 2);
                }
                using (Pen bar = new Pen(TextPainter.ApplyAlpha(color), 2.1f)) {
                    bar.StartCap = bar.EndCap = LineCap.Round;
                    g.DrawLine(bar, barX, centerY - barHeight / 2, barX, centerY + barHeight / 2);
                }
            }
            // While busy, a thin line sweeps across the waveform once every 1.4 s, using the same
            // non-negative TickCount phase as the translator panel.
            if (Recognition.State.Busy) {
                float phase = (Environment.TickCount & int.MaxValue) % 1400 / 1400f;
                using (Pen sweep = new Pen(TextPainter.ApplyAlpha(Color.FromArgb(110, 110, 199, 255)), 1))
                    g.DrawLine(sweep, bounds.X + phase * bounds.Width, bounds.Y + 3, bounds.X + phase * bounds.Width, bounds.Bottom - 3);
            }
        }
        private void DrawRecognitionToggle(Graphics g, float width)
        {
            RectangleF bounds = GetTranslatorButtonBounds(width);
            // The button is highlighted blue while the drawer is open; ToggleListening handles the
            // click.
            this.DrawButton(g, StringTable.CachedString142(), StringTable.CachedString131(), bounds, ToggleListening, drawerOpen ? Color.FromArgb(82, 174, 255) : GetBarForeColor(bounds.X + 14f),
                   this.GetLocalizedText(StringTable.CachedString132(), StringTable.CachedString133()));
        }
        /// <summary>
        /// Forces the drawer fully open with a given status for a rendered snapshot. A result
        /// status gets a title and artist from the string table, and any other status gets
        /// CachedString3 for both.
        /// </summary>
        internal void ShowRecognition(String title, string status, bool primaryLanguage) {
            drawerOpen = true; layoutProgress = 1; 
            showLyrics = false; lyricsPanelProgress = 0;
            Recognition.State = new CaptureState { Status = status, Title = status == StringTable.CachedString106() ? StringTable.CachedString143() : StringTable.CachedString3(), Artist = status == StringTable.CachedString106() ? StringTable.CachedString144() : StringTable.CachedString3() };
            AppState.Language = primaryLanguage ? StringTable.CachedString6() : StringTable.CachedString16();
            // Fills the history with a fixed shape, 0.15 + 0.7 × |sin(i × 0.37)|, which ranges
            // from 0.15 to 0.85, so the waveform has bars without live input.
            for (int i = 0; i < 29; i++) levelHistory[i] = (float)(0.15 + 0.7 * Math.Abs(Math.Sin(i * 0.37)));
            this.RenderSnapshot(title, true, 0);
        }

        /// <summary>
        /// Builds a data object holding the text as Unicode. Alongside it go three further formats
        /// named by string-table entries, each carrying a fixed four-byte stream.
        /// </summary>
        internal static DataObject CreateClipboardData(String text)
        {
            DataObject data = new DataObject();
            data.SetData(DataFormats.UnicodeText, text);
            data.SetData(StringTable.CachedString145(), new MemoryStream(new byte[] { 1, 0, 0, 0 }));
            data.SetData(StringTable.CachedString146(), new MemoryStream(new byte[4]));
            data.SetData(StringTable.CachedString147(), new MemoryStream(new byte[4]));
            return data;
        }
        /// <summary>
        /// Secondary windows hand the copy to the primary window, so all clipboard writes happen on
        /// one form.
        /// </summary>
        private void CopyWithRetry(String code)
        {
            if (!ReferenceEquals(primaryWindow, this))
            {
                primaryWindow.CopyWithRetry(code);
                return;
            }
            if (IsDisposed) return;
            int attempts = 0;
            // Both delegates are declared before assignment because each refers to the other.
            Action copy = null, retry = null;
            copy = () => {
                // Passing true asks for the data to stay on the clipboard after the process exits.
                // A failed attempt is queued again through BeginInvoke, so the retry runs later on
                // the message loop rather than recursing.
                try { Clipboard.SetDataObject(CreateClipboardData(code), true); } catch
                { if (++attempts < 4) retry(); }
            };
            retry = () => BeginInvoke(copy);
            copy();
        }
        /// <summary>
        /// Guards against a NaN or infinite stored setting, which becomes 0, and clamps everything
        /// else to ±10 seconds.
        /// </summary>
        private double ClampedLyricsOffset()
        {
            return (double.IsNaN(AppState.LyricsOffset) || double.IsInfinity(AppState.LyricsOffset)) ? 0 :
                Math.Max(-10, Math.Min(10, AppState.LyricsOffset));
        }
        private void AdjustLyricsOffset(double delta, bool reset = false)
        {
            // Rounding to two decimals stops repeated 0.1 steps from drifting (0.1 + 0.2 would
            // otherwise store 0.30000000000000004); reset sets exactly 0.
            AppState.LyricsOffset = reset ? 0 : Math.Round(Math.Max(-10, Math.Min(10, ClampedLyricsOffset() + delta)), 2);
            // The current line index is set to -2 and the setting is saved right away on each
            // step.
            currentLineIndex = -2;
            SaveSettings();
        }
        private void DrawLyricsControls(Graphics g, RectangleF bounds, bool interactive)
        {
            // The controls form a 94-unit block aligned to the right edge, 102 below the top of
            // bounds; the label takes the remaining width minus 98, at least 1.
            float left = bounds.Right - 94, top = bounds.Y + 102;
            TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString148(), StringTable.CachedString149()), bounds.X, top, Math.Max(1, bounds.Width - 98), 18, 6.8f, GetMutedColor(), false, true, false, false);
            // From the left: a 20-wide minus, a 48-wide value at +22 and a 20-wide plus at +73.
            RectangleF minus = new RectangleF(left, top, 20, 18), value = new RectangleF(left + 22, top, 48, 18), plus = new RectangleF(left + 73, top, 20, 18);
            TextPainter.DrawText(g, StringTable.CachedString150(), minus.X, minus.Y, minus.Width, minus.Height, 9f, GetForeColor(), true, true, false, false);
            // The offset is formatted with the invariant culture so the decimal separator does not
            // change with the user's locale.
            TextPainter.DrawText(g, ClampedLyricsOffset().ToString(StringTable.CachedString151(), CultureInfo.InvariantCulture) + StringTable.CachedString152(), value.X, value.Y, value.Width, value.Height, 6.8f, GetMutedColor(), true, true, false, false);
            TextPainter.DrawText(g, StringTable.CachedString153(), plus.X, plus.Y, plus.Width, plus.Height, 9f, GetForeColor(), true, true, false, false);
            // Non-interactive calls draw the same controls without click targets.
            if (!interactive) return;
            this.AddHitArea(minus, () => AdjustLyricsOffset(-0.1));
            this.AddHitArea(plus, () => AdjustLyricsOffset(0.1));
            // Clicking the value resets the offset to zero, and the buttons step it by 0.1 s.
            this.AddHitArea(value, () => AdjustLyricsOffset(0, true));
        }
        /// <summary>
        /// Positive delta (wheel up) moves back one entry and negative moves forward; every branch
        /// clamps the result at 0 from below.
        /// </summary>
        private void ScrollCopies(int delta)
        {
            if (GetLayout().IsSideEdge()) {
                // The side-edge layout has a single list that can scroll to its last entry: with 5
                // entries the index stays within 0..4, and an empty list pins it to 0.
                copiesIndex = Math.Max(0, Math.Min(Math.Max(0, Copies.Entries.Count - 1), copiesIndex + (delta > 0 ? -1 : 1)));
            } else if (PointToClient(Cursor.Position).X / dpiScale < GetBodyWidth() / 2f) {
                // In the split layout the side under the cursor picks the list, and each list
                // stops three entries before its end. The cursor's x is compared with half of
                // GetBodyWidth.
                historyIndex = Math.Max(0, Math.Min(Math.Max(0, historyStore.Entries.Count - 3), historyIndex + (delta > 0 ? -1 : 1)));
            } else {
                // With 5 entries this index stays within 0..2; with 3 or fewer it cannot move from
                // 0.
                copiesIndex = Math.Max(0, Math.Min(Math.Max(0, Copies.Entries.Count - 3), copiesIndex + (delta > 0 ? -1 : 1)));
            }
        }
    }
}
