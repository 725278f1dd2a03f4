/*
 * Renders a scrollable settings panel for a dock bar, with a live preview of the bar at the top
 * and edge buttons, toggles and sliders below. OnPaint draws everything and rebuilds the clickable
 * hit regions each time. The mouse and key handlers act on those regions and on the scroll-bar
 * rectangles saved by the last paint. AnimateFrame must be called repeatedly to ease the scroll,
 * the toggle knobs and the more-content hint, and to run the delayed save. Every edit goes through
 * MarkChanged, which normalizes the shared settings and schedules a save 350 ms later.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using App;
using Localization;

namespace ActionBar {
    /// <summary>
    /// Content scrolls inside a viewport that starts at y 158 and is Height - 186 tall, and drawing
    /// and hit testing both use that area. The preview band above it and the hint arrow below it
    /// are not scrolled.
    /// </summary>
    internal sealed class FloatingPanelControl : Control {
        /// <summary>
        /// Each hit region pairs a clipped rectangle from the last paint with its click action, and
        /// the first region containing the point wins.
        /// </summary>
        readonly App.MainForm mainForm; readonly Action onChanged; readonly List<KeyValuePair<RectangleF, Action>> hitRegions=new List<KeyValuePair<RectangleF, Action>>();
        /// <summary>
        /// Toggle knob positions keyed by toggle key: current eases toward target, which is 0 for
        /// off and 1 for on.
        /// </summary>
        readonly Dictionary<string, float> toggleCurrent=new Dictionary<string, float>(), toggleTarget=new Dictionary<string, float>();
        readonly ItemAnimator previewAnimator=new ItemAnimator();
        /// <summary>
        /// draggingThumb is true while the scroll thumb is being dragged, and savePending is true
        /// while a save is scheduled for saveAt.
        /// </summary>
        bool draggingThumb, savePending;
        /// <summary>
        /// Updated by AnimateFrame so the preview's damping uses the real frame time, and defaults
        /// to 1/120 s.
        /// </summary>
        double frameSeconds = 1.0 / 120.0;
        float previewWidth, scroll, scrollTarget, moreHintAlpha = 1, cursorY, maxScroll, thumbGrabOffset;
        /// <summary>
        /// Setter of the slider being dragged, or null when no slider is active; sliderMin,
        /// sliderMax and sliderBounds belong to that same slider.
        /// </summary>
        Action<int> activeSlider;
        int sliderMin, sliderMax;
        RectangleF scrollTrack, scrollThumb, sliderBounds;
        DateTime saveAt;
        internal FloatingPanelControl(App.MainForm owner, Action changed) {
            mainForm = owner;
            onChanged = changed;
            DoubleBuffered = true;
            BackColor = IconPainter.Ink;
            TabStop = true;
            AccessibleName = StringTable.Mz();
            MouseDown += OnPanelMouseDown;
            MouseMove += OnPanelMouseMove;
            MouseUp += OnPanelMouseUp;
            KeyDown += OnPanelKeyDown;
        }
        internal bool Active { get; private set; }
        /// <summary>
        /// Read again on every access, so code after ResetSettings sees the replacement settings
        /// object.
        /// </summary>
        DockSettings Settings => mainForm.GetLayout();
        string Localize(string first, string second) => mainForm.GetLocalizedText(first, second);
        internal void ScrollByWheel(int delta) {
            // One wheel notch of 120 moves 94 px, and positive deltas scroll up. For example, a
            // delta of -360 (Page Down) adds 282 to the target, clamped to 0..maxScroll.
            scrollTarget = Math.Max(0, Math.Min(maxScroll, scrollTarget - delta / 120f * 94));
            onChanged();
        }
        protected override void OnMouseWheel(MouseEventArgs e) { ScrollByWheel(e.Delta); }
        /// <summary>
        /// Advances all animations by the given frame time and repaints. Active reports whether
        /// motion, a drag or a pending save remains, so the caller can tell when further frames
        /// still matter.
        /// </summary>
        internal void AnimateFrame(double seconds) {
            frameSeconds = seconds;
            // Exponential smoothing that is independent of frame rate. At 1/120 s, blend is 1 -
            // e^-0.2 ≈ 0.18, so each frame closes about 18% of the remaining gap.
            float blend = (float)(1 - Math.Exp(-24 * seconds));
            scroll += (scrollTarget - scroll) * blend;
            // Snaps to the target once within 0.04 px, because the exponential approach would
            // otherwise never finish and Active would stay true.
            if (Math.Abs(scroll - scrollTarget) < .04) scroll = scrollTarget;
            // The down-arrow hint fades out within 4 px of the bottom and fades back in elsewhere,
            // at a slower rate of 14.
            float hintTarget = scroll < maxScroll - 4 ? 1 : 0;
            moreHintAlpha += (hintTarget - moreHintAlpha) * (float)(1 - Math.Exp(-14 * seconds));
            bool togglesMoving = false;
            // Iterates a snapshot of the keys because the loop writes to toggleCurrent; every key
            // in toggleTarget also exists in toggleCurrent, because DrawToggle adds both.
            foreach (string key in toggleTarget.Keys.ToArray()) {
                toggleCurrent[key] += (toggleTarget[key] - toggleCurrent[key]) * blend;
                togglesMoving |= Math.Abs(toggleCurrent[key] - toggleTarget[key]) > .5 / 100;
            }
            // Debounced save: each change pushes saveAt forward, so a drag saves once, 350 ms
            // after the last movement.
            if (savePending && DateTime.UtcNow >= saveAt) FlushSave();
            Active = draggingThumb || activeSlider != null || Math.Abs(scrollTarget - scroll) > .04 || Math.Abs(hintTarget - moreHintAlpha) > .5 / 100 || togglesMoving || savePending || previewAnimator.HasChanged;
            Invalidate();
        }
        internal void FlushSave() {
            if (!savePending) return;
            savePending = false;
            mainForm.SaveSettings();
        }
        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            // A pending change is written right away when the panel is hidden rather than waiting
            // for the timer.
            if (!Visible) FlushSave();
        }
        void PlaceFloatingFromEdge() {
            // Seeds a floating position from the docked edge: one edge string gives FloatX 0,
            // another gives 100, and any other edge reuses Offset. FloatY takes Offset on side
            // edges and is otherwise 100 or 0.
            Settings.FloatX = Settings.Edge == StringTable.CachedString197() ? 0 : Settings.Edge == StringTable.CachedString232() ? 100 : Settings.Offset;
            Settings.FloatY = Settings.IsSideEdge() ? Settings.Offset : Settings.Edge == StringTable.CachedString196() ? 100 : 0;
            Settings.FloatingPlaced = true;
        }
        /// <summary>
        /// Single path for every edit: normalize the settings, schedule the save, notify the owner
        /// and repaint.
        /// </summary>
        void MarkChanged() {
            Settings.Normalize();
            savePending = true;
            saveAt = DateTime.UtcNow.AddMilliseconds(350);
            onChanged();
            Invalidate();
        }
        void ApplySlider(float x) {
            if (activeSlider == null) return;
            // Maps the pointer x to the slider range and clamps it to the track ends. For example,
            // min 80, max 130, Left 365, Width 400 and x 565 give fraction 0.5 and value 105.
            int value = sliderMin + (int)Math.Round(Math.Max(0, Math.Min(1, (x - sliderBounds.Left) / sliderBounds.Width)) * (sliderMax - sliderMin));
            activeSlider(value);
            MarkChanged();
        }
        void OnPanelMouseDown(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) return;
            Focus();
            // The scroll track is checked before the hit regions, so it takes precedence.
            if (scrollTrack.Contains(e.Location)) {
                draggingThumb = true;
                // When the press lands on the thumb, the grab point is kept so the thumb does not
                // jump; when it lands elsewhere on the track, the thumb is centred on the pointer.
                thumbGrabOffset = scrollThumb.Contains(e.Location) ? e.Y - scrollThumb.Y : scrollThumb.Height / 2;
                Capture = true;
                // Converts the thumb's top to a scroll offset by the ratio of free track travel to
                // maxScroll. Max(1, …) avoids division by zero when the thumb fills the track.
                // scroll and scrollTarget are set together so there is no easing while dragging.
                scrollTarget = scroll = Math.Max(0, Math.Min(maxScroll, (e.Y - scrollTrack.Y - thumbGrabOffset) / Math.Max(1, scrollTrack.Height - scrollThumb.Height) * maxScroll));
                onChanged();
                return;
            }
            foreach (KeyValuePair<RectangleF, Action> region in hitRegions.ToArray()) {
                if (region.Key.Contains(e.Location)) {
                    // A slider region's action only arms activeSlider. Capturing the mouse and
                    // applying at once makes a plain click jump the value, and later moves keep
                    // dragging outside the control.
                    region.Value();
                    if (activeSlider != null) {
                        Capture = true;
                        ApplySlider(e.X);
                    }
                    break;
                }
            }
        }
        void AddHitRegion(RectangleF bounds, Action action) {
            // Clips the region to the scrolling viewport, so controls scrolled out of view cannot
            // be clicked, and drops the region if nothing is left.
            RectangleF visible = RectangleF.Intersect(bounds, new RectangleF(8, 158, Width - 30, Height - 186));
            if (visible.Width > 0 && visible.Height > 0) hitRegions.Add(new KeyValuePair<RectangleF, Action>(visible, action));
        }
        void DrawLabel(Graphics g, string text, float x, float y, float width, float height, float size, Color color, bool bold = false) { TextPainter.DrawText(g, text, x, y, width, height, size, color, bold, false, false, true); }
        void DrawHeader(Graphics g, string text) {
            DrawLabel(g, text, 16, cursorY, Width - 65, 30, 12, IconPainter.White, true);
            cursorY += 40;
        }
        void DrawToggle(Graphics g, string key, string text, bool value, Action<bool> set, float x = 16, float width = 700) {
            RectangleF card = new RectangleF(x, cursorY, width, 40);
            TextPainter.FillRoundedRect(g, card, IconPainter.Card, 10);
            DrawLabel(g, text, x + 13, cursorY, width - 83, 40, 10, IconPainter.White, true);
            // On a key's first appearance, the knob starts at the final position instead of
            // sliding in.
            if (!toggleCurrent.TryGetValue(key, out float knob)) toggleCurrent[key] = knob = value ? 1 : 0;
            toggleTarget[key] = value ? 1 : 0;
            RectangleF track = new RectangleF(card.Right - 58, cursorY + 9, 43, 22);
            TextPainter.FillRoundedRect(g, track, value ? IconPainter.Mint : IconPainter.Line, 11);
            // The knob moves 21 px across the 43 px track: at knob 0 it sits 3 px from the left
            // edge, and at knob 1 it sits 3 px from the right edge.
            TextPainter.FillRoundedRect(g, new RectangleF(track.X + 3 + 21 * knob, track.Y + 3, 16, 16), value ? IconPainter.Ink : IconPainter.White, 8);
            // Captures the value drawn this frame, so a click sets its opposite and then saves.
            AddHitRegion(card, () => {
                set(!value);
                MarkChanged();
            });
        }
        void DrawSlider(Graphics g, string text, int min, int max, int value, Action<int> setter) {
            float knobX;
            DrawLabel(g, text, 16, cursorY, 285, 44, 10, IconPainter.Gray);
            TextPainter.DrawText(g, value.ToString(), 302, cursorY, 44, 44, 10, IconPainter.White, true, true, false, false);
            RectangleF bounds = new RectangleF(365, cursorY + 11, Width - 410, 23);
            TextPainter.FillRoundedRect(g, new RectangleF(bounds.Left, bounds.Top + 10, bounds.Width, 3), IconPainter.Line, 1.5f);
            // Linear position of the knob. For example, value 105 in 80..130 on a track at Left
            // 365 with Width 400 gives knobX 565. Every caller passes max greater than min.
            knobX = bounds.Left + (float)(value - min) / (max - min) * bounds.Width;
            TextPainter.FillRoundedRect(g, new RectangleF(bounds.Left, bounds.Top + 10, Math.Max(1, knobX - bounds.Left), 3), IconPainter.Mint, 1.5f);
            using (SolidBrush brush = new SolidBrush(IconPainter.White))
                g.FillEllipse(brush, knobX - 5, bounds.Top + 6, 10, 10);
            // The hit area is wider than the track so the label gap also starts a drag; the action
            // only records which slider is active, and ApplySlider does the rest.
            AddHitRegion(new RectangleF(350, cursorY, Width - 385, 44), () => {
                activeSlider = setter;
                sliderBounds = bounds;
                sliderMin = min;
                sliderMax = max;
            });
            cursorY += 50;
        }
        void DrawButton(Graphics g, string text, RectangleF bounds, Action action, bool selected = false) {
            TextPainter.FillRoundedRect(g, bounds, selected ? IconPainter.Mint : IconPainter.Card, 10);
            TextPainter.DrawText(g, text, bounds.X + 10, bounds.Y, bounds.Width - 20, bounds.Height, 10, selected ? IconPainter.Ink : IconPainter.White, true, true, false, false);
            AddHitRegion(bounds, action);
        }
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            IconPainter.ApplyHighQualityRendering(g);
            // Hit regions are rebuilt from scratch on every paint, so clicks always match the last
            // frame drawn.
            hitRegions.Clear();
            DrawPreview(g);
            GraphicsState state = g.Save();
            g.SetClip(new RectangleF(7, 158, Width - 29, Height - 186));
            // cursorY is the layout pen: it starts at the viewport top shifted by scroll, and each
            // Draw helper advances it by the height it used.
            cursorY = 164 - scroll;
            DrawHeader(g, Localize(StringTable.mA(), StringTable.ma()));
            string[] edges = { StringTable.CachedString195(), StringTable.CachedString196(), StringTable.CachedString197(), StringTable.CachedString232() };
            string[] edgeLabels = { Localize(StringTable.mB(), StringTable.mb()), Localize(StringTable.mC(), StringTable.mc()), Localize(StringTable.mD(), StringTable.md()), Localize(StringTable.mE(), StringTable.me()) };
            // Four equal edge buttons with a 4 px gap between them; the selected edge is drawn
            // highlighted.
            float edgeWidth = (Width - 62) / 4;
            for (int i = 0; i < 4; i++) {
                string edge = edges[i];
                // The edge string is copied into a local so each lambda keeps its own edge rather
                // than the loop's.
                DrawButton(g, edgeLabels[i], new RectangleF(16 + i * (edgeWidth + 4), cursorY, edgeWidth - 4, 36), () => {
                    Settings.Edge = edge;
                    PlaceFloatingFromEdge();
                    MarkChanged();
                }, Settings.Edge == edge);
            }
            cursorY += 48;
            DrawToggle(g, StringTable.mF(), Localize(StringTable.mf(), StringTable.mG()), Settings.Floating, value => {
                // The first switch to floating seeds FloatX and FloatY from the current edge;
                // later switches keep the stored position.
                if (value && !Settings.FloatingPlaced) PlaceFloatingFromEdge();
                Settings.Floating = value;
            }, 16, Width - 62);
            cursorY += 50;
            if (Settings.Floating) {
                // Both the range and the backing property switch on IsSideEdge, so side edges edit
                // SideWidth in 200..320 and other edges edit FloatWidth in 360..760.
                DrawSlider(g, Localize(StringTable.mg(), StringTable.mH()), Settings.IsSideEdge() ? 200 : 360, Settings.IsSideEdge() ? 320 : 760, Settings.IsSideEdge() ? Settings.SideWidth : Settings.FloatWidth, value => {
                    if (Settings.IsSideEdge())
                        Settings.SideWidth = value;
                    else
                        Settings.FloatWidth = value;
                });
                DrawSlider(g, Localize(StringTable.mh(), StringTable.mI()), Settings.IsSideEdge() ? 420 : 186, Settings.IsSideEdge() ? 620 : 420, Settings.IsSideEdge() ? Settings.SideHeight : Settings.FloatHeight, value => {
                    if (Settings.IsSideEdge())
                        Settings.SideHeight = value;
                    else
                        Settings.FloatHeight = value;
                });
                DrawSlider(g, Localize(StringTable.mi(), StringTable.mJ()), 0, 100, Settings.FloatX, value => Settings.FloatX = value);
                DrawSlider(g, Localize(StringTable.mj(), StringTable.mK()), 0, 100, Settings.FloatY, value => Settings.FloatY = value);
            } else
                DrawSlider(g, Localize(StringTable.mk(), StringTable.mL()), 5, 95, Settings.Offset, value => Settings.Offset = value);
            DrawSlider(g, Localize(StringTable.ml(), StringTable.mM()), 80, 130, Settings.Scale, value => Settings.Scale = value);
            DrawSlider(g, Localize(StringTable.mm(), StringTable.mN()), 50, 600, Settings.HoverDelay, value => Settings.HoverDelay = value);
            DrawHeader(g, Localize(StringTable.mn(), StringTable.mO()));
            string[] keys = { StringTable.CachedString179(), StringTable.CachedString172(), StringTable.CachedString202(), StringTable.CachedString180(), StringTable.CachedString131(), StringTable.CachedString214(), StringTable.CachedString217(), StringTable.CachedString98(), StringTable.Ju(), StringTable.CachedString211() };
            string[] labels = { Localize(StringTable.mo(), StringTable.mP()), Localize(StringTable.mp(), StringTable.mQ()), Localize(StringTable.mq(), StringTable.mR()), Localize(StringTable.CachedString371(), StringTable.CachedString372()), Localize(StringTable.mr(), StringTable.mS()), Localize(StringTable.ms(), StringTable.CachedString216()), Localize(StringTable.CachedString132(), StringTable.CachedString133()), Localize(StringTable.CachedString99(), StringTable.CachedString100()), Localize(StringTable.mT(), StringTable.mt()), Localize(StringTable.CachedString212(), StringTable.CachedString213()) };
            bool[] values = { Settings.Clock, Settings.Bell, Settings.Eye, Settings.Weather, Settings.Music, Settings.Capture, Settings.Recognize, Settings.Translate, Settings.Voice, Settings.Obs };
            // Lays the toggles out in two columns: i % 2 picks the column, and the row advances
            // after each right column or after the last item, so ten keys make five rows.
            for (int i = 0; i < keys.Length; i++) {
                // The index is copied so each lambda's switch writes the property matching its own
                // row.
                int index = i;
                float columnWidth = (Width - 74) / 2;
                DrawToggle(g, keys[i], labels[i], values[i], value => {
                    switch (index) {
                        case 0:
                            Settings.Clock = value;
                            break;
                        case 1:
                            Settings.Bell = value;
                            break;
                        case 2:
                            Settings.Eye = value;
                            break;
                        case 3:
                            Settings.Weather = value;
                            break;
                        case 4:
                            Settings.Music = value;
                            break;
                        case 5:
                            Settings.Capture = value;
                            break;
                        case 6:
                            Settings.Recognize = value;
                            break;
                        case 7:
                            Settings.Translate = value;
                            break;
                        case 8:
                            Settings.Voice = value;
                            break;
                        case 9:
                            Settings.Obs = value;
                            break;
                    }
                }, 16 + i % 2 * (columnWidth + 12), columnWidth);
                if (i % 2 == 1 || i == keys.Length - 1) cursorY += 49;
            }
            cursorY += 14;
            DrawButton(g, Localize(StringTable.mU(), StringTable.mu()), new RectangleF(16, cursorY, Width - 62, 42), ResetSettings, true);
            cursorY += 62;
            // Adds scroll back, so contentHeight is the total height laid out regardless of
            // current position.
            float contentHeight = cursorY + scroll - 164;
            maxScroll = Math.Max(0, contentHeight - (Height - 186));
            // Clamps again because the content may have shrunk, for example when floating turns
            // off and removes sliders, which lowers maxScroll.
            scrollTarget = Math.Max(0, Math.Min(maxScroll, scrollTarget));
            scroll = Math.Max(0, Math.Min(maxScroll, scroll));
            g.Restore(state);
            scrollTrack = new RectangleF(Width - 11, 164, 5, Height - 198);
            // The thumb is sized in proportion to visible over total height, with a minimum of 28
            // px. For example, Height 600 gives a 414 px viewport and a 402 px track; with content
            // 828 the thumb is 201 px, and at half scroll its top is at 164 + 201 × 0.5 = 264.5.
            float thumbHeight = Math.Max(28, scrollTrack.Height * (Height - 186) / Math.Max(Height - 186, contentHeight)), position = maxScroll == 0 ? 0 : scroll / maxScroll;
            scrollThumb = new RectangleF(scrollTrack.X, scrollTrack.Y + (scrollTrack.Height - thumbHeight) * position, 5, thumbHeight);
            TextPainter.FillRoundedRect(g, scrollTrack, IconPainter.Line, 2.5f);
            TextPainter.FillRoundedRect(g, scrollThumb, IconPainter.Mint, 2.5f);
            // The hint is drawn only when there is something to scroll and it is still visible.
            // Its region is added directly because it lies below the clipped viewport.
            if (moreHintAlpha > 15 / 1000f && maxScroll > 0) {
                RectangleF hint = new RectangleF(Width / 2 - 17, Height - 28, 34, 24);
                using (Pen pen = new Pen(Color.FromArgb((int)(220 * moreHintAlpha), IconPainter.White), 1.6f))
                    g.DrawLines(pen, new PointF[] { new PointF(hint.X + 11, hint.Y + 8), new PointF(hint.X + 17, hint.Y + 14), new PointF(hint.X + 23, hint.Y + 8) });
                hitRegions.Add(new KeyValuePair<RectangleF, Action>(hint, ScrollPage));
            }
        }
        /// <summary>
        /// Draws a scaled replica of the bar inside a fixed 141 px band, and the items are animated
        /// by a separate animator.
        /// </summary>
        void DrawPreview(Graphics g) {
            Rectangle area = new Rectangle(8, 5, Width - 27, 141);
            TextPainter.FillRoundedRect(g, area, Color.FromArgb(23, 31, 44), 15);
            DockSettings settings = Settings;
            float targetWidth = Math.Max(settings.Floating ? settings.FloatWidth : 520, ActionBarLayout.ComputeBarWidth(settings, true, true, mainForm.GetDiscordFlags(), true));
            // previewWidth snaps to the target on the first paint while it is still 0, and
            // afterwards eases toward it.
            previewWidth = previewWidth == 0 ? targetWidth : (float)Easing.Damp(previewWidth, targetWidth, 24, frameSeconds);
            float barHeight = Math.Max(settings.SideHeight, ActionBarLayout.ComputeBarHeight(settings, true, true, mainForm.GetDiscordFlags(), true));
            // Side edges use a fixed 54×128 box, while other edges use 90% of previewWidth, capped
            // by the band width.
            Size size = settings.IsSideEdge() ? new Size(54, 128) : new Size(Math.Min(area.Width - 28, (int)(previewWidth * .9f)), 82);
            Rectangle bounds = DockLayout.ComputePosition(area, size, settings, true);
            GraphicsState state = g.Save();
            g.TranslateTransform(bounds.X, bounds.Y);
            using (GraphicsPath outline = DockLayout.CreateOutline(bounds.Width, bounds.Height, settings, 1))
            using (SolidBrush brush = new SolidBrush(settings.ShadowColor())) g.FillPath(brush, outline);
            // Text and icons are dark on a light bar colour and white otherwise, with the cutoff
            // at brightness 0.65.
            Color foreground = settings.ShadowColor().GetBrightness() > .65 ? IconPainter.Ink : IconPainter.White;
            // A horizontal preview only shrinks, never enlarges, with the scale capped at 1. A
            // side preview fits its 42-unit width and the bar height into the box.
            float scale = settings.IsSideEdge() ? Math.Min((bounds.Width - 4) / 42f, (bounds.Height - 8) / barHeight) : Math.Min(1, (bounds.Width - 8) / previewWidth);
            if (settings.IsSideEdge()) {
                g.TranslateTransform((bounds.Width - 38 * scale) / 2, 4);
                g.ScaleTransform(scale, scale);
            } else {
                g.TranslateTransform((bounds.Width - previewWidth * scale) / 2, 6);
                g.ScaleTransform(scale, scale);
            }
            List<KeyValuePair<string, RectangleF>> items = settings.IsSideEdge() ? ActionBarLayout.LayoutVerticalItems(settings, 0, barHeight, true, true, true, mainForm.GetDiscordFlags(), true) : ActionBarLayout.LayoutHorizontalItems(settings, previewWidth, true, true, true, mainForm.GetDiscordFlags(), true);
            PointF center = settings.IsSideEdge() ? new PointF(19, barHeight / 2) : new PointF(previewWidth / 2, 17);
            if (items.Count > 0) {
                // Centres the items as a group on the bar centre along the main axis, using the
                // span from the smallest start to the largest end.
                float shift = settings.IsSideEdge() ? center.Y - ((items.Min(item => item.Value.Top) + items.Max(item => item.Value.Bottom)) / 2) : center.X - ((items.Min(item => item.Value.Left) + items.Max(item => item.Value.Right)) / 2);
                for (int i = 0; i < items.Count; i++) {
                    RectangleF rect = items[i].Value;
                    rect.Offset(settings.IsSideEdge() ? 0 : shift, settings.IsSideEdge() ? shift : 0);
                    items[i] = new KeyValuePair<string, RectangleF>(items[i].Key, rect);
                }
            }
            foreach (LayoutItem item in previewAnimator.Advance(items, center, frameSeconds, label => 1, false)) {
                RectangleF rect = item.Bounds;
                float previousAlpha = TextPainter.Alpha;
                // Fades each item by its animated scale; the shared alpha is restored after each
                // item so fades do not build up across items.
                TextPainter.Alpha *= item.Scale;
                if (item.Label == StringTable.CachedString179() || item.Label == StringTable.CachedString180())
                    TextPainter.DrawText(g, item.Label == StringTable.CachedString179() ? DateTime.Now.ToString(StringTable.CachedString198()) : StringTable.mV(), rect.X - (item.Label == StringTable.CachedString179() ? 6 : 0), rect.Y, rect.Width + (item.Label == StringTable.CachedString179() ? 12 : 0), rect.Height, 10, foreground, true, true, false, false);
                else if (item.Label == StringTable.CachedString131())
                    for (int bar = 0; bar < 5; bar++) TextPainter.FillRoundedRect(g, new RectangleF(rect.X + rect.Width / 2 - 9 + bar * 4, rect.Y + rect.Height / 2 - 5 + bar % 3, 2, 10 - bar % 3 * 2), mainForm.GetAccentColor(), 1);
                else
                    IconPainter.DrawIcon(g, item.Label == StringTable.CachedString207() ? StringTable.CachedString208() : item.Label == StringTable.CachedString217() ? StringTable.CachedString131() : item.Label == StringTable.MY() ? StringTable.CachedString224() : item.Label == StringTable.My() ? StringTable.CachedString222() : item.Label == StringTable.MZ() ? StringTable.CachedString221() : item.Label, new RectangleF(rect.X + rect.Width / 2 - 9, rect.Y + rect.Height / 2 - 9, 18, 18), foreground, 1.85f);
                TextPainter.Alpha = previousAlpha;
            }
            g.Restore(state);
        }
        void OnPanelMouseMove(object sender, MouseEventArgs e) {
            Cursor = scrollTrack.Contains(e.Location) || hitRegions.Any(region => region.Key.Contains(e.Location)) ? Cursors.Hand : Cursors.Default;
            if (draggingThumb) {
                scrollTarget = scroll = Math.Max(0, Math.Min(maxScroll, (e.Y - scrollTrack.Top - thumbGrabOffset) / Math.Max(1, scrollTrack.Height - scrollThumb.Height) * maxScroll));
                onChanged();
                Invalidate();
                return;
            }
            if (activeSlider != null) ApplySlider(e.X);
        }
        void OnPanelMouseUp(object sender, MouseEventArgs e) {
            activeSlider = null;
            draggingThumb = false;
            // Ends any drag and saves any pending change at once instead of waiting for the delay.
            Capture = false;
            FlushSave();
        }
        void OnPanelKeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.End) {
                scrollTarget = maxScroll;
                onChanged();
            } else if (e.KeyCode == Keys.Home) {
                scrollTarget = 0;
                onChanged();
            } else if (e.KeyCode == Keys.Next)
                ScrollByWheel(-360);
            else if (e.KeyCode == Keys.Prior) ScrollByWheel(360);
        }
        void ResetSettings() {
            mainForm.AppState.Lyra = new DockSettings();
            // Clearing the knob state makes toggles show the new defaults immediately instead of
            // sliding to them.
            toggleCurrent.Clear();
            toggleTarget.Clear();
            scrollTarget = 0;
            MarkChanged();
        }
        void ScrollPage() {
            // The hint arrow scrolls down by 80% of the viewport height, up to the bottom.
            scrollTarget = Math.Min(maxScroll, scrollTarget + (Height - 186) * 0.8f);
            onChanged();
        }
    }
}
