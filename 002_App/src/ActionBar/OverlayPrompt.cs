/*
 * Runs an on-screen guided hint and holds the parsing and formatting helpers around it.
 * HintController polls every 33 ms and asks the owner form for the bounds of the panel that fits
 * the current mode. It then drives a layered full-screen OverlayForm, which dims everything except
 * that panel, and a HintBubble placed beside the panel. Clicks on the overlay come back to the
 * controller, which acts only when they land inside the target. Finishing a hint records the
 * account in settings, saves them, and disposes both windows; static helpers read dictionary data,
 * compare versions, quote fields and step a spring animation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ActionBar;
using App.LiveMonitor;
using Localization;

namespace ActionBar {
    /// <summary>
    /// FindIndexAt hit-tests against Bounds, and ParsePage never leaves Number below zero.
    /// </summary>
    internal sealed class PageItem {
        internal string Title;
        internal int Number;
        internal bool IsActive;
        internal RectangleF Bounds;
    }
}

namespace App.Core {
    internal static class PageList {
        /// <summary>
        /// PageKeys is indexed by the kind argument of LoadPages, so its length sets the valid
        /// range for kind.
        /// </summary>
        internal static readonly string[] PageKeys = new[] { StringTable.Qj(), StringTable.QK(), StringTable.Qk() };
        internal static readonly string[] StatusKeys = new[] { StringTable.QL(), StringTable.Ql(), StringTable.ow() };
        internal static readonly string[] ModeKeys = new[] { StringTable.QM(), StringTable.Qm(), StringTable.QN() };

        internal static List<PageItem> LoadPages(Dictionary<string, object> data, int kind) {
            // Kind is checked before it indexes PageKeys, so an out-of-range value fails here
            // instead of with an IndexOutOfRangeException.
            if (kind < 0 || kind >= PageKeys.Length) { throw new ArgumentOutOfRangeException(StringTable.Qf()); }
            // Pages are read from a nested section of the data, and each entry dictionary is
            // turned into a PageItem by ParsePage.
            var section = JsonReader.GetObject(data, StringTable.Pb()); var pages = global::ActionBar.MainForm.GetObjectList(section, PageKeys[kind]);
            return pages.Select(ParsePage).ToList();
        }

        /// <summary>
        /// Scans in list order and returns the first item whose bounds contain the point, so the
        /// earlier item wins where bounds overlap; an empty list or a miss gives -1.
        /// </summary>
        internal static int FindIndexAt(IList<PageItem> items, Point point) { for (var index = 0; index < items.Count; index++) if (items[index].Bounds.Contains(point)) return index; return -1; }

        /// <summary>
        /// An inactive item always gets the same fixed text, whatever its number. For an active
        /// item the number is formatted with the invariant culture and a suffix is added: mode 1
        /// selects one pair of suffixes and any other mode the other pair, with the singular form
        /// only when Number is exactly 1. For example, Number 1 with mode 1 appends QI, and Number
        /// 3 with mode 0 appends Qg.
        /// </summary>
        internal static string FormatCount(PageItem item, int mode) {
            if (!item.IsActive) return StringTable.pY();
            return item.Number.ToString(StringTable.QG(), CultureInfo.InvariantCulture) + (mode == 1 ? (item.Number == 1 ? StringTable.QI() : StringTable.Qh()) : (item.Number == 1 ? StringTable.QH() : StringTable.Qg()));
        }

        /// <summary>
        /// Keeps only the two recognised kinds from a list value, removes duplicates while keeping
        /// first-seen order, maps each to its output form and joins them with a separator.
        /// </summary>
        internal static string ReadKinds(Dictionary<string, object> data) {
            object raw;
            var values = data != null && data.TryGetValue(StringTable.Nq(), out raw) ? raw as System.Collections.IEnumerable : null;
            var kinds = values != null ? values.Cast<object>().Select(new Func<object, string>(Convert.ToString)).Where(IsKnownKind).Distinct().Select(MapKind).ToList() : new List<string>();
            // The single-string fallback is used only when the list is missing or yields no
            // recognised kind; it maps its value the same way MapKind does, and an unknown value
            // leaves the result empty.
            if (kinds.Count == 0) { var fallback = JsonReader.GetString(data, StringTable.NQ()); if (fallback == StringTable.eu()) { kinds.Add(StringTable.kY()); } else if (fallback == StringTable.CachedString77()) { kinds.Add(StringTable.gu()); } }
            return string.Join(StringTable.dr(), kinds);
        }

        /// <summary>
        /// Number is parsed as an invariant integer; negatives clamp to 0 and unparsable text
        /// becomes 0, so "-5" gives 0, "12" gives 12 and "abc" gives 0. IsActive is true only for a
        /// stored bool true, so a string such as "true" counts as false.
        /// </summary>
        private static PageItem ParsePage(Dictionary<string, object> data) {
            int number; object active;
            return new PageItem { Title = JsonReader.GetString(data, StringTable.Qi()), Number = int.TryParse(JsonReader.GetString(data, StringTable.oY()), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out number) ? Math.Max(0, number) : 0, IsActive = data.TryGetValue(StringTable.QJ(), out active) && active is bool && (bool)active };
        }

        private static bool IsKnownKind(string kind) { return kind == StringTable.eu() || kind == StringTable.CachedString77(); }
        /// <summary>
        /// Any input other than the first recognised kind maps to the second, so callers must
        /// filter through IsKnownKind first, as ReadKinds does.
        /// </summary>
        private static string MapKind(string kind) { return kind == StringTable.eu() ? StringTable.kY() : StringTable.gu(); }
    }

    internal static class ValueHelper {
        /// <summary>
        /// A null dictionary yields a fixed default string instead of reaching JsonReader.
        /// </summary>
        internal static string GetString(Dictionary<string, object> data, string key) { return data != null ? JsonReader.GetString(data, key) : StringTable.CachedString3(); }

        /// <summary>
        /// When history is true every listed item is kept; otherwise only items whose flag is a
        /// stored bool true survive.
        /// </summary>
        internal static List<Dictionary<string, object>> FilterByHistory(Dictionary<string, object> data, bool history) {
            return global::ActionBar.MainForm.GetObjectList(data, StringTable.Qn()).Where(item => history || GetFlag(item, StringTable.oB())).ToList();
        }

        /// <summary>
        /// Only an actual boolean true counts; a missing key, null dictionary or non-bool value all
        /// give false.
        /// </summary>
        internal static bool GetFlag(Dictionary<string, object> data, string key) { object value; return data != null && data.TryGetValue(key, out value) && value is bool && (bool)value; }

        /// <summary>
        /// If either string fails to parse, a fixed result comes back without any comparison being
        /// made.
        /// </summary>
        internal static string CompareVersions(string left, string right) {
            Version first, second;
            if (!Version.TryParse(left, out first) || !Version.TryParse(right, out second)) { return StringTable.pF(); }
            // Version reports missing Build and Revision parts as -1, so they are normalised to 0.
            // Without this, "1.2" would compare below "1.2.0"; with it, the two compare equal.
            first = new Version(first.Major, first.Minor, Math.Max(0, first.Build), Math.Max(0, first.Revision)); second = new Version(second.Major, second.Minor, Math.Max(0, second.Build), Math.Max(0, second.Revision));
            var result = first.CompareTo(second);
            // A negative CompareTo result means left is lower, zero means equal and positive means
            // left is higher; each maps to its own fixed string.
            return result < 0 ? StringTable.QP() : (result == 0 ? StringTable.Qo() : StringTable.QO());
        }

        /// <summary>
        /// A null value is treated as the default empty-string value.
        /// </summary>
        internal static string QuoteField(string value) {
            value = value ?? StringTable.CachedString3();
            var trimmed = value.TrimStart();
            // The leading-character test uses the trimmed text, so leading whitespace cannot hide
            // a listed character, while the three prefix tests look at the untrimmed value.
            if ((trimmed.Length > 0 && StringTable.Qp().IndexOf(trimmed[0]) >= 0) || value.StartsWith(StringTable.QQ()) || value.StartsWith(StringTable.Qq()) || value.StartsWith(StringTable.ES()))
                value = StringTable.QR() + value;
            // Each occurrence of the delimiter inside the value is replaced first; only then is
            // the value wrapped between two delimiters, so the wrapping ones are not replaced.
            return StringTable.FR() + value.Replace(StringTable.FR(), StringTable.Qr()) + StringTable.FR();
        }

        /// <summary>
        /// Each value is quoted separately before joining, and an empty sequence gives an empty
        /// string.
        /// </summary>
        internal static string JoinQuoted(IEnumerable<string> values) { return string.Join(StringTable.QS(), values.Select(QuoteField)); }

        internal static string ModeLabel(Dictionary<string, object> data) { return GetString(data, StringTable.ha()) == StringTable.oA() ? StringTable.nL() : StringTable.bN(); }

        /// <summary>
        /// A null dictionary and a missing key both give the same default, and only a present key
        /// is read through GetString.
        /// </summary>
        internal static string GetStringOrDefault(Dictionary<string, object> data, string key) { return data == null || !data.ContainsKey(key) ? StringTable.On() : GetString(data, key); }
    }

    /// <summary>
    /// Pairs a heading and subheading with two label keys, each with its own fallback text. The
    /// keys are resolved against the language in the settings when the text is requested.
    /// </summary>
    internal sealed class LabelPair {
        internal readonly string Heading;
        internal readonly string Subheading;
        internal readonly string PrimaryLabel;
        internal readonly string PrimaryFallback;
        internal readonly string SecondaryLabel;
        internal readonly string SecondaryFallback;

        internal LabelPair(string heading, string subheading, string primaryLabel, string primaryFallback, string secondaryLabel, string secondaryFallback) {
            Heading = heading;
            Subheading = subheading;
            PrimaryLabel = primaryLabel;
            PrimaryFallback = primaryFallback;
            SecondaryLabel = secondaryLabel;
            SecondaryFallback = secondaryFallback;
        }

        internal string GetPrimaryText(AppSettings settings) { return ZoneCatalog.LocalizeForLanguage(settings, PrimaryLabel, PrimaryFallback); }
        internal string GetSecondaryText(AppSettings settings) { return ZoneCatalog.LocalizeForLanguage(settings, SecondaryLabel, SecondaryFallback); }
    }

    internal static class LabelSets {
        /// <summary>
        /// Fixed table of label sets. Callers address entries by array position, so reordering
        /// changes which set an index means.
        /// </summary>
        internal static readonly LabelPair[] Entries = new[] {
            new LabelPair(StringTable.Qs(), StringTable.CachedString202(), StringTable.QT(), StringTable.Qt(), StringTable.QU(), StringTable.Qu()), new LabelPair(StringTable.QV(), StringTable.CachedString232(), StringTable.Qv(), StringTable.QW(), StringTable.Qw(), StringTable.QX()),
            new LabelPair(StringTable.CachedString179(), StringTable.fE(), StringTable.Qx(), StringTable.QY(), StringTable.Qy(), StringTable.QZ()), new LabelPair(StringTable.CachedString172(), StringTable.CachedString172(), StringTable.Qz(), StringTable.qA(), StringTable.qa(), StringTable.qB()),
            new LabelPair(StringTable.CachedString202(), StringTable.CachedString202(), StringTable.qb(), StringTable.qC(), StringTable.qc(), StringTable.qD()), new LabelPair(StringTable.CachedString207(), StringTable.CachedString208(), StringTable.CachedString209(), StringTable.CachedString210(), StringTable.qd(), StringTable.qE()),
            new LabelPair(StringTable.qe(), StringTable.ff(), StringTable.qF(), StringTable.qf(), StringTable.qG(), StringTable.qg()), new LabelPair(StringTable.CachedString167(), StringTable.CachedString234(), StringTable.CachedString367(), StringTable.CachedString368(), StringTable.qH(), StringTable.qh()),
            new LabelPair(StringTable.CachedString131(), StringTable.CachedString131(), StringTable.qI(), StringTable.qi(), StringTable.qJ(), StringTable.qj()), new LabelPair(StringTable.CachedString268(), StringTable.CachedString268(), StringTable.qK(), StringTable.qk(), StringTable.qL(), StringTable.ql()),
            new LabelPair(StringTable.CachedString365(), StringTable.CachedString268(), StringTable.qM(), StringTable.qm(), StringTable.qN(), StringTable.qn()), new LabelPair(StringTable.qO(), StringTable.CachedString234(), StringTable.CachedString373(), StringTable.dF(), StringTable.qo(), StringTable.qP()),
            new LabelPair(StringTable.CachedString142(), StringTable.CachedString131(), StringTable.CachedString132(), StringTable.CachedString133(), StringTable.qp(), StringTable.qQ()), new LabelPair(StringTable.qq(), StringTable.CachedString98(), StringTable.CachedString99(), StringTable.CachedString100(), StringTable.qR(), StringTable.qr()),
            new LabelPair(StringTable.qS(), StringTable.CachedString172(), StringTable.qs(), StringTable.mQ(), StringTable.qT(), StringTable.qt()), new LabelPair(StringTable.qU(), StringTable.CachedString208(), StringTable.qu(), StringTable.qV(), StringTable.qv(), StringTable.qW()),
            new LabelPair(StringTable.CachedString77(), StringTable.CachedString77(), StringTable.qw(), StringTable.qX(), StringTable.qx(), StringTable.qY()),
        };
    }

    internal static class WindowGeometry {
        /// <summary>
        /// An empty account never counts as not guided, and a null list is treated as empty, so any
        /// non-empty account is reported until MarkAccount adds it.
        /// </summary>
        internal static bool IsNotGuided(AppSettings settings, string account) { return !string.IsNullOrEmpty(account) && !(settings.GuidedAccounts ?? new List<string>()).Contains(account); }

        internal static bool IsNotEyeHinted(AppSettings settings, string account) { return !string.IsNullOrEmpty(account) && !(settings.EyeHintAccounts ?? new List<string>()).Contains(account); }

        /// <summary>
        /// Records the account in the eye-hint list or the guided list, creating the list lazily
        /// and never adding duplicates; an empty account is a no-op.
        /// </summary>
        internal static void MarkAccount(AppSettings settings, string account, bool eyeHint) {
            if (string.IsNullOrEmpty(account)) return;
            if (eyeHint) { if (settings.EyeHintAccounts == null) settings.EyeHintAccounts = new List<string>(); if (!settings.EyeHintAccounts.Contains(account)) settings.EyeHintAccounts.Add(account); }
            else { if (settings.GuidedAccounts == null) settings.GuidedAccounts = new List<string>(); if (!settings.GuidedAccounts.Contains(account)) settings.GuidedAccounts.Add(account); }
        }

        /// <summary>
        /// Uses the default bubble size of 398 by 184.
        /// </summary>
        internal static Rectangle PlaceBubble(Rectangle anchor, Rectangle area) { return PlaceBubbleSized(anchor, area, new Size(398, 184)); }

        /// <summary>
        /// Centres the bubble under the anchor, flips it above when it would overflow the bottom,
        /// and clamps it 12 px inside the area. Example: area (0,0,1920,1080), anchor
        /// (100,900,200,100). Width is 398 and left is max(12, min(1510, 1)) = 12. Top starts at
        /// 1018, but 1018+184 &gt; 1068, so it flips to 900-184-18 = 698 and stays there after
        /// clamping.
        /// </summary>
        internal static Rectangle PlaceBubbleSized(Rectangle anchor, Rectangle area, Size size) {
            // Size shrinks to the area minus a 12 px margin on each side when the area is smaller
            // than requested.
            var width = Math.Min(size.Width, area.Width - 24); var height = Math.Min(size.Height, area.Height - 24);
            var left = Math.Max(area.Left + 12, Math.Min(area.Right - width - 12, anchor.Left + anchor.Width / 2 - width / 2));
            var top = anchor.Bottom + 18;
            if (top + height > area.Bottom - 12) top = anchor.Top - height - 18;
            top = Math.Max(area.Top + 12, Math.Min(area.Bottom - height - 12, top));
            return new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// Paints the full-screen dimming layer with a framed hole over the target.
        /// </summary>
        internal static void DrawDimmer(Graphics graphics, Size size, Rectangle hole, byte alpha) {
            graphics.ResetTransform();
            graphics.ResetClip();
            // SourceCopy makes Clear and the hole fill replace pixels instead of blending over the
            // previous frame. Every pixel, including those in the hole, keeps an alpha of at least
            // 1, so none is fully transparent; HandleClick depends on clicks inside the target
            // reaching the overlay.
            graphics.CompositingMode = CompositingMode.SourceCopy;
            graphics.Clear(Color.FromArgb(Math.Max(1, (int)alpha), 0, 0, 0));
            if (!hole.IsEmpty) { using (var brush = new SolidBrush(Color.FromArgb(1, 0, 0, 0))) graphics.FillRectangle(brush, hole); }
            // Blending is restored before the frame is drawn, so the pen is antialiased over the
            // dim layer. The frame is inflated 5 px so it sits outside the hole.
            graphics.CompositingMode = CompositingMode.SourceOver;
            if (!hole.IsEmpty) { var frame = hole; frame.Inflate(5, 5); using (var pen = new Pen(IconPainter.Mint, 2f)) graphics.DrawRectangle(pen, frame); }
        }
    }

    internal sealed class OverlayForm : Form {
        /// <summary>
        /// Win32 extended styles: tool window (no taskbar or Alt+Tab entry), layered, and
        /// no-activate.
        /// </summary>
        private const int WsExToolWindow = 0x80;
        private const int WsExLayered = 0x80000;
        private const int WsExNoActivate = 0x8000000;

        /// <summary>
        /// The canvas is reused between renders; the three fields after it cache the last render,
        /// so unchanged frames are skipped.
        /// </summary>
        private NativeMethods.DibCanvas canvas;
        private Rectangle holeBounds;
        private Rectangle screenBounds;
        private byte alpha;
        /// <summary>
        /// Receives the click position in screen coordinates and a click count of 1 or 2.
        /// </summary>
        private readonly Action<Point, int> onClick;

        internal OverlayForm() : this(null) { }

        internal OverlayForm(Action<Point, int> clickHandler) {
            onClick = clickHandler;
            Text = StringTable.qy();
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            AutoScaleMode = AutoScaleMode.None;
            // These styles make the form raise MouseClick and MouseDoubleClick, which carry the
            // click counts passed to onClick.
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
            MouseClick += OnOverlayClick;
            MouseDoubleClick += OnOverlayDoubleClick;
        }

        protected override bool ShowWithoutActivation { get { return true; } }

        protected override CreateParams CreateParams {
            get { var parameters = base.CreateParams; parameters.ExStyle |= WsExLayered | WsExToolWindow | WsExNoActivate; return parameters; }
        }

        /// <summary>
        /// 158 matches the highest alpha the controller fades up to outside RestoreEye mode.
        /// </summary>
        internal void ShowAt(Rectangle target) { Render(target, 158); }

        /// <summary>
        /// The virtual screen can start at negative coordinates when monitors sit left of or above
        /// the primary one. The hole is therefore shifted into canvas space; for example, with
        /// screen left -1920 a target at (-1800,100) becomes (120,100).
        /// </summary>
        internal void Render(Rectangle target, byte opacity) {
            var screen = SystemInformation.VirtualScreen; var hole = target;
            if (!hole.IsEmpty) hole.Offset(-screen.Left, -screen.Top);
            // The cache check runs after the hole is converted, so it compares values in the same
            // space the fields store.
            if (canvas != null && screenBounds == screen && holeBounds == hole && alpha == opacity) return;
            screenBounds = screen; holeBounds = hole; alpha = opacity;
            // The bitmap is reallocated only when the virtual screen size changes; a moving hole
            // or changing alpha reuses it.
            if (canvas == null || canvas.Width != screen.Width || canvas.Height != screen.Height) { if (canvas != null) canvas.Dispose(); canvas = new NativeMethods.DibCanvas(screen.Width, screen.Height); }
            WindowGeometry.DrawDimmer(canvas.Graphics, screen.Size, hole, opacity); canvas.PresentTo(this, screen.Left, screen.Top);
        }

        protected override void Dispose(bool disposing) { if (disposing && canvas != null) { canvas.Dispose(); canvas = null; } base.Dispose(disposing); }

        /// <summary>
        /// PointToScreen converts client coordinates into screen coordinates, the same space the
        /// controller compares against the target bounds.
        /// </summary>
        private void OnOverlayClick(object sender, MouseEventArgs e) { if (e.Button == MouseButtons.Left && onClick != null) onClick(PointToScreen(e.Location), 1); }
        private void OnOverlayDoubleClick(object sender, MouseEventArgs e) { if (e.Button == MouseButtons.Left && onClick != null) onClick(PointToScreen(e.Location), 2); }
    }

    /// <summary>
    /// Borderless, topmost rounded card. ComputeLayout fills the layout rectangles that OnPaint and
    /// the dismiss button use, and MeasureFit shrinks scale until the card fits its area.
    /// </summary>
    internal sealed class HintBubble : Form {
        private readonly AppSettings settings;
        private readonly Action onDismiss;
        private readonly Button dismissButton;
        internal string TitleText, BodyText, HeaderText;
        private RectangleF headerRect, titleRect, bodyRect, footerRect;
        /// <summary>
        /// Returns the rectangles in header, title, body, footer, button order, as they were after
        /// the last ComputeLayout.
        /// </summary>
        internal RectangleF[] LayoutRects() { return new[] { headerRect, titleRect, bodyRect, footerRect, buttonRect }; }
        private Rectangle buttonRect;
        /// <summary>
        /// Together with the texts and lastLanguage, these let UpdateContent skip relayout when
        /// nothing has changed.
        /// </summary>
        private int lastWidth, lastHeight;
        /// <summary>
        /// scale is set by MeasureFit; padding is rewritten by each ComputeLayout and read by
        /// OnPaint for its clip.
        /// </summary>
        private float scale = 1f, padding = 20f;
        private string lastLanguage = StringTable.CachedString3();

        internal HintBubble(AppSettings appSettings, Action dismiss) {
            settings = appSettings; onDismiss = dismiss;
            Text = StringTable.qZ();
            TitleText = HeaderText = BodyText = StringTable.CachedString3();
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = IconPainter.Ink;
            ForeColor = IconPainter.White;
            DoubleBuffered = true;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(398, 220);
            KeyPreview = true;
            // This initial font is swapped for a scaled one, and disposed, in UpdateContent.
            dismissButton = new Button { Text = ZoneCatalog.LocalizeForLanguage(appSettings, StringTable.qz(), StringTable.RA()), AutoEllipsis = true, FlatStyle = FlatStyle.Flat, BackColor = IconPainter.Card, ForeColor = IconPainter.White, Font = new Font(TextPainter.FontName, 9f, FontStyle.Bold), TabStop = true };
            dismissButton.FlatAppearance.BorderSize = 0; dismissButton.Click += OnDismissClick; Controls.Add(dismissButton);
            KeyDown += OnBubbleKeyDown;
        }

        internal Size MeasureSize(Graphics graphics, int maxWidth) { return MeasureFit(graphics, maxWidth, int.MaxValue); }

        /// <summary>
        /// Resets scale to 1, then makes up to four shrink passes while the height exceeds
        /// maxHeight minus 24. Each pass multiplies scale by the overshoot ratio, but by no less
        /// than 0.6. Example: maxHeight 400 and a first height of 500 give a factor of max(0.6,
        /// 372/500) = 0.744. After four passes the last size is returned even if it still does not
        /// fit.
        /// </summary>
        internal Size MeasureFit(Graphics graphics, int maxWidth, int maxHeight) {
            scale = 1f; var size = ComputeLayout(graphics, maxWidth);
            for (var attempt = 0; attempt < 4 && size.Height > maxHeight - 24; attempt++, size = ComputeLayout(graphics, maxWidth)) scale *= Math.Max(0.6f, (maxHeight - 28f) / size.Height);
            return size;
        }

        private Size ComputeLayout(Graphics graphics, int maxWidth) {
            // unit combines the DPI factor (never below 0.75) with scale. At 144 DPI and scale 1,
            // unit is 1.5 and padding is 30.
            var unit = Math.Max(0.75f, graphics.DpiX / 96f) * scale; padding = 20f * unit;
            // Width is the scaled 398 capped by the area minus 24, and never below 200.
            var width = Math.Min((int)Math.Ceiling(398f * unit), Math.Max(200, maxWidth - 24));
            var inner = width - 2f * padding; var gap = 8f * unit; var y = padding;
            SizeF text; float height; float buttonHeight; float buttonWidth;
            // Header, title and body stack from the top padding; each height is the rounded-up
            // wrapped text height plus a small margin, followed by the gap.
            text = TextPainter.MeasureTextWrapped(graphics, HeaderText, 8.5f * scale, true, inner); height = (float)Math.Ceiling(text.Height) + 2f * unit; headerRect = new RectangleF(padding, y, inner, height); y += height + gap;
            text = TextPainter.MeasureTextWrapped(graphics, TitleText, 16f * scale, true, inner); height = (float)Math.Ceiling(text.Height) + 3f * unit; titleRect = new RectangleF(padding, y, inner, height); y += height + gap;
            text = TextPainter.MeasureTextWrapped(graphics, BodyText, 10f * scale, false, inner); height = (float)Math.Ceiling(text.Height) + 4f * unit; bodyRect = new RectangleF(padding, y, inner, height); y += height + 18f * unit;
            // The button is at least 34 units tall. Its width is capped at inner minus 64 units,
            // and that cap wins over the 135-unit minimum when the card is narrow.
            buttonHeight = Math.Max(34f * unit, TextPainter.MeasureTextWrapped(graphics, dismissButton.Text, 9f * scale, true, inner).Height + 12f * unit); buttonWidth = Math.Min(inner - 64f * unit, Math.Max(135f * unit, TextPainter.MeasureTextWrapped(graphics, dismissButton.Text, 9f * scale, true, inner).Width + 26f * unit));
            // The button is right-aligned on the last row, and the footer text occupies a 60-unit
            // slot at the left of the same row.
            buttonRect = Rectangle.Round(new RectangleF(width - padding - buttonWidth, y, buttonWidth, buttonHeight)); footerRect = new RectangleF(padding, y, 60f * unit, buttonHeight);
            return new Size(width, (int)Math.Ceiling(y + buttonHeight + padding));
        }

        /// <summary>
        /// Returns the current Size unchanged when the texts, the area size and the settings
        /// language all match the last call. Otherwise it relocalises the button, remeasures, and
        /// resizes and repositions the controls.
        /// </summary>
        internal Size UpdateContent(string header, string title, string body, Rectangle area) {
            if (HeaderText == header && TitleText == title && BodyText == body && lastWidth == area.Width && lastHeight == area.Height && lastLanguage == settings.Language) return Size;
            HeaderText = header; TitleText = title; BodyText = body; lastWidth = area.Width; lastHeight = area.Height; lastLanguage = settings.Language; dismissButton.Text = ZoneCatalog.LocalizeForLanguage(settings, StringTable.qz(), StringTable.RA());
            // A Graphics from the form itself supplies the real DPI for measuring.
            Size size; using (var graphics = CreateGraphics()) size = MeasureFit(graphics, area.Width, area.Height);
            // The font is rebuilt after MeasureFit so it uses the final scale; the old font is
            // disposed once it has been replaced.
            ClientSize = size; var oldFont = dismissButton.Font; dismissButton.Font = new Font(TextPainter.FontName, 9f * scale, FontStyle.Bold); oldFont.Dispose(); dismissButton.Bounds = buttonRect; Invalidate(); return size;
        }

        protected override void OnSizeChanged(EventArgs e) {
            // Tiny sizes are skipped, which avoids building a rounded path on a degenerate
            // rectangle.
            base.OnSizeChanged(e); if (Width < 8 || Height < 8) return;
            // The old region is disposed only after the new one is assigned.
            using (var path = TextPainter.CreateRoundedPath(new RectangleF(0, 0, Width, Height), 18f)) { var oldRegion = Region; Region = new Region(path); if (oldRegion != null) oldRegion.Dispose(); }
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e); var graphics = e.Graphics; IconPainter.ApplyHighQualityRendering(graphics);
            // Text is clipped to the card inset by half the padding; the clip is undone before the
            // border is drawn, so the outline is not clipped.
            var state = graphics.Save(); graphics.SetClip(new RectangleF(padding / 2f, padding / 2f, Width - padding, Height - padding));
            TextPainter.DrawText(graphics, HeaderText, headerRect.X, headerRect.Y, headerRect.Width, headerRect.Height, 8.5f * scale, IconPainter.Mint, true, false, true, true);
            TextPainter.DrawText(graphics, TitleText, titleRect.X, titleRect.Y, titleRect.Width, titleRect.Height, 16f * scale, IconPainter.White, true, false, true, true);
            TextPainter.DrawText(graphics, BodyText, bodyRect.X, bodyRect.Y, bodyRect.Width, bodyRect.Height, 10f * scale, IconPainter.White, false, false, true, true);
            TextPainter.DrawText(graphics, StringTable.Ra(), footerRect.X, footerRect.Y, footerRect.Width, footerRect.Height, 9f * scale, IconPainter.Gray, false, false, false, false); graphics.Restore(state);
            using (var pen = new Pen(IconPainter.Mint, 1.2f)) using (var path = TextPainter.CreateRoundedPath(new RectangleF(1f, 1f, Width - 3, Height - 3), 18f)) graphics.DrawPath(pen, path);
        }

        /// <summary>
        /// Both the button and Escape call the same callback, which the controller sets to
        /// Complete.
        /// </summary>
        private void OnDismissClick(object sender, EventArgs e) { onDismiss(); }
        private void OnBubbleKeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Escape) { e.Handled = true; onDismiss(); } }
    }

    /// <summary>
    /// Owns the overlay and bubble for one hint. The constructor starts the 33 ms timer and runs
    /// UpdateHint once straight away. Complete, the owner being disposed or an explicit Dispose
    /// ends it; after that every public method is a no-op.
    /// </summary>
    internal sealed class HintController : IDisposable {
        private readonly MainForm owner;
        private readonly Timer timer;
        private OverlayForm overlay;
        private HintBubble bubble;
        private Rectangle lastTarget;
        /// <summary>
        /// Starts at 1 and rises by 20 per tick up to the mode cap, giving a fade-in. Outside
        /// RestoreEye it runs 1, 21 … 141 and reaches 158 on the eighth tick; in RestoreEye it
        /// reaches 110 on the sixth.
        /// </summary>
        private byte overlayAlpha = 1;
        /// <summary>
        /// Time the target was last visible, used for the 8-second timeout in UpdateHint.
        /// </summary>
        private DateTime lastSeen = DateTime.UtcNow;
        private bool disposed;
        private HintMode mode;
        internal HintMode CurrentMode() { return mode; }
        private void SetMode(HintMode value) { mode = value; }
        internal bool IsSettingsMode() { return CurrentMode() == HintMode.Settings; }

        internal HintController(MainForm form, HintMode initialMode) { owner = form; SetMode(initialMode); timer = new Timer { Interval = 33 }; timer.Tick += OnTimerTick; timer.Start(); UpdateHint(); }

        /// <summary>
        /// Moves on only from Settings mode. It restarts the timeout and clears lastTarget so the
        /// next update treats the target as new.
        /// </summary>
        internal void BeginConnects() { if (CurrentMode() == HintMode.Settings) { SetMode(HintMode.Connects); lastSeen = DateTime.UtcNow; lastTarget = Rectangle.Empty; UpdateHint(); RefreshOverlays(); } }
        /// <summary>
        /// These finish calls are ignored unless the hint is in the matching mode.
        /// </summary>
        internal void FinishConnects() { if (CurrentMode() == HintMode.Connects) Complete(); }
        internal void FinishRestoreEye() { if (CurrentMode() == HintMode.RestoreEye) Complete(); }

        /// <summary>
        /// The mode is read before Dispose, which resets it to None. RestoreEye records the account
        /// in the eye-hint list and every other mode uses the guided list.
        /// </summary>
        internal void Complete() {
            if (disposed) return;
            WindowGeometry.MarkAccount(owner.AppState, owner.GetUserId(), CurrentMode() == HintMode.RestoreEye); owner.SaveSettings(); Dispose();
        }

        /// <summary>
        /// Reasserts topmost order for both windows, except while the owner is auto-hidden.
        /// </summary>
        internal void RefreshOverlays() { if (disposed || owner.IsAutoHidden()) return; if (overlay != null) NativeMethods.ForceTopmost(overlay); if (bubble != null) NativeMethods.ForceTopmost(bubble); }

        /// <summary>
        /// Clicks outside the currently visible target are ignored. Settings and Connects respond
        /// to single clicks, and RestoreEye only to double clicks.
        /// </summary>
        internal void HandleClick(Point point, int clicks) {
            if (disposed) return; var target = owner.GetVisiblePanelBounds(CurrentMode()); if (target.IsEmpty || !target.Contains(point)) return;
            if (CurrentMode() == HintMode.Settings && clicks == 1) owner.OpenSettings();
            else if (CurrentMode() == HintMode.Connects && clicks == 1) owner.SelectConnectionsCategory();
            else if (CurrentMode() == HintMode.RestoreEye && clicks == 2) owner.Restore();
        }

        /// <summary>
        /// Runs on every tick. It handles hiding and the timeout, then creates or fades the
        /// overlay, updates the bubble text and placement, and reorders the windows when the target
        /// moves.
        /// </summary>
        private void UpdateHint() {
            if (disposed || owner.IsDisposed) { Dispose(); return; }
            // While the owner is auto-hidden, or auto-hide applies before any overlay exists, both
            // windows are hidden. lastSeen is refreshed so hidden time does not count toward the
            // timeout.
            if (owner.IsAutoHidden() || (overlay == null && !Program.Preview && NativeMethods.ShouldAutoHide())) {
                lastSeen = DateTime.UtcNow; if (bubble != null) bubble.Hide(); if (overlay != null) overlay.Hide(); return;
            }
            var target = owner.GetVisiblePanelBounds(CurrentMode());
            // A target that stays empty for over 8 seconds ends the hint through Complete, which
            // still marks the account.
            if (target.IsEmpty && (DateTime.UtcNow - lastSeen).TotalSeconds > 8.0) { Complete(); return; }
            if (!target.IsEmpty) lastSeen = DateTime.UtcNow;
            // The overlay is created lazily and reports its clicks to HandleClick.
            if (overlay == null) overlay = new OverlayForm(HandleClick);
            if (!overlay.Visible) overlay.Show(owner);
            overlayAlpha = (byte)Math.Min(CurrentMode() == HintMode.RestoreEye ? 110 : 158, overlayAlpha + 20);
            overlay.Render(target, overlayAlpha);
            // Dismissing the bubble by button or Escape counts as completion.
            if (bubble == null) bubble = new HintBubble(owner.AppState, Complete);
            // The header has its own branch for each of RestoreEye and Settings, and every other
            // mode falls through to the Connects text.
            var header = CurrentMode() == HintMode.RestoreEye ? owner.GetLocalizedText(StringTable.RD(), StringTable.Rd()) : CurrentMode() == HintMode.Settings ? owner.GetLocalizedText(StringTable.RC(), StringTable.Rc()) : owner.GetLocalizedText(StringTable.RB(), StringTable.Rb());
            // Title and body test Settings and Connects; any other mode, including RestoreEye,
            // takes the last branch.
            var title = CurrentMode() == HintMode.Settings ? owner.GetLocalizedText(StringTable.RF(), StringTable.Rf()) : CurrentMode() == HintMode.Connects ? owner.GetLocalizedText(StringTable.RE(), StringTable.Re()) : owner.GetLocalizedText(StringTable.CachedString205(), StringTable.CachedString206());
            var body = CurrentMode() == HintMode.Settings ? owner.GetLocalizedText(StringTable.RI(), StringTable.Ri()) : CurrentMode() == HintMode.Connects ? owner.GetLocalizedText(StringTable.RH(), StringTable.Rh()) : owner.GetLocalizedText(StringTable.RG(), StringTable.Rg());
            // The anchor comes from GetPanelBounds rather than the visible bounds, and the working
            // area is that of the screen containing the anchor.
            var anchor = owner.GetPanelBounds(CurrentMode()); var area = Screen.FromRectangle(anchor).WorkingArea; var size = bubble.UpdateContent(header, title, body, area);
            // Bounds are assigned only when they differ, so the 33 ms tick does not move the
            // window needlessly.
            var bounds = WindowGeometry.PlaceBubbleSized(anchor, area, size); if (bubble.Bounds != bounds) bubble.Bounds = bounds;
            // Owning the bubble by the overlay keeps it above the dimmer. Activating it gives it
            // focus, so KeyPreview can catch Escape.
            if (!bubble.Visible) { bubble.Show(overlay); bubble.Activate(); }
            // Topmost order is refreshed only when the target rectangle changes, not on every
            // tick.
            if (lastTarget != target) { lastTarget = target; RefreshOverlays(); }
        }

        public void Dispose() {
            // Idempotent; the timer is stopped before the windows are disposed, so no tick can
            // touch them afterwards.
            if (disposed) return; disposed = true; SetMode(HintMode.None); timer.Stop(); timer.Dispose();
            if (bubble != null) { bubble.Dispose(); bubble = null; } if (overlay != null) { overlay.Dispose(); overlay = null; }
        }

        private void OnTimerTick(object sender, EventArgs e) { UpdateHint(); }
    }

    internal static class SpringMath {
        /// <summary>
        /// True when the offset reaches 19% of the range, or on a fling: more than 22 away and
        /// moving faster than 520 in the same direction. With range 400 the threshold is 76; offset
        /// 30 with velocity 600 passes, but offset 30 with velocity -600 fails.
        /// </summary>
        internal static bool IsOutsideDeadZone(double offset, double velocity, double range) { return Math.Abs(offset) >= range * 0.19 || (Math.Abs(offset) > 22.0 && Math.Abs(velocity) > 520.0 && Math.Sign(offset) == Math.Sign(velocity)); }

        internal static void StepSpring(ref double position, ref double velocity, double target, double deltaTime) {
            // The step is clamped to 0–0.05 s, so a stalled frame cannot jump the spring too far.
            // Stiffness acts as the angular frequency of a critically damped spring.
            var step = Math.Max(0.0, Math.Min(0.05, deltaTime)); const double stiffness = 26.0; var decay = Math.Exp(-stiffness * step);
            // Closed-form critically damped update. Example: position 100, target 0, velocity 0,
            // dt 0.016 give decay 0.6597 and change 41.6, so position becomes 93.4 and velocity
            // -713.5.
            var offset = position - target; var change = (velocity + stiffness * offset) * step; position = target + (offset + change) * decay; velocity = (velocity - stiffness * change) * decay;
            // Snaps to rest within 0.25 of the target at speeds under 8, so the motion ends
            // exactly instead of decaying forever.
            if (Math.Abs(position - target) < 0.25 && Math.Abs(velocity) < 8.0) { position = target; velocity = 0.0; }
        }
    }

    /// <summary>
    /// Mutable holder for five strings, set by the constructor without any checks.
    /// </summary>
    internal sealed class NameSet {
        internal string Kind, Name, Path, Tag, Extra;
        internal NameSet(string kind, string name, string path, string tag, string extra) { Kind = kind; Name = name; Path = path; Tag = tag; Extra = extra; }
    }
}
