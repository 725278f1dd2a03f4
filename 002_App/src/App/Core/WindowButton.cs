/*
 * An owner-drawn header button that closes or minimizes its form, drawing a cross or a bar whose
 * color fades from gray to white on hover. Mouse enter and leave only set the target and start a
 * fast timer. Each tick eases hoverProgress toward that target and repaints, and the timer stops
 * once the value is close enough. FormChrome checks the control's Name to avoid adding a second
 * button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using App;
using App.LiveMonitor;
using ActionBar;
using Localization;

namespace App.Core {
    /// <summary>Close or minimize button for borderless form headers.</summary>
    internal sealed class WindowButton : Control {
        private readonly bool isMinimize;
        private bool hovered;
        private float hoverProgress;
        private readonly Timer animationTimer;

        internal WindowButton(bool minimize = false) {
            isMinimize = minimize;
            Name = isMinimize ? StringTable.rp() : StringTable.rP();
            AccessibleName = isMinimize ? StringTable.rQ() : StringTable.pq();
            Width = 38;
            Height = 32;
            Cursor = Cursors.Hand;
            // TabStop lets the button take focus, so Return or Space can press it from the
            // keyboard.
            TabStop = true;
            DoubleBuffered = true;
            BackColor = IconPainter.Ink;
            // An 8 ms interval drives the hover fade, and the timer runs only while the color is
            // still moving.
            animationTimer = new Timer {Interval = 8};
            animationTimer.Tick += HandleTick;
            MouseEnter += HandleMouseEnter;
            MouseLeave += HandleMouseLeave;
            Click += HandleClick;
            KeyDown += HandleKeyDown;
        }
        private void Activate() {
            if (isMinimize) {
                // FindForm returns the form that contains this control, so the button acts on
                // whichever form it was added to.
                FindForm().WindowState = FormWindowState.Minimized;
            } else {
                FindForm().Close();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The timer is not a child in Controls, so base disposal does not reach it and it
                // is released here.
                animationTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(BackColor);
            IconPainter.ApplyHighQualityRendering(e.Graphics);
            using (Pen pen = new Pen(ColorExtractor.Blend(IconPainter.Gray, Color.White, hoverProgress), 1.25f)) {
                float centerX = Width / 2f;
                float centerY = Height / 2f;
                if (isMinimize) {
                    e.Graphics.DrawLine(pen, centerX - 4.3f, centerY, centerX + 4.3f, centerY);
                } else {
                    e.Graphics.DrawLine(pen, centerX - 4.3f, centerY - 4.3f, centerX + 4.3f, centerY + 4.3f);
                    e.Graphics.DrawLine(pen, centerX + 4.3f, centerY - 4.3f, centerX - 4.3f, centerY + 4.3f);
                }
            }
        }

        private void HandleTick(object sender, EventArgs e) {
            hoverProgress = (float)Easing.Damp(hoverProgress, hovered ? 1 : 0, 25, 0.008);
            Invalidate();
            // The fade counts as finished within 0.005 of the target. hoverProgress is not snapped
            // to 0 or 1, so the last frame can sit very slightly short of the target.
            if (Math.Abs(hoverProgress - (hovered ? 1 : 0)) < 0.005) {
                animationTimer.Stop();
            }
        }

        private void HandleMouseEnter(object sender, EventArgs e) {
            hovered = true;
            animationTimer.Start();
        }

        private void HandleMouseLeave(object sender, EventArgs e) {
            hovered = false;
            animationTimer.Start();
        }

        private void HandleClick(object sender, EventArgs e) {
            this.Activate();
        }

        private void HandleKeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space) {
                this.Activate();
            }
        }
    }
}
