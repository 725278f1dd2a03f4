/*
 * Shows a borderless, rounded picker that fades in and lets the user filter options by typing,
 * then choose one by click or Enter. Each paint recomputes the filtered list, draws at most five
 * rows from the scroll offset and records their rectangles in hitAreas. The click handler searches
 * hitAreas for the clicked row. Choosing an option invokes the callback and closes the window.
 */
namespace App.LiveMonitor {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;

    public class SearchWindow : Form {
        readonly List<ZoneOption> options;
        readonly Action<ZoneOption> onSelect;
        readonly TextBox searchBox;
        readonly string title;
        int scrollOffset;
        /// <summary>
        /// Rebuilt on every paint, so clicks map to the rows as they were last drawn.
        /// </summary>
        readonly List<KeyValuePair<RectangleF, ZoneOption>> hitAreas = new List<KeyValuePair<RectangleF, ZoneOption>>();
        Timer fadeTimer;

        public SearchWindow(string title, IEnumerable<ZoneOption> options, Action<ZoneOption> onSelect) {
            this.title = title;
            this.options = options.ToList();
            this.onSelect = onSelect;
            ClientSize = new Size(510, 510);
            Text = Localization.StringTable.CachedString182();
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.None;
            BackColor = IconPainter.Ink;
            DoubleBuffered = true;
            ShowInTaskbar = false;
            using (GraphicsPath path = TextPainter.CreateRoundedPath(ClientRectangle, 20))
                Region = new Region(path);
            searchBox = new TextBox { Left = 46, Top = 89, Width = 415, BorderStyle = BorderStyle.None, BackColor = IconPainter.Card, ForeColor = IconPainter.White, Font = new Font(TextPainter.FontName, 12) };
            Controls.Add(searchBox);
            // Resetting the offset keeps it from pointing past the end of a shorter filtered list.
            searchBox.TextChanged += (sender, args) => { scrollOffset = 0; Invalidate(); };
            searchBox.KeyDown += (sender, args) => {
                if (args.KeyCode == Keys.Escape) Close();
                if (args.KeyCode == Keys.Return) {
                    // Enter picks the topmost visible row, which is not necessarily the first
                    // match.
                    var item = FilteredOptions().Skip(scrollOffset).FirstOrDefault();
                    if (item != null) { onSelect(item); Close(); }
                }
            };
            // Each wheel notch moves one row, clamped to 0 through count minus 5. With 8 matches
            // the offset stays within 0 to 3, so the last page still shows five rows.
            MouseWheel += (sender, args) => { scrollOffset = Math.Max(0, Math.Min(Math.Max(0, FilteredOptions().Count - 5), scrollOffset + (args.Delta > 0 ? -1 : 1))); Invalidate(); };
            MouseClick += (sender, args) => {
                // The top-right corner around the close icon drawn at x 466 acts as a close
                // button.
                if (args.X > 451 && args.Y < 64) { Close(); return; }
                foreach (var item in hitAreas)
                    if (item.Key.Contains(args.Location)) { onSelect(item.Value); Close(); break; }
            };
            fadeTimer = new Timer { Interval = 16 };
            Opacity = 0;
            // Opacity rises by 0.14 every 16 ms tick, so it reaches full opacity on the eighth
            // tick, about 128 ms after showing.
            fadeTimer.Tick += (sender, args) => { Opacity = Math.Min(1, Opacity + .14); if (Opacity >= 1) fadeTimer.Stop(); };
            Shown += (sender, args) => { fadeTimer.Start(); searchBox.Focus(); };
            // The textbox font was created in this constructor, so it is disposed along with the
            // form.
            Disposed += (sender, args) => { fadeTimer.Dispose(); searchBox.Font.Dispose(); };
        }

        List<ZoneOption> FilteredOptions() {
            var query = searchBox.Text.Trim();
            // Matches the trimmed query as a culture-aware, case-insensitive substring of name,
            // detail and key joined with a separator. An empty query matches every option, because
            // IndexOf returns 0 for an empty string.
            return options.Where(option => (option.Name + Localization.StringTable.Es() + option.Detail + Localization.StringTable.Es() + option.Key).IndexOf(query, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            var g = e.Graphics;
            IconPainter.ApplyHighQualityRendering(g);
            TextPainter.DrawText(g, title, 27, 20, 420, 40, 21, IconPainter.White, true, false, false, false);
            IconPainter.DrawIcon(g, Localization.StringTable.CachedString101(), new RectangleF(466, 29, 18, 18), IconPainter.Gray, 1.7f);
            // Input bar
            TextPainter.FillRoundedRect(g, new RectangleF(26, 75, 458, 53), IconPainter.Card, 12);
            IconPainter.DrawIcon(g, Localization.StringTable.fF(), new RectangleF(28, 91, 15, 15), IconPainter.Gray, 1.7f);
            hitAreas.Clear();
            var items = FilteredOptions();
            int top = 146;
            // Rows are 61 pixels high on a 67 pixel pitch starting at 146, so five rows span 146
            // to 475.
            foreach (var option in items.Skip(scrollOffset).Take(5)) {
                var bounds = new RectangleF(26, top, 458, 61);
                TextPainter.FillRoundedRect(g, bounds, IconPainter.Card, 11);
                TextPainter.DrawText(g, option.Name, 41, top + 3, 425, 30, 12, IconPainter.White, true, false, false, true);
                TextPainter.DrawText(g, option.Detail, 41, top + 32, 425, 23, 8.5f, IconPainter.Gray, false, false, false, false);
                hitAreas.Add(new KeyValuePair<RectangleF, ZoneOption>(bounds, option));
                top += 67;
            }
            // Marks that there are more matches than fit in five rows, whatever the current scroll
            // position.
            if (items.Count > 5) TextPainter.DrawText(g, Localization.StringTable.Hs(), 470, 464, 18, 24, 12, IconPainter.Gray, false, true, false, false);
            using (var pen = new Pen(IconPainter.Line)) {
                // The half-pixel inset keeps the one-pixel outline inside the rounded region set
                // in the constructor.
                using (var inset = TextPainter.CreateRoundedPath(new RectangleF(.5f, .5f, Width - 1, Height - 1), 20)) g.DrawPath(pen, inset);
            }
        }
    }
}
