/*
 * Builds a borderless, rounded, fade-in dialog that manages the followed channel list for one
 * streaming service, chosen by the service string passed to the constructor. Every paint redraws
 * the whole form from `main.AppState` and rebuilds `hitTargets`, and mouse clicks dispatch through
 * that list. So buttons, row delete icons and the close icon only respond to what was last drawn.
 * Adding, removing and enabling go through `main.Twitch` or `main.YouTube`, then call
 * `main.SaveSettings`. A small data class for chat entries sits alongside.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using App.Core;
using Localization;

namespace App.LiveMonitor
{
    public sealed class ChatSearchForm : Form
    {
        private readonly MainForm main;
        private readonly string service;
        private readonly bool isTwitch;
        private readonly TextBox input;
        private readonly System.Windows.Forms.Timer fadeTimer;
        /// <summary>
        /// Clickable rectangles paired with their actions, cleared and refilled on each `OnPaint`;
        /// earlier entries win when rectangles overlap.
        /// </summary>
        private readonly List<KeyValuePair<RectangleF, Action>> hitTargets = new List<KeyValuePair<RectangleF, Action>>();
        /// <summary>
        /// A non-empty message replaces the channel count line and is drawn in salmon; typing in
        /// the input resets it.
        /// </summary>
        private string message = StringTable.CachedString3();
        private float fade;
        /// <summary>
        /// Index of the first visible channel row, kept within 0 to count minus 5 since five rows
        /// fit in the track.
        /// </summary>
        private int scroll;
        private bool dragging;
        /// <summary>
        /// Distance from the thumb's top to the grab point, so dragging does not make the thumb
        /// jump under the cursor.
        /// </summary>
        private float dragOffset;

        private string Localize(string key, string fallback)
        {
            return this.main.GetLocalizedText(key, fallback);
        }

        private Color AccentColor()
        {
            return ServiceStyle.GetBrandColor(this.service);
        }

        private List<string> Channels()
        {
            return ChannelList.GetChannels(this.main.AppState, this.isTwitch);
        }

        private bool IsServiceEnabled()
        {
            return this.isTwitch ? this.main.AppState.TwitchEnabled : this.main.AppState.YouTubeEnabled;
        }

        private RectangleF TrackBounds()
        {
            // The 320-pixel track height equals five 64-pixel row steps starting at 235, so it
            // spans the visible rows.
            return new RectangleF(597, 235, 7, 320);
        }

        /// <summary>
        /// With 5 or fewer channels the thumb fills the track. Otherwise its height is 1600/count,
        /// at least 35. With 10 channels, height is 160 and scroll 5 gives Y = 235 + 160·5/5 = 395,
        /// touching the track bottom. With 100 channels, 16 is raised to 35.
        /// </summary>
        private RectangleF ThumbBounds()
        {
            int count = this.Channels().Count;
            float height = count <= 5 ? 320 : Math.Max(35, 1600f / count);
            return new RectangleF(597, 235 + (320 - height) * this.scroll / Math.Max(1, count - 5), 7, height);
        }

        public ChatSearchForm(MainForm main, string service)
        {
            this.main = main; this.service = service; isTwitch = this.service == StringTable.CachedString348();
            ChannelList.NormalizeChannels(this.main.AppState); Text = StringTable.CachedString400() + (isTwitch ? StringTable.CachedString725() : StringTable.CachedString726());
            ClientSize = new Size(620, 716); FormBorderStyle = FormBorderStyle.None; TopMost = false;
            BackColor = IconPainter.Ink; DoubleBuffered = true; ShowInTaskbar = true; StartPosition = FormStartPosition.CenterParent;
            Font = new Font(TextPainter.FontName, 10); KeyPreview = true;
            // Clipping the window to a rounded path gives the corners; starting at opacity 0 lets
            // the timer fade the form in after it is shown.
            using (GraphicsPath rr = TextPainter.CreateRoundedPath(ClientRectangle, 22)) Region = new Region(rr); Opacity = 0;
            input = new TextBox { Left = 46, Top = 146, Width = 372, BorderStyle = BorderStyle.None, BackColor = IconPainter.Card, ForeColor = IconPainter.White, Font = new Font(TextPainter.FontName, 11) };
            Controls.Add(input); input.TextChanged += (sender, args) => { message = StringTable.CachedString3(); Invalidate(); };
            input.KeyDown += (sender, args) => { if (args.KeyCode == Keys.Return) { args.SuppressKeyPress = true; AddChannel(); } };
            fadeTimer = new System.Windows.Forms.Timer { Interval = 33 };
            // Each tick closes 23% of the remaining gap to full opacity: 0, 0.23, 0.407, 0.543,
            // and so on, approaching 1.
            fadeTimer.Tick += (sender, args) => { fade += (1 - fade) * .23f; Opacity = Math.Min(1, fade); Invalidate(); };
            Shown += (sender, args) => { fadeTimer.Start(); input.Focus(); }; Disposed += (sender, args) => fadeTimer.Dispose();
            MouseClick += (sender, args) => {
                if (args.Button != MouseButtons.Left || dragging) return;
                // Iterates a copy so an action that alters `hitTargets` cannot disturb the loop;
                // only the first matching rectangle runs.
                foreach (var target in hitTargets.ToArray()) if (target.Key.Contains(args.Location)) { target.Value(); break; }
            };
            // Wheel up moves one row toward the top and wheel down one row toward the end, clamped
            // to the valid scroll range.
            MouseWheel += (sender, args) => { scroll = Math.Max(0, Math.Min(Math.Max(0, this.Channels().Count - 5), scroll + (args.Delta > 0 ? -1 : 1))); Invalidate(); };
            // Pressing on the thumb keeps the grab offset. Pressing elsewhere on the track centres
            // the thumb on the cursor and jumps there at once. Capture keeps move events arriving
            // when the cursor leaves the form.
            MouseDown += (sender, args) => { if (args.Button == MouseButtons.Left && this.TrackBounds().Contains(args.Location)) { dragging = true; Capture = true; dragOffset = ThumbBounds().Contains(args.Location) ? args.Y - ThumbBounds().Y : ThumbBounds().Height / 2f; ScrollToY(args.Y); } };
            MouseMove += (sender, args) => { if (dragging) ScrollToY(args.Y); };
            MouseUp += (sender, args) => { dragging = false; Capture = false; };
            KeyDown += (sender, args) => { if (args.KeyCode == Keys.Escape) Close(); };
            FormChrome.ApplyFormChrome(this);
        }

        /// <summary>
        /// Maps a cursor Y to a scroll index by the fraction of free track travel, clamped to 0–1
        /// and rounded. With 10 channels (thumb 160, max scroll 5), a press at 475 below the thumb
        /// gives offset 80 and (475−235−80)/160 = 1, so scroll becomes 5.
        /// </summary>
        private void ScrollToY(float y) { scroll = (int)Math.Round(Math.Max(0, Math.Min(1, (y - TrackBounds().Y - dragOffset) / Math.Max(1, TrackBounds().Height - ThumbBounds().Height))) * Math.Max(0, this.Channels().Count - 5)); Invalidate(); }
        private void AddChannel()
        {
            // Input is trimmed, then normalized differently per service; an empty result counts as
            // invalid input.
            string text = input.Text.Trim(), channel = isTwitch ? AlertHub.NormalizeChannel(text) : VideoChannelMonitor.NormalizeChannelLink(text);
            if (channel.Length == 0) { message = this.Localize(StringTable.CachedString890(), StringTable.CachedString891()); Invalidate(); return; }
            bool added = isTwitch ? main.Twitch.AddChannel(main.AppState, channel) : main.YouTube.TryAddChannel(main.AppState, channel);
            // A refused add keeps the typed text and shows a distinct error message.
            if (!added) { message = this.Localize(StringTable.CachedString892(), StringTable.CachedString893()); Invalidate(); return; }
            // After a successful add the list jumps to its last page. Settings are saved before
            // the service refresh or sync starts.
            input.Clear(); message = StringTable.CachedString3(); scroll = Math.Max(0, this.Channels().Count - 5); main.SaveSettings(); if (isTwitch) main.Twitch.RefreshAsync(main.AppState); else main.YouTube.StartSync(main.AppState); Invalidate();
        }

        private void ToggleService()
        {
            // Disabling also dismisses this service's notifications; enabling applies settings and
            // immediately starts a refresh or sync.
            if (this.IsServiceEnabled())
            {
                if (isTwitch) main.Twitch.DeactivateSettings(main.AppState); else main.YouTube.DisableChannels(main.AppState); main.DismissNotifications(service);
            }
            else
            {
                if (isTwitch) { main.Twitch.ActivateSettings(main.AppState); main.Twitch.RefreshAsync(main.AppState); } else { main.YouTube.ApplySettings(main.AppState); main.YouTube.StartSync(main.AppState); }
            }
            main.SaveSettings(); Invalidate();
        }

        private void CloseForm()
        {
            Close();
        }

        /// <summary>
        /// Highlighted buttons use the service accent colour with white text. The button registers
        /// its own hit target, so it is clickable only once painted.
        /// </summary>
        private void DrawButton(Graphics graphics, string text, RectangleF bounds, Action action, bool highlighted = false) { TextPainter.FillRoundedRect(graphics, bounds, highlighted ? this.AccentColor() : IconPainter.Card, 10); TextPainter.DrawText(graphics, text, bounds.X + 5, bounds.Y, bounds.Width - 10, bounds.Height, 10, highlighted ? Color.White : IconPainter.White, true, true, false, false); hitTargets.Add(new KeyValuePair<RectangleF, Action>(bounds, action)); }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Clearing first means stale rectangles from the previous layout never receive clicks.
            base.OnPaint(e); Graphics graphics = e.Graphics; IconPainter.ApplyHighQualityRendering(graphics); hitTargets.Clear();
            IconPainter.DrawIcon(graphics, service, new RectangleF(29, 25, 35, 35), this.AccentColor(), 1.7f);
            TextPainter.DrawText(graphics, isTwitch ? StringTable.CachedString725() : StringTable.CachedString726(), 79, 19, 360, 43, 23, IconPainter.White, true, false, false, false);
            IconPainter.DrawIcon(graphics, StringTable.CachedString101(), new RectangleF(574, 28, 18, 18), IconPainter.Gray, 1.7f);
            // The close target is added before any other, so it wins over anything that overlaps
            // it.
            hitTargets.Add(new KeyValuePair<RectangleF, Action>(new RectangleF(560, 13, 47, 46), CloseForm));
            TextPainter.DrawText(graphics, isTwitch ? this.Localize(StringTable.CachedString896(), StringTable.CachedString897()) : this.Localize(StringTable.CachedString894(), StringTable.CachedString895()), 30, 73, 560, 27, 10, IconPainter.Gray, false, false, false, false);
            TextPainter.DrawText(graphics, this.Localize(StringTable.CachedString898(), StringTable.CachedString899()), 30, 111, 530, 22, 8, IconPainter.Gray, true, false, false, false);
            TextPainter.FillRoundedRect(graphics, new RectangleF(29, 133, 401, 47), IconPainter.Card, 12); DrawButton(graphics, this.Localize(StringTable.CachedString900(), StringTable.CachedString901()), new RectangleF(443, 133, 148, 47), AddChannel, true);
            TextPainter.DrawText(graphics, message.Length > 0 ? message : this.Localize(StringTable.CachedString902(), StringTable.CachedString903()) + StringTable.CachedString399() + this.Channels().Count, 30, 192, 562, 30, 9, message.Length > 0 ? Color.Salmon : IconPainter.Gray, true, false, false, false);
            // The scroll index is clamped again here because channels may have been removed since
            // the last scroll.
            List<string> channels = this.Channels(); scroll = Math.Min(scroll, Math.Max(0, channels.Count - 5)); int top = 235;
            foreach (string channel in channels.Skip(scroll).Take(5))
            {
                RectangleF row = new RectangleF(29, top, 562, 58); TextPainter.FillRoundedRect(graphics, row, IconPainter.Card, 12); IconPainter.DrawIcon(graphics, service, new RectangleF(43, top + 16, 26, 26), this.AccentColor(), 1.7f);
                // Names for the other service are looked up from the stored channel value; Twitch
                // channels show as stored.
                string name = isTwitch ? channel : main.YouTube.GetChannelName(channel);
                TextPainter.DrawText(graphics, name, 82, top + 3, 450, 28, 11, IconPainter.White, true, false, false, true);
                string status = !this.IsServiceEnabled() ? this.Localize(StringTable.CachedString904(), StringTable.CachedString905()) : isTwitch ? main.Twitch.GetChannelStatus(channel) : main.YouTube.GetChannelStatus(channel);
                // Two raw status values are swapped for localized text, one by exact match and one
                // by prefix; any other status is shown as returned.
                if (status == StringTable.CachedString906()) status = this.Localize(StringTable.CachedString906(), StringTable.CachedString907()); else if (status.StartsWith(StringTable.CachedString908())) status = this.Localize(StringTable.CachedString908(), StringTable.CachedString909());
                TextPainter.DrawText(graphics, status, 83, top + 31, 449, 21, 8, IconPainter.Gray, false, false, false, false);
                IconPainter.DrawIcon(graphics, StringTable.CachedString101(), new RectangleF(552, top + 21, 16, 16), IconPainter.Gray, 1.7f);
                // Each row's right 55 pixels hold a delete target whose closure captures that
                // row's channel; deletion saves settings and repaints.
                hitTargets.Add(new KeyValuePair<RectangleF, Action>(new RectangleF(536, top, 55, 58), () => { if (isTwitch) main.Twitch.RemoveChannel(main.AppState, channel); else main.YouTube.RemoveChannel(main.AppState, channel); main.SaveSettings(); Invalidate(); })); top += 64;
            }
            if (channels.Count == 0) TextPainter.DrawText(graphics, this.Localize(StringTable.CachedString910(), StringTable.CachedString911()), 40, 327, 540, 60, 14, IconPainter.Gray, false, true, true, false);
            TextPainter.FillRoundedRect(graphics, this.TrackBounds(), IconPainter.Line, 3.5f); TextPainter.FillRoundedRect(graphics, ThumbBounds(), this.AccentColor(), 3.5f);
            if (isTwitch)
            {
                string[] sounds = { StringTable.CachedString556(), StringTable.CachedString912(), StringTable.CachedString913() }; string[] labels = { this.Localize(StringTable.CachedString914(), StringTable.CachedString914()), this.Localize(StringTable.CachedString915(), StringTable.CachedString916()), this.Localize(StringTable.CachedString913(), StringTable.CachedString917()) };
                // Three sound choices for Twitch, each 180 wide on a 191-pixel pitch. The current
                // `TwitchSound` is highlighted, and selecting one saves settings without an
                // explicit repaint.
                for (int index = 0; index < 3; index++) { string sound = sounds[index]; this.DrawButton(graphics, labels[index], new RectangleF(29 + index * 191, 579, 180, 34), () => { main.AppState.TwitchSound = sound; main.SaveSettings(); }, main.AppState.TwitchSound == sound); }
            }
            // The toggle is highlighted while the service is off, drawing attention to enabling
            // it.
            DrawButton(graphics, this.IsServiceEnabled() ? this.Localize(StringTable.CachedString920(), StringTable.CachedString921()) : this.Localize(StringTable.CachedString918(), StringTable.CachedString919()), new RectangleF(29, 632, 562, 43), ToggleService, !this.IsServiceEnabled());
            TextPainter.DrawText(graphics, this.Localize(StringTable.CachedString922(), StringTable.CachedString923()), 30, 682, 560, 23, 8, IconPainter.Gray, false, false, false, false);
            // The half-pixel inset with width and height minus 1 keeps the one-pixel border inside
            // the rounded clip region.
            using (Pen pen = new Pen(IconPainter.Line)) using (GraphicsPath path = TextPainter.CreateRoundedPath(new RectangleF(.5f, .5f, Width - 1, Height - 1), 22)) graphics.DrawPath(pen, path);
        }
    }

    /// <summary>
    /// Plain mutable record with public fields and no behaviour; Id and Name start from a table
    /// string rather than null.
    /// </summary>
    public sealed class WhatsAppChat
    {
        public string Id = StringTable.CachedString3();
        public string Name = StringTable.CachedString3();
        public bool IsGroup;
        public double Time;
    }
}
