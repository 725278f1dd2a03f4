/*
 * A borderless, rounded sign-in window that first checks for an existing session when it appears,
 * then lets the user sign in through one of two providers. Both paths go through RunBusyAsync. It
 * swaps the provider buttons for a cancel button and runs the operation under a three-minute
 * cancellation token. It then reports the outcome in the status label, raises SignedIn on success
 * and restores the buttons. A 16 ms timer keeps repainting so OnPaint can animate an intro slide
 * and a gauge measured from shownAt. The closed flag, set on FormClosed, stops async completions
 * that arrive late from touching controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;
using App.LiveMonitor;
using Localization;

namespace ActionBar
{
    internal sealed class SignInForm : Form
    {
        private readonly OAuthClient client;

        /// <summary>
        /// Loaded once in the constructor; its Language drives every Translate call and the choice
        /// of error table in RunBusyAsync.
        /// </summary>
        private readonly AppSettings settings;

        /// <summary>
        /// Fires about every 16 ms only to invalidate the form, which drives the OnPaint animation;
        /// stopped and disposed in the FormClosed handler.
        /// </summary>
        private readonly System.Windows.Forms.Timer animationTimer;

        private readonly SignInForm.ProviderButton firstProviderButton;

        private readonly SignInForm.ProviderButton secondProviderButton;

        private readonly Button retryButton;

        private readonly Button cancelButton;

        private readonly Label statusLabel;

        /// <summary>
        /// Non-null only while RunBusyAsync is running; the cancel button and FormClosed cancel
        /// through it, and RunBusyAsync's finally block disposes and clears it.
        /// </summary>
        private CancellationTokenSource cancellation;

        /// <summary>
        /// Re-entry guard: while true, RunBusyAsync returns at once, so a second click or retry
        /// during an operation does nothing.
        /// </summary>
        private bool busy;

        /// <summary>
        /// Set once the form has closed; every UI update after an await in RunBusyAsync checks it
        /// first.
        /// </summary>
        private bool closed;

        /// <summary>
        /// Set at construction and reset in OnFormShown, so the intro animation is timed from when
        /// the window actually appears.
        /// </summary>
        private DateTime shownAt = DateTime.UtcNow;

        /// <summary>
        /// Form-relative point where a left-button drag began in the top strip; MouseMove shifts
        /// the form by the pointer's offset from it.
        /// </summary>
        private Point dragStart;

        private bool dragging;

        /// <summary>
        /// Raised by RunBusyAsync after a successful operation, and only if the form was still open
        /// when that operation finished.
        /// </summary>
        internal event Action SignedIn;

        /// <summary>
        /// Hands both the default and the localized text to ZoneCatalog together with the saved
        /// settings, so callers never choose the language themselves.
        /// </summary>
        internal string Translate(string text, string localizedText)
        {
            return ZoneCatalog.LocalizeForLanguage(this.settings, text, localizedText);
        }

        internal SignInForm(OAuthClient client)
        {
            this.client = client;
            this.settings = AppSettings.Load();
            // The window title depends on Program.ControlMode, as do several headings drawn in
            // OnPaint.
            base.Text = (Program.ControlMode ? StringTable.Nw() : StringTable.NW());
            base.ClientSize = new Size(580, 556);
            base.FormBorderStyle = FormBorderStyle.None;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.BackColor = IconPainter.Ink;
            base.ForeColor = IconPainter.White;
            base.DoubleBuffered = true;
            base.AutoScaleMode = AutoScaleMode.None;
            base.Font = new Font(TextPainter.FontName, 10f);
            base.ShowInTaskbar = true;
            try
            {
                // If the icon file cannot be loaded, the error is swallowed and the form keeps its
                // default icon.
                base.Icon = new Icon(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.CachedString183()));
            }
            catch
            {
            }
            // Clips the borderless window to a rounded rectangle of radius 26 built from the
            // current Width and Height; the size is fixed here, so a later resize would not
            // reshape the region.
            GraphicsPath graphicsPath = TextPainter.CreateRoundedPath(new RectangleF(0f, 0f, base.Width, base.Height), 26f);
            try
            {
                base.Region = new Region(graphicsPath);
            }
            finally
            {
                if (graphicsPath != null)
                {
                    graphicsPath.Dispose();
                }
            }
            // Sits between the animated gauge and the buttons; SetBusy and RunBusyAsync rewrite
            // its text and colour to report progress and outcome.
            this.statusLabel = new Label
            {
                Left = 36,
                Top = 345,
                Width = 508,
                Height = 55,
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = Color.Transparent,
                ForeColor = IconPainter.Gray,
                Font = new Font(TextPainter.FontName, 10f)
            };
            // The first argument is the provider key, which the button uses only to pick its icon;
            // the click handler passes the same key to SignInWithProviderAsync.
            this.firstProviderButton = new SignInForm.ProviderButton(StringTable.eu(), this.Translate(StringTable.NX(), StringTable.Nx()))
            {
                Left = 36,
                Top = 414,
                Width = 246,
                Height = 54,
                AccessibleName = this.Translate(StringTable.NX(), StringTable.Nx())
            };
            this.secondProviderButton = new SignInForm.ProviderButton(StringTable.CachedString77(), this.Translate(StringTable.NY(), StringTable.Ny()))
            {
                Left = 298,
                Top = 414,
                Width = 246,
                Height = 54,
                AccessibleName = this.Translate(StringTable.NY(), StringTable.Ny())
            };
            this.firstProviderButton.Click += this.OnFirstProviderClick;
            this.secondProviderButton.Click += this.OnSecondProviderClick;
            // Hidden at start, and SetBusy hides it again; it appears only after a
            // SessionException when SessionStore still holds a stored session.
            this.retryButton = new Button
            {
                Text = this.Translate(StringTable.NZ(), StringTable.Nz()),
                Left = 124,
                Top = 480,
                Width = 332,
                Height = 30,
                FlatStyle = FlatStyle.Flat,
                ForeColor = IconPainter.Mint,
                BackColor = IconPainter.Ink,
                Visible = false,
                TabIndex = 3
            };
            this.retryButton.FlatAppearance.BorderSize = 0;
            this.retryButton.Click += this.OnRetryClick;
            // Placed at the same Top as the provider buttons and shown only while busy, so it
            // visually replaces them during an operation.
            this.cancelButton = new Button
            {
                Text = this.Translate(StringTable.ez(), StringTable.nA()),
                Left = 170,
                Top = 414,
                Width = 240,
                Height = 44,
                FlatStyle = FlatStyle.Flat,
                ForeColor = IconPainter.White,
                BackColor = IconPainter.Card,
                Visible = false
            };
            this.cancelButton.FlatAppearance.BorderSize = 0;
            // Only signals the token; the status text and button states are restored by
            // RunBusyAsync once the awaited operation throws OperationCanceledException.
            this.cancelButton.Click += delegate (object sender, EventArgs args)
            {
                if (this.cancellation != null)
                {
                    this.cancellation.Cancel();
                }
            };
            base.Controls.AddRange(new Control[]
            {
                this.statusLabel,
                this.firstProviderButton,
                this.secondProviderButton,
                this.retryButton,
                this.cancelButton
            });
            this.animationTimer = new System.Windows.Forms.Timer
            {
                Interval = 16
            };
            this.animationTimer.Tick += delegate (object sender, EventArgs args)
            {
                base.Invalidate();
            };
            this.animationTimer.Start();
            base.Shown += this.OnFormShown;
            // The top 66 pixels act as a title bar. A press within 65 pixels of the right edge
            // closes the form, over the close icon drawn at x 535 in OnPaint; with the width of
            // 580, any X above 515 closes.
            base.MouseDown += delegate (object sender, MouseEventArgs args)
            {
                if (args.Button == MouseButtons.Left && args.Y < 66)
                {
                    if (args.X > base.Width - 65)
                    {
                        base.Close();
                        return;
                    }
                    this.dragStart = args.Location;
                    this.dragging = true;
                }
            };
            base.MouseMove += delegate (object sender, MouseEventArgs args)
            {
                if (this.dragging && args.Button == MouseButtons.Left)
                {
                    // The mouse coordinates are relative to the form, which moves with the
                    // pointer, so adding the offset from dragStart keeps the grab point under the
                    // cursor.
                    base.Location = new Point(base.Left + args.X - this.dragStart.X, base.Top + args.Y - this.dragStart.Y);
                }
            };
            base.MouseUp += delegate (object sender, MouseEventArgs args)
            {
                this.dragging = false;
            };
            // Marks the form closed before cancelling, so the cancelled operation sees closed when
            // it resumes and leaves the controls alone; then stops the repaint timer.
            base.FormClosed += delegate (object sender, FormClosedEventArgs args)
            {
                this.closed = true;
                if (this.cancellation != null)
                {
                    this.cancellation.Cancel();
                }
                this.animationTimer.Stop();
                this.animationTimer.Dispose();
            };
            this.statusLabel.Text = this.Translate(StringTable.na(), StringTable.nB());
        }

        /// <summary>
        /// Switches between the idle state (provider buttons shown) and the busy state (cancel
        /// button shown). Either way it hides retry and resets the label to gray, which clears any
        /// earlier success or error colour.
        /// </summary>
        private void SetBusy(bool isBusy, string text)
        {
            this.busy = isBusy;
            this.firstProviderButton.Visible = this.secondProviderButton.Visible = !isBusy;
            this.firstProviderButton.Enabled = this.secondProviderButton.Enabled = !isBusy;
            this.cancelButton.Visible = isBusy;
            this.retryButton.Visible = false;
            this.statusLabel.Text = text;
            this.statusLabel.ForeColor = IconPainter.Gray;
            base.Invalidate();
        }

        /// <summary>
        /// Maps a server reason code to one of seven messages, using a localized table when
        /// localized is true and a default table otherwise. Each lookup dictionary is built on
        /// first use and cached in CommandCaches. Both use the same seven keys. A null or unknown
        /// reason falls back to nH or nk. Example: reason equal to StringTable.nC() with localized
        /// true gives index 1 and returns nE().
        /// </summary>
        internal static string GetErrorMessage(string reason, bool localized)
        {
            if (localized)
            {
                if (reason != null)
                {
                    if (CommandCaches.LocalizedReasons == null)
                    {
                        Dictionary<string, int> map = new Dictionary<string, int>(7);
                        map.Add(StringTable.nb(), 0);
                        map.Add(StringTable.nC(), 1);
                        map.Add(StringTable.CachedString67(), 2);
                        map.Add(StringTable.nc(), 3);
                        map.Add(StringTable.nD(), 4);
                        map.Add(StringTable.NP(), 5);
                        map.Add(StringTable.CachedString79(), 6);
                        CommandCaches.LocalizedReasons = map;
                    }
                    int index;
                    if (CommandCaches.LocalizedReasons.TryGetValue(reason, out index))
                    {
                        switch (index)
                        {
                            case 0:
                                return StringTable.nd();
                            case 1:
                                return StringTable.nE();
                            case 2:
                                return StringTable.ne();
                            case 3:
                                return StringTable.nF();
                            case 4:
                                return StringTable.nf();
                            case 5:
                                return StringTable.nG();
                            case 6:
                                return StringTable.ng();
                        }
                    }
                }
                return StringTable.nH();
            }
            if (reason != null)
            {
                if (CommandCaches.Reasons == null)
                {
                    Dictionary<string, int> map = new Dictionary<string, int>(7);
                    map.Add(StringTable.nb(), 0);
                    map.Add(StringTable.nC(), 1);
                    map.Add(StringTable.CachedString67(), 2);
                    map.Add(StringTable.nc(), 3);
                    map.Add(StringTable.nD(), 4);
                    map.Add(StringTable.NP(), 5);
                    map.Add(StringTable.CachedString79(), 6);
                    CommandCaches.Reasons = map;
                }
                int index;
                if (CommandCaches.Reasons.TryGetValue(reason, out index))
                {
                    switch (index)
                    {
                        case 0:
                            return StringTable.nh();
                        case 1:
                            return StringTable.nI();
                        case 2:
                            return StringTable.eq();
                        case 3:
                            return StringTable.ni();
                        case 4:
                            return StringTable.nJ();
                        case 5:
                            return StringTable.nj();
                        case 6:
                            return StringTable.nK();
                    }
                }
            }
            return StringTable.nk();
        }

        /// <summary>
        /// Runs one cancellable operation at a time. It sets the busy state, awaits the action with
        /// a token that cancels itself after three minutes, and maps the result or the exception to
        /// a status message. The finally block always clears the token and busy flag, and restores
        /// the buttons only if the form is still open. A timeout and the cancel button both end up
        /// in the OperationCanceledException branch.
        /// </summary>
        private async Task RunBusyAsync(Func<CancellationToken, Task<bool>> action, string text)
        {
            if (this.busy)
            {
                return;
            }
            this.SetBusy(true, text);
            this.cancellation = new CancellationTokenSource(TimeSpan.FromMinutes(3.0));
            try
            {
                try
                {
                    bool succeeded = await action(this.cancellation.Token);
                    // The form may have closed while the action was awaited; returning here still
                    // runs the finally block, which skips control updates when closed.
                    if (this.closed)
                    {
                        return;
                    }
                    if (succeeded)
                    {
                        this.statusLabel.ForeColor = IconPainter.Mint;
                        this.statusLabel.Text = this.Translate(StringTable.uM(), StringTable.um());
                        // Copies the event to a local before the null check so a handler removed
                        // in between cannot cause a null call.
                        Action handler = this.SignedIn;
                        if (handler != null)
                        {
                            handler();
                        }
                    }
                    else
                    {
                        // Reached when the action completed without error but reported no valid
                        // session.
                        this.statusLabel.Text = this.Translate(StringTable.uN(), StringTable.un());
                    }
                }
                catch (OperationCanceledException)
                {
                    if (!this.closed)
                    {
                        this.statusLabel.Text = this.Translate(StringTable.eq(), StringTable.ne());
                    }
                }
                catch (SessionException ex)
                {
                    if (!this.closed)
                    {
                        // Chooses the localized error table when the saved language equals
                        // StringTable.CachedString6(); the salmon colour marks errors, while
                        // SetBusy resets it to gray.
                        this.statusLabel.Text = SignInForm.GetErrorMessage(ex.Reason, this.settings.Language == StringTable.CachedString6());
                        this.statusLabel.ForeColor = Color.FromArgb(255, 179, 161);
                        // Retry is offered only when SessionStore.Load() returns a stored session,
                        // since retry re-runs session validation rather than a provider login.
                        this.retryButton.Visible = (SessionStore.Load() != null);
                    }
                }
                catch (Exception ex)
                {
                    // Logs only the exception's type name, prefixed with uO(), then shows the
                    // generic failure text.
                    Program.LogException(new Exception(StringTable.uO() + ex.GetType().Name));
                    if (!this.closed)
                    {
                        this.statusLabel.Text = this.Translate(StringTable.nk(), StringTable.nH());
                        this.statusLabel.ForeColor = Color.FromArgb(255, 179, 161);
                    }
                }
            }
            finally
            {
                // Disposed and nulled before busy is cleared, so the cancel handlers never reach a
                // disposed source through the field.
                this.cancellation.Dispose();
                this.cancellation = null;
                this.busy = false;
                if (!this.closed)
                {
                    this.firstProviderButton.Visible = this.secondProviderButton.Visible = true;
                    this.firstProviderButton.Enabled = this.secondProviderButton.Enabled = true;
                    this.cancelButton.Visible = false;
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Success is judged by HasValidSession after LoginAsync finishes, not by anything
        /// LoginAsync returns.
        /// </summary>
        private async Task SignInWithProviderAsync(string provider)
        {
            await this.RunBusyAsync(async delegate (CancellationToken token)
            {
                await this.client.LoginAsync(provider, token);
                return this.client.HasValidSession();
            }, this.Translate(StringTable.uo(), StringTable.uP()));
        }

        /// <summary>
        /// Shared by OnFormShown and the retry button; checks the existing session through
        /// ValidateSessionAsync without starting a provider login.
        /// </summary>
        private async Task StartSignInAsync()
        {
            await this.RunBusyAsync(this.ValidateSessionAsync, this.Translate(StringTable.up(), StringTable.uQ()));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            IconPainter.ApplyHighQualityRendering(graphics);
            // progress rises from 0 to 1 over the first 0.55 seconds after the form is shown and
            // then stays at 1; for example, at 0.275 s it is 0.5.
            double totalSeconds = (DateTime.UtcNow - this.shownAt).TotalSeconds;
            float progress = (float)Math.Min(1.0, totalSeconds / 0.55);
            Pen pen = new Pen(IconPainter.Line);
            GraphicsPath graphicsPath;
            try
            {
                // Inset by half a pixel so the one-pixel border falls inside the clipped region
                // and stays visible.
                graphicsPath = TextPainter.CreateRoundedPath(new RectangleF(0.5f, 0.5f, base.Width - 1, base.Height - 1), 26f);
                try
                {
                    graphics.DrawPath(pen, graphicsPath);
                }
                finally
                {
                    if (graphicsPath != null)
                    {
                        graphicsPath.Dispose();
                    }
                }
            }
            finally
            {
                if (pen != null)
                {
                    pen.Dispose();
                }
            }
            // The close icon sits inside the right-hand hot spot that the MouseDown handler treats
            // as a close click.
            IconPainter.DrawIcon(graphics, StringTable.CachedString101(), new RectangleF(535f, 20f, 23f, 23f), IconPainter.Gray, 1.7f);
            IconPainter.DrawBadge(graphics, new RectangleF(36f, 30f, 43f, 43f));
            TextPainter.DrawText(graphics, Program.ControlMode ? StringTable.nL() : StringTable.CachedString182(), 94f, 27f, 360f, 47f, 22f, IconPainter.White, true, false, false, false);
            TextPainter.DrawText(graphics, this.Translate(StringTable.nl(), StringTable.nM()), 36f, 103f, 508f, 25f, 9f, IconPainter.Mint, true, true, false, false);
            TextPainter.DrawText(graphics, Program.ControlMode ? StringTable.nn() : this.Translate(StringTable.nm(), StringTable.nN()), 36f, 139f, 508f, 45f, 28f, IconPainter.White, true, true, false, false);
            TextPainter.DrawText(graphics, Program.ControlMode ? StringTable.nP() : this.Translate(StringTable.nO(), StringTable.no()), 36f, 191f, 508f, 30f, 11f, IconPainter.Gray, false, true, false, false);
            // Slides the gauge up into place: 10 pixels low at progress 0 (y 251), 246 at progress
            // 0.5, and resting at 241 from progress 1 on.
            float gaugeY = 241f + (1f - progress) * 10f;
            // A very faint mint glow (alpha 12) drawn behind the gauge, moving with gaugeY.
            SolidBrush solidBrush = new SolidBrush(Color.FromArgb(12, IconPainter.Mint));
            try
            {
                graphics.FillEllipse(solidBrush, 209f, gaugeY - 28f, 162f, 110f);
            }
            finally
            {
                if (solidBrush != null)
                {
                    solidBrush.Dispose();
                }
            }
            // The fourth argument grows with elapsed time (0.45 per second), so each timer-driven
            // repaint passes a new value.
            IconPainter.DrawGauge(graphics, new PointF(290f, gaugeY + 20f), 34f, totalSeconds * 0.45f, 1f);
            TextPainter.DrawText(graphics, this.Translate(StringTable.np(), StringTable.nQ()), 36f, 309f, 508f, 28f, 11f, IconPainter.White, true, true, false, false);
            TextPainter.DrawText(graphics, this.Translate(StringTable.nq(), StringTable.nR()), 36f, 518f, 508f, 22f, 8f, IconPainter.Gray, false, true, false, false);
        }

        /// <summary>
        /// The async void event handlers are the top of each await chain; RunBusyAsync catches the
        /// errors an operation can raise, so nothing is rethrown into the message loop.
        /// </summary>
        private async void OnFirstProviderClick(object sender, EventArgs args)
        {
            await this.SignInWithProviderAsync(StringTable.eu());
        }

        private async void OnSecondProviderClick(object sender, EventArgs args)
        {
            await this.SignInWithProviderAsync(StringTable.CachedString77());
        }

        private async void OnRetryClick(object sender, EventArgs args)
        {
            await this.StartSignInAsync();
        }

        /// <summary>
        /// Resets the animation clock before the first session check, so both begin when the window
        /// becomes visible.
        /// </summary>
        private async void OnFormShown(object sender, EventArgs args)
        {
            this.shownAt = DateTime.UtcNow;
            await this.StartSignInAsync();
        }

        /// <summary>
        /// Adapts the client's validation call to the Func&lt;CancellationToken,
        /// Task&lt;bool&gt;&gt; shape that RunBusyAsync expects.
        /// </summary>
        private Task<bool> ValidateSessionAsync(CancellationToken token)
        {
            return this.client.ValidateSessionAsync(token);
        }

        /// <summary>
        /// Owner-drawn button that paints a rounded card, a provider mark, its label and a mint
        /// focus ring; hover state only changes the fill colour.
        /// </summary>
        private sealed class ProviderButton : Button
        {
            /// <summary>
            /// Compared against StringTable.eu() in OnPaint to choose between the hand-drawn mark
            /// and an IconPainter icon.
            /// </summary>
            private readonly string provider;

            private bool hovered;

            internal ProviderButton(string provider, string text)
            {
                this.provider = provider;
                base.Text = text;
                base.Cursor = Cursors.Hand;
                base.FlatStyle = FlatStyle.Flat;
                base.FlatAppearance.BorderSize = 0;
                base.Font = new Font(TextPainter.FontName, 10f, FontStyle.Bold);
                base.BackColor = IconPainter.Card;
                base.ForeColor = IconPainter.White;
                this.MouseEnter += delegate (object sender, EventArgs args)
                {
                    this.hovered = true;
                    base.Invalidate();
                };
                this.MouseLeave += delegate (object sender, EventArgs args)
                {
                    this.hovered = false;
                    base.Invalidate();
                };
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics graphics = e.Graphics;
                IconPainter.ApplyHighQualityRendering(graphics);
                // Clearing to the form's Ink colour first makes the corners outside the rounded
                // fill match the window behind the button.
                graphics.Clear(IconPainter.Ink);
                TextPainter.FillRoundedRect(graphics, new RectangleF(0f, 0f, base.Width - 1, base.Height - 1), this.hovered ? Color.FromArgb(42, 47, 60) : IconPainter.Card, 14f);
                if (this.provider == StringTable.eu())
                {
                    GraphicsState gstate = graphics.Save();
                    // Moves the origin so the 19-pixel mark sits near the vertical centre of the
                    // 54-pixel button (17 + 9.5 ≈ 27); Save and Restore undo the shift before the
                    // label is drawn.
                    graphics.TranslateTransform(19f, 17f);
                    using (Pen pen = new Pen(Color.FromArgb(234, 67, 53), 3.7f))
                    {
                        // The four arcs join end to end: 0–43, 43–131, 131–214 and 214–302
                        // degrees, leaving a gap from 302 to 360 at the upper right.
                        graphics.DrawArc(pen, 0, 0, 19, 19, 214, 88);
                    }
                    using (Pen pen = new Pen(Color.FromArgb(251, 188, 5), 3.7f))
                    {
                        graphics.DrawArc(pen, 0, 0, 19, 19, 131, 83);
                    }
                    using (Pen pen = new Pen(Color.FromArgb(52, 168, 83), 3.7f))
                    {
                        graphics.DrawArc(pen, 0, 0, 19, 19, 43, 88);
                    }
                    using (Pen pen = new Pen(Color.FromArgb(66, 133, 244), 3.7f))
                    {
                        graphics.DrawArc(pen, 0, 0, 19, 19, 0, 43);
                        // The horizontal bar runs from the circle's centre (10, 9) to its right
                        // edge, and the short vertical stroke drops from it along the edge.
                        graphics.DrawLine(pen, 10, 9, 20, 9);
                        graphics.DrawLine(pen, 19.5f, 9f, 19.5f, 13f);
                    }
                    graphics.Restore(gstate);
                }
                else
                {
                    // Other providers get an IconPainter icon keyed by CachedString77, drawn at
                    // about the same spot as the hand-drawn mark.
                    IconPainter.DrawIcon(graphics, StringTable.CachedString77(), new RectangleF(16f, 14f, 27f, 27f), Color.FromArgb(143, 155, 255), 1.7f);
                }
                // The label starts at x 49, clear of the mark, and uses this.ForeColor, so
                // changing ForeColor recolours the text.
                TextPainter.DrawText(graphics, this.Text, 49f, 0f, base.Width - 58, base.Height, 10f, this.ForeColor, true, true, false, false);
                if (this.Focused)
                {
                    using (Pen pen = new Pen(IconPainter.Mint))
                    {
                        // Inset one pixel with radius 13, just inside the radius-14 card fill, so
                        // the focus ring follows the card's shape.
                        GraphicsPath graphicsPath = TextPainter.CreateRoundedPath(new RectangleF(1f, 1f, base.Width - 3, base.Height - 3), 13f);
                        try
                        {
                            graphics.DrawPath(pen, graphicsPath);
                        }
                        finally
                        {
                            if (graphicsPath != null)
                            {
                                graphicsPath.Dispose();
                            }
                        }
                    }
                }
            }
        }
    }
}
