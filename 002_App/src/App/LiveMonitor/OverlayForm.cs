/*
 * Runs a frameless hub window that draws all of its content itself and switches pages by an
 * integer category. A FrameTicker calls OnFrame on every tick. OnFrame eases the fade, slide,
 * scroll positions, toggle knobs and tab indicator, then repaints and picks a tick rate. Each
 * paint clears hitRegions and refills it from the drawing helpers, so HandleClick only acts on
 * what was last painted. Modal child windows go through ShowChildDialog, which records them in
 * childForm; while one is open, clicks are blocked and Escape closes it. Key capture state is
 * shared with main.keyboardHook through captureId and the OnKeysCaptured callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ActionBar;
using App.Core;
using Localization;

namespace App.LiveMonitor
{
	/// <summary>
	/// Frameless, rounded control hub. Pages are chosen by category: 0 home, 1 services, 2
	/// keybinds, 3 floating panel, anything else voice, and HelpPageIndex (99) is the help page,
	/// reached only from the footer link and never from a tab.
	/// </summary>
	public sealed class OverlayForm : Form
	{
		/// <summary>
		/// Upper bound for the services page scroll, used by ScrollByWheel, by the clamp in
		/// AdvanceSpring and by the scrollbar thumb. With ten cards in five rows of 185 px, the
		/// last card ends at 232 + 4*185 + 173 = 1145, and 1145 minus the clip bottom of 603 gives
		/// exactly 542. Full scroll therefore lines the last card up with the bottom of the clip.
		/// </summary>
		internal const float MaxScroll = 542f;

		internal const int HelpPageIndex = 99;

		/// <summary>
		/// Number of help rows drawn at once; entryScroll is kept between 0 and Entries.Length
		/// minus this value.
		/// </summary>
		internal const int HelpVisibleRows = 6;

		private readonly MainForm main;

		private readonly FrameTicker ticker;

		private readonly FloatingPanelControl floatingPanel;

		/// <summary>
		/// Rebuilt on every paint in drawing order. HandleClick runs the first region that contains
		/// the point, so a region added earlier wins where two regions overlap.
		/// </summary>
		private readonly List<KeyValuePair<RectangleF, Action>> hitRegions = new List<KeyValuePair<RectangleF, Action>>();

		/// <summary>
		/// Animated knob position for each service card, from 0 (off) to 1 (on), indexed the same
		/// way as ServiceKinds.
		/// </summary>
		private readonly float[] serviceToggles = new float[10];

		private readonly AccountButton accountButton;

		/// <summary>
		/// Current services-page scroll in pixels, moved toward scrollTarget by AdvanceSpring on
		/// each frame.
		/// </summary>
		private float scrollOffset;

		private float scrollTarget;

		private float scrollVelocity;

		/// <summary>
		/// Non-empty only while a clipped scrolling list is being drawn. AddHitRegion trims new
		/// regions to it, so a partly hidden card can be clicked only on its visible part.
		/// </summary>
		private RectangleF clipRect;

		/// <summary>
		/// Show progress from 0 (invisible, 20 px below anchor) to 1 (fully shown at anchor);
		/// OnFrame copies it into Opacity.
		/// </summary>
		private float fade = 1f;

		/// <summary>
		/// Dropped to 0.45 on every page change and eased back toward 1, giving the new page a
		/// short fade-in through TextPainter.Alpha.
		/// </summary>
		private float contentAlpha = 1f;

		private float voiceKnob;

		private int category;

		private bool closing;

		private bool dragging;

		/// <summary>
		/// Resting window position. OnFrame places Top at anchor.Y plus the slide offset, so moving
		/// the window must also update this field, or the next frame would pull it back.
		/// </summary>
		private Point anchor;

		private Point dragOrigin;

		/// <summary>
		/// Stays at its default until ShowAtCursor first runs; the Shown handler relies on that to
		/// take anchor from the initial Location.
		/// </summary>
		private DateTime shownAt;

		/// <summary>
		/// Set while a modal child from ShowChildDialog is open; HandleClick and HandleBack check
		/// it.
		/// </summary>
		private Form childForm;

		/// <summary>
		/// Prevents overlapping display loads when ShowAtCursor is called again before the previous
		/// load has finished.
		/// </summary>
		private bool loadingDisplays;

		/// <summary>
		/// Set while OpenSetupPageAsync is running, so repeated clicks cannot open a second setup
		/// page.
		/// </summary>
		private bool pageBusy;

		/// <summary>
		/// Starts from the screens WinForms reports and is replaced by the LoadDisplays result
		/// whenever that result is not empty.
		/// </summary>
		private List<ZoneOption> displays = Screen.AllScreens.Select(ToOption).ToList();

		/// <summary>
		/// Fractional tab position for the highlight. For example, 1.5 draws the highlight halfway
		/// between tab 1 and tab 2.
		/// </summary>
		private double categoryIndicator;

		/// <summary>
		/// Last tick interval. HoverLevel runs during paint rather than in OnFrame, so it reads the
		/// interval from here.
		/// </summary>
		private double frameDelta = 1.0 / 120.0;

		/// <summary>
		/// Cleared at the start of each paint and set by HoverLevel while any hover blend is still
		/// moving; this keeps the fast tick rate on.
		/// </summary>
		private bool hoverAnimating;

		/// <summary>
		/// Keyed by a rectangle's X, Y and Width only, so two rectangles that differ only in height
		/// share one hover level.
		/// </summary>
		private readonly Dictionary<string, double> hoverLevels = new Dictionary<string, double>();

		private int selectedEntry;

		private int entryScroll;

		private float keybindScroll;

		private float keybindScrollTarget;

		private bool draggingThumb;

		private float thumbGrabOffset;

		/// <summary>
		/// Non-empty while a key binding is being captured; it holds the id of the binding being
		/// edited and keeps OnFrame at the fast rate.
		/// </summary>
		private string captureId = StringTable.CachedString3();

		private string keybindStatus = StringTable.CachedString3();

		/// <summary>
		/// Keys reported so far by the current capture; DrawKeybindPage shows them live on the
		/// button being captured.
		/// </summary>
		private int[] capturedKeys = new int[0];

		/// <summary>
		/// Counts paints, not ticker frames; OnPaint increments it.
		/// </summary>
		private int frameCount;

		public OverlayForm(MainForm main)
		{
			this.main = main;
			Text = StringTable.CachedString182();
			// The hard-coded coordinates used throughout the drawing code assume this 820 by 680
			// client area.
			ClientSize = new Size(820, 680);
			TopMost = false;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			BackColor = IconPainter.Ink;
			DoubleBuffered = true;
			Icon = main.Icon;
			Font = new Font(TextPainter.FontName, 10F);
			AutoScaleMode = AutoScaleMode.None;
			// The window region is cut to a rounded rectangle with 24 px corners, matching the
			// border drawn at the end of OnPaint.
			GraphicsPath path = TextPainter.CreateRoundedPath(ClientRectangle, 24F);
			try
			{
				Region = new Region(path);
			}
			finally
			{
				path?.Dispose();
			}
			accountButton = new AccountButton(OAuthClient.Instance.GetSession(), main.AppState)
			{
				Left = 535,
				Top = 26,
				Width = 168,
				Height = 43
			};
			// While a hint is shown the account button does nothing. A confirmed account
			// dialog restarts the app.
			accountButton.Click += async delegate
			{
				if (main.HasHint())
				{
					return;
				}
				using (AccountDialog dialog = new AccountDialog(main.AppState))
				{
					ShowChildDialog(dialog);
					if (dialog.isConfirmed)
					{
						await AppShellContext.RestartWithTimeout();
					}
				}
			};
			Controls.Add(accountButton);
			FormChrome.ApplyFormChrome(this);
			// Subscribes to key-capture callbacks. Dispose removes the same handler so the hook
			// does not keep this form alive.
			main.keyboardHook.KeysChanged += OnKeysCaptured;
			// Knobs start at the current service states, so opening the hub does not animate every
			// toggle.
			for (int i = 0; i < serviceToggles.Length; i++)
			{
				serviceToggles[i] = (main.IsServiceEnabled(ServiceKinds[i]) ? 1f : 0f);
			}
			// The floating panel's callback below needs the ticker, so the ticker is created
			// first.
			ticker = new FrameTicker(this, OnFrame);
			floatingPanel = new FloatingPanelControl(main, delegate
			{
				ticker.Resume();
			})
			{
				Left = 28,
				Top = 164,
				Width = 764,
				Height = 444,
				Visible = false
			};
			Controls.Add(floatingPanel);
			// Only when the form is shown before ShowAtCursor has ever set shownAt does it take
			// its current Location as the anchor.
			Shown += delegate
			{
				if (shownAt == default(DateTime))
				{
					anchor = Location;
				}
				ticker.Start();
			};
			// Wheel input goes to whichever scroller belongs to the current page: keybind list,
			// help list, floating panel, or services scroll. Wheel input is ignored while a hint
			// is active.
			MouseWheel += delegate(object sender, MouseEventArgs e)
			{
				if (main.HasHint())
				{
					return;
				}
				if (category == 2)
				{
					ScrollKeybinds(e.Delta);
				}
				else if (category == HelpPageIndex)
				{
					ScrollHelpList(e.Delta);
				}
				else if (category == 3)
				{
					floatingPanel.ScrollByWheel(e.Delta);
				}
				else
				{
					ScrollByWheel(e.Delta);
				}
			};
			// A left press on the keybind scrollbar track starts a thumb drag first. In hint mode
			// every press becomes a click. Otherwise the top 98 px, apart from the right-most 70
			// px, is a window-drag band. For example, a press at (400, 50) drags the window, while
			// (790, 50) becomes a click that reaches the close box.
			MouseDown += delegate(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left && TryBeginThumbDrag(e.Location))
				{
					return;
				}
				if (main.HasHint())
				{
					HandleClick(e.Location);
				}
				else if (e.Button == MouseButtons.Left && (e.Y >= 98 || e.X >= Width - 70))
				{
					HandleClick(e.Location);
				}
				else if (e.Button == MouseButtons.Left && e.Y < 98 && e.X < Width - 70)
				{
					dragging = true;
					dragOrigin = e.Location;
				}
			};
			MouseMove += delegate(object sender, MouseEventArgs e)
			{
				// Shows a hand cursor over any region registered by the last paint.
				Cursor = (hitRegions.Any((KeyValuePair<RectangleF, Action> g) => g.Key.Contains(e.Location)) ? Cursors.Hand : Cursors.Default);
				ticker.Resume();
				if (draggingThumb)
				{
					DragThumb(e.Location);
				}
				else if (dragging && e.Button == MouseButtons.Left)
				{
					// Moves the window by the pointer's offset from where the drag started, and
					// updates anchor so that OnFrame keeps the new position.
					Location = new Point(Left + e.X - dragOrigin.X, Top + e.Y - dragOrigin.Y);
					anchor = Location;
				}
			};
			MouseUp += delegate
			{
				dragging = false;
				draggingThumb = false;
				// Releases the mouse capture taken by TryBeginThumbDrag.
				Capture = false;
			};
			KeyPreview = true;
			KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Escape)
				{
					HandleBack();
					e.Handled = true;
					e.SuppressKeyPress = true;
				}
			};
			// A user close (title bar, Alt+F4) is cancelled and replaced by the fade-out; other
			// close reasons go through unchanged.
			FormClosing += delegate(object sender, FormClosingEventArgs e)
			{
				if (e.CloseReason == CloseReason.UserClosing)
				{
					e.Cancel = true;
					CloseAnimated();
				}
			};
		}

		/// <summary>
		/// Centres the form on the working area of the screen under the cursor, with the top at
		/// least 8 px from the edge. It then starts invisible, 20 px lower, and OnFrame fades and
		/// slides it in. For example, a 1920 by 1040 area at the origin gives an anchor of (550,
		/// 180) and a start location of (550, 200).
		/// </summary>
		public void ShowAtCursor()
		{
			// Refreshes the display list in the background each time the hub opens; the home page
			// picks up the result on a later paint.
			LoadDisplays();
			Rectangle area = Screen.FromPoint(Cursor.Position).WorkingArea;
			anchor = new Point(area.Left + (area.Width - Width) / 2, area.Top + Math.Max(8, (area.Height - Height) / 2));
			closing = false;
			shownAt = DateTime.UtcNow;
			fade = 0f;
			Opacity = 0.0;
			Location = new Point(anchor.X, anchor.Y + 20);
			WindowState = FormWindowState.Normal;
			Show();
			Activate();
			ticker.Start();
		}

		internal int FrameCount
		{
			get
			{
				return frameCount;
			}
			private set
			{
				frameCount = value;
			}
		}

		internal string ButtonText
		{
			get
			{
				return accountButton.Text;
			}
		}

		internal float ScrollOffset
		{
			get
			{
				return scrollOffset;
			}
		}

		internal float ScrollTarget
		{
			get
			{
				return scrollTarget;
			}
		}

		/// <summary>
		/// Only the services page scrolls through this path. One 120-unit notch moves the target
		/// 126 px, clamped to 0..MaxScroll. For example, a downward notch (-120) from 0 gives 126,
		/// and further notches stop at 542.
		/// </summary>
		internal void ScrollByWheel(int delta)
		{
			if (category != 1 || delta == 0)
			{
				return;
			}
			scrollTarget = Math.Max(0f, Math.Min(MaxScroll, scrollTarget - delta / 120f * 126f));
			ticker.Resume();
		}

		/// <summary>
		/// Steps a critically damped spring with angular frequency 24 using its closed-form
		/// solution. For example, value 0, velocity 0, target 126 and a 1/120 s step give offset
		/// -126 and speed -25.2. The new offset is (-126 - 25.2) * e^-0.2, about -123.8, so the
		/// value is about 2.2.
		/// </summary>
		internal static void AdvanceSpring(ref float value, ref float velocity, float target, double elapsed)
		{
			// Clamping the step to 0.05 s keeps a long gap between frames from producing one large
			// jump.
			double step = Math.Max(0.0, Math.Min(0.05, elapsed));
			double decay = Math.Exp(-24.0 * step);
			double offset = value - target;
			double speed = (velocity + 24.0 * offset) * step;
			value = (float)(target + (offset + speed) * decay);
			velocity = (float)((velocity - 24.0 * speed) * decay);
			// The clamp applies to whatever value is passed in, so this helper is only suitable
			// for services-scroll quantities.
			value = Math.Max(0f, Math.Min(MaxScroll, value));
			// Snaps to the target once the motion is below visible thresholds, so the "still
			// animating" check in OnFrame can become false.
			if (Math.Abs(value - target) < 0.025 && Math.Abs(velocity) < 0.1)
			{
				value = target;
				velocity = 0f;
			}
		}

		private void OnFrame(double delta)
		{
			frameDelta = delta;
			// The tab highlight moves toward the current tab; the help page maps to tab 0, because
			// the help page has no tab of its own.
			categoryIndicator = Easing.Damp(categoryIndicator, Math.Min(CategoryCount - 1, (category == HelpPageIndex) ? 0 : category), 38.0, delta);
			if (floatingPanel.Visible)
			{
				floatingPanel.AnimateFrame(delta);
			}
			// Per-frame blend factor shared by the fade, the voice knob and the service knobs. At
			// 120 Hz it is about 0.11, so each value covers about 11% of its remaining distance
			// per frame.
			float blend = (float)(1.0 - Math.Exp(-14.0 * delta));
			float target = closing ? 0 : 1;
			fade += (target - fade) * blend;
			if (Math.Abs(target - fade) < 0.01)
			{
				fade = target;
			}
			if (Math.Abs(Opacity - fade) > 0.001)
			{
				Opacity = fade;
			}
			// Slide offset shrinks with fade: half faded means 10 px below anchor. The offset is
			// not applied while the window is being dragged, so it does not fight the mouse.
			int top = anchor.Y + (int)((1f - fade) * 20f);
			if (!dragging && Top != top)
			{
				Top = top;
			}
			contentAlpha += (1f - contentAlpha) * (float)(1.0 - Math.Exp(-15.0 * delta));
			AdvanceSpring(ref scrollOffset, ref scrollVelocity, scrollTarget, delta);
			keybindScroll += (keybindScrollTarget - keybindScroll) * (float)(1.0 - Math.Exp(-24.0 * delta));
			if (Math.Abs(keybindScrollTarget - keybindScroll) < 0.025)
			{
				keybindScroll = keybindScrollTarget;
			}
			// The knob follows the saved voice setting, so the knob also animates when that
			// setting changes elsewhere.
			voiceKnob += ((main.AppState.VoiceEnabled ? 1f : 0f) - voiceKnob) * blend;
			bool toggling = false;
			for (int i = 0; i < serviceToggles.Length; i++)
			{
				float toggleTarget = main.IsServiceEnabled(ServiceKinds[i]) ? 1 : 0;
				serviceToggles[i] += (toggleTarget - serviceToggles[i]) * blend;
				toggling |= (Math.Abs(toggleTarget - serviceToggles[i]) > 0.005);
			}
			// Any motion still in progress, an active capture, closing, or the first 0.8 s after
			// showing keeps the ticker at 120 Hz; otherwise it idles at 30 Hz.
			bool animating = hoverAnimating || Math.Abs(categoryIndicator - Math.Min(CategoryCount - 1, category)) > 0.002 || (floatingPanel.Visible && floatingPanel.Active) || draggingThumb || Math.Abs(keybindScrollTarget - keybindScroll) > 0.025 || captureId.Length > 0 || closing || Math.Abs(1f - fade) > 0.001 || Math.Abs(scrollTarget - scrollOffset) > 0.01 || Math.Abs(scrollVelocity) > 0.1 || contentAlpha < 0.995 || toggling || (DateTime.UtcNow - shownAt).TotalSeconds < 0.8;
			ticker.Rate = animating ? 120 : 30;
			Invalidate();
			Update();
			// The fade snap above makes fade reach exactly 0, so this check runs once the fade-out
			// ends; the form is then hidden and the ticker stopped.
			if (closing && fade == 0f)
			{
				Hide();
				ticker.Stop();
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// The ticker may still be null if visibility changes during construction. Once hidden,
			// the connects hint is completed.
			if (!Visible && ticker != null)
			{
				ticker.Stop();
				main.CompleteConnectsHint();
			}
		}

		/// <summary>
		/// Starts the fade-out from wherever the window is now, since anchor is reset to the
		/// current Location before OnFrame slides it down.
		/// </summary>
		private void CloseAnimated()
		{
			// Cancels any pending key capture on the keyboard hook before fading out.
			main.keyboardHook.ClearCaptureId();
			captureId = StringTable.CachedString3();
			closing = true;
			anchor = Location;
			ticker.Start();
		}

		/// <summary>
		/// Keeps an open modal child in front, but only while this form is visible and holds focus.
		/// </summary>
		public void RaiseChildForm()
		{
			if (IsDisposed || !Visible)
			{
				return;
			}
			if (childForm != null && !childForm.IsDisposed && childForm.Visible && ContainsFocus)
			{
				childForm.BringToFront();
			}
		}

		/// <summary>
		/// Shows panel modally as this form's child and blocks until it closes. The caller keeps
		/// ownership and disposes panel. When the panel is shown, it drops 15 px and a 16 ms timer
		/// eases it back up, covering 23% of the remaining gap per tick. It takes about 21 ticks,
		/// roughly a third of a second, to pass 0.995.
		/// </summary>
		public void ShowChildDialog(Form panel)
		{
			childForm = panel;
			FormChrome.ApplyFormChrome(panel);
			Point target = Point.Empty;
			float progress = 0f;
			using (Timer motion = new Timer { Interval = 16 })
			{
				motion.Tick += delegate
				{
					progress += (1f - progress) * 0.23f;
					panel.Top = target.Y + (int)((1f - progress) * 15f);
					if (progress > 0.995f)
					{
						motion.Stop();
					}
				};
				panel.Shown += delegate
				{
					// The target position is read only once the dialog has been placed, which is
					// why the timer starts here and not before ShowDialog.
					target = panel.Location;
					panel.Top += 15;
					motion.Start();
					RaiseChildForm();
				};
				try
				{
					panel.ShowDialog(this);
				}
				finally
				{
					// Clearing childForm afterwards lets HandleClick accept clicks again even if
					// the dialog throws.
					motion.Stop();
					childForm = null;
					RaiseChildForm();
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Enumerates displays on the thread pool and swaps in the result on the UI thread. A
		/// failed or empty load leaves the previous list in place.
		/// </summary>
		private async void LoadDisplays()
		{
			if (loadingDisplays)
			{
				return;
			}
			loadingDisplays = true;
			try
			{
				List<ZoneOption> list = await Task.Run(LoadDisplayList);
				if (!IsDisposed && list.Count > 0)
				{
					displays = list;
					Invalidate();
				}
			}
			catch
			{
			}
			finally
			{
				loadingDisplays = false;
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Message 33 is answered with 1 here, and base processing is skipped for it.
			if (m.Msg == 33)
			{
				m.Result = new IntPtr(1);
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Gives the services tab rectangle in screen coordinates, based on the resting anchor
		/// rather than the current, possibly sliding, Location.
		/// </summary>
		internal Rectangle AnchoredBounds
		{
			get
			{
				Rectangle bounds = Rectangle.Round(GetCategoryRect(1));
				bounds.Offset(anchor);
				return bounds;
			}
		}

		/// <summary>
		/// Clicks in hint mode count only once the form is fully faded in, stationary, and at
		/// least 0.76 s past showing, which is after most of the splash.
		/// </summary>
		internal bool CanInteract
		{
			get
			{
				return Visible && !closing && !dragging && fade >= 0.99 && (DateTime.UtcNow - shownAt).TotalSeconds >= 0.76;
			}
		}

		internal int SelectedCategory
		{
			get
			{
				return category;
			}
		}

		/// <summary>
		/// Tests in order: hint mode, closing or open child, the close box, the tabs, then the
		/// regions registered by the last paint.
		/// </summary>
		internal void HandleClick(Point p)
		{
			// In hint mode the only accepted input is the services tab, and only when the hint
			// mode is Connects.
			if (main.HasHint())
			{
				if (main.GetHintMode() == HintMode.Connects && CanInteract && GetCategoryRect(1).Contains(p))
				{
					SelectCategory(1);
				}
				return;
			}
			if (closing || (childForm != null && !childForm.IsDisposed))
			{
				return;
			}
			if (new Rectangle(750, 18, 52, 50).Contains(p))
			{
				CloseAnimated();
				return;
			}
			for (int i = 0; i < CategoryCount; i++)
			{
				RectangleF tab = GetCategoryRect(i);
				if (tab.Contains(p))
				{
					SelectCategory(i);
					return;
				}
			}
			// Copies the list first, because an action such as SelectCategory calls Refresh, and
			// the resulting paint clears and refills hitRegions during the loop.
			foreach (KeyValuePair<RectangleF, Action> region in hitRegions.ToArray())
			{
				if (region.Key.Contains(p))
				{
					region.Value();
					break;
				}
			}
		}

		/// <summary>
		/// Without audio support the last tab (voice, index 4) is dropped, so the tabs widen and
		/// category 4 cannot be selected.
		/// </summary>
		public int CategoryCount
		{
			get
			{
				if (!AudioSupport.Available)
				{
					return 4;
				}
				return 5;
			}
		}

		/// <summary>
		/// Clamps to the real tabs, so the help page sentinel can never be chosen here. Choosing
		/// services always finishes the connects hint, even if it is already selected.
		/// </summary>
		public void SelectCategory(int p)
		{
			// For example, p = 7 with five tabs becomes 4, and p = -1 becomes 0.
			int index = Math.Max(0, Math.Min(CategoryCount - 1, p));
			if (index == 1)
			{
				main.FinishConnectsHint();
			}
			if (index == category)
			{
				return;
			}
			category = index;
			// The floating panel is a real child control, so it has to be shown or hidden along
			// with the page; OnPaint repeats this for paths that change category directly.
			floatingPanel.Visible = (category == 3);
			contentAlpha = 0.45f;
			ticker.Resume();
			Refresh();
		}

		/// <summary>
		/// Registers a clickable area for the next click. Inside a clip, for example, a card that
		/// starts at y = 220 under a clip top of 229 becomes clickable only from 229 down. A region
		/// wholly outside the clip is dropped.
		/// </summary>
		private void AddHitRegion(RectangleF bounds, Action action)
		{
			if (!clipRect.IsEmpty)
			{
				bounds = RectangleF.Intersect(bounds, clipRect);
				if (bounds.Width <= 0f || bounds.Height <= 0f)
				{
					return;
				}
			}
			hitRegions.Add(new KeyValuePair<RectangleF, Action>(bounds, action));
		}

		private string Localize(string key, string fallback)
		{
			return main.GetLocalizedText(key, fallback);
		}

		private void DrawLabel(Graphics g, string text, float x, float y, float width, float height, float size, Color color, bool bold = false)
		{
			// Text drawn in the mint accent is lightened 42% toward white for readability; every
			// other color is used as given.
			TextPainter.DrawText(g, text, x, y, width, height, size, (color.ToArgb() == IconPainter.Mint.ToArgb()) ? ColorExtractor.Blend(color, IconPainter.White, 0.42f) : color, bold, false, false, true);
		}

		private void DrawCard(Graphics g, RectangleF bounds)
		{
			TextPainter.FillRoundedRect(g, bounds, IconPainter.Card, 18f);
			using (Pen pen = new Pen(IconPainter.Line))
			{
				using (GraphicsPath path = TextPainter.CreateRoundedPath(bounds, 18f))
				{
					g.DrawPath(pen, path);
				}
			}
		}

		/// <summary>
		/// Draws a rounded button, registers it for clicks, and blends its fill toward a lighter
		/// gray as HoverLevel rises. An active button uses the mint fill with dark text.
		/// </summary>
		private void DrawButton(Graphics g, string text, RectangleF bounds, Action action, bool active = false)
		{
			float hover = HoverLevel(bounds);
			TextPainter.FillRoundedRect(g, bounds, active ? IconPainter.Mint : ColorExtractor.Blend(Color.FromArgb(35, 39, 50), Color.FromArgb(55, 60, 73), hover), 11f);
			TextPainter.DrawText(g, text, bounds.X, bounds.Y, bounds.Width, bounds.Height, 10f, active ? IconPainter.Ink : IconPainter.White, true, true, false, false);
			AddHitRegion(bounds, action);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removing the handler added in the constructor releases this form from the
				// keyboard hook. The panel's pending save is flushed before the ticker is
				// disposed.
				main.keyboardHook.KeysChanged -= OnKeysCaptured;
				floatingPanel.FlushSave();
				ticker.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Keeps the floating panel's visibility in step with category even when ToggleHelpPage
			// changed category directly.
			floatingPanel.Visible = (category == 3);
			base.OnPaint(e);
			hoverAnimating = false;
			FrameCount = FrameCount + 1;
			Graphics g = e.Graphics;
			IconPainter.ApplyHighQualityRendering(g);
			// Regions are rebuilt from scratch on every paint, so only what this paint draws stays
			// clickable.
			hitRegions.Clear();
			IconPainter.DrawBadge(g, new RectangleF(28f, 24f, 48f, 48f));
			DrawLabel(g, StringTable.CachedString182(), 93f, 28f, 400f, 40f, 25f, IconPainter.White, true);
			DrawCategoryTabs(g);
			// Page content is drawn with the fading contentAlpha; the static alpha is restored
			// afterwards so the footer and other users are not affected.
			float alpha = TextPainter.Alpha;
			TextPainter.Alpha = contentAlpha;
			GraphicsState state = g.Save();
			if (category == 0)
			{
				DrawHomePage(g);
			}
			else if (category == 1)
			{
				DrawServicesPage(g);
			}
			else if (category == HelpPageIndex)
			{
				DrawHelpPage(g);
			}
			else if (category == 2)
			{
				DrawKeybindPage(g);
			}
			else if (category == 3)
			{
				DrawPanelPage(g);
			}
			else
			{
				DrawVoicePage(g);
			}
			g.Restore(state);
			TextPainter.Alpha = alpha;
			TextPainter.DrawText(g, StringTable.fv(), 28f, 619f, 764f, 22f, 9.5f, IconPainter.White, true, true, false, false);
			TextPainter.DrawText(g, Localize(StringTable.fW(), StringTable.fw()), 28f, 644f, 764f, 24f, 10f, IconPainter.White, true, true, false, false);
			// Footer link that switches between the help page and the home page.
			AddHitRegion(new RectangleF(355f, 639f, 120f, 32f), ToggleHelpPage);
			DrawUpdateButton(g);
			using (Pen pen = new Pen(IconPainter.Line))
			{
				// The border is inset half a pixel so the 1 px pen falls on whole pixels inside
				// the rounded region.
				using (GraphicsPath path = TextPainter.CreateRoundedPath(new RectangleF(0.5f, 0.5f, Width - 1, Height - 1), 24f))
				{
					g.DrawPath(pen, path);
				}
			}
			double elapsed = (DateTime.UtcNow - shownAt).TotalSeconds;
			// Splash overlay for the first 0.7 s after showing. It is fully opaque until 0.28 s,
			// then fades linearly over 0.42 s. For example, at 0.49 s the factor is 0.5, so the
			// overlay alpha is 122.
			if (elapsed >= 0.0 && elapsed < 0.7 && ticker.IsRunning)
			{
				float splash = (float)((elapsed < 0.28) ? 1.0 : Math.Max(0.0, (0.7 - elapsed) / 0.42));
				using (SolidBrush brush = new SolidBrush(Color.FromArgb((int)(245f * splash), IconPainter.Ink)))
				{
					g.FillRectangle(brush, ClientRectangle);
				}
				IconPainter.DrawGauge(g, new PointF(410f, 318f), 30f, elapsed, splash);
			}
		}

		private void DrawHomePage(Graphics g)
		{
			DrawLabel(g, Localize(StringTable.fX(), StringTable.fx()), 30f, 177f, 730f, 36f, 23f, IconPainter.White, true);
			DrawCard(g, new RectangleF(28f, 236f, 764f, 128f));
			IconPainter.DrawIcon(g, StringTable.ff(), new RectangleF(49f, 260f, 29f, 29f), IconPainter.Mint, 1.7f);
			DrawLabel(g, Localize(StringTable.fY(), StringTable.fy()), 96f, 251f, 640f, 30f, 14f, IconPainter.White, true);
			DrawLabel(g, Localize(StringTable.fZ(), StringTable.fz()), 96f, 284f, 640f, 23f, 10f, IconPainter.Gray, false);
			// Shows the saved city when one is set, or a localized prompt when none is; the whole
			// card opens the time-zone dialog.
			DrawLabel(g, string.IsNullOrEmpty(main.AppState.City) ? Localize(StringTable.Ga(), StringTable.GB()) : (main.AppState.City + StringTable.GA()), 96f, 316f, 640f, 28f, 12f, IconPainter.Mint, true);
			AddHitRegion(new RectangleF(28f, 236f, 764f, 128f), ShowTimeZoneDialog);
			DrawCard(g, new RectangleF(28f, 384f, 372f, 164f));
			DrawLabel(g, Localize(StringTable.Gb(), StringTable.GC()), 49f, 405f, 330f, 32f, 14f, IconPainter.White, true);
			DrawButton(g, ZoneCatalog.GetZoneName(main.AppState.Language) + StringTable.Gc(), new RectangleF(49f, 471f, 330f, 48f), ShowLanguagePicker, false);
			// The list is captured at paint time, so the picker built in the click handler uses
			// the same list the label was drawn from, even if LoadDisplays later replaces
			// displays.
			List<ZoneOption> screens = displays;
			DrawCard(g, new RectangleF(420f, 384f, 372f, 164f));
			DrawLabel(g, Localize(StringTable.GD(), StringTable.Gd()), 441f, 405f, 330f, 32f, 14f, IconPainter.White, true);
			// A negative Monitor means no single display is chosen, and the wording depends on
			// whether exactly two displays exist. Otherwise the index is clamped into the list;
			// for example, Monitor 3 with two screens shows screens[1].
			string monitor = (main.AppState.Monitor < 0) ? Localize((screens.Count == 2) ? StringTable.Ge() : StringTable.GE(), (screens.Count == 2) ? StringTable.Gf() : StringTable.GF()) : screens[Math.Max(0, Math.Min(screens.Count - 1, main.AppState.Monitor))].Name;
			DrawButton(g, monitor + StringTable.GG(), new RectangleF(441f, 471f, 330f, 48f), delegate
			{
				List<ZoneOption> options = new List<ZoneOption>(screens);
				// Adds one extra option after the real displays, under a fixed key, that stands
				// for the no-single-display choice and lists all display names.
				options.Add(new ZoneOption(StringTable.Tm(), Localize((screens.Count == 2) ? StringTable.Ge() : StringTable.GE(), (screens.Count == 2) ? StringTable.Gf() : StringTable.GF()), string.Join(StringTable.dr(), screens.Select((ZoneOption s) => s.Name))));
				using (SearchWindow picker = new SearchWindow(Localize(StringTable.TN(), StringTable.Tn()), options, delegate(ZoneOption item)
				{
					main.AppState.MonitorDevice = (item.Key == StringTable.Tm()) ? StringTable.CachedString3() : item.Key;
					// Picking the extra option stores -1; picking a real display stores its
					// position in the captured list.
					main.AppState.Monitor = (item.Key == StringTable.Tm()) ? -1 : screens.FindIndex((ZoneOption d) => d.Key == item.Key);
					main.RefreshScreens();
				}))
				{
					ShowChildDialog(picker);
				}
			}, false);
		}

		/// <summary>
		/// Lays the ten service cards out in two columns of 392 px and rows of 185 px, shifted by
		/// the spring scroll. For example, card 5 sits at x = 420 and y = 602 - scrollOffset. Cards
		/// wholly outside the clip are skipped.
		/// </summary>
		private void DrawServicesPage(Graphics g)
		{
			DrawLabel(g, Localize(StringTable.Gg(), StringTable.GH()), 30f, 177f, 730f, 36f, 23f, IconPainter.White, true);
			DrawLabel(g, Localize(StringTable.Gh(), StringTable.GI()), 32f, 210f, 730f, 18f, 8f, IconPainter.Gray, false);
			GraphicsState state = g.Save();
			clipRect = new RectangleF(27f, 229f, 766f, 374f);
			g.SetClip(clipRect, CombineMode.Intersect);
			for (int i = 0; i < ServiceKinds.Length; i++)
			{
				int index = i;
				float x = 28 + i % 2 * 392;
				float y = 232 + i / 2 * 185 - scrollOffset;
				if (y + 173f >= clipRect.Top && y <= clipRect.Bottom)
				{
					DrawCard(g, new RectangleF(x, y, 372f, 173f));
					TextPainter.FillRoundedRect(g, new RectangleF(x + 18f, y + 18f, 52f, 52f), Color.FromArgb(31, 36, 45), 16f);
					IconPainter.DrawIcon(g, ServiceKinds[i], new RectangleF(x + 29f, y + 29f, 30f, 30f), ServiceColors[i], 1.7f);
					// Card 8 is handled differently: it counts as always enabled, has no toggle,
					// and shows the resolved language instead of a status.
					DrawLabel(g, (i == 8) ? Localize(StringTable.CachedString99(), StringTable.CachedString100()) : ServiceTitles[i], x + 84f, y + 16f, 194f, 34f, 18f, IconPainter.White, true);
					bool enabled = i == 8 || main.IsServiceEnabled(ServiceKinds[i]);
					if (i == 8)
					{
						DrawLabel(g, LanguageCatalog.GetDisplayName(LanguageCatalog.ResolveLanguage(main.AppState), main.AppState.Language), x + 84f, y + 52f, 258f, 24f, 9f, IconPainter.Mint, false);
						DrawLabel(g, Localize(StringTable.Gi(), StringTable.GJ()), x + 20f, y + 85f, 330f, 23f, 9f, IconPainter.Gray, false);
						DrawButton(g, Localize(StringTable.Gj(), StringTable.GK()), new RectangleF(x + 18f, y + 119f, 336f, 36f), async delegate
						{
							await OpenSetupPageAsync(index);
						}, true);
					}
					else
					{
						RectangleF toggle = new RectangleF(x + 294f, y + 23f, 56f, 28f);
						TextPainter.FillRoundedRect(g, toggle, enabled ? ServiceColors[i] : Color.FromArgb(55, 60, 73), 14f);
						TextPainter.FillRoundedRect(g, new RectangleF(toggle.X + 4f + 28f * serviceToggles[i], toggle.Y + 4f, 20f, 20f), enabled ? IconPainter.Ink : IconPainter.White, 10f);
						AddHitRegion(new RectangleF(x + 281f, y + 12f, 80f, 50f), async delegate
						{
							// A toggle click only flips the service when its prerequisite holds.
							// Index 9 must report a connection, index 7 must be linked, and
							// indexes 2, 5 and 6 must either already be enabled or have a
							// non-empty normalised channel. Otherwise the setup page opens
							// instead.
							if ((index != 9 || main.IsObsConnected()) && (index != 7 || main.Gmail.Linked) && (index != 2 || main.AppState.KickEnabled || KickChannelNotifier.GetChannels(main.AppState).Count != 0) && (index != 5 || main.AppState.TwitchEnabled || AlertHub.NormalizeChannel(main.AppState.TwitchChannel).Length != 0) && (index != 6 || main.AppState.YouTubeEnabled || VideoChannelMonitor.NormalizeChannelLink(main.AppState.YouTubeChannel).Length != 0))
							{
								await main.SetServiceEnabledAsync(ServiceKinds[index], !main.IsServiceEnabled(ServiceKinds[index]), this);
							}
							else
							{
								await OpenSetupPageAsync(index);
							}
						});
						// Readiness has its own check for each index; index 7 is the only one that
						// reaches the default branch, because 8 never gets here.
						bool ready;
						switch (i)
						{
						case 0:
							ready = main.Media.State.Title.Length > 0;
							break;
						case 1:
							ready = main.Discord.Connected || main.Discord.VencordConnected;
							break;
						case 2:
							ready = main.AppState.KickEnabled;
							break;
						case 3:
							ready = main.WhatsApp.Connected;
							break;
						case 4:
							ready = main.Telegram.Connected;
							break;
						case 5:
							ready = main.Twitch.Ready;
							break;
						case 6:
							ready = main.YouTube.Ready;
							break;
						case 9:
							ready = main.IsObsConnected();
							break;
						default:
							ready = main.Gmail.Ready;
							break;
						}
						// Status line: disabled, ready, or not ready, where indexes 3 and 4 use
						// different not-ready wording. Only the ready state is drawn in mint.
						DrawLabel(g, !enabled ? Localize(StringTable.Gn(), StringTable.GO()) : (ready ? Localize(StringTable.Gm(), StringTable.GN()) : ((i == 3 || i == 4) ? Localize(StringTable.Gl(), StringTable.GM()) : Localize(StringTable.Gk(), StringTable.GL()))), x + 84f, y + 52f, 258f, 24f, 9f, !enabled ? IconPainter.Gray : (ready ? IconPainter.Mint : IconPainter.Gray), false);
						string hint;
						switch (i)
						{
						case 0:
							hint = Localize(StringTable.Gs(), StringTable.GT());
							break;
						case 1:
							hint = Localize(StringTable.Gr(), StringTable.GS());
							break;
						case 2:
						case 5:
							hint = Localize(StringTable.Gq(), StringTable.GR());
							break;
						case 6:
							hint = Localize(StringTable.Gp(), StringTable.GQ());
							break;
						case 7:
							hint = Localize(StringTable.ey(), StringTable.eZ());
							break;
						case 9:
							hint = Localize(StringTable.Gt(), StringTable.GU());
							break;
						default:
							hint = Localize(StringTable.Go(), StringTable.GP());
							break;
						}
						DrawLabel(g, hint, x + 20f, y + 85f, 330f, 23f, 9f, IconPainter.Gray, false);
						DrawButton(g, Localize(StringTable.Gj(), StringTable.GK()), new RectangleF(x + 18f, y + 119f, 336f, 36f), async delegate
						{
							await OpenSetupPageAsync(index);
						}, true);
					}
				}
			}
			g.Restore(state);
			// Clearing the clip here stops the scrollbar and later pages from having their hit
			// regions trimmed.
			clipRect = RectangleF.Empty;
			TextPainter.FillRoundedRect(g, new RectangleF(800f, 233f, 3f, 364f), IconPainter.Line, 1.5f);
			// The thumb is 151 px on a 364 px track, leaving 213 px of travel. At scrollOffset 542
			// its top sits at 233 + 213 = 446.
			TextPainter.FillRoundedRect(g, new RectangleF(800f, 233f + 213f * (scrollOffset / MaxScroll), 3f, 151f), IconPainter.Mint, 1.5f);
		}

		/// <summary>
		/// Prevents a second setup page from opening while one is already open or still resolving,
		/// such as during the launcher search for index 1.
		/// </summary>
		private async Task OpenSetupPageAsync(int index)
		{
			if (pageBusy)
			{
				return;
			}
			pageBusy = true;
			try
			{
				await OpenPageAsync(index);
			}
			finally
			{
				pageBusy = false;
			}
		}

		/// <summary>
		/// Maps a card index to its setup action. Indexes 5 and 6 fall through to the final search
		/// form and pass their own kind strings; any index not handled earlier also ends up there.
		/// </summary>
		private async Task OpenPageAsync(int index)
		{
			if (index == 9)
			{
				using (ObsSetupForm setup = new ObsSetupForm(main))
				{
					ShowChildDialog(setup);
				}
				return;
			}
			if (index == 8)
			{
				using (TranslationPopup popup = new TranslationPopup(main))
				{
					ShowChildDialog(popup);
				}
				return;
			}
			if (index == 0)
			{
				await main.LaunchAppAsync(StringTable.fC(), this);
				return;
			}
			if (index == 1)
			{
				// The launcher lookup runs on the thread pool. If nothing is found, a not-found
				// message is shown instead of the overlay.
				LaunchTarget launcher = await Task.Run(FindLauncher);
				if (launcher == null)
				{
					main.ShowAppNotFound(StringTable.gu(), this);
					return;
				}
				using (global::ActionBar.OverlayForm overlay = new global::ActionBar.OverlayForm(main))
				{
					ShowChildDialog(overlay);
				}
				return;
			}
			if (index == 2)
			{
				using (SoundKickForm kick = new SoundKickForm(main))
				{
					ShowChildDialog(kick);
				}
				return;
			}
			if (index == 3)
			{
				using (ChatListForm chats = new ChatListForm(main))
				{
					ShowChildDialog(chats);
				}
				return;
			}
			if (index == 4)
			{
				using (ChatPickerForm picker = new ChatPickerForm(main))
				{
					ShowChildDialog(picker);
				}
				return;
			}
			if (index == 7)
			{
				using (GmailLinkForm gmail = new GmailLinkForm(main))
				{
					ShowChildDialog(gmail);
				}
				return;
			}
			using (ChatSearchForm search = new ChatSearchForm(main, (index == 5) ? StringTable.CachedString348() : StringTable.CachedString349()))
			{
				ShowChildDialog(search);
			}
		}

		private void DrawVoicePage(Graphics g)
		{
			DrawCard(g, new RectangleF(28f, 172f, 764f, 85f));
			IconPainter.DrawIcon(g, StringTable.CachedString224(), new RectangleF(47f, 194f, 29f, 29f), IconPainter.Mint, 1.7f);
			DrawLabel(g, StringTable.Gu(), 94f, 183f, 470f, 31f, 18f, IconPainter.White, true);
			DrawLabel(g, main.Voice.Enabled ? main.Voice.Status : Localize(StringTable.GV(), StringTable.Gv()), 94f, 217f, 470f, 23f, 9f, IconPainter.Gray, false);
			IconPainter.DrawIcon(g, StringTable.CachedString208(), new RectangleF(584f, 200f, 22f, 22f), IconPainter.Gray, 1.7f);
			AddHitRegion(new RectangleF(570f, 188f, 48f, 48f), ShowVoiceOverlay);
			TextPainter.DrawText(g, main.Voice.Starting ? StringTable.CachedString324() : (main.AppState.VoiceEnabled ? StringTable.GW() : StringTable.Gn()), 625f, 195f, 56f, 33f, 11f, main.AppState.VoiceEnabled ? IconPainter.Mint : IconPainter.Gray, true, true, false, false);
			RectangleF toggle = new RectangleF(696f, 195f, 68f, 34f);
			TextPainter.FillRoundedRect(g, toggle, main.AppState.VoiceEnabled ? IconPainter.Mint : Color.FromArgb(56, 61, 74), 17f);
			TextPainter.FillRoundedRect(g, new RectangleF(toggle.X + 4f + 30f * voiceKnob, toggle.Y + 4f, 26f, 26f), main.AppState.VoiceEnabled ? IconPainter.Ink : IconPainter.White, 13f);
			AddHitRegion(new RectangleF(620f, 185f, 159f, 53f), ToggleVoice);
			DrawLabel(g, Localize(StringTable.Gw(), StringTable.GX()), 31f, 277f, 360f, 27f, 10f, IconPainter.Gray, true);
			DrawLabel(g, Localize(StringTable.Gx(), StringTable.GY()), 432f, 277f, 360f, 27f, 10f, IconPainter.Mint, true);
			// Separate row counters for the two columns: disabled groups stack on the left at x =
			// 28 and enabled groups on the right at x = 420, 61 px apart from y = 315. For
			// example, groups A (on), B (off) and C (on) land at right row 0, left row 0 and right
			// row 1 (y = 376).
			int disabledCount = 0;
			int enabledCount = 0;
			foreach (string key in CommandSupport.Groups)
			{
				bool enabled = (main.AppState.VoiceGroups ?? new List<string>()).Contains(key);
				float x = enabled ? 420 : 28;
				int row = enabled ? enabledCount++ : disabledCount++;
				float y = 315 + row * 61;
				DrawCard(g, new RectangleF(x, y, 372f, 54f));
				DrawLabel(g, CommandSupport.GroupTitle(key), x + 15f, y + 4f, 310f, 24f, 11f, IconPainter.White, true);
				DrawLabel(g, CommandSupport.GroupHint(key), x + 15f, y + 29f, 310f, 20f, 7.4f, IconPainter.Gray, false);
				IconPainter.DrawIcon(g, enabled ? StringTable.fd() : StringTable.CachedString234(), new RectangleF(x + 334f, y + 17f, 20f, 20f), IconPainter.Mint, 1.7f);
				// The 47 px strip on the right always toggles the group; the rest of the card
				// enables a disabled group, or lists the commands of an enabled one.
				AddHitRegion(new RectangleF(x + 325f, y, 47f, 54f), delegate
				{
					ToggleVoiceGroup(key);
				});
				AddHitRegion(new RectangleF(x, y, 325f, 54f), delegate
				{
					if (!enabled)
					{
						ToggleVoiceGroup(key);
						return;
					}
					ShowGroupCommands(key);
				});
			}
			// Empty-column placeholders are drawn where a column has no groups.
			if (disabledCount == 0)
			{
				DrawLabel(g, Localize(StringTable.Gy(), StringTable.GZ()), 43f, 320f, 330f, 30f, 11f, IconPainter.Gray, false);
			}
			if (enabledCount == 0)
			{
				DrawLabel(g, Localize(StringTable.Gz(), StringTable.gA()), 436f, 320f, 330f, 30f, 11f, IconPainter.Gray, false);
			}
			DrawButton(g, Localize(StringTable.ga(), StringTable.gB()), new RectangleF(28f, 574f, 372f, 36f), ShowVoiceCommands, false);
			DrawButton(g, Localize(StringTable.gb(), StringTable.gC()), new RectangleF(420f, 574f, 372f, 36f), ShowSettings, false);
		}

		/// <summary>
		/// Runs from a click handler and awaits the voice switch, so the form may have been
		/// disposed by the time it resumes; hence the check before repainting.
		/// </summary>
		private async void ToggleVoice()
		{
			await main.SetVoiceEnabledAsync(!main.AppState.VoiceEnabled);
			if (IsDisposed)
			{
				return;
			}
			Invalidate();
		}

		private void ShowGroupCommands(string key)
		{
			// A temporary settings object holding only this group lets the shared command builder
			// list just that group's commands; picking an entry does nothing.
			AppSettings settings = new AppSettings
			{
				VoiceGroups = new List<string> { key }
			};
			List<VoiceCommand> commands = CommandSupport.BuildCommandList(settings);
			List<ZoneOption> items = commands.Select((VoiceCommand c) => new ZoneOption(c.Phrase, c.Phrase, StringTable.gW())).ToList();
			using (SearchWindow window = new SearchWindow(CommandSupport.GroupTitle(key), items, delegate(ZoneOption item)
			{
			}))
			{
				ShowChildDialog(window);
			}
		}

		/// <summary>
		/// Ignored while voice is still starting. Otherwise the membership change is saved before
		/// voice is restarted, so the restart reads the new group list.
		/// </summary>
		private async void ToggleVoiceGroup(string key)
		{
			if (main.Voice.Starting)
			{
				return;
			}
			// The group list may be null in saved settings, so it is created before use.
			if (main.AppState.VoiceGroups == null)
			{
				main.AppState.VoiceGroups = new List<string>();
			}
			if (main.AppState.VoiceGroups.Contains(key))
			{
				main.AppState.VoiceGroups.Remove(key);
			}
			else
			{
				main.AppState.VoiceGroups.Add(key);
			}
			main.SaveSettings();
			await main.Voice.StartAsync();
			Invalidate();
		}

		private void DrawPanelPage(Graphics g)
		{
		}

		/// <summary>
		/// Eases a per-rectangle hover level toward 1 while the cursor is inside and toward 0
		/// otherwise, keyed by position and width. It sets hoverAnimating until the level is within
		/// 0.005 of its target.
		/// </summary>
		private float HoverLevel(RectangleF bounds)
		{
			string key = string.Concat(new object[]
			{
				bounds.X,
				StringTable.CachedString338(),
				bounds.Y,
				StringTable.CachedString338(),
				bounds.Width
			});
			double current;
			hoverLevels.TryGetValue(key, out current);
			double target = bounds.Contains(PointToClient(Cursor.Position)) ? 1.0 : 0.0;
			double level = Easing.Damp(current, target, 26.0, frameDelta);
			hoverLevels[key] = level;
			hoverAnimating |= (Math.Abs(level - target) > 0.005);
			return (float)level;
		}

		private void DrawCategoryTabs(Graphics g)
		{
			// Five titles are built, but only the first CategoryCount are drawn, so without audio
			// the voice title is unused.
			string[] titles = new string[]
			{
				Localize(StringTable.CachedString209(), StringTable.CachedString210()),
				Localize(StringTable.gc(), StringTable.gD()),
				Localize(StringTable.gd(), StringTable.gE()),
				StringTable.CachedString182(),
				Localize(StringTable.FS(), StringTable.ge())
			};
			for (int i = 0; i < CategoryCount; i++)
			{
				int index = i;
				RectangleF tab = GetCategoryRect(i);
				float hover = HoverLevel(tab);
				TextPainter.FillRoundedRect(g, tab, ColorExtractor.Blend(Color.FromArgb(35, 39, 50), Color.FromArgb(52, 57, 70), hover), 11f);
				AddHitRegion(tab, delegate
				{
					SelectCategory(index);
				});
			}
			RectangleF first = GetCategoryRect(0);
			// With five tabs, each tab is (764 - 40) / 5 = 144.8 px wide. An indicator value of 2
			// therefore places the highlight at 28 + 2 * 154.8 = 337.6.
			RectangleF indicator = new RectangleF(first.X + (float)categoryIndicator * (first.Width + 10f), first.Y, first.Width, first.Height);
			TextPainter.FillRoundedRect(g, indicator, IconPainter.Mint, 11f);
			for (int i = 0; i < CategoryCount; i++)
			{
				RectangleF tab = GetCategoryRect(i);
				// Each title darkens in proportion to how close the highlight is. At indicator
				// 1.3, tab 1 is blended 0.7 toward ink and tab 2 0.3, while the rest stay white.
				TextPainter.DrawText(g, titles[i], tab.X, tab.Y, tab.Width, tab.Height, 10f, ColorExtractor.Blend(IconPainter.White, IconPainter.Ink, (float)Math.Max(0.0, 1.0 - Math.Abs(categoryIndicator - i))), true, true, false, false);
			}
		}

		internal void HandleBack()
		{
			// Escape first cancels an active capture, then closes an open child, then lets the
			// hint consume it, and only after that closes the hub.
			if (captureId.Length > 0)
			{
				main.keyboardHook.ClearCaptureId();
				captureId = StringTable.CachedString3();
				ticker.Resume();
				return;
			}
			if (childForm != null && !childForm.IsDisposed)
			{
				childForm.Close();
				return;
			}
			// Only when the hint does not consume Escape does the hub close.
			if (!main.TryCompleteHint())
			{
				CloseAnimated();
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape is handled here as a command key as well as in the KeyDown handler; both
			// paths call HandleBack.
			if (keyData == Keys.Escape)
			{
				HandleBack();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		internal void RefreshVoicePanel()
		{
			// Only flushes the floating panel's pending save.
			floatingPanel.FlushSave();
		}

		private void DrawUpdateButton(Graphics g)
		{
			UpdatePackage release = main.GetReleaseInfo();
			if (release == null)
			{
				return;
			}
			// Shown only when release information is available; the version is trimmed to three
			// parts, for example 2.4.1.
			DrawButton(g, Localize(StringTable.dK(), StringTable.dk()) + StringTable.dr() + new Version(release.version).ToString(3), new RectangleF(588f, 637f, 204f, 31f), ShowUpdateDialog, true);
		}

		/// <summary>
		/// Splits 764 px among the tabs with 10 px gaps, at y = 106 and 44 px tall. With four tabs
		/// each one is (764 - 30) / 4 = 183.5 px wide.
		/// </summary>
		internal RectangleF GetCategoryRect(int index)
		{
			float width = (764f - (CategoryCount - 1) * 10f) / CategoryCount;
			return new RectangleF(28f + index * (width + 10f), 106f, width, 44f);
		}

		internal void ScrollHelpList(int delta)
		{
			if (delta == 0)
			{
				return;
			}
			// Moves one row per wheel event whatever the delta size: up moves toward 0 and down
			// moves toward the last full page. With fewer than six entries the bound falls to 0.
			entryScroll = Math.Max(0, Math.Min(LabelSets.Entries.Length - HelpVisibleRows, entryScroll + ((delta > 0) ? -1 : 1)));
			ticker.Resume();
		}

		internal void SelectHelpEntry(int index)
		{
			// Clamps the index, then scrolls just enough to keep it visible. For example, with
			// entryScroll 0, selecting 7 moves entryScroll to 2, so rows 2 to 7 are shown.
			selectedEntry = Math.Max(0, Math.Min(LabelSets.Entries.Length - 1, index));
			if (selectedEntry < entryScroll)
			{
				entryScroll = selectedEntry;
			}
			if (selectedEntry >= entryScroll + HelpVisibleRows)
			{
				entryScroll = selectedEntry - HelpVisibleRows + 1;
			}
			Invalidate();
		}

		private void DrawHelpPage(Graphics g)
		{
			DrawLabel(g, Localize(StringTable.gF(), StringTable.gf()), 30f, 177f, 730f, 36f, 23f, IconPainter.White, true);
			DrawLabel(g, Localize(StringTable.gG(), StringTable.gg()), 32f, 211f, 730f, 24f, 9f, IconPainter.Gray, false);
			for (int i = entryScroll; i < Math.Min(LabelSets.Entries.Length, entryScroll + HelpVisibleRows); i++)
			{
				int chosen = i;
				LabelPair entry = LabelSets.Entries[i];
				// Visible rows are laid out 52 px apart from y = 248, relative to the first
				// visible entry.
				RectangleF bounds = new RectangleF(28f, 248 + (i - entryScroll) * 52, 238f, 44f);
				DrawButton(g, entry.GetPrimaryText(main.AppState), bounds, delegate
				{
					SelectHelpEntry(chosen);
				}, selectedEntry == i);
			}
			TextPainter.FillRoundedRect(g, new RectangleF(273f, 250f, 3f, 300f), IconPainter.Line, 1.5f);
			// The thumb is 300 * 6 / Entries.Length px tall, so its share of the 300 px track
			// matches the share of rows visible.
			float thumb = 1800f / LabelSets.Entries.Length;
			TextPainter.FillRoundedRect(g, new RectangleF(273f, 250f + (300f - thumb) * entryScroll / (LabelSets.Entries.Length - HelpVisibleRows), 3f, thumb), IconPainter.Mint, 1.5f);
			LabelPair current = LabelSets.Entries[selectedEntry];
			DrawCard(g, new RectangleF(294f, 246f, 498f, 306f));
			// Entries whose heading equals the kind at ServiceKinds[1] get a blue icon, a shorter
			// text box, a guide link, and a button that opens that service's setup page.
			IconPainter.DrawIcon(g, current.Subheading, new RectangleF(313f, 265f, 25f, 25f), (current.Heading == StringTable.CachedString77()) ? Color.FromArgb(143, 155, 255) : IconPainter.Mint, 1.7f);
			DrawLabel(g, current.GetPrimaryText(main.AppState), 352f, 258f, 416f, 38f, 17f, IconPainter.White, true);
			TextPainter.DrawText(g, current.GetSecondaryText(main.AppState), 315f, 308f, 454f, (current.Heading == StringTable.CachedString77()) ? 188 : 220, 11f, IconPainter.White, false, false, true, true);
			if (current.Heading == StringTable.CachedString77())
			{
				DrawLabel(g, Localize(StringTable.gH(), StringTable.gh()) + StringTable.GA(), 315f, 508f, 454f, 28f, 10f, IconPainter.Mint, true);
				AddHitRegion(new RectangleF(315f, 505f, 454f, 34f), OpenGuide);
			}
			DrawButton(g, Localize(StringTable.gI(), StringTable.gi()), new RectangleF(294f, 570f, 238f, 37f), OpenSettingsPanel, true);
			if (current.Heading == StringTable.CachedString77())
			{
				DrawButton(g, Localize(StringTable.gJ(), StringTable.gj()), new RectangleF(544f, 570f, 248f, 37f), ConnectVoice, false);
			}
			if (current.Heading == StringTable.CachedString202())
			{
				DrawButton(g, Localize(StringTable.gK(), StringTable.gk()), new RectangleF(544f, 570f, 248f, 37f), OpenRestorePanel, false);
			}
		}

		private float MaxKeybindScroll
		{
			get
			{
				// Rows are 76 px apart in a 358 px viewport. For example, ten entries give 760 -
				// 358 = 402 px of scroll, and a list that fits gives 0.
				return Math.Max(0, KeyBindings.KeyEntries.Length * 76 - 358);
			}
		}

		private RectangleF KeybindTrack
		{
			get
			{
				return new RectangleF(786f, 244f, 8f, 358f);
			}
		}

		private RectangleF KeybindThumb
		{
			get
			{
				// 128164 is 358 squared, so the thumb is viewport/content of the track, with a
				// minimum of 42 px. For example, ten entries give 128164 / 760, about 168.6 px.
				float height = Math.Max(42f, 128164f / (KeyBindings.KeyEntries.Length * 76f));
				return new RectangleF(786f, 244f + (358f - height) * ((MaxKeybindScroll == 0f) ? 0f : (keybindScroll / MaxKeybindScroll)), 8f, height);
			}
		}

		private void ScrollKeybinds(int delta)
		{
			// One 120-unit wheel notch moves the keybind target 130 px, clamped to the scrollable
			// range; OnFrame eases the list toward it.
			keybindScrollTarget = Math.Max(0f, Math.Min(MaxKeybindScroll, keybindScrollTarget - delta / 120f * 130f));
			ticker.Resume();
		}

		/// <summary>
		/// Any press on the track starts a drag. A press on the thumb keeps the grab point; a press
		/// elsewhere centres the thumb on the pointer. Capture keeps move events arriving when the
		/// pointer leaves the track.
		/// </summary>
		private bool TryBeginThumbDrag(Point point)
		{
			if (category != 2 || !KeybindTrack.Contains(point))
			{
				return false;
			}
			draggingThumb = true;
			Capture = true;
			thumbGrabOffset = KeybindThumb.Contains(point) ? (point.Y - KeybindThumb.Y) : (KeybindThumb.Height / 2f);
			DragThumb(point);
			return true;
		}

		private void DragThumb(Point point)
		{
			if (!draggingThumb)
			{
				return;
			}
			float travel = KeybindTrack.Height - KeybindThumb.Height;
			// Sets the current and target positions together, so the list follows the pointer
			// without easing lag. For example, with ten entries, travel is 358 - 168.6 = 189.4. A
			// pointer 94.7 px below the grab start then gives 0.5 * 402 = 201.
			keybindScrollTarget = keybindScroll = Math.Max(0f, Math.Min(MaxKeybindScroll, (point.Y - KeybindTrack.Y - thumbGrabOffset) / Math.Max(1f, travel) * MaxKeybindScroll));
			ticker.Resume();
		}

		/// <summary>
		/// Resets the shown status and keys, then tells the keyboard hook which binding id to
		/// capture for.
		/// </summary>
		private void BeginKeybindCapture(string id)
		{
			captureId = id;
			keybindStatus = StringTable.CachedString3();
			capturedKeys = new int[0];
			main.keyboardHook.SetCaptureId(id);
			ticker.Resume();
		}

		/// <summary>
		/// Callback from the keyboard hook. Partial reports only update the live display. On
		/// completion capture ends, and the combination is checked for validity and then against
		/// every other binding's normalised keys. It is saved only if it passes both checks.
		/// </summary>
		private void OnKeysCaptured(int[] keys, bool done)
		{
			if (captureId.Length == 0)
			{
				return;
			}
			capturedKeys = keys;
			if (done)
			{
				string id = captureId;
				captureId = StringTable.CachedString3();
				if (!KeyBindings.IsValidCombo(keys))
				{
					keybindStatus = Localize(StringTable.gL(), StringTable.gl());
				}
				else if (main.AppState.Keybinds.Any((KeyValuePair<string, int[]> p) => p.Key != id && p.Value != null && KeyBindings.NormalizeKeys(p.Value).SequenceEqual(keys)))
				{
					keybindStatus = Localize(StringTable.gM(), StringTable.gm());
				}
				else
				{
					main.AppState.Keybinds[id] = keys;
					main.SaveSettings();
					keybindStatus = Localize(StringTable.gN(), StringTable.gn());
				}
			}
			ticker.Resume();
		}

		private void DrawKeybindPage(Graphics g)
		{
			DrawLabel(g, Localize(StringTable.gO(), StringTable.go()), 30f, 177f, 730f, 36f, 23f, IconPainter.White, true);
			DrawLabel(g, (captureId.Length > 0) ? Localize(StringTable.gQ(), StringTable.gq()) : Localize(StringTable.gP(), StringTable.gp()), 32f, 212f, 740f, 24f, 10f, IconPainter.Gray, false);
			GraphicsState state = g.Save();
			clipRect = new RectangleF(28f, 242f, 750f, 358f);
			g.SetClip(clipRect);
			for (int i = 0; i < KeyBindings.KeyEntries.Length; i++)
			{
				NameSet entry = KeyBindings.KeyEntries[i];
				// Rows are laid out 76 px apart from y = 244, shifted by the eased scroll, and
				// drawn only when they reach into the 242..600 clip.
				float y = 244 + i * 76 - keybindScroll;
				if (y + 69f >= 242f && y <= 600f)
				{
					DrawCard(g, new RectangleF(28f, y, 744f, 68f));
					IconPainter.DrawIcon(g, entry.Name, new RectangleF(43f, y + 21f, 25f, 25f), IconPainter.Mint, 1.7f);
					DrawLabel(g, Localize(entry.Path, entry.Tag), 83f, y + 7f, 350f, 28f, 12f, IconPainter.White, true);
					DrawLabel(g, Localize(entry.Extra, entry.Tag), 83f, y + 35f, 345f, 23f, 8f, IconPainter.Gray, false);
					int[] keys;
					main.AppState.Keybinds.TryGetValue(entry.Kind, out keys);
					bool capturing = captureId == entry.Kind;
					// While capturing, the button shows a prompt until the first key arrives and
					// then the keys so far; otherwise it shows the saved binding, or a placeholder
					// when there is none.
					string text = capturing ? ((capturedKeys.Length == 0) ? Localize(StringTable.gs(), StringTable.gT()) : (KeyBindings.FormatKeys(capturedKeys) + StringTable.gS())) : ((keys == null || keys.Length == 0) ? Localize(StringTable.gR(), StringTable.gr()) : KeyBindings.FormatKeys(keys));
					string id = entry.Kind;
					DrawButton(g, text, new RectangleF(445f, y + 13f, 267f, 42f), delegate
					{
						BeginKeybindCapture(id);
					}, capturing);
					IconPainter.DrawIcon(g, StringTable.CachedString101(), new RectangleF(733f, y + 26f, 15f, 15f), IconPainter.Gray, 1.7f);
					// The clear button cancels any running capture and stores an empty key list
					// for this binding rather than removing it.
					AddHitRegion(new RectangleF(721f, y + 15f, 39f, 38f), delegate
					{
						main.keyboardHook.ClearCaptureId();
						captureId = StringTable.CachedString3();
						main.AppState.Keybinds[id] = new int[0];
						main.SaveSettings();
						ticker.Resume();
					});
				}
			}
			g.Restore(state);
			clipRect = RectangleF.Empty;
			TextPainter.FillRoundedRect(g, KeybindTrack, IconPainter.Line, 4f);
			TextPainter.FillRoundedRect(g, KeybindThumb, IconPainter.Mint, 4f);
			if (keybindStatus.Length > 0)
			{
				DrawLabel(g, keybindStatus, 30f, 600f, 735f, 22f, 8f, IconPainter.Mint, false);
			}
		}

		private static ZoneOption ToOption(Screen screen)
		{
			return new ZoneOption(screen.DeviceName, screen.DeviceName, StringTable.CachedString3());
		}

		private static List<ZoneOption> LoadDisplayList()
		{
			return DisplayDevices.GetDisplays();
		}

		private void ToggleHelpPage()
		{
			// Switches between the help page and home directly, without SelectCategory, so it
			// neither clamps the value nor finishes the connects hint.
			category = (category == HelpPageIndex) ? 0 : HelpPageIndex;
			contentAlpha = 0.45f;
			ticker.Resume();
			Refresh();
		}

		private void ShowTimeZoneDialog()
		{
			using (TimeZoneForm zones = new TimeZoneForm(main))
			{
				ShowChildDialog(zones);
			}
		}

		private void ShowLanguagePicker()
		{
			using (SearchWindow picker = new SearchWindow(Localize(StringTable.gt(), StringTable.gU()), ZoneCatalog.Items, ApplyLanguage))
			{
				ShowChildDialog(picker);
			}
		}

		/// <summary>
		/// Stores the picked key as the language and saves at once; the next paint shows the new
		/// name.
		/// </summary>
		private void ApplyLanguage(ZoneOption option)
		{
			main.AppState.Language = option.Key;
			main.SaveSettings();
			Invalidate();
		}

		private static LaunchTarget FindLauncher()
		{
			return AppLocator.Find(StringTable.gu());
		}

		private void ShowVoiceOverlay()
		{
			using (VoiceOverlayForm overlay = new VoiceOverlayForm(main))
			{
				ShowChildDialog(overlay);
			}
		}

		private void ShowVoiceCommands()
		{
			string title = StringTable.gV();
			IEnumerable<ZoneOption> items = VoiceCommands.LoadCommands().Select((VoiceCommand c) => new ZoneOption(c.Phrase, c.Phrase, StringTable.gv()));
			using (SearchWindow window = new SearchWindow(title, items, delegate(ZoneOption item)
			{
			}))
			{
				ShowChildDialog(window);
			}
		}

		private void ShowSettings()
		{
			using (SettingsForm settings = new SettingsForm(main))
			{
				ShowChildDialog(settings);
			}
		}

		private void ShowUpdateDialog()
		{
			main.ShowUpdateDialog();
		}

		private static void OpenGuide()
		{
			Program.OpenUrl(StringTable.gw());
		}

		private void OpenSettingsPanel()
		{
			main.ShowSettingsPanel();
		}

		private async void ConnectVoice()
		{
			await OpenSetupPageAsync(1);
		}

		private void OpenRestorePanel()
		{
			main.ShowRestorePanel();
		}

		/// <summary>
		/// ServiceTitles, ServiceKinds and ServiceColors are parallel arrays with one entry per
		/// service card, and their index matches the card, serviceToggles and the index switches in
		/// the page code.
		/// </summary>
		private static readonly string[] ServiceTitles = new string[]
		{
			StringTable.fC(),
			StringTable.gu(),
			StringTable.gX(),
			StringTable.gx(),
			StringTable.gY(),
			StringTable.gy(),
			StringTable.gZ(),
			StringTable.Ec(),
			StringTable.CachedString99(),
			StringTable.gz()
		};

		private static readonly string[] ServiceKinds = new string[]
		{
			StringTable.CachedString347(),
			StringTable.CachedString77(),
			StringTable.CachedString252(),
			StringTable.CachedString78(),
			StringTable.CachedString249(),
			StringTable.CachedString348(),
			StringTable.CachedString349(),
			StringTable.CachedString192(),
			StringTable.CachedString98(),
			StringTable.CachedString211()
		};

		private static readonly Color[] ServiceColors = new Color[]
		{
			Color.FromArgb(30, 215, 96),
			Color.FromArgb(131, 143, 255),
			Color.FromArgb(83, 252, 24),
			Color.FromArgb(37, 211, 102),
			Color.FromArgb(42, 171, 238),
			Color.FromArgb(145, 70, 255),
			Color.FromArgb(255, 40, 48),
			Color.FromArgb(234, 67, 53),
			IconPainter.Mint,
			IconPainter.White
		};
	}
}
