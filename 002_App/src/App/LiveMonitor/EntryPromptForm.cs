/*
 * Shows a borderless, rounded prompt where the user types a new focus duration, prefilled with the
 * time still remaining. Enter or the painted mint button submits the text to the owning MainForm,
 * which parses and applies it. A rejected entry turns the hint red and keeps the prompt open; a
 * success, Escape or the top-right corner closes it. On first show the form fades in while sliding
 * up 12 pixels, driven by a 16 ms timer that is disposed along with the form.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Localization;

namespace App.LiveMonitor
{
    public sealed class EntryPromptForm : Form
    {
        private readonly MainForm mainForm;
        private readonly TextBox inputBox;
        private readonly Label hintLabel;
        private readonly System.Windows.Forms.Timer fadeTimer;
        private float fadeProgress;
        private Point targetLocation;
        public EntryPromptForm(MainForm owner)
        {
            mainForm = owner;
            Text = StringTable.fr();
            ClientSize = new Size(370, 244);
            TopMost = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            BackColor = IconPainter.Ink;
            DoubleBuffered = true;
            Font = new Font(TextPainter.FontName, 10f);
            // The region clips the window to the same 20-pixel rounded outline that OnPaint later
            // strokes as its border.
            using (GraphicsPath roundedPath = TextPainter.CreateRoundedPath(ClientRectangle, 20f)) { Region = new Region(roundedPath); }
            // Starts invisible so the first fade tick can raise opacity from zero.
            Opacity = 0;
            // The six-character limit still fits entries such as "180:00".
            inputBox = new TextBox
            {
                Left = 29,
                Top = 83,
                Width = 312,
                BorderStyle = BorderStyle.None,
                BackColor = IconPainter.Card,
                ForeColor = IconPainter.White,
                Font = new Font(TextPainter.FontName, 25f, FontStyle.Bold),
                Text = MainForm.FormatDuration(owner.Focus.Remaining),
                TextAlign = HorizontalAlignment.Center,
                MaxLength = 6
            };
            Controls.Add(inputBox);
            hintLabel = new Label { Left = 25, Top = 135, Width = 320, Height = 25, TextAlign = ContentAlignment.MiddleCenter, ForeColor = IconPainter.Gray, BackColor = IconPainter.Ink, Text = StringTable.fS() };
            Controls.Add(hintLabel);
            inputBox.KeyDown += OnInputKeyDown;
            MouseClick += OnFormMouseClick;
            fadeTimer = new System.Windows.Forms.Timer { Interval = 16 };
            fadeTimer.Tick += OnFadeTick;
            Shown += OnFormShown;
            Disposed += OnFormDisposed;
        }
        private void Submit()
        {
            // Parsing and range checks live in MainForm, so this form only reacts to the result.
            if (!mainForm.TrySetFocusTime(inputBox.Text))
            {
                // A failed entry leaves the typed text in place so it can be corrected.
                hintLabel.ForeColor = Color.FromArgb(255, 154, 154);
                hintLabel.Text = StringTable.fs();
                return;
            }
            Close();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            IconPainter.ApplyHighQualityRendering(g);
            // The texts painted here are not controls, so the close and submit areas are found by
            // hit-testing in OnFormMouseClick.
            TextPainter.DrawText(g, mainForm.GetLocalizedText(StringTable.fT(), StringTable.ft()), 25f, 16f, 275f, 38f, 20f, IconPainter.White, true, false, false, false);
            IconPainter.DrawIcon(g, StringTable.CachedString101(), new RectangleF(323f, 25f, 16f, 16f), IconPainter.Gray, 1.7f);
            TextPainter.FillRoundedRect(g, new RectangleF(25f, 74f, 320f, 57f), IconPainter.Card, 12f);
            // These bounds must match the submit hit area in OnFormMouseClick.
            TextPainter.FillRoundedRect(g, new RectangleF(25f, 180f, 320f, 40f), IconPainter.Mint, 11f);
            TextPainter.DrawText(g, mainForm.GetLocalizedText(StringTable.fU(), StringTable.fu()), 25f, 180f, 320f, 40f, 11f, IconPainter.Ink, true, true, false, false);
            using (Pen borderPen = new Pen(IconPainter.Line))
                using (GraphicsPath borderPath = TextPainter.CreateRoundedPath(new RectangleF(.5f, .5f, Width - 1, Height - 1), 20f)) g.DrawPath(borderPen, borderPath);
        }
        private void OnInputKeyDown(object sender, KeyEventArgs e)
        {
            // Suppressing the key press keeps Enter from reaching the text box after Submit runs.
            if (e.KeyCode == Keys.Return) { e.SuppressKeyPress = true; Submit(); }
            if (e.KeyCode == Keys.Escape) Close();
        }
        private void OnFormMouseClick(object sender, MouseEventArgs e)
        {
            // This rectangle covers the close icon painted at 323,25, with margin around it.
            if (new Rectangle(310, 12, 48, 42).Contains(e.Location)) { Close(); return; }
            if (new Rectangle(25, 180, 320, 40).Contains(e.Location)) Submit();
        }
        /// <summary>
        /// Each tick closes 24% of the remaining gap: after the first tick progress is 0.24,
        /// opacity 0.24 and the form sits 9 pixels below its target, and it snaps to full opacity
        /// once progress passes 0.995.
        /// </summary>
        private void OnFadeTick(object sender, EventArgs e)
        {
            fadeProgress += (1f - fadeProgress) * .24f; Opacity = Math.Min(1, fadeProgress); Top = targetLocation.Y + (int)(12f * (1f - fadeProgress)); Invalidate(); if (fadeProgress > .995) { Opacity = 1; fadeTimer.Stop(); }
        }
        private void OnFormShown(object sender, EventArgs e)
        {
            // The resting location is stored before the 12-pixel drop, so the fade ticks slide the
            // form back up to where it was placed.
            targetLocation = Location; Top += 12; fadeTimer.Start(); inputBox.Focus(); inputBox.SelectAll();
        }
        private void OnFormDisposed(object sender, EventArgs e)
        {
            fadeTimer.Dispose();
        }
    }
}
