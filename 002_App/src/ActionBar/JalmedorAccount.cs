/*
 * Lays out animated toolbar items, shows a two-page onboarding window, polls for updates and keeps
 * a login session in an encrypted file. Easing.Damp is the shared smoothing step: ItemAnimator
 * uses it to ease item bounds and fades, and OnboardingForm uses it to slide between pages.
 * OnboardingForm's frame timer calls OnFrame, which eases the page transition and fade-in and then
 * invalidates, and OnPaint draws from that state. UpdateChecker limits fetches to one per interval
 * and raises Updated only for a newer version. SessionStore serializes a Session, encrypts it for
 * the current Windows user and writes it through a temporary file, and on load it checks sizes and
 * fields before returning it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace ActionBar
{
    internal static class Easing
    {
        /// <summary>
        /// Frame-rate-independent exponential approach: the remaining gap shrinks by exp(-rate*dt).
        /// For example, with rate 25, dt 0.016, current 0 and target 100, the factor is about
        /// 0.670, so the result is about 33.0. dt is clamped to 0..0.05 so that a stalled frame
        /// cannot jump straight to the target, and a negative dt cannot move away from it.
        /// </summary>
        internal static double Damp(double current, double target, double rate, double deltaSeconds)
        {
            var next = target + (current - target) * Math.Exp(-rate * Math.Max(0, Math.Min(0.05, deltaSeconds)));
            // Snaps to the exact target once within 0.0005, so callers comparing against the
            // target see the animation settle instead of creeping forever.
            return Math.Abs(next - target) < 0.0005 ? target : next;
        }

        /// <summary>
        /// Damps each of the four components on its own with the same rate, so position and size
        /// settle together.
        /// </summary>
        internal static RectangleF Damp(RectangleF current, RectangleF target, double rate, double deltaSeconds) => new RectangleF((float)Damp(current.X, target.X, rate, deltaSeconds), (float)Damp(current.Y, target.Y, rate, deltaSeconds), (float)Damp(current.Width, target.Width, rate, deltaSeconds), (float)Damp(current.Height, target.Height, rate, deltaSeconds));
    }

    internal sealed class LayoutItem
    {
        internal string Label;
        internal RectangleF Bounds;
        /// <summary>
        /// ItemAnimator fills this with the item's current opacity, from 0 to 1.
        /// </summary>
        internal float Scale;
    }

    internal sealed class ItemAnimator
    {
        /// <summary>
        /// Per-label animation state that persists between frames. Rectangles are stored relative
        /// to the origin passed to Advance, so moving the whole bar does not re-animate every item.
        /// </summary>
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        internal bool HasChanged { get; private set; }

        internal void Reset() => states.Clear();

        /// <summary>
        /// Advances every known or newly targeted item by one frame and returns the visible items
        /// in absolute coordinates. Labels missing from targets fade out in place and are dropped
        /// once invisible. Duplicate labels in targets make ToDictionary throw. With immediate set,
        /// rectangles and opacities jump straight to their targets.
        /// </summary>
        internal List<LayoutItem> Advance(List<KeyValuePair<string, RectangleF>> targets, PointF origin, double deltaSeconds, Func<string, float> opacityOf, bool immediate = false)
        {
            List<LayoutItem> items = new List<LayoutItem>();
            HasChanged = false;
            Dictionary<string, RectangleF> targetMap = targets.ToDictionary(pair => pair.Key, pair => pair.Value);
            // Iterates the union of old and new labels, copied to an array because states.Remove
            // below would otherwise break enumeration of the dictionary's keys.
            foreach (string key in states.Keys.Concat(targetMap.Keys).Distinct().ToArray()) {
                bool present = targetMap.TryGetValue(key, out RectangleF target);
                if (present) {
                    target.Offset(-origin.X, -origin.Y);
                }
                // A new state can only arise here for a label present in targets, so target is
                // already set and the item appears at its final position without sliding in.
                if (states.TryGetValue(key, out AnimationState state) == false) {
                    // These specific labels start at full target opacity; all other new labels
                    // fade in from 0.
                    bool startVisible = key == Localization.StringTable.CachedString179() || key == Localization.StringTable.CachedString172() || key == Localization.StringTable.CachedString202() || key == Localization.StringTable.CachedString180() || key == Localization.StringTable.CachedString131();
                    state = new AnimationState {
                        Rect = target,
                        Opacity = startVisible ? opacityOf(key) : 0f
                    };
                    states[key] = state;
                }
                if (present == false) {
                    // A departing item keeps its last rectangle and only fades.
                    target = state.Rect;
                }
                double targetOpacity = present ? opacityOf(key) : 0f;
                // Bounds use rate 25 and opacity uses rate 22, so the fade lags slightly behind
                // the movement.
                state.Rect = immediate ? target : Easing.Damp(state.Rect, target, 25, deltaSeconds);
                state.Opacity = immediate ? targetOpacity : Easing.Damp(state.Opacity, targetOpacity, 22, deltaSeconds);
                // Reports whether anything is still moving. Only X and Y are compared, so a pure
                // size change does not keep HasChanged true.
                HasChanged = HasChanged | (Math.Abs(state.Opacity - targetOpacity) > 0.004 || Math.Abs(state.Rect.X - target.X) + Math.Abs(state.Rect.Y - target.Y) > 0.02);
                // The 0.004 removal threshold sits above the 0.003 draw threshold, so a fading
                // item stops drawing only as it is removed.
                if (present == false && state.Opacity < 0.004) {
                    states.Remove(key);
                }
                else if (state.Opacity > 0.003) {
                    RectangleF bounds = state.Rect;
                    // Converts back from origin-relative to absolute coordinates for the caller.
                    bounds.Offset(origin);
                    items.Add(new LayoutItem {
                        Label = key,
                        Bounds = bounds,
                        Scale = (float)state.Opacity
                    });
                }
            }
            return items;
        }

        private sealed class AnimationState
        {
            internal RectangleF Rect;
            internal double Opacity;
        }
    }

    internal static class WhatsNewHelper
    {
        /// <summary>
        /// Takes the first three parts of the executing assembly's version, for example 2.4.1, and
        /// is compared against the stored value.
        /// </summary>
        internal static string CurrentVersion => typeof(App.Program).Assembly.GetName().Version.ToString(3);

        internal static bool ShouldShowWhatsNew(App.AppSettings settings)
        {
            // Shows the dialog when the stored version is missing, falls back to a default string,
            // fails to parse, or is older than the running build.
            return Version.TryParse(settings.WhatsNewSeen ?? Localization.StringTable.CachedString3(), out Version seen) == false || seen < new Version(CurrentVersion);
        }

        internal static void MarkWhatsNewSeen(App.AppSettings settings) => settings.WhatsNewSeen = CurrentVersion;
    }

    internal sealed class OnboardingForm : Form
    {
        /// <summary>
        /// GoToPage, Next, UpdateButtons and the page dots use the literals 2 and 1 directly, so a
        /// change in page count must be made there too.
        /// </summary>
        internal const int PageCount = 2;
        private readonly App.AppSettings settings;
        private readonly App.NativeMethods.FrameTimer timer;
        private readonly Button nextButton;
        private readonly Button backButton;
        private readonly Button skipButton;
        /// <summary>
        /// pageIndex is the page being shown or slid to. previousPage and direction describe the
        /// page sliding out. transition runs from 0 to 1 over a slide and rests at 1.
        /// </summary>
        private int pageIndex;
        private int previousPage;
        private int direction = 1;
        private double transition = 1;
        private DateTime lastFrame = DateTime.UtcNow;

        /// <summary>
        /// Hides Form.Closing. It is true after a user-initiated close or Finish, so callers can
        /// tell dismissal from other close reasons.
        /// </summary>
        internal new bool Closing { get; private set; }

        internal int PageIndex => pageIndex;

        private string Localize(string primary, string alternate) => global::App.IconPainter.ResolveText(settings, primary, alternate);

        internal OnboardingForm(App.AppSettings settings)
        {
            this.settings = settings;
            // The window title and the heading drawn in OnPaint use the same localized pair.
            Text = Localization.StringTable.CachedString400() + Localize(Localization.StringTable.CachedString1343(), Localization.StringTable.CachedString1344());
            ClientSize = new Size(650, 520);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = false;
            ShowInTaskbar = true;
            BackColor = global::App.IconPainter.Ink;
            DoubleBuffered = true;
            KeyPreview = true;
            // Starts fully transparent; OnFrame fades it in once the timer starts running.
            Opacity = 0;
            // The rounded path clips the borderless window's corners; the path is disposed once
            // the Region has been built from it.
            using (var path = global::App.TextPainter.CreateRoundedPath(ClientRectangle, 23)) {
                Region = new Region(path);
            }
            try {
                // A missing or unreadable icon file is ignored and the default icon stays.
                Icon = new Icon(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Localization.StringTable.CachedString183()));
            }
            catch {
            }
            nextButton = CreateButton(new Rectangle(478, 452, 144, 40), true);
            backButton = CreateButton(new Rectangle(365, 452, 100, 40), false);
            skipButton = CreateButton(new Rectangle(28, 452, 90, 40), false);
            nextButton.Click += delegate { Next(); };
            backButton.Click += delegate { GoToPage(pageIndex - 1); };
            skipButton.Click += delegate { Finish(); };
            Controls.AddRange(new Control[] {
                nextButton,
                backButton,
                skipButton
            });
            UpdateButtons();
            // The timer only starts producing frames on Shown, at 120 per second, and lastFrame is
            // reset there so the first delta excludes construction time.
            timer = new App.NativeMethods.FrameTimer(this, OnFrame);
            Shown += delegate {
                lastFrame = DateTime.UtcNow;
                timer.Rate = 120;
                timer.Wake();
            };
            FormClosing += (sender, args) => {
                if (args.CloseReason == CloseReason.UserClosing) {
                    Closing = true;
                }
            };
            Disposed += delegate { timer.Dispose(); };
            // This 32 by 32 close hit box also appears in MouseClick and OnPaint, and all three
            // must stay in step.
            MouseMove += (sender, args) => Cursor = new Rectangle(596, 20, 32, 32).Contains(args.Location) ? Cursors.Hand : Cursors.Default;
            MouseClick += (sender, args) => {
                if (args.Button == MouseButtons.Left) {
                    if (new Rectangle(596, 20, 32, 32).Contains(args.Location)) {
                        Finish();
                    }
                }
            };
        }

        private Button CreateButton(Rectangle bounds, bool primary)
        {
            Button button = new Button {
                Bounds = bounds,
                FlatStyle = FlatStyle.Flat,
                BackColor = primary ? global::App.IconPainter.Mint : global::App.IconPainter.Card,
                ForeColor = primary ? global::App.IconPainter.Ink : global::App.IconPainter.White,
                Font = new Font(global::App.TextPainter.FontName, 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            // The region path is built at the button's own origin, because a control's Region uses
            // client coordinates.
            using (var path = global::App.TextPainter.CreateRoundedPath(new RectangleF(0, 0, bounds.Width, bounds.Height), 10)) {
                button.Region = new Region(path);
            }
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = primary ? Color.FromArgb(178, 202, 255) : Color.FromArgb(40, 48, 65);
            return button;
        }

        private void UpdateButtons()
        {
            // On the last page, index 1, the primary button shows finish text instead of next.
            nextButton.Text = pageIndex == 1 ? Localize(Localization.StringTable.CachedString1347(), Localization.StringTable.CachedString1348()) : Localize(Localization.StringTable.CachedString1345(), Localization.StringTable.CachedString1346());
            backButton.Text = Localize(Localization.StringTable.CachedString1349(), Localization.StringTable.CachedString1350());
            backButton.Visible = pageIndex > 0;
            skipButton.Text = Localize(Localization.StringTable.CachedString1351(), Localization.StringTable.CachedString1352());
            nextButton.AccessibleName = nextButton.Text;
        }

        private void OnFrame()
        {
            // Delta is clamped to 1 to 50 ms, so a long pause does not make the slide or fade
            // jump.
            double deltaSeconds = Math.Min(0.05, Math.Max(0.001, (DateTime.UtcNow - lastFrame).TotalSeconds));
            lastFrame = DateTime.UtcNow;
            transition = Easing.Damp(transition, 1, 21, deltaSeconds);
            // Opacity rises at 7 per second, so a full fade-in takes about 0.14 s.
            Opacity = Math.Min(1, Opacity + deltaSeconds * 7);
            // Runs at 120 frames per second while sliding or fading and drops to 30 once both have
            // settled.
            timer.Rate = transition < 0.999 || Opacity < 1 ? 120 : 30;
            Invalidate();
        }

        internal void GoToPage(int page)
        {
            // Ignores out-of-range pages and the current page, so the Left key on page 0 or a
            // repeated click does nothing.
            if (page >= 0 && page < 2 && page != pageIndex) {
                previousPage = pageIndex;
                direction = page > pageIndex ? 1 : -1;
                pageIndex = page;
                // Resetting to 0 restarts the slide; previousPage and direction tell OnPaint which
                // page leaves and which way.
                transition = 0;
                UpdateButtons();
                timer.Rate = 120;
                timer.Wake();
            }
        }

        internal void Next()
        {
            // Next on the last page closes the dialog instead of advancing.
            if (pageIndex == 1) {
                Finish();
            }
            else {
                GoToPage(pageIndex + 1);
            }
        }

        internal void Finish()
        {
            Closing = true;
            Close();
        }

        /// <summary>
        /// Handled here instead of in key events so that Escape and the arrow keys work even while
        /// a button has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape) {
                Finish();
                return true;
            }
            if (keyData == Keys.Right) {
                Next();
                return true;
            }
            if (keyData == Keys.Left) {
                GoToPage(pageIndex - 1);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            global::App.IconPainter.ApplyHighQualityRendering(graphics);
            global::App.IconPainter.DrawBadge(graphics, new RectangleF(28, 25, 39, 39));
            global::App.TextPainter.DrawText(graphics, Localize(Localization.StringTable.CachedString1343(), Localization.StringTable.CachedString1344()), 80f, 22f, 460f, 35f, 21f, global::App.IconPainter.White, true, false, false, false);
            global::App.TextPainter.DrawText(graphics, Localization.StringTable.CachedString1353() + WhatsNewHelper.CurrentVersion, 82, 61, 450, 25, 9.5f, global::App.IconPainter.Gray, true, false, false, false);
            global::App.IconPainter.DrawIcon(graphics, Localization.StringTable.CachedString101(), new RectangleF(604, 28, 16, 16), new Rectangle(596, 20, 32, 32).Contains(PointToClient(Cursor.Position)) ? global::App.IconPainter.White : global::App.IconPainter.Gray, 1.7f);
            System.Drawing.Drawing2D.GraphicsState clipState = graphics.Save();
            // Clips both pages to the content band so the sliding pages do not overdraw the header
            // or the footer.
            graphics.SetClip(new Rectangle(24, 101, 602, 308));
            // TextPainter.Alpha is shared static state, so it is saved here and restored after
            // both pages are drawn.
            float savedAlpha = global::App.TextPainter.Alpha;
            System.Drawing.Drawing2D.GraphicsState pageState;
            // The outgoing page moves opposite to direction and fades as transition grows. For
            // example, with direction 1 and transition 0.25, it is shifted -8 px at alpha 0.75.
            if (transition < 0.999) {
                pageState = graphics.Save();
                graphics.TranslateTransform((float)((-direction) * 32 * transition), 0);
                global::App.TextPainter.Alpha = (float)(1 - transition);
                DrawPage(graphics, previousPage);
                graphics.Restore(pageState);
            }
            pageState = graphics.Save();
            // The incoming page starts 32 px toward direction and settles at 0. At transition 0.25
            // with direction 1 it is 24 px right at alpha 0.25.
            graphics.TranslateTransform((float)(direction * 32 * (1 - transition)), 0);
            global::App.TextPainter.Alpha = (float)transition;
            DrawPage(graphics, pageIndex);
            graphics.Restore(pageState);
            global::App.TextPainter.Alpha = savedAlpha;
            graphics.Restore(clipState);
            using (var separator = new Pen(global::App.IconPainter.Line)) {
                graphics.DrawLine(separator, 28, 426, 622, 426);
            }
            for (int dot = 0; dot < 2; dot++) {
                // Each dot is spaced 22 px from the last; the current page's dot is widened from 6
                // to 16 px and tinted.
                global::App.TextPainter.FillRoundedRect(graphics, new RectangleF(282 + dot * 22, 467, dot == pageIndex ? 16 : 6, 6), dot == pageIndex ? global::App.IconPainter.Mint : global::App.IconPainter.Line, 3);
            }
            using (var borderPen = new Pen(global::App.IconPainter.Line)) {
                // Inset by half a pixel so that the 1 px border falls inside the clipped rounded
                // region.
                using (var border = global::App.TextPainter.CreateRoundedPath(new RectangleF(0.5f, 0.5f, Width - 1, Height - 1), 23)) {
                    graphics.DrawPath(borderPen, border);
                }
            }
        }

        private void DrawPage(Graphics graphics, int page)
        {
            // Both pages share the top card; only the artwork inside it and the text below differ.
            RectangleF card = new RectangleF(28, 105, 594, 140);
            global::App.TextPainter.FillRoundedRect(graphics, card, global::App.IconPainter.Card, 17);
            string title;
            string body;
            if (page == 0) {
                global::App.IconPainter.DrawIcon(graphics, Localization.StringTable.CachedString131(), new RectangleF(65, 143, 55, 55), global::App.IconPainter.Mint, 1.7f);
                global::App.TextPainter.FillRoundedRect(graphics, new RectangleF(150, 132, 415, 80), Color.FromArgb(30, 44, 65), 13);
                global::App.IconPainter.DrawIcon(graphics, Localization.StringTable.CachedString361(), new RectangleF(249, 155, 25, 25), global::App.IconPainter.White, 1.7f);
                global::App.IconPainter.DrawIcon(graphics, Localization.StringTable.CachedString381(), new RectangleF(325, 155, 25, 25), global::App.IconPainter.White, 1.7f);
                global::App.IconPainter.DrawIcon(graphics, Localization.StringTable.CachedString362(), new RectangleF(401, 155, 25, 25), global::App.IconPainter.White, 1.7f);
                title = Localize(Localization.StringTable.CachedString1354(), Localization.StringTable.CachedString1355());
                body = Localize(Localization.StringTable.CachedString1356(), Localization.StringTable.CachedString1357());
            }
            else {
                string[] icons = new string[] { Localization.StringTable.CachedString211(), Localization.StringTable.CachedString208(), Localization.StringTable.CachedString214() };
                for (int index = 0; index < icons.Length; index++) {
                    RectangleF tile = new RectangleF(142 + index * 131, 135, 105, 80);
                    global::App.TextPainter.FillRoundedRect(graphics, tile, Color.FromArgb(31, 41, 59), 13);
                    global::App.IconPainter.DrawIcon(graphics, icons[index], new RectangleF(tile.X + 36, tile.Y + 23, 32, 32), global::App.IconPainter.Mint, 1.7f);
                }
                title = Localize(Localization.StringTable.CachedString1358(), Localization.StringTable.CachedString1359());
                body = Localize(Localization.StringTable.CachedString1360(), Localization.StringTable.CachedString1361());
            }
            global::App.TextPainter.DrawText(graphics, title, 28, 264, 594, 51, 23, global::App.IconPainter.White, true, false, false, true);
            global::App.TextPainter.DrawText(graphics, body, 30, 324, 590, 82, 11.3f, global::App.IconPainter.Gray, true, false, true, true);
        }
    }

    internal sealed class UpdateChecker : IDisposable
    {
        private readonly Version currentVersion;
        private readonly Func<Task<App.Core.UpdatePackage>> fetchLatest;
        private readonly TimeSpan interval;
        private bool checking;
        private bool disposed;

        internal App.Core.UpdatePackage Latest { get; private set; }

        internal DateTime NextCheck { get; private set; }

        internal bool Checking => checking;

        internal event Action<App.Core.UpdatePackage> Updated;

        internal UpdateChecker(Version currentVersion, Func<Task<App.Core.UpdatePackage>> fetchLatest, DateTime now, TimeSpan? interval = null)
        {
            this.currentVersion = currentVersion;
            this.fetchLatest = fetchLatest;
            // With no interval given, checks are spaced five minutes apart, and the first one is
            // allowed only after one interval has passed since construction.
            this.interval = interval ?? TimeSpan.FromMinutes(5);
            NextCheck = now + this.interval;
        }

        internal async Task CheckAsync(DateTime now)
        {
            // Returns without fetching after disposal, during a check that is still running, or
            // before NextCheck.
            if (disposed || checking || now < NextCheck) {
                return;
            }
            checking = true;
            // NextCheck advances before the fetch, so a failed or thrown fetch still waits a full
            // interval before the next try.
            NextCheck = now + interval;
            try {
                App.Core.UpdatePackage latest = await fetchLatest();
                // Disposal during the await discards the result, so no event fires after Dispose.
                if (disposed || latest == null) {
                    return;
                }
                // Raises only for a version newer than both the running build and any earlier
                // notice. For example, with current 1.2.0, a first 1.3.0 raises, and a repeat
                // 1.3.0 does not. Latest is only stored after a successful parse, so re-parsing it
                // here does not throw.
                if (Version.TryParse(latest.version, out Version parsed) == false || parsed <= currentVersion || Latest != null && parsed <= new Version(Latest.version)) {
                    return;
                }
                Latest = latest;
                // Copying the delegate first means a concurrent unsubscribe between the check and
                // the call cannot null it out.
                Action<App.Core.UpdatePackage> handler = Updated;
                if (handler != null) {
                    handler(latest);
                }
            }
            catch {
            }
            finally {
                // Cleared in finally so that an exception from the fetch or a handler does not
                // block every later check.
                checking = false;
            }
        }

        public void Dispose()
        {
            disposed = true;
            // Drops all subscribers so the checker no longer holds references to them.
            Updated = null;
        }
    }

    public sealed class SessionException : Exception
    {
        public readonly string Reason;

        /// <summary>
        /// The message adds a fixed prefix, while Reason keeps the bare reason for callers.
        /// </summary>
        public SessionException(string reason) : base(Localization.StringTable.CachedString1362() + reason) => Reason = reason;
    }

    public sealed class Session
    {
        public string Access = Localization.StringTable.CachedString3();
        public string Refresh = Localization.StringTable.CachedString3();
        public string UserId = Localization.StringTable.CachedString3();
        public string Name = Localization.StringTable.CachedString3();
        public string Provider = Localization.StringTable.CachedString3();
        public string Project = Localization.StringTable.CachedString3();
        public string AvatarUrl = Localization.StringTable.CachedString3();
        /// <summary>
        /// MinValue marks a session with no known expiry time.
        /// </summary>
        public DateTime Expires = DateTime.MinValue;
    }

    internal static class SessionStore
    {
        private static readonly byte[] entropy = Encoding.UTF8.GetBytes(Localization.StringTable.CachedString1365());

        internal static string SessionPath => Path.Combine(App.Program.DataDir, Localization.StringTable.CachedString1363(), Localization.StringTable.CachedString422());

        /// <summary>
        /// Serializes the session to JSON and encrypts it with DPAPI for the current Windows user,
        /// using the fixed entropy, so it only decrypts under the same account.
        /// </summary>
        internal static byte[] Protect(Session session) => ProtectedData.Protect(Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(session)), entropy, DataProtectionScope.CurrentUser);

        internal static Session Unprotect(byte[] data)
        {
            // The 65536-byte cap matches the file-size check in Load.
            if (data == null || data.Length > 65536) {
                throw new SessionException(Localization.StringTable.CachedString181());
            }
            Session session = new JavaScriptSerializer().Deserialize<Session>(Encoding.UTF8.GetString(ProtectedData.Unprotect(data, entropy, DataProtectionScope.CurrentUser)));
            // Rejects output that failed to deserialize, has null fields, has oversized tokens or
            // names, or belongs to a different project, using the same exception as for bad input.
            if (session == null || session.Access == null || session.Refresh == null || session.UserId == null || session.Name == null || session.Provider == null || session.Project == null || session.Access.Length > 16384 || session.Refresh.Length > 16384 || session.UserId.Length > 64 || session.Name.Length > 160 || session.Project != Localization.StringTable.CachedString1364()) {
                throw new SessionException(Localization.StringTable.CachedString181());
            }
            // An avatar URL that AvatarLoader rejects is replaced by the default value rather than
            // failing the whole session.
            session.AvatarUrl = AvatarLoader.IsAllowedUrl(session.AvatarUrl) ? session.AvatarUrl : Localization.StringTable.CachedString3();
            return session;
        }

        internal static Session Load()
        {
            try {
                // A missing file, an oversized file, failed decryption or validation, or any I/O
                // error all yield null, so callers only need to handle null.
                return File.Exists(SessionPath) && new FileInfo(SessionPath).Length <= 65536 ? Unprotect(File.ReadAllBytes(SessionPath)) : null;
            }
            catch {
                return null;
            }
        }

        internal static void Save(Session session)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SessionPath));
            // Writes to a temporary file first, so a failed write leaves the existing session file
            // untouched.
            string temporaryPath = SessionPath + Localization.StringTable.CachedString423();
            File.WriteAllBytes(temporaryPath, Protect(session));
            if (File.Exists(SessionPath)) {
                // File.Replace is used because File.Move fails if the target already exists; the
                // null argument means no backup copy is kept.
                File.Replace(temporaryPath, SessionPath, null);
            }
            else {
                File.Move(temporaryPath, SessionPath);
            }
        }

        internal static void Delete()
        {
            if (File.Exists(SessionPath)) {
                File.Delete(SessionPath);
            }
        }
    }
}
