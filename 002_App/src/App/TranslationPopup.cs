/*
 * Shows a fading, borderless popup where the user picks a translation target language, and records
 * audio then transcribes it. TranslationPopup draws everything itself in OnPaint. Its clicks and
 * keys either close the window or open a SearchWindow, and the chosen option is written to the
 * main form's AppState and saved. VoiceRecorder runs capture on the thread pool and hands the
 * bytes to an injected transcriber. It publishes progress through a CaptureState object that is
 * replaced rather than edited, and a run counter stops superseded runs from publishing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using App.LiveMonitor;
using Localization;

namespace App {
    /// <summary>
    /// Hit areas are fixed pixel rectangles that match the drawing coordinates in OnPaint, so
    /// moving a drawn element means moving its rectangle too.
    /// </summary>
    public sealed class TranslationPopup : Form {
        private readonly MainForm mainForm;
        private readonly System.Windows.Forms.Timer fadeTimer;
        /// <summary>
        /// The language picker box is used for painting, the hover highlight, the hand cursor and
        /// click detection, which keeps all four aligned.
        /// </summary>
        private readonly Rectangle targetBounds = new Rectangle(30, 168, 490, 48);
        private string Localize(string key, string fallback) { return mainForm.GetLocalizedText(key, fallback); }
        public TranslationPopup(MainForm owner) {
            mainForm = owner; Text = StringTable.CachedString400() + Localize(StringTable.CachedString99(), StringTable.CachedString100()); ClientSize = new Size(550, 370);
            FormBorderStyle = FormBorderStyle.None; StartPosition = FormStartPosition.CenterParent; TopMost = false;
            ShowInTaskbar = false; BackColor = IconPainter.Ink; DoubleBuffered = true; Font = new Font(TextPainter.FontName, 10);
            // Clips the window to a rounded rectangle of radius 22, built from the client area set
            // just above.
            using (GraphicsPath path = TextPainter.CreateRoundedPath(ClientRectangle, 22)) Region = new Region(path);
            // The popup starts invisible. HandleFadeTick adds 0.13 per 16 ms tick, so opacity is
            // 0.91 after seven ticks and is clamped from 1.04 to 1 on the eighth, which stops the
            // timer.
            Opacity = 0; fadeTimer = new System.Windows.Forms.Timer { Interval = 16 };
            fadeTimer.Tick += new EventHandler(HandleFadeTick); Shown += new EventHandler(HandleShown); Disposed += new EventHandler(HandleDisposed);
            MouseMove += new MouseEventHandler(HandleMouseMove); MouseLeave += new EventHandler(HandleMouseLeave);
            MouseDown += new MouseEventHandler(HandleMouseDown); KeyPreview = true; KeyDown += new KeyEventHandler(HandleKeyDown);
        }
        private void ChooseTargetLanguage() {
            string title = Localize(StringTable.CachedString401(), StringTable.CachedString402());
            // SetTarget is the callback, so a pick is saved at once. The dialog is modal to this
            // popup.
            using (var window = new SearchWindow(title, LanguageCatalog.GetLanguageOptions(mainForm.AppState), SetTarget)) { window.TopMost = false; window.ShowDialog(this); }
            // Repaints after the modal dialog returns, since the cursor may have left the box
            // while it was open.
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e); Graphics g = e.Graphics; IconPainter.ApplyHighQualityRendering(g);
            IconPainter.DrawIcon(g, StringTable.CachedString98(), new RectangleF(31, 29, 33, 33), Color.FromArgb(112, 183, 255), 1.7f);
            TextPainter.DrawText(g, Localize(StringTable.CachedString99(), StringTable.CachedString100()), 81, 22, 400, 43, 25, IconPainter.White, true);
            IconPainter.DrawIcon(g, StringTable.CachedString101(), new RectangleF(503, 28, 17, 17), IconPainter.Gray, 1.7f);
            TextPainter.DrawText(g, Localize(StringTable.CachedString403(), StringTable.CachedString404()), 30, 82, 490, 33, 12, IconPainter.Gray, false, false, true);
            TextPainter.DrawText(g, Localize(StringTable.CachedString401(), StringTable.CachedString402()), 30, 130, 490, 27, 10, IconPainter.White);
            // The hover colour reads the live cursor position instead of stored state, which is
            // why the mouse move and leave handlers only invalidate.
            TextPainter.FillRoundedRect(g, targetBounds, targetBounds.Contains(PointToClient(Cursor.Position)) ? Color.FromArgb(38, 48, 65) : IconPainter.Card, 12);
            TextPainter.DrawText(g, LanguageCatalog.GetDisplayName(LanguageCatalog.ResolveLanguage(mainForm.AppState), mainForm.AppState.Language), 45, 168, 440, 48, 12, IconPainter.White);
            IconPainter.DrawIcon(g, StringTable.CachedString232(), new RectangleF(487, 183, 16, 16), Color.FromArgb(112, 183, 255), 1.7f);
            TextPainter.DrawText(g, Localize(StringTable.CachedString405(), StringTable.CachedString406()), 30, 242, 490, 92, 10, IconPainter.Gray, false, false, true);
            // The border is inset half a pixel so the one-pixel pen lands on whole pixels inside
            // the clipped region.
            using (var pen = new Pen(IconPainter.Line)) using (GraphicsPath border = TextPainter.CreateRoundedPath(new RectangleF(.5f, .5f, Width - 1, Height - 1), 22)) g.DrawPath(pen, border);
        }
        private void HandleFadeTick(object sender, EventArgs e) { Opacity = Math.Min(1, Opacity + .13); if (Opacity >= 1) fadeTimer.Stop(); }
        private void HandleShown(object sender, EventArgs e) { fadeTimer.Start(); }
        private void HandleDisposed(object sender, EventArgs e) { fadeTimer.Dispose(); }
        private void HandleMouseMove(object sender, MouseEventArgs e) { Cursor = targetBounds.Contains(e.Location) ? Cursors.Hand : Cursors.Default; Invalidate(); }
        private void HandleMouseLeave(object sender, EventArgs e) { Invalidate(); }
        private void HandleMouseDown(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) return;
            // The close hit area surrounds the 17-pixel icon drawn at 503,28 and is larger than
            // it. It is checked before the picker box.
            if (new Rectangle(490, 16, 42, 42).Contains(e.Location)) { Close(); return; }
            if (targetBounds.Contains(e.Location)) ChooseTargetLanguage();
        }
        /// <summary>
        /// KeyPreview lets the form see these keys first. Enter opens the picker just as clicking
        /// the box does.
        /// </summary>
        private void HandleKeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Escape) Close(); if (e.KeyCode == Keys.Return) ChooseTargetLanguage(); }
        /// <summary>
        /// Stores the option's key, persists it through SaveSettings and repaints so the box shows
        /// the new choice.
        /// </summary>
        private void SetTarget(ZoneOption option) { mainForm.AppState.TranslationTarget = option.Key; mainForm.SaveSettings(); Invalidate(); }
    }
    public sealed class CaptureState {
        public string Status = StringTable.CachedString2(), Title = StringTable.CachedString3(), Artist = StringTable.CachedString3();
        /// <summary>
        /// True only while RecordAsync has set its capturing or transcribing status. RecordAsync
        /// refuses to start while busy, and Stop replaces a busy state with the stopped status.
        /// </summary>
        public bool Busy { get { return Status == StringTable.CachedString107() || Status == StringTable.CachedString108(); } }
    }
    public sealed class CaptureException : Exception {
        /// <summary>
        /// When RecordAsync catches this exception, Reason becomes the published Status, which lets
        /// a capture or transcriber report its own status.
        /// </summary>
        public readonly string Reason;
        public CaptureException(string reason) { Reason = reason; }
    }
    public sealed class VoiceRecorder : IDisposable {
        /// <summary>
        /// Both fields are written from background work and read by pollers. State is only ever
        /// replaced with a new object, so a reader never sees a half-updated status.
        /// </summary>
        public volatile CaptureState State = new CaptureState(); public volatile float Level;
        private System.Threading.CancellationTokenSource activeSource;
        /// <summary>
        /// runId is a generation counter: each run snapshots it and Stop increments it, so a
        /// superseded run sees run != runId and stops touching State, Level and activeSource.
        /// </summary>
        private bool disposed; private int runId;
        private readonly Func<System.Threading.CancellationToken, Action<float>, byte[]> firstCapture;
        private readonly Func<System.Threading.CancellationToken, Action<float>, byte[]> secondCapture;
        private readonly Func<byte[], System.Threading.CancellationToken, System.Threading.Tasks.Task<CaptureState>> transcribe;
        private readonly bool hasSecondPass, monitorWhileTranscribing;
        /// <summary>
        /// A second pass exists only when retryCapture is given.
        /// </summary>
        internal VoiceRecorder(Func<System.Threading.CancellationToken, Action<float>, byte[]> capture, Func<byte[], System.Threading.CancellationToken, System.Threading.Tasks.Task<CaptureState>> transcriber, Func<System.Threading.CancellationToken, Action<float>, byte[]> retryCapture = null, bool monitorLevels = false) { firstCapture = capture; transcribe = transcriber; secondCapture = retryCapture; hasSecondPass = retryCapture != null; monitorWhileTranscribing = monitorLevels; }
        public async System.Threading.Tasks.Task RecordAsync() {
            // Stop cancels any earlier run and bumps the counter before the snapshot, so this run
            // owns the new value.
            if (disposed || State.Busy) return; Stop(); int run = runId;
            // The 46-second timeout covers capture and transcription across all passes together.
            var source = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(46)); activeSource = source;
            byte[] audio = null;
            try {
                State = new CaptureState { Status = StringTable.CachedString107() };
                for (int pass = 0; pass < (hasSecondPass ? 2 : 1); pass++) {
                    State = new CaptureState { Status = StringTable.CachedString107() };
                    // Capture blocks, so it runs on the thread pool. Level callbacks from a stale
                    // run are dropped.
                    audio = await System.Threading.Tasks.Task.Run(() => (pass == 0 ? firstCapture : secondCapture)(source.Token, v => { if (run == runId) Level = v; }));
                    source.Token.ThrowIfCancellationRequested();
                    // When the run is superseded or disposed, it leaves without publishing
                    // anything.
                    if (run != runId || disposed) break;
                    State = new CaptureState { Status = StringTable.CachedString108() };
                    CaptureState result = await TranscribeAsync(audio, source.Token, v => { if (run == runId) Level = v; });
                    // The audio bytes are zeroed as soon as transcription returns. The finally
                    // block zeroes them if an exception skips this line.
                    Array.Clear(audio, 0, audio.Length); audio = null;
                    source.Token.ThrowIfCancellationRequested();
                    // If the first pass returns the retry status and a second capture exists, the
                    // loop repeats with secondCapture without publishing. Any other result is
                    // published and ends the loop.
                    if (!(result.Status == StringTable.CachedString109() && pass == 0 && hasSecondPass)) { if (run != runId || disposed) break; State = result; break; }
                }
            } catch (OperationCanceledException) { if (run == runId && !disposed) State = new CaptureState { Status = source.IsCancellationRequested ? StringTable.CachedString67() : StringTable.CachedString65() }; }
            catch (CaptureException error) { if (run == runId && !disposed) State = new CaptureState { Status = error.Reason }; }
            catch { if (run == runId && !disposed) State = new CaptureState { Status = StringTable.CachedString65() }; }
            finally { if (audio != null) Array.Clear(audio, 0, audio.Length); if (run == runId) { Level = 0; activeSource = null; } source.Dispose(); }
        }
        /// <summary>
        /// Marks a busy run as stopped right away; that run's own catch then sees a changed runId
        /// and leaves this state alone. ObjectDisposedException is ignored because a finishing
        /// run's finally may already have disposed the source.
        /// </summary>
        public void Stop() { runId++; var source = activeSource; activeSource = null; if (source != null) { try { source.Cancel(); } catch (ObjectDisposedException) { } } Level = 0; if (State.Busy) State = new CaptureState { Status = StringTable.CachedString67() }; }
        /// <summary>
        /// disposed is set before Stop so a run that resumes later skips publishing.
        /// </summary>
        public void Dispose() { disposed = true; Stop(); }
        private static byte[] RecordShort(System.Threading.CancellationToken token, Action<float> level) { return AudioCapture.RecordAudio(token, level, 4); }
        private static byte[] RecordLong(System.Threading.CancellationToken token, Action<float> level) { return AudioCapture.RecordAudio(token, level, 8); }
        private async System.Threading.Tasks.Task<CaptureState> TranscribeAsync(byte[] audio, System.Threading.CancellationToken token, Action<float> level) {
            // Without monitoring, only the transcriber runs.
            if (!monitorWhileTranscribing) return await transcribe(audio, token);
            // Levels are sampled on a linked token while transcribing. The finally cancels that
            // token whether the transcriber succeeds or throws, and the monitor is awaited so it
            // has ended first. A transcriber error is then rethrown with its original stack trace,
            // but an exception from the monitor itself surfaces from that await instead.
            using (var source = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(token))
            { var recording = System.Threading.Tasks.Task.Run(() => AudioCapture.MonitorLevels(source.Token, level)); CaptureState result = null; Exception workError = null; try { result = await transcribe(audio, token); } catch (Exception ex) { workError = ex; } finally { source.Cancel(); } await recording; if (workError != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(workError).Throw(); return result; }
        }
    }
}
