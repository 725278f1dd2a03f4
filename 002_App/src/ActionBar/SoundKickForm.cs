/*
 * A borderless, fading-in dialog that edits the channel list, alert sound, volume and on/off
 * switch for mainForm.Kick, storing them in mainForm.AppState. It paints all of its UI itself in
 * OnPaint. Each paint rebuilds hitTargets, a list of rectangles paired with actions, and
 * OnFormMouseClick runs the first target under the cursor, so clicks act on the last painted
 * state. The one real control is the channel TextBox. Settings are saved at once for most changes,
 * but volume saves are deferred until a drag ends or the fade timer sees 300 ms without change.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using App;
using App.LiveMonitor;
using Localization;

namespace ActionBar
{
    public sealed class SoundKickForm : Form
    {
        private readonly App.MainForm mainForm;
        private readonly TextBox channelBox;
        private readonly Timer fadeTimer;
        /// <summary>
        /// Rebuilt on every paint in drawing order. A button drawn as disabled is never added, so
        /// it can't be clicked.
        /// </summary>
        private readonly List<KeyValuePair<RectangleF, Action>> hitTargets = new List<KeyValuePair<RectangleF, Action>>();
        /// <summary>
        /// Eases toward 1 on each timer tick and drives Opacity.
        /// </summary>
        private float fadeLevel = 0f;
        private bool draggingVolume = false;
        /// <summary>
        /// Set by volume and sound changes; cleared by SaveIfDirty, so each change is saved once.
        /// </summary>
        private bool settingsDirty = false;
        /// <summary>
        /// Earliest time the timer may save a pending volume change.
        /// </summary>
        private DateTime saveAt = DateTime.UtcNow;
        /// <summary>
        /// When not empty, shown in the status bar in place of the normal status text; typing in
        /// channelBox clears it.
        /// </summary>
        private string errorText = StringTable.CachedString3();
        /// <summary>
        /// Index of the first of the four visible channel rows; clamped on every paint and scroll.
        /// </summary>
        private int scrollOffset = 0;
        /// <summary>
        /// Hit area for volume dragging; the drawn track sits inside it at y 517.
        /// </summary>
        private readonly RectangleF volumeTrack = new RectangleF(34, 507, 492, 24);
        /// <summary>
        /// Covers the four channel rows (4 × 46 px from y 190); wheel events count only here.
        /// </summary>
        private readonly RectangleF listArea = new RectangleF(34, 190, 492, 184);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg,   IntPtr wParam, string lParam);
        
        private string Localize(string text, string fallback) => mainForm.GetLocalizedText(text, fallback);

        public SoundKickForm(App.MainForm owner)
        {
            mainForm = owner;
            // Runs before anything reads AppState, so painting sees normalized Kick settings.
            KickChannelNotifier.NormalizeSettings(owner.AppState);
            Text = StringTable.CachedString1191();
            ClientSize = new Size(560, 660);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterParent;
            TopMost = false;
            BackColor = IconPainter.Ink;
            DoubleBuffered = true;
            ShowInTaskbar = false;
            Font = new Font(TextPainter.FontName, 10f);
            // Clips the window to a rounded shape; the border drawn at the end of OnPaint follows
            // the same 22-pixel radius.
            using (var path = TextPainter.CreateRoundedPath(ClientRectangle, 22f))
                Region = new Region(path);

            // Starts invisible; the fade timer raises Opacity after Shown.
            Opacity = 0;

            channelBox = new TextBox { Left = 48, Top = 140, Width = 365, Height = 25, BorderStyle = BorderStyle.None, BackColor = Color.FromArgb(18, 27, 22), ForeColor = IconPainter.White, Font = new Font(TextPainter.FontName, 11f), AccessibleName = StringTable.CachedString1192() };
            Controls.Add(channelBox);
            // Sends a message with a text to the edit control, which has to wait until the
            // control's native handle exists.
            channelBox.HandleCreated += delegate { SendMessage(channelBox.Handle, 0x1501, new IntPtr(1), StringTable.CachedString1220()); };
            channelBox.TextChanged += delegate { errorText = StringTable.CachedString3(); Invalidate(); };
            channelBox.KeyDown += delegate(object sender, KeyEventArgs args) { if (args.KeyCode == Keys.Return) { args.SuppressKeyPress = true; SubmitChannel(); } };

            // Ticks about 30 times a second, which also animates repaints and polls the deferred
            // save.
            fadeTimer = new Timer { Interval = 33 };
            fadeTimer.Tick += delegate
            {
                // Closes 22% of the remaining gap on each tick: 0 → 0.22 → 0.3916 → about 0.525.
                fadeLevel += (1f - fadeLevel) * .22f;
                Opacity = Math.Min(1f, fadeLevel);
                // Debounced save: waits 300 ms after the last volume change and never saves
                // mid-drag.
                if (settingsDirty && DateTime.UtcNow >= saveAt && !draggingVolume) SaveIfDirty();
                Invalidate();
            };

            Shown += delegate { fadeTimer.Start(); channelBox.Focus(); };
            // Flushes a pending volume change that the timer has not saved yet.
            FormClosing += delegate { SaveIfDirty(); };
            Disposed += delegate { fadeTimer.Dispose(); };
            MouseDown += OnTrackMouseDown;
            MouseMove += OnTrackMouseMove;
            MouseUp += OnTrackMouseUp;
            MouseClick += OnFormMouseClick;
            MouseWheel += OnListMouseWheel;
            KeyPreview = true;
            KeyDown += OnFormKeyDown;
        }

        private void SaveIfDirty()
        {
            if (!settingsDirty) return;
            settingsDirty = false;
            mainForm.SaveSettings();
        }

        private void SetVolumeFromX(float x)
        {
            // Maps x to 0–100 and clamps at the ends: x = 280 gives (280 − 34) / 492 = 0.5, so 50;
            // any x left of 34 gives 0.
            mainForm.AppState.KickVolume = (int)Math.Round(Math.Max(0f, Math.Min(1f, (x - volumeTrack.X) / volumeTrack.Width)) * 100f);
            settingsDirty = true;
            saveAt = DateTime.UtcNow.AddMilliseconds(300);
            Invalidate();
        }

        private void SelectSound(string sound)
        {
            mainForm.AppState.KickSound = sound;
            settingsDirty = true;
            // Sound choices are saved at once, unlike volume.
            SaveIfDirty();
            Invalidate();
        }

        private async void SubmitChannel()
        {
            string channel = KickChannelNotifier.NormalizeChannel(channelBox.Text);
            // Rejects input that normalizes to an empty string, shows a message and returns focus
            // to the box.
            if (channel.Length == 0) { errorText = Localize(StringTable.CachedString2094(), StringTable.CachedString2095()); channelBox.Focus(); Invalidate(); return; }
            // A refused add shows one of two messages, chosen by whether the list already holds 50
            // channels.
            if (!mainForm.Kick.AddChannel(mainForm.AppState, channel)) { errorText = KickChannelNotifier.GetChannels(mainForm.AppState).Count >= 50 ? Localize(StringTable.CachedString2098(), StringTable.CachedString2099()) : Localize(StringTable.CachedString2096(), StringTable.CachedString2097()); Invalidate(); return; }
            errorText = StringTable.CachedString3();
            channelBox.Clear();
            // Scrolls so the new last channel shows: with 7 channels the offset is 3, showing
            // indices 3 to 6.
            scrollOffset = Math.Max(0, KickChannelNotifier.GetChannels(mainForm.AppState).Count - 4);
            mainForm.SaveSettings();
            Invalidate();
            // Refreshes after saving. The form may close while the refresh is awaited, hence the
            // IsDisposed check.
            await mainForm.Kick.RefreshAsync(mainForm.AppState);
            if (!IsDisposed) Invalidate();
        }

        private async void ToggleNotifications()
        {
            // Flips KickEnabled through the notifier's methods, not by setting the flag, so the
            // notifier applies the change itself.
            if (mainForm.AppState.KickEnabled) mainForm.Kick.DisableNotifications(mainForm.AppState);
            else mainForm.Kick.ApplySettings(mainForm.AppState);
            mainForm.SaveSettings();
            Invalidate();
            // Only refreshes after enabling; disabling needs no fetch.
            if (mainForm.AppState.KickEnabled) await mainForm.Kick.RefreshAsync(mainForm.AppState);
            if (!IsDisposed) Invalidate();
        }

        private void DrawButton(Graphics g, string text, RectangleF rect, Action action, bool highlighted = false, bool enabled = true)
        {
            TextPainter.FillRoundedRect(g, rect, highlighted ? Color.FromArgb(83, 252, 24) : IconPainter.Card, 11f);
            TextPainter.DrawText(g, text, rect.X, rect.Y, rect.Width, rect.Height, 10f, highlighted ? IconPainter.Ink : enabled ? IconPainter.White : IconPainter.Gray, true, true, false, false);
            // Disabled buttons are painted but get no hit target.
            if (enabled) hitTargets.Add(new KeyValuePair<RectangleF, Action>(rect, action));
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            IconPainter.ApplyHighQualityRendering(g);
            // Targets from the previous paint are discarded before any are added again.
            hitTargets.Clear();
            List<string> channels = KickChannelNotifier.GetChannels(mainForm.AppState);
            // Keeps scrollOffset valid if channels were removed since the last paint: with 5
            // channels it can be at most 1.
            scrollOffset = Math.Max(0, Math.Min(scrollOffset, Math.Max(0, channels.Count - 4)));
            IconPainter.DrawLogo(g, new RectangleF(33, 29, 75, 25), Color.FromArgb(83, 252, 24));
            TextPainter.DrawText(g, Localize(StringTable.CachedString1193(), StringTable.CachedString1194()), 126, 20, 365, 41, 22, IconPainter.White, true, false, false, false);
            IconPainter.DrawIcon(g, StringTable.CachedString101(), new RectangleF(515, 29, 16, 16), IconPainter.Gray, 1.7f);
            // The close target is added first, so it wins over any later target that overlaps it.
            hitTargets.Add(new KeyValuePair<RectangleF, Action>(new RectangleF(500, 13, 45, 45), Close));
            TextPainter.DrawText(g, Localize(StringTable.CachedString1195(), StringTable.CachedString1196()), 34, 70, 492, 25, 10, IconPainter.Gray, false, false, false, false);
            TextPainter.DrawText(g, Localize(StringTable.CachedString1197(), StringTable.CachedString1198()), 34, 106, 340, 23, 8, IconPainter.Gray, true, false, false, false);
            TextPainter.FillRoundedRect(g, new RectangleF(33, 128, 392, 47), Color.FromArgb(18, 27, 22), 11f);
            DrawButton(g, Localize(StringTable.CachedString1199(), StringTable.CachedString1200()), new RectangleF(435, 128, 91, 47), SubmitChannel, true, true);
            TextPainter.DrawText(g, channels.Count + StringTable.CachedString453() + Localize(StringTable.CachedString1201(), StringTable.CachedString1202()), 34, 374, 492, 22, 8, IconPainter.Gray, false, false, false, false);
            if (channels.Count == 0) TextPainter.DrawText(g, Localize(StringTable.CachedString1203(), StringTable.CachedString1204()), 34, 224, 492, 90, 11, IconPainter.Gray, false, true, true, false);
            for (int index = scrollOffset; index < Math.Min(channels.Count, scrollOffset + 4); index++)
            {
                string slug = channels[index];
                // Rows are 46 px apart and 42 px tall, leaving a 4 px gap.
                float top = 190 + (index - scrollOffset) * 46;
                TextPainter.FillRoundedRect(g, new RectangleF(34, top, 492, 42), IconPainter.Card, 9f);
                using (var dotBrush = new SolidBrush(mainForm.AppState.KickEnabled ? Color.FromArgb(83, 252, 24) : IconPainter.Gray)) g.FillEllipse(dotBrush, 47, top + 17, 7, 7);
                TextPainter.DrawText(g, StringTable.CachedString856() + slug, 64, top + 1, 390, 21, 10, IconPainter.White, true, false, false, false);
                TextPainter.DrawText(g, mainForm.AppState.KickEnabled ? mainForm.Kick.GetChannelStatus(slug) : Localize(StringTable.CachedString904(), StringTable.CachedString905()), 64, top + 21, 390, 18, 7, IconPainter.Gray, false, false, false, false);
                IconPainter.DrawIcon(g, StringTable.CachedString101(), new RectangleF(494, top + 13, 15, 15), IconPainter.Gray, 1.7f);
                // Each delete target captures its own slug, so a click removes the channel shown
                // in that row even after scrolling.
                hitTargets.Add(new KeyValuePair<RectangleF, Action>(new RectangleF(478, top, 48, 42), delegate { mainForm.Kick.RemoveChannel(mainForm.AppState, slug); mainForm.SaveSettings(); Invalidate(); }));
            }
            TextPainter.DrawText(g, Localize(StringTable.CachedString1205(), StringTable.CachedString1206()), 34, 401, 330, 23, 8, IconPainter.Gray, true, false, false, false);
            // The preview button is disabled and relabelled while a preview is busy.
            DrawButton(g, mainForm.Kick.PreviewBusy ? Localize(StringTable.CachedString1209(), StringTable.CachedString1210()) : Localize(StringTable.CachedString1207(), StringTable.CachedString1208()), new RectangleF(415, 397, 111, 28), delegate { mainForm.Kick.PlaySound(mainForm.AppState.KickSound, mainForm.AppState.KickVolume); }, false, !mainForm.Kick.PreviewBusy);
            DrawButton(g, StringTable.CachedString914(), new RectangleF(34, 438, 158, 36), delegate { SelectSound(StringTable.CachedString556()); }, mainForm.AppState.KickSound == StringTable.CachedString556(), true);
            DrawButton(g, Localize(StringTable.CachedString915(), StringTable.CachedString916()), new RectangleF(201, 438, 158, 36), delegate { SelectSound(StringTable.CachedString912()); }, mainForm.AppState.KickSound == StringTable.CachedString912(), true);
            DrawButton(g, Localize(StringTable.CachedString913(), StringTable.CachedString1211()), new RectangleF(368, 438, 158, 36), delegate { SelectSound(StringTable.CachedString913()); }, mainForm.AppState.KickSound == StringTable.CachedString913(), true);
            TextPainter.DrawText(g, Localize(StringTable.CachedString1212(), StringTable.CachedString1213()), 34, 483, 350, 24, 8, IconPainter.Gray, true, false, false, false);
            TextPainter.DrawText(g, mainForm.AppState.KickVolume + StringTable.CachedString267(), 448, 483, 78, 24, 9, Color.FromArgb(83, 252, 24), true, true, false, false);
            TextPainter.FillRoundedRect(g, new RectangleF(volumeTrack.X, 517, volumeTrack.Width, 5), IconPainter.Line, 2.5f);
            // Knob position follows the stored volume: 50 gives 34 + 492 × 0.5 = 280.
            float knobX = volumeTrack.X + volumeTrack.Width * mainForm.AppState.KickVolume / 100f;
            // The filled part is at least 1 px wide, so a volume of 0 still draws.
            TextPainter.FillRoundedRect(g, new RectangleF(volumeTrack.X, 517, Math.Max(1, knobX - volumeTrack.X), 5), Color.FromArgb(83, 252, 24), 2.5f);
            using (var knobBrush = new SolidBrush(Color.FromArgb(83, 252, 24))) g.FillEllipse(knobBrush, knobX - 6, 513, 12, 12);

            // Highlighted while notifications are off, and clickable only when at least one
            // channel exists.
            DrawButton(g, mainForm.AppState.KickEnabled ? Localize(StringTable.CachedString1216(), StringTable.CachedString1217()) : Localize(StringTable.CachedString1214(), StringTable.CachedString1215()), new RectangleF(34, 548, 492, 43), ToggleNotifications, !mainForm.AppState.KickEnabled, channels.Count > 0);
            TextPainter.FillRoundedRect(g, new RectangleF(34, 607, 492, 32), IconPainter.Card, 9f);
            // The status line shows, in order of priority: the error text in salmon, the
            // notifier's status when it is enabled, or a localized hint.
            TextPainter.DrawText(g, errorText.Length > 0 ? errorText : mainForm.AppState.KickEnabled ? mainForm.Kick.Status : Localize(StringTable.CachedString1218(), StringTable.CachedString1219()), 45, 607, 470, 32, 8, errorText.Length > 0 ? Color.Salmon : IconPainter.Gray, false, false, true, false);

            using (var borderPen = new Pen(Color.FromArgb(41, 66, 47)))
            using (var borderPath = TextPainter.CreateRoundedPath(new RectangleF(.5f, .5f, Width - 1f, Height - 1f), 22f))
            g.DrawPath(borderPen, borderPath);
        }

        /// <summary>
        /// Captures the mouse so the drag keeps tracking outside the form; the press alone already
        /// sets a value.
        /// </summary>
        private void OnTrackMouseDown(object sender, MouseEventArgs e) { if (e.Button == MouseButtons.Left && volumeTrack.Contains(e.Location)) { draggingVolume = true; Capture = true; SetVolumeFromX(e.X); } }
        private void OnTrackMouseMove(object sender, MouseEventArgs e) { if (draggingVolume) SetVolumeFromX(e.X); }
        /// <summary>
        /// Ending a drag saves at once instead of waiting for the timer.
        /// </summary>
        private void OnTrackMouseUp(object sender, MouseEventArgs e) { if (draggingVolume) { SetVolumeFromX(e.X); draggingVolume = false; Capture = false; SaveIfDirty(); } }
        private void OnFormMouseClick(object sender, MouseEventArgs e)
        {
            // Ignores a click while the volume is being dragged.
            if (e.Button != MouseButtons.Left || draggingVolume) return;
            // Iterates a copy, and only the first matching target runs.
            foreach (var target in hitTargets.ToArray()) if (target.Key.Contains(e.Location)) { target.Value(); return; }
        }
        /// <summary>
        /// Scrolls one row per wheel event, down for a negative delta, within 0 and count − 4.
        /// </summary>
        private void OnListMouseWheel(object sender, MouseEventArgs e) { if (listArea.Contains(e.Location)) { scrollOffset = Math.Max(0, Math.Min(Math.Max(0, KickChannelNotifier.GetChannels(mainForm.AppState).Count - 4), scrollOffset + (e.Delta < 0 ? 1 : -1))); Invalidate(); } }
        private void OnFormKeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Escape) Close(); }
    }
}
