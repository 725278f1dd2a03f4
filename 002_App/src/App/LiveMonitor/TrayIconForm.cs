/*
 * CountdownState reports seconds left, either as a stored value while no end time is set or as the
 * time until End, which never drops below zero. TrayIconForm is a borderless, topmost window that
 * does not take focus when shown. Each UpdateIcon call repaints the icon into an off-screen canvas
 * at the requested scale and colour, then presents it at the given screen position. A left
 * double-click asks the owning MainForm to leave ghost mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Localization;

namespace App.LiveMonitor
{
    public class CountdownState
    {
        public DateTime? End;
        public double Left;
        public bool Paused;
        public CountdownState(int minutes)
        {
            // Left holds seconds, so 25 minutes is stored as 1500.
            Left = minutes * 60;
        }
        public double Remaining
        {
            get
            {
                if (!End.HasValue) return Left;
                // Once End is set, Left is no longer read, and the count follows the wall clock in
                // UTC.
                return Math.Max(0, (End.Value - DateTime.UtcNow).TotalSeconds);
            }
        }
    }
    public sealed class TrayIconForm : Form
    {
        private MainForm mainForm;
        private NativeMethods.DibCanvas canvas;
        public TrayIconForm(MainForm owner)
        {
            mainForm = owner;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Text = StringTable.fV();
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
            MouseDoubleClick += HandleDoubleClick;
        }
        protected override bool ShowWithoutActivation { get { return true; } }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 134742144;
                return createParams;
            }
        }
        public void UpdateIcon(int x, int y, float scale, Color color)
        {
            // The 30-unit square is scaled and rounded up, so a scale of 1.5 gives a 45-pixel
            // canvas.
            int size = (int)Math.Ceiling(30f * scale);
            // The canvas is reused until the size changes, and the old one is disposed before it
            // is replaced.
            if (canvas == null || canvas.Width != size)
            {
                if (canvas != null) canvas.Dispose();
                canvas = new NativeMethods.DibCanvas(size, size);
            }
            Graphics g = canvas.Graphics;
            // The transform is reset because ScaleTransform would otherwise multiply onto the
            // scale left by the previous call.
            g.ResetTransform();
            g.Clear(Color.FromArgb(1, 0, 0, 0));
            g.ScaleTransform(scale, scale);
            IconPainter.ApplyHighQualityRendering(g);
            IconPainter.DrawIcon(g, StringTable.eY(), new RectangleF(7, 7, 18, 18), color, 1.7f);
            // On the first call the window is shown with MainForm as its owner.
            if (!Visible) Show(mainForm);
            canvas.PresentTo(this, x, y);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) { if (canvas != null) canvas.Dispose(); canvas = null; }
            base.Dispose(disposing);
        }
        private void HandleDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) mainForm.ExitGhostMode();
        }
    }
}
