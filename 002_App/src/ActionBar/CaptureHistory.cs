/*
 * Keeps a folder of screen captures with in-memory thumbnails, and provides the full-screen
 * overlay that picks a capture region. CaptureHistory resolves its folder, copies files in from an
 * older folder, and loads the twenty newest. Add saves a PNG and keeps Entries newest-first and
 * capped at twenty. CaptureOverlay shows a dimmed screenshot and lets the user drag a rectangle,
 * then returns the cropped pixels through Selection with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using App;
using App.LiveMonitor;

namespace ActionBar {
    sealed class CaptureEntry : IDisposable { internal string FilePath; internal Bitmap Thumbnail; internal DateTime Created; public void Dispose() { if (Thumbnail != null) Thumbnail.Dispose(); } }
    sealed class CaptureHistory : IDisposable {
        readonly string folderPath; internal string FolderPath() { return folderPath; }
        /// <summary>
        /// Newest first, with at most twenty entries.
        /// </summary>
        internal readonly List<CaptureEntry> Entries = new List<CaptureEntry>();
        internal CaptureHistory(string folder = null) {
            // Preview mode uses the data directory; otherwise captures go under the user's
            // Pictures folder, two subfolders deep.
            folderPath = folder ?? (Program.Preview ? Path.Combine(Program.DataDir, global::Localization.StringTable.CachedString162()) : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), global::Localization.StringTable.CachedString182(), global::Localization.StringTable.Mt()));
            try {
                // This runs only for the default folder: matching files from an older folder under
                // the data directory are copied in, skipping names already present.
                if (folder == null) { var oldFolder = Path.Combine(Program.DataDir, global::Localization.StringTable.MU()); if (Directory.Exists(oldFolder)) { Directory.CreateDirectory(FolderPath()); foreach (var source in new DirectoryInfo(oldFolder).GetFiles(global::Localization.StringTable.Mu())) { var target = Path.Combine(FolderPath(), source.Name); if (!File.Exists(target)) File.Copy(source.FullName, target); } } }
                // The using block frees each file once its thumbnail exists, and Bitmap(Image,
                // Size) stretches to 120x68 without keeping the aspect ratio. Any exception ends
                // loading, and entries read so far are kept.
                if (Directory.Exists(FolderPath())) foreach (var file in new DirectoryInfo(FolderPath()).GetFiles(global::Localization.StringTable.Mu()).OrderByDescending(info => info.CreationTimeUtc).Take(20)) { using (var image = Image.FromFile(file.FullName)) Entries.Add(new CaptureEntry { FilePath = file.FullName, Created = file.CreationTime, Thumbnail = new Bitmap(image, new Size(120, 68)) }); }
            } catch (Exception ex) { Program.LogException(ex); }
        }
        internal void Add(Bitmap image) {
            // Six GUID characters after the UTC timestamp keep two captures made within the same
            // timestamp unit from sharing a name.
            Directory.CreateDirectory(FolderPath()); var path = Path.Combine(FolderPath(), global::Localization.StringTable.MV() + DateTime.UtcNow.ToString(global::Localization.StringTable.Mv()) + global::Localization.StringTable.ET() + Guid.NewGuid().ToString(global::Localization.StringTable.Jt()).Substring(0, 6) + global::Localization.StringTable.MW());
            // Saving comes first, so if Save throws, Entries is unchanged.
            image.Save(path, ImageFormat.Png); Entries.Insert(0, new CaptureEntry { FilePath = path, Created = DateTime.Now, Thumbnail = new Bitmap(image, new Size(120, 68)) });
            // Trimming disposes the dropped thumbnails but leaves their files on disk.
            while (Entries.Count > 20) { var last = Entries[Entries.Count - 1]; Entries.RemoveAt(Entries.Count - 1); last.Dispose(); }
        }
        public void Dispose() { foreach (var entry in Entries) entry.Dispose(); Entries.Clear(); }
    }
    sealed class CaptureOverlay : Form {
        readonly Bitmap source; readonly Bitmap dimmed; readonly Rectangle screenBounds; readonly AppSettings settings; readonly NativeMethods.FrameTimer frameTimer; Point dragStart, dragCurrent, lastPainted; bool dragging;
        internal Bitmap Selection;
        /// <summary>
        /// Orders the corners and clips the result to the image: start (100,50) and end (40,80)
        /// give (40,50,60,30).
        /// </summary>
        internal static Rectangle GetSelection(Point start, Point end, Size size) { return Rectangle.Intersect(new Rectangle(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Abs(start.X - end.X), Math.Abs(start.Y - end.Y)), new Rectangle(Point.Empty, size)); }
        internal CaptureOverlay(Bitmap screenshot, Rectangle bounds, AppSettings appSettings) {
            source = screenshot; screenBounds = bounds; settings = appSettings; AutoScaleMode = AutoScaleMode.None; FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; TopMost = true; StartPosition = FormStartPosition.Manual; Bounds = bounds; DoubleBuffered = true; Cursor = Cursors.Cross; KeyPreview = true; Text = global::Localization.StringTable.Mw();
            dimmed = new Bitmap(screenshot.Width, screenshot.Height, PixelFormat.Format32bppPArgb); using (var graphics = Graphics.FromImage(dimmed)) { graphics.DrawImageUnscaled(screenshot, 0, 0); using (var brush = new SolidBrush(Color.FromArgb(155, 4, 6, 12))) graphics.FillRectangle(brush, new Rectangle(Point.Empty, screenshot.Size)); }
            // MouseMove only records the point, and OnFrame does the redraw. A release under 3
            // pixels in either direction is ignored and the overlay stays open.
            frameTimer = new NativeMethods.FrameTimer(this, OnFrame) { Rate = 120 }; MouseDown += (sender, args) => { if (args.Button == MouseButtons.Right) { Close(); return; } if (args.Button != MouseButtons.Left) return; dragging = true; Capture = true; dragStart = dragCurrent = lastPainted = args.Location; Invalidate(); }; MouseMove += (sender, args) => { if (dragging) dragCurrent = args.Location; }; MouseUp += (object sender, MouseEventArgs args) => { if (!dragging || args.Button != MouseButtons.Left) return; dragCurrent = args.Location; Capture = false; dragging = false; var selection = GetSelection(dragStart, dragCurrent, source.Size); if (selection.Width < 3 || selection.Height < 3) { Invalidate(); return; } Selection = source.Clone(selection, PixelFormat.Format32bppPArgb); DialogResult = DialogResult.OK; Close(); };
        }
        /// <summary>
        /// The screenshot and Selection are not disposed here; the caller owns them.
        /// </summary>
        protected override void Dispose(bool disposing) { if (disposing) { frameTimer.Dispose(); dimmed.Dispose(); } base.Dispose(disposing); }
        /// <summary>
        /// Many mouse moves collapse into one redraw per frame. The dirty area joins the old and
        /// new rectangles, widened 36 pixels vertically to cover the size label drawn 32 pixels
        /// above the selection.
        /// </summary>
        void OnFrame() { if (!dragging || lastPainted == dragCurrent) return; var previous = GetSelection(dragStart, lastPainted, source.Size); var current = GetSelection(dragStart, dragCurrent, source.Size); var dirty = Rectangle.Union(previous, current); dirty.Inflate(4, 36); lastPainted = dragCurrent; Invalidate(dirty); Update(); }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) { if (keyData == Keys.Escape) { DialogResult = DialogResult.Cancel; Close(); return true; } return base.ProcessCmdKey(ref msg, keyData); }
        protected override void OnPaint(PaintEventArgs e) {
            var g = e.Graphics; g.DrawImage(dimmed, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel); var selection = GetSelection(dragStart, dragCurrent, source.Size);
            // Identical source and destination rectangles copy the undimmed pixels one-to-one. The
            // label is pinned to y 0 when the selection starts near the top.
            if (dragging && selection.Width > 0 && selection.Height > 0) { var visible = Rectangle.Intersect(selection, e.ClipRectangle); if (!visible.IsEmpty) g.DrawImage(source, visible, visible, GraphicsUnit.Pixel); using (var pen = new Pen(IconPainter.Mint, 1.5f)) g.DrawRectangle(pen, selection); TextPainter.DrawText(g, selection.Width + global::Localization.StringTable.Hr() + selection.Height, selection.X, Math.Max(0, selection.Y - 32), 160, 28, 10, Color.White, true, false, false, false); }
            // The banner is placed by converting monitor coordinates to form coordinates: a
            // monitor at x 1920 with width 2560 and an overlay starting at x 0 give left = 1920 +
            // (2560 - 440) / 2 = 2980.
            var screen = Screen.FromPoint(Cursor.Position).Bounds; var left = screen.Left - screenBounds.Left + (screen.Width - 440) / 2; var top = screen.Top - screenBounds.Top + 56; TextPainter.FillRoundedRect(g, new RectangleF(left, top, 440, 46), IconPainter.Ink, 16); TextPainter.DrawText(g, ZoneCatalog.LocalizeForLanguage(settings, global::Localization.StringTable.MX(), global::Localization.StringTable.Mx()), left, top, 440, 46, 12, IconPainter.White, true, true, false, false);
        }
    }
}
