/*
 * A borderless, owner-drawn button painted as a rounded rectangle. The fill is picked in priority
 * order: selected, then accent, then hovered, then the default card color. Disabled overrides both
 * fill and text color, and focus adds an inset outline. The hovered flag comes from mouse enter
 * and leave events, each of which triggers a repaint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using App;

namespace ActionBar
{
    internal sealed class FlatButton : Button
    {
        /// <summary>
        /// These are plain fields, so setting them repaints nothing until the control is next
        /// invalidated.
        /// </summary>
        internal bool IsSelected, IsAccent;
        private bool hovered;

        internal FlatButton(string text)
        {
            Text = text;
            Cursor = Cursors.Hand;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            Font = new Font(TextPainter.FontName, 10f, FontStyle.Bold);
            // Full user painting with double buffering means OnPaint draws every pixel and the
            // base Button look never shows.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            MouseEnter += delegate { hovered = true; Invalidate(); };
            MouseLeave += delegate { hovered = false; Invalidate(); };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            IconPainter.ApplyHighQualityRendering(g);
            g.Clear(BackColor);
            Color fill = IsSelected ? IconPainter.Mint : IsAccent ? Color.FromArgb(34, 60, 51)
                : hovered ? Color.FromArgb(37, 42, 53) : IconPainter.Card;
            if (!Enabled) fill = Color.FromArgb(27, 30, 38);
            // The 1-pixel reduction keeps the right and bottom edges of the shape inside the
            // control.
            TextPainter.FillRoundedRect(g, new RectangleF(0, 0, Width - 1, Height - 1), fill, 10);
            TextPainter.DrawText(g, Text, 12, 0, Width - 24, Height, 10, !Enabled ? IconPainter.Gray
                : IsSelected ? IconPainter.Ink : IsAccent ? IconPainter.Mint : IconPainter.White, true, true, false, false);
            if (Focused)
            {
                // The ring sits 2 pixels inside the fill, with a radius of 9 instead of 10, so it
                // follows the outer corners.
                using (Pen pen = new Pen(IconPainter.Mint))
                using (GraphicsPath path = TextPainter.CreateRoundedPath(new RectangleF(2f, 2f, Width - 5, Height - 5), 9f))
                    g.DrawPath(pen, path);
            }
        }
    }
}
