/*
 * Holds the dock's placement options and turns them into a screen rectangle and an outline shape.
 * ComputePosition calls Normalize first, which clamps every numeric option into range and resets
 * an unknown edge to the default. CreateOutline builds a shape that matches the chosen edge or
 * floating mode. Offsets and floating coordinates are percentages of the available space.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using App;

namespace ActionBar {
    public sealed class DockSettings {
        /// <summary>
        /// IsSideEdge is true for the two edges that ComputePosition docks to the left and right
        /// sides.
        /// </summary>
        public bool CompactSides = false; public bool FloatingPlaced = false; public bool Floating = false; public int FloatY; internal bool IsSideEdge() { return Edge == global::Localization.StringTable.CachedString197() || Edge == global::Localization.StringTable.CachedString232(); }
        internal void Normalize() {
            Settings = true;
            // Runs once: the old default side sizes 340 and 600 become 224 and 440 while
            // customised values are kept, and CompactSides then stops it from repeating.
            if (!CompactSides) { if (SideWidth == 340) SideWidth = 224; if (SideHeight == 600) SideHeight = 440; CompactSides = true; }
            FloatWidth = Math.Max(360, Math.Min(760, FloatWidth)); FloatHeight = Math.Max(186, Math.Min(420, FloatHeight));
            FloatX = Math.Max(0, Math.Min(100, FloatX)); FloatY = Math.Max(0, Math.Min(100, FloatY));
            SideWidth = Math.Max(200, Math.Min(320, SideWidth)); SideHeight = Math.Max(420, Math.Min(620, SideHeight));
            if (!new[] { global::Localization.StringTable.CachedString195(), global::Localization.StringTable.CachedString196(), global::Localization.StringTable.CachedString197(), global::Localization.StringTable.CachedString232() }.Contains(Edge)) Edge = global::Localization.StringTable.CachedString195(); Offset = Math.Max(5, Math.Min(95, Offset));
            Gap = Math.Max(6, Math.Min(70, Gap)); Scale = Math.Max(80, Math.Min(130, Scale)); HoverDelay = Math.Max(50, Math.Min(600, HoverDelay));
        }
        internal Color ShadowColor() { return Color.Black; }
        public string Edge = global::Localization.StringTable.CachedString195(); public bool Clock = true, Bell = true, Eye = true, Weather = true, Music = true, Settings = true; public bool Capture = true, Recognize = true, Translate = true, Voice = true, Obs = true; public int Offset = 50, Gap = 14, Scale = 100, HoverDelay = 90, FloatWidth = 520, FloatHeight = 186, FloatX = 50, SideWidth = 224, SideHeight = 440;
    }
    static class DockLayout {
        internal static Rectangle ComputePosition(Rectangle area, Size size, DockSettings settings, bool useSize = false) {
            settings.Normalize();
            // Docked mode uses no gap, and x centres the item at Offset percent of the width:
            // width 1920, Offset 50 and an item 400 wide give x 760.
            var gap = settings.Floating ? settings.Gap : 0; var x = area.Left + (int)(area.Width * settings.Offset / 100f) - size.Width / 2; var y = area.Top + gap;
            if (settings.Floating) {
                var width = useSize ? size.Width : (settings.IsSideEdge() ? settings.SideWidth : settings.FloatWidth);
                var height = useSize ? size.Height : (settings.IsSideEdge() ? settings.SideHeight : settings.FloatHeight);
                // FloatX spreads the box over the free width inside the gaps: area 1920, box 520,
                // gap 14 and FloatX 50 give 14 + 686 = 700.
                var left = area.Left + gap + (int)(Math.Max(0, area.Width - width - 2 * gap) * settings.FloatX / 100f);
                var top = area.Top + gap + (int)(Math.Max(0, area.Height - height - 2 * gap) * settings.FloatY / 100f);
                // Side edges align the item to the box's left or right side and centre it
                // vertically; other edges centre it horizontally at the box's top.
                x = settings.IsSideEdge() ? (settings.Edge == global::Localization.StringTable.CachedString232() ? left + width - size.Width : left) : left + width / 2 - size.Width / 2;
                y = settings.IsSideEdge() ? top + height / 2 - size.Height / 2 : top;
            }
            else if (settings.Edge == global::Localization.StringTable.CachedString196()) y = area.Bottom - size.Height - gap; else if (settings.Edge == global::Localization.StringTable.CachedString197() || settings.Edge == global::Localization.StringTable.CachedString232()) { x = settings.Edge == global::Localization.StringTable.CachedString197() ? area.Left + gap : area.Right - size.Width - gap; y = area.Top + (int)(area.Height * settings.Offset / 100f) - size.Height / 2; }
            // The final clamp keeps the rectangle inside the area; an item larger than the area is
            // pinned to its left or top.
            return new Rectangle(Math.Max(area.Left, Math.Min(area.Right - size.Width, x)), Math.Max(area.Top, Math.Min(area.Bottom - size.Height, y)), size.Width, size.Height);
        }
        internal static GraphicsPath CreateOutline(float width, float height, DockSettings display, float scale = 1f) {
            if (display.Floating) return TextPainter.CreateRoundedPath(new RectangleF(1, 1, width - 2, height - 2), Math.Min(22, height / 2));
            if (display.Edge == global::Localization.StringTable.CachedString195()) return IconPainter.CreateTagPath(width, height, scale);
            var rect = new RectangleF(1, 1, width - 2, height - 2);
            // Winding fill lets the added corner rectangle merge with the rounded shape instead of
            // cutting a hole where the two overlap.
            var path = TextPainter.CreateRoundedPath(rect, Math.Min(20, height / 2)); path.FillMode = FillMode.Winding;
            var radius = Math.Min(20, height / 2);
            // The rectangle squares off the corners on the docked side. Any edge not matched above
            // falls into the right-side case.
            if (display.Edge == global::Localization.StringTable.CachedString196()) path.AddRectangle(new RectangleF(1, height - radius, width - 2, radius));
            else if (display.Edge == global::Localization.StringTable.CachedString197()) path.AddRectangle(new RectangleF(0, 1, radius, height - 2));
            else path.AddRectangle(new RectangleF(width - radius, 1, radius, height - 2));
            return path;
        }
    }
}
