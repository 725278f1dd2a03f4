/*
 * Computes the bounds of the toolbar's parts from the toolbar width, placing each at a fixed
 * offset from the centre, 2 pixels from the top and 30 pixels tall.
 */
using System;

namespace App.LiveMonitor
{
    public static class ToolbarLayout
    {
        public static System.Drawing.RectangleF TimeFieldBounds(float width)
        {
            // At width 400 this starts at x 110, 90 pixels left of the centre at 200.
            return new System.Drawing.RectangleF(width / 2f - 90f, 2f, 60f, 30f);
        }
        public static System.Drawing.RectangleF MinusButtonBounds(float width)
        {
            return new System.Drawing.RectangleF(width / 2f - 25f, 2f, 22f, 30f);
        }
        public static System.Drawing.RectangleF PlusButtonBounds(float width)
        {
            return new System.Drawing.RectangleF(width / 2f + 3f, 2f, 22f, 30f);
        }

        public static System.Drawing.RectangleF ProgressBarBounds(float width, float progress)
        {
            // At progress 1 the bar sits 29 pixels right of centre, and at progress 0 it sits 8
            // pixels further right.
            return new System.Drawing.RectangleF(width / 2f + 29f + 8f * (1f - progress), 2f, 40f, 30f);
        }
        public static System.Drawing.RectangleF ClockIconBounds(float width, float reveal)
        {
            // Reveal is clamped to 0..1, so the icon moves at most 18 pixels right of its base
            // position.
            return new System.Drawing.RectangleF(width / 2f + 90f + 18f * Math.Max(0f, Math.Min(1f, reveal)), 2f, 28f, 30f);
        }
        public static float SeparatorX(float width)
        {
            return width / 2f + 77f;
        }
    }
}
