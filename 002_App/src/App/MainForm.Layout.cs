/*
 * Paints the form's side panel into an off-screen DIB canvas and presents it at a position
 * computed on the chosen monitor. RecalculateLayout sizes the panel from the expand, notification
 * and stow levels, then draws the background outline. It next draws the active page or overlay,
 * the vertical action bar, the tooltip and any notification card. Page painters register click
 * targets while they draw, so hitButtons and clickAreas always describe the last painted frame.
 * HitTest relies on this by repainting with isHitTesting set. Painters share the static
 * TextPainter.Alpha and save and restore it around nested drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ActionBar;
using App.LiveMonitor;
using Localization;

namespace App
{
	public partial class MainForm : Form
	{

		/// <summary>
		/// Draws a previous or next track icon, using the sign of step (-1 or 1 at the call sites).
		/// Hover grows it by up to 12%, and the bump shrinks it by up to 12% along a sine curve.
		/// For example, hover 0 and progress 0.5 give 1 - 0.12 * sin(π/2) = 0.88. During the bump
		/// an outgoing copy slides by step * progress * 13 and fades out while the incoming copy
		/// slides in from -step * 13. With step 1 and progress 0.25, the outgoing copy sits at
		/// +3.25 with 75% alpha and the incoming one at -9.75 with 25% alpha.
		/// </summary>
		private void DrawTrackStepButton(Graphics g, RectangleF bounds, int step, bool interactive)
		{
			// The runner captures step so that the hit-area delegate can start StepMediaAsync with
			// the right direction later.
			StepRunner runner = new StepRunner();
			runner.step = step;
			runner.Owner = this;
			string icon = ((runner.step > 0) ? StringTable.CachedString362() : StringTable.CachedString361());
			// The hover key combines a fixed prefix with the icon, so the two step buttons keep
			// separate hover levels.
			float hover = (float)this.GetHoverLevel(StringTable.CachedString363() + icon, bounds);
			double elapsed = (DateTime.UtcNow - lastStepTime).TotalSeconds;
			// The bump runs only on the icon whose step matches mediaStep, over the first 0.25 s
			// after lastStepTime. Outside that window, or if the clock went backwards, progress
			// stays at 1 and there is no animation.
			float progress = ((runner.step == mediaStep && elapsed >= 0.0 && elapsed < 0.25) ? ((float)(elapsed / 0.25)) : 1f);
			float scale = 1f + 0.12f * hover - ((progress < 1f) ? (0.12f * (float)Math.Sin((double)progress * Math.PI)) : 0f);
			// Translate, scale and clip all change g, so its state is saved here and restored
			// after both icons are drawn.
			GraphicsState gState = g.Save();
			g.TranslateTransform(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
			g.ScaleTransform(scale, scale);
			// Clips to a 26×24 box around the centre, which cuts off the sliding icons at the
			// button's edge.
			g.SetClip(new RectangleF(-13f, -12f, 26f, 24f), CombineMode.Intersect);
			// TextPainter.Alpha is shared by all painters, so it is saved here and put back after
			// the crossfade.
			float alpha = TextPainter.Alpha;
			RectangleF iconRect = new RectangleF(-9f, -9f, 18f, 18f);
			if (progress < 1f)
			{
				TextPainter.Alpha = alpha * (1f - progress);
				RectangleF outgoingRect = iconRect;
				outgoingRect.X += (float)runner.step * progress * 13f;
				IconPainter.DrawIcon(g, icon, outgoingRect, this.GetForeColor(), 1.7f);
				TextPainter.Alpha = alpha * progress;
				iconRect.X -= (float)runner.step * (1f - progress) * 13f;
			}
			IconPainter.DrawIcon(g, icon, iconRect, this.GetForeColor(), 1.7f);
			TextPainter.Alpha = alpha;
			g.Restore(gState);
			// A hit area is registered only for interactive buttons.
			if (interactive)
			{
				this.AddHitArea(bounds, new Action(runner.Run));
			}
		}

		/// <summary>
		/// Writes text to a file under Program.DataDir. Any exception from the write is swallowed,
		/// so the caller always continues.
		/// </summary>
		private void SaveDebugText(string text)
		{
			try
			{
				File.WriteAllText(Path.Combine(Program.DataDir, StringTable.CachedString364()), text);
			}
			catch
			{
			}
		}

		private void DrawHeaderButton(Graphics g, float width)
		{
			// The button is 28 units wide and sits 198 units left of the horizontal centre. Its
			// fore colour is sampled at its centre x (X + 14).
			RectangleF bounds = new RectangleF(width / 2f - 198f, 2f, 28f, 30f);
			this.DrawButton(g, StringTable.CachedString214(), StringTable.CachedString214(), bounds, new Action(this.CaptureScreen), this.GetBarForeColor(bounds.X + 14f), this.GetLocalizedText(StringTable.CachedString215(), StringTable.CachedString216()));
		}

		/// <summary>
		/// Creates the dock settings on first use. It calls Normalize on every call, which includes
		/// each of the many calls per frame in RecalculateLayout.
		/// </summary>
		internal DockSettings GetLayout()
		{
			if (AppState.Lyra == null)
			{
				AppState.Lyra = new DockSettings();
			}
			AppState.Lyra.Normalize();
			return AppState.Lyra;
		}

		internal Color GetAccentColor()
		{
			return coverTint;
		}

		/// <summary>
		/// Built from sidebarInset, contentWidth and sideWindowHeight, which RecalculateLayout
		/// sets. The result is at least 70×80. For example, inset 42, contentWidth 258 and height
		/// 400 give (58, 32, 226, 312).
		/// </summary>
		private RectangleF GetContentBounds()
		{
			return new RectangleF(sidebarInset + 16f, 32f, Math.Max(70f, contentWidth - 32f), Math.Max(80f, sideWindowHeight - 88f));
		}

		/// <summary>
		/// Rebuilds and presents one frame. Steps: size the window, (re)allocate the buffer, fill
		/// the shadow outline, clip to it, draw pages, action bar, tooltip and notification, then
		/// present.
		/// </summary>
		private void RecalculateLayout()
		{
			// monitorIndex is clamped to the available screens, so a removed monitor falls back to
			// the nearest valid index.
			Rectangle workingArea = Screen.AllScreens[Math.Max(0, Math.Min(monitorIndex, Screen.AllScreens.Length - 1))].WorkingArea;
			float expand = (float)Math.Max(0.0, Math.Min(1.0, expandLevel));
			float card = (float)notificationProgress;
			// Side sizes are capped to the working area in DPI-independent units, minus a 12-unit
			// margin.
			float sideWidth = Math.Min((float)GetLayout().SideWidth, (float)workingArea.Width / dpiScale - 12f);
			float sideHeight = Math.Min((float)GetLayout().SideHeight + (float)sideHeightOffset, (float)workingArea.Height / dpiScale - 12f);
			// Width is interpolated from the 42-unit bar to the full side width by the larger of
			// expand and card, then blended towards 28 by stowProgress. For example, with
			// sideWidth 300, expand 0.5 and stowProgress 0, the width is 42 + 258 * 0.5 = 171.
			sideWindowWidth = (42f + (sideWidth - 42f) * Math.Max(expand, card)) * (1f - (float)stowProgress) + 28f * (float)stowProgress;
			// The collapsed height is 30 per horizontal bar item plus 12, with a floor of 126. For
			// example, 5 items give 162.
			float barHeight = Math.Max(126, ActionBarLayout.LayoutHorizontalItems(GetLayout(), 520f, false, mediaLevel > 0.02, false, 7, false).Count * 30 + 12);
			// Height follows expand only, not the notification level, and is blended to 65 as the
			// panel stows.
			sideWindowHeight = (barHeight + (sideHeight - barHeight) * expand) * (1f - (float)stowProgress) + 65f * (float)stowProgress;
			if (card > 0.01)
			{
				// A visible notification card forces a minimum height: 174 when it carries a
				// CallId, otherwise 135.
				sideWindowHeight = Math.Max(sideWindowHeight, (float)((activeNotification != null && !string.IsNullOrEmpty(activeNotification.CallId)) ? 174 : 135));
			}
			// Pixel sizes round up and are at least 1, so the canvas is never empty.
			int pixelWidth = Math.Max(1, (int)Math.Ceiling((double)(sideWindowWidth * dpiScale)));
			int pixelHeight = Math.Max(1, (int)Math.Ceiling((double)(sideWindowHeight * dpiScale)));
			Rectangle bounds = DockLayout.ComputePosition(workingArea, new Size(pixelWidth, pixelHeight), GetLayout(), false);
			windowBounds = bounds;
			// The canvas is recreated only when the pixel size changes. Otherwise it is reused and
			// must be reset below.
			if (backBuffer == null || backBuffer.Width != pixelWidth || backBuffer.Height != pixelHeight)
			{
				if (backBuffer != null)
				{
					backBuffer.Dispose();
				}
				backBuffer = new NativeMethods.DibCanvas(pixelWidth, pixelHeight);
			}
			// A reused canvas keeps the previous frame's transform, clip and pixels, so all three
			// are cleared before drawing in DPI-scaled units.
			Graphics graphics = backBuffer.Graphics;
			graphics.ResetTransform();
			graphics.ResetClip();
			graphics.Clear(Color.Transparent);
			IconPainter.ApplyHighQualityRendering(graphics);
			graphics.ScaleTransform(dpiScale, dpiScale);
			// The same outline is built twice: first to fill the shadow, then as the clip for
			// everything drawn after it.
			using (GraphicsPath p = DockLayout.CreateOutline(sideWindowWidth, sideWindowHeight, GetLayout(), 1f))
			{
				using (SolidBrush brush = new SolidBrush(GetLayout().ShadowColor()))
				{
					graphics.FillPath(brush, p);
				}
			}
			GraphicsState gState = graphics.Save();
			using (GraphicsPath clip = DockLayout.CreateOutline(sideWindowWidth, sideWindowHeight, GetLayout(), 1f))
			{
				graphics.SetClip(clip);
			}
			// Click targets and shift values are reset, so only what this frame draws stays
			// clickable.
			hitButtons.Clear();
			clickAreas.Clear();
			contentShiftX = 0f;
			pageShiftX = 0f;
			hitScale = 1f;
			LastPageDrawCount = 0;
			// When the layout edge equals one stored value, the content area begins 42 units in.
			// Otherwise it starts at 0.
			sidebarInset = ((GetLayout().Edge == StringTable.CachedString197()) ? 42f : 0f);
			contentWidth = sideWindowWidth - 42f;
			// Pages are drawn only once the panel is more than 65% expanded and not stowing.
			if (expand > 0.65 && stowProgress < 0.01)
			{
				GraphicsState gState2 = graphics.Save();
				graphics.SetClip(new RectangleF(sidebarInset, 12f, Math.Max(1f, contentWidth), sideWindowHeight - 19f), CombineMode.Intersect);
				// Page alpha ramps from 0 to 1 over expand 0.65 to 1. For example, expand 0.825
				// gives 0.5.
				TextPainter.Alpha = (expand - 0.65f) / 0.35f;
				float alpha = TextPainter.Alpha;
				// fadeProgress crossfades between the regular pages and the scene panel. In the
				// middle both are drawn, with complementary alpha.
				if (fadeProgress < 0.999)
				{
					TextPainter.Alpha = alpha * (float)(1.0 - fadeProgress);
					if (drawerOpen)
					{
						DrawRecognitionPage(graphics);
					}
					else if (showTranslation)
					{
						DrawTranslationPage(graphics);
					}
					else
					{
						LastPageDrawCount = 1;
						float pageAlpha = TextPainter.Alpha;
						// With contentVisibility at 0, the page content is drawn at 45% of the
						// current alpha.
						TextPainter.Alpha *= 0.45f + 0.55f * (float)contentVisibility;
						DrawWithSwipe(graphics);
						TextPainter.Alpha = pageAlpha;
						DrawModeTabs(graphics);
					}
				}
				if (fadeProgress > 0.001)
				{
					// With the OBS panel open, targets from the page underneath are dropped, so
					// only the panel's own targets stay clickable.
					if (isObsPanelOpen)
					{
						hitButtons.Clear();
						clickAreas.Clear();
					}
					TextPainter.Alpha = alpha;
					DrawScenePanel(graphics);
				}
				TextPainter.Alpha = alpha;
				graphics.Restore(gState2);
				TextPainter.Alpha = 1f;
			}
			// The bar is at x 1 unless the edge equals the other stored value. In that case it
			// sits in the rightmost 42 units.
			float barLeft = ((GetLayout().Edge != StringTable.CachedString232()) ? 1f : (windowBounds.Width / dpiScale - 42f + 1f));
			this.ResetTooltip();
			List<KeyValuePair<string, RectangleF>> items = ActionBarLayout.LayoutVerticalItems(GetLayout(), barLeft + 1f, CalculateAnchorPoint(true).Y * 2f, expand > 0.001, Media.State.Playing, IsDiscordVoiceActive(), GetDiscordFlags(), IsObsConnected());
			DrawItems(graphics, items, new PointF(barLeft + 20f, CalculateAnchorPoint(true).Y));
			DrawTooltip(graphics);
			if (card > 0.02 && activeNotification != null)
			{
				// The notification is drawn in content coordinates shifted by sidebarInset.
				// pageShiftX mirrors that shift only while it draws.
				GraphicsState gState3 = graphics.Save();
				graphics.TranslateTransform(sidebarInset, 0f);
				pageShiftX = sidebarInset;
				DrawNotification(graphics, contentWidth);
				pageShiftX = 0f;
				graphics.Restore(gState3);
			}
			graphics.Restore(gState);
			// Static painter state is reset so that the next frame and other painters start from
			// defaults.
			TextPainter.Alpha = 1f;
			TextPainter.Outline = 0f;
			graphics.Flush();
			// When snapshotPath is set, each finished frame is also written to that path.
			if (snapshotPath != null)
			{
				backBuffer.Bitmap.Save(snapshotPath);
			}
			// The canvas is presented at the computed screen position, and PresentedFrames counts
			// each presentation.
			backBuffer.PresentTo(this, bounds.X, bounds.Y);
			PresentedFrames++;
		}

		private void DrawTooltip(Graphics g)
		{
			// The tooltip shows only with text and the panel almost fully open.
			if (tooltipText.Length == 0 || expandLevel < 0.98)
			{
				return;
			}
			// Width is the text width plus 16, at least 90 and at most contentWidth - 12. If
			// narrow content pushes it below 70, no tooltip is drawn.
			float width = Math.Min(contentWidth - 12f, Math.Max(90f, TextPainter.MeasureText(g, tooltipText, 8.5f, true).Width + 16f));
			if (!(width < 70f))
			{
				// The box follows the hovered item's y, kept between 8 and the panel height minus
				// 38.
				float y = Math.Max(8f, Math.Min(sideWindowHeight - 38f, tooltipBounds.Y));
				RectangleF box = new RectangleF(sidebarInset + 6f, y, width, 27f);
				TextPainter.FillRoundedRect(g, box, Color.FromArgb(247, 29, 38, 53), 8f);
				TextPainter.DrawText(g, tooltipText, box.X + 4f, box.Y, box.Width - 8f, box.Height, 8.5f, IconPainter.White, true, true, false, false);
			}
		}

		/// <summary>
		/// Draws five equal tabs along the bottom of the content area. modeOrder maps each tab
		/// position to the page it opens, and the tab whose page is active gets the card fill. Each
		/// IndexAction captures its page index, so clicking calls SnapToPage with it.
		/// </summary>
		private void DrawModeTabs(Graphics g)
		{
			RectangleF content = GetContentBounds();
			float tabWidth = content.Width / 5f;
			string[] icons = new string[5] { StringTable.CachedString131(), StringTable.CachedString365(), StringTable.CachedString366(), StringTable.CachedString179(), StringTable.CachedString167() };
			for (int i = 0; i < 5; i++)
			{
				IndexAction action = new IndexAction();
				action.Owner = this;
				action.index = modeOrder[i];
				RectangleF tab = new RectangleF(content.Left + (float)i * tabWidth, sideWindowHeight - 43f, tabWidth - 3f, 29f);
				TextPainter.FillRoundedRect(g, tab, (GetActivePage() == action.index) ? this.GetCardColor() : Color.Transparent, 8f);
				IconPainter.DrawIcon(g, icons[i], new RectangleF(tab.X + tab.Width / 2f - 7f, tab.Y + 6f, 14f, 14f), (GetActivePage() == action.index) ? this.GetForeColor() : this.GetMutedColor(), 1.7f);
				this.AddHitArea(tab, new Action(action.Execute));
			}
		}

		private void DrawHeader(Graphics g, string title)
		{
			RectangleF content = GetContentBounds();
			// The title is drawn 14 units above the content top, in the strip above the content
			// rectangle.
			TextPainter.DrawText(g, title, content.X, content.Y - 14f, content.Width, 29f, 13f, this.GetForeColor(), true, false, false, true);
		}

		/// <summary>
		/// Returns true only for a point inside the content area that lies on nothing clickable or
		/// occupied, and false whenever the drawer, translation or OBS panel is open. To get
		/// current targets, it repaints with isHitTesting set; the finally block clears the flag
		/// even if painting throws.
		/// </summary>
		private bool HitTest(PointF point)
		{
			HitTestHelper helper = new HitTestHelper();
			helper.point = point;
			if (!GetContentBounds().Contains(helper.point) || drawerOpen || showTranslation || isObsPanelOpen)
			{
				return false;
			}
			blockedRegions.Clear();
			isHitTesting = true;
			try
			{
				this.Paint();
			}
			finally
			{
				isHitTesting = false;
			}
			return !blockedRegions.Any(helper.ContainsRegion) && !hitButtons.Any(helper.ContainsButton) && !clickAreas.Any(helper.ContainsArea);
		}

		/// <summary>
		/// Outside a swipe or snap, draws the current page. During one, it draws the start page at
		/// dragOffsetX and a neighbour one swipe limit further on the opposite side. For example,
		/// offset -40 places the start page at -40 and the next page at -40 + limit. Targets are
		/// cleared afterwards, so nothing is clickable mid-swipe.
		/// </summary>
		private void DrawWithSwipe(Graphics g)
		{
			Action<Graphics, RectangleF> occupied = TextPainter.Occupied;
			if (isHitTesting)
			{
				TextPainter.Occupied = AddClippedBounds;
			}
			int savedPage = currentPage;
			try
			{
				if (!isSwiping && !isSnapping)
				{
					DrawCurrentMode(g);
				}
				else
				{
					// Until a page is committed, the neighbour is the next page when dragging left
					// (negative offset) and the previous one otherwise. After that, it is the
					// committed page.
					int neighbourPage = ((committedPage == dragStartIndex) ? GetPageAt((!(dragOffsetX < 0.0)) ? (-1) : 1) : committedPage);
					float offset = (float)dragOffsetX;
					float shift = ((offset < 0f) ? GetSwipeLimit() : (-GetSwipeLimit()));
					GraphicsState gState = g.Save();
					g.TranslateTransform(offset, 0f);
					currentPage = dragStartIndex;
					DrawCurrentMode(g);
					g.Restore(gState);
					GraphicsState gState2 = g.Save();
					g.TranslateTransform(offset + shift, 0f);
					currentPage = neighbourPage;
					DrawCurrentMode(g);
					g.Restore(gState2);
					hitButtons.Clear();
					clickAreas.Clear();
				}
			}
			finally
			{
				// currentPage is reassigned temporarily for each drawn page and must always be
				// restored, even if drawing throws.
				currentPage = savedPage;
				TextPainter.Occupied = occupied;
			}
		}

		/// <summary>
		/// Pages 0 to 3 map to fixed painters. Any other value, including negative ones, draws the
		/// focus page.
		/// </summary>
		private void DrawCurrentMode(Graphics g)
		{
			switch (currentPage)
			{
			case 0:
				DrawFilesPage(g);
				break;
			case 1:
				DrawNowPlayingPage(g);
				break;
			case 2:
				DrawRecentPage(g);
				break;
			case 3:
				DrawWeatherPage(g);
				break;
			default:
				DrawFocusPage(g);
				break;
			}
		}

		private void DrawNowPlayingPage(Graphics g)
		{
			RectangleF content = GetContentBounds();
			MediaTrack state = Media.State;
			// Art size is 62% of the width or the height minus 294, whichever is smaller, kept
			// within 50..140. For example, width 226 and height 500 give 140.
			float artSize = Math.Max(50f, Math.Min(140f, Math.Min(content.Width * 0.62f, content.Height - 294f)));
			float top = content.Top + 6f;
			RectangleF rect = new RectangleF(content.X + (content.Width - artSize) / 2f, top, artSize, artSize);
			TextPainter.FillRoundedRect(g, rect, this.GetCardColor(), 16f);
			this.DrawAlbumArt(g, rect, 16f);
			float y = rect.Bottom + 13f;
			TextPainter.DrawText(g, (state.Title.Length == 0) ? this.GetLocalizedText(StringTable.CachedString258(), StringTable.CachedString259()) : state.Title, content.X, y, content.Width, 43f, 15f, this.GetForeColor(), true, true, true, true);
			TextPainter.DrawText(g, state.Artist, content.X, y + 44f, content.Width, 27f, 10f, this.GetMutedColor(), false, true, false, false);
			y += 82f;
			if (state.Title.Length == 0)
			{
				this.DrawTextButton(g, this.GetLocalizedText(StringTable.CachedString262(), StringTable.CachedString263()), new RectangleF(content.X, y, content.Width, 34f), new Action(OpenMediaAppAgain), false, true);
				// Without a track, both slider rectangles are emptied, so drags cannot act on
				// bounds from an earlier frame.
				seekBounds = (volumeBounds = RectangleF.Empty);
				return;
			}
			Color color = ColorExtractor.Lighten(coverTint);
			double position = GetSmoothedPosition();
			seekBounds = new RectangleF(content.X, y, content.Width, 17f);
			TextPainter.FillRoundedRect(g, new RectangleF(content.X, y + 7f, content.Width, 3f), IconPainter.Line, 1.5f);
			// Seek fill is position / duration, clamped to 0..1. It is 0 when the duration is
			// unknown, leaving a 1-unit sliver.
			float fraction = (float)Math.Max(0.0, Math.Min(1.0, (state.Duration > 0.0) ? (position / state.Duration) : 0.0));
			TextPainter.FillRoundedRect(g, new RectangleF(content.X, y + 7f, Math.Max(1f, content.Width * fraction), 3f), color, 1.5f);
			TextPainter.DrawText(g, FormatDuration(position), content.X, y + 14f, 60f, 22f, 7.5f, this.GetMutedColor(), false, false, false, false);
			// The right label shows the remaining time after a prefix, or a fixed string when
			// there is no duration.
			TextPainter.DrawText(g, (state.Duration > 0.0) ? (StringTable.CachedString150() + FormatDuration(state.Duration - position)) : StringTable.CachedString3(), content.Right - 60f, y + 14f, 60f, 22f, 7.5f, this.GetMutedColor(), false, true, false, false);
			y += 43f;
			this.DrawTrackStepButton(g, new RectangleF(content.X + content.Width / 2f - 61f, y, 28f, 34f), -1, true);
			this.DrawPlayPauseButton(g, new RectangleF(content.X + content.Width / 2f - 21f, y, 42f, 34f), color, true);
			this.DrawTrackStepButton(g, new RectangleF(content.X + content.Width / 2f + 33f, y, 28f, 34f), 1, true);
			y += 48f;
			IconPainter.DrawIcon(g, StringTable.CachedString266(), new RectangleF(content.X, y + 4f, 15f, 15f), this.GetForeColor(), 1.7f);
			volumeBounds = new RectangleF(content.X + 26f, y, content.Width - 62f, 23f);
			TextPainter.FillRoundedRect(g, new RectangleF(volumeBounds.X, y + 11f, volumeBounds.Width, 3f), IconPainter.Line, 1.5f);
			TextPainter.FillRoundedRect(g, new RectangleF(volumeBounds.X, y + 11f, Math.Max(1f, volumeBounds.Width * Audio.Volume), 3f), color, 1.5f);
			using (SolidBrush brush = new SolidBrush(color))
			{
				// The volume knob is centred at the fill's end, at Audio.Volume times the track
				// width.
				g.FillEllipse(brush, volumeBounds.X + volumeBounds.Width * Audio.Volume - 3f, y + 9f, 7f, 7f);
			}
			this.DrawIconAction(g, StringTable.CachedString268(), new RectangleF(content.Right - 28f, y - 2f, 28f, 28f), new Action(this.ToggleLyrics), showLyrics ? color : this.GetForeColor(), true);
			y += 39f;
			// Lyrics appear only with at least 78 units left, and take at most 117.
			if (showLyrics && content.Bottom - y >= 78f)
			{
				this.DrawLyrics(g, new RectangleF(content.X, y, content.Width, Math.Min(117f, content.Bottom - y)), true);
			}
		}

		/// <summary>
		/// Lists AppState.Files a page at a time, at 52 units per row. For example, a content
		/// height of 312 gives (312 - 80) / 52 = 4 rows. filePageIndex is clamped to the last page
		/// first: with 9 files and 4 rows that is page 2, holding file index 8. PageIndexUpdater
		/// shares the row count with every FileRemover and with the next-page button.
		/// </summary>
		private void DrawFilesPage(Graphics g)
		{
			PageIndexUpdater updater = new PageIndexUpdater();
			updater.Owner = this;
			RectangleF content = GetContentBounds();
			this.DrawHeader(g, this.GetLocalizedText(StringTable.CachedString367(), StringTable.CachedString368()));
			updater.count = Math.Max(1, (int)((content.Height - 80f) / 52f));
			filePageIndex = Math.Min(filePageIndex, Math.Max(0, (AppState.Files.Count - 1) / updater.count));
			for (int i = 0; i < updater.count && filePageIndex * updater.count + i < AppState.Files.Count; i++)
			{
				FileRemover remover = new FileRemover();
				remover.Updater = updater;
				remover.file = AppState.Files[filePageIndex * updater.count + i];
				RectangleF rect = new RectangleF(content.X, content.Y + 25f + (float)i * 52f, content.Width, 44f);
				TextPainter.FillRoundedRect(g, rect, this.GetCardColor(), 9f);
				Icon icon = this.LoadFileIcon(remover.file);
				if (icon != null)
				{
					g.DrawIcon(icon, new Rectangle((int)rect.X + 9, (int)rect.Y + 10, 24, 24));
				}
				// Trailing backslashes are trimmed so a folder path shows its last segment.
				TextPainter.DrawText(g, Path.GetFileName(remover.file.TrimEnd('\\')), rect.X + 41f, rect.Y, rect.Width - 70f, rect.Height, 9f, this.GetForeColor(), false, false, false, true);
				this.DrawIconAction(g, StringTable.CachedString101(), new RectangleF(rect.Right - 27f, rect.Y + 8f, 25f, 27f), new Action(remover.Remove), this.GetMutedColor(), true);
			}
			this.DrawTextButton(g, this.GetLocalizedText(StringTable.CachedString241(), StringTable.CachedString242()), new RectangleF(content.X, content.Bottom - 32f, content.Width - 62f, 30f), new Action(ShowFilePicker), false, true);
			this.DrawTextButton(g, StringTable.CachedString247(), new RectangleF(content.Right - 56f, content.Bottom - 32f, 25f, 30f), new Action(PageUpAgain), false, true);
			this.DrawTextButton(g, StringTable.CachedString248(), new RectangleF(content.Right - 27f, content.Bottom - 32f, 25f, 30f), new Action(updater.Apply), false, true);
			if (AppState.Files.Count == 0)
			{
				TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString369(), StringTable.CachedString370()), content.X, content.Y + 40f, content.Width, 65f, 12f, this.GetMutedColor(), false, true, true, true);
			}
		}

		/// <summary>
		/// Inverts DrawFilesPage's geometry for a point in device pixels, dividing by dpiScale
		/// first. It rejects the rightmost 27 units (the remove button) and the 8-unit gap below
		/// each 44-unit row. For example, with content.Y 32 and y 150, row = (150 - 57) / 52 = 1,
		/// which spans 109..153, so the point hits.
		/// </summary>
		private string GetFileAt(Point point)
		{
			RectangleF content = GetContentBounds();
			float x = (float)point.X / dpiScale;
			float y = (float)point.Y / dpiScale;
			int rows = Math.Max(1, (int)((content.Height - 80f) / 52f));
			int row = (int)((y - content.Y - 25f) / 52f);
			// The cast truncates toward zero, so a point just above the first row yields row 0.
			// The y >= check then rejects it.
			if (row < 0 || row >= rows || !(x >= content.X) || !(x < content.Right - 27f) || !(y >= content.Y + 25f + (float)row * 52f) || !(y <= content.Y + 69f + (float)row * 52f))
			{
				return null;
			}
			int index = filePageIndex * rows + row;
			if (index >= AppState.Files.Count)
			{
				return null;
			}
			return AppState.Files[index];
		}

		private void DrawRecentPage(Graphics g)
		{
			RectangleF content = GetContentBounds();
			this.DrawHeader(g, this.GetLocalizedText(StringTable.CachedString154(), StringTable.CachedString155()));
			float y = content.Y + 27f;
			// Up to two history tiles sit side by side with an 8-unit gap. Clicking a tile copies
			// its image via ImageCopier.
			for (int i = 0; i < 2 && i < historyStore.Entries.Count; i++)
			{
				ImageCopier copier = new ImageCopier();
				copier.entry = historyStore.Entries[i];
				copier.owner = this;
				RectangleF tile = new RectangleF(content.X + (float)i * (content.Width + 8f) / 2f, y, (content.Width - 8f) / 2f, 69f);
				TextPainter.FillRoundedRect(g, tile, this.GetCardColor(), 9f);
				if (copier.entry.Thumbnail != null)
				{
					IconPainter.DrawImageCover(g, copier.entry.Thumbnail, tile, 1f, 9f);
				}
				this.AddHitArea(tile, new Action(copier.CopyToClipboard));
			}
			this.DrawTextButton(g, this.GetLocalizedText(StringTable.CachedString162(), StringTable.CachedString163()), new RectangleF(content.X, y + 77f, content.Width, 29f), new Action(OpenDataFolder), false, true);
			y += 126f;
			TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString156(), StringTable.CachedString157()), content.X, y, content.Width, 25f, 11f, this.GetForeColor(), true, false, false, false);
			y += 32f;
			int visibleRows = Math.Max(1, (int)((content.Bottom - y) / 43f));
			// copiesIndex is clamped so the list cannot scroll past its last full page of rows.
			copiesIndex = Math.Max(0, Math.Min(Math.Max(0, Copies.Entries.Count - visibleRows), copiesIndex));
			for (int j = 0; j < visibleRows && j + copiesIndex < Copies.Entries.Count; j++)
			{
				EntryOpener opener = new EntryOpener();
				opener.entry = Copies.Entries[j + copiesIndex];
				opener.owner = this;
				RectangleF rect = new RectangleF(content.X, y + (float)j * 43f, content.Width - 8f, 36f);
				TextPainter.FillRoundedRect(g, rect, this.GetCardColor(), 8f);
				TextPainter.DrawText(g, opener.entry.Label, rect.X + 9f, rect.Y, rect.Width - 18f, 36f, 9f, this.GetForeColor(), false, false, false, true);
				this.AddHitArea(rect, new Action(opener.Open));
			}
			if (Copies.Entries.Count > visibleRows)
			{
				// The thumb is proportional to the visible share, at least 17 units, and moves
				// with copiesIndex. For example, 10 entries, 4 rows and a 172-unit track give a
				// 68.8 thumb; at index 3 it sits at (172 - 68.8) * 3 / 6 = 51.6.
				float height = Math.Max(17f, (content.Bottom - y) * (float)visibleRows / (float)Copies.Entries.Count);
				TextPainter.FillRoundedRect(g, new RectangleF(content.Right - 3f, y, 3f, content.Bottom - y), IconPainter.Line, 1.5f);
				TextPainter.FillRoundedRect(g, new RectangleF(content.Right - 3f, y + (content.Bottom - y - height) * (float)copiesIndex / (float)Math.Max(1, Copies.Entries.Count - visibleRows), 3f, height), this.GetMutedColor(), 1.5f);
			}
		}

		private void DrawWeatherPage(Graphics g)
		{
			RectangleF content = GetContentBounds();
			this.DrawHeader(g, this.GetLocalizedText(StringTable.CachedString371(), StringTable.CachedString372()));
			// Weather icons receive seconds from Environment.TickCount as their animation time.
			WeatherIconRenderer.DrawWeatherIcon(g, new RectangleF(content.X + content.Width / 2f - 30f, content.Y + 24f, 60f, 60f), Weather.Code, Weather.Day, Environment.TickCount / 1000.0);
			TextPainter.DrawText(g, Weather.Temperature, content.X, content.Y + 87f, content.Width, 60f, 30f, this.GetForeColor(), true, true, false, false);
			TextPainter.DrawText(g, Weather.Description, content.X, content.Y + 148f, content.Width, 44f, 11f, this.GetMutedColor(), false, true, true, true);
			float y = content.Y + 207f;
			// As many 49-unit hourly rows as fit are shown, with at least one.
			foreach (HourForecast item in Weather.Hours.Take(Math.Max(1, (int)((content.Bottom - y) / 49f))))
			{
				WeatherIconRenderer.DrawWeatherIcon(g, new RectangleF(content.X + 6f, y + 5f, 28f, 28f), item.Code, item.Day, Environment.TickCount / 1000.0);
				TextPainter.DrawText(g, item.Time.ToString(StringTable.CachedString198()), content.X + 40f, y, content.Width - 84f, 39f, 10f, this.GetMutedColor(), false, false, false, false);
				TextPainter.DrawText(g, Math.Round(item.Temperature) + StringTable.CachedString317(), content.Right - 42f, y, 42f, 39f, 13f, this.GetForeColor(), true, true, false, false);
				y += 49f;
			}
		}

		/// <summary>
		/// Shows the remaining focus time, which opens a time dialog when clicked. Below it are
		/// minute adjust buttons, a start/stop button labelled by whether Focus.End has a value,
		/// and a reset button.
		/// </summary>
		private void DrawFocusPage(Graphics g)
		{
			RectangleF content = GetContentBounds();
			this.DrawHeader(g, this.GetLocalizedText(StringTable.CachedString373(), StringTable.CachedString374()));
			TextPainter.DrawText(g, FormatDuration(Focus.Remaining), content.X, content.Y + 45f, content.Width, 73f, 32f, this.GetForeColor(), true, true, false, false);
			this.AddHitArea(new RectangleF(content.X, content.Y + 45f, content.Width, 73f), new Action(ShowFocusTimeDialog));
			TextPainter.DrawText(g, this.GetLocalizedText(StringTable.CachedString375(), StringTable.CachedString376()), content.X, content.Y + 125f, content.Width, 30f, 10f, this.GetMutedColor(), false, true, false, false);
			float half = (content.Width - 12f) / 2f;
			this.DrawTextButton(g, StringTable.CachedString327(), new RectangleF(content.X, content.Y + 180f, half, 38f), new Action(SubtractFocusMinuteAgain), false, true);
			this.DrawTextButton(g, StringTable.CachedString328(), new RectangleF(content.X + half + 12f, content.Y + 180f, half, 38f), new Action(AddFocusMinuteAgain), false, true);
			this.DrawTextButton(g, Focus.End.HasValue ? this.GetLocalizedText(StringTable.CachedString333(), StringTable.CachedString334()) : this.GetLocalizedText(StringTable.CachedString377(), StringTable.CachedString378()), new RectangleF(content.X, content.Y + 230f, content.Width, 43f), new Action(ToggleFocusTimerAgain), true, true);
			this.DrawTextButton(g, this.GetLocalizedText(StringTable.CachedString335(), StringTable.CachedString336()), new RectangleF(content.X, content.Y + 286f, content.Width, 35f), new Action(ResetFocusTimerAgain), false, true);
		}

		private void DrawRecognitionPage(Graphics g)
		{
			RectangleF content = GetContentBounds();
			this.DrawHeader(g, this.GetLocalizedText(StringTable.CachedString132(), StringTable.CachedString133()));
			this.DrawIconAction(g, StringTable.CachedString101(), new RectangleF(content.Right - 24f, content.Top - 15f, 25f, 25f), new Action(StopListening), this.GetMutedColor(), true);
			CaptureState state = Recognition.State;
			// One status value means a result exists. The copy button's label then depends on
			// whether recognitionDeadline has passed.
			if (state.Status == StringTable.CachedString106())
			{
				TextPainter.DrawText(g, state.Title, content.X, content.Y + 80f, content.Width, 100f, 21f, this.GetForeColor(), true, true, true, true);
				TextPainter.DrawText(g, state.Artist, content.X, content.Y + 182f, content.Width, 38f, 12f, this.GetMutedColor(), false, true, false, false);
				this.DrawTextButton(g, (DateTime.UtcNow < recognitionDeadline) ? this.GetLocalizedText(StringTable.CachedString104(), StringTable.CachedString105()) : this.GetLocalizedText(StringTable.CachedString102(), StringTable.CachedString103()), new RectangleF(content.X, content.Y + 244f, content.Width, 38f), new Action(CopyRecognitionTitle), true, true);
			}
			else
			{
				this.DrawWaveform(g, new RectangleF(content.X, content.Y + 100f, content.Width, 70f), Color.FromArgb(82, 174, 255));
				TextPainter.DrawText(g, LocalizeRecognitionStatus(state.Status), content.X, content.Y + 215f, content.Width, 70f, 13f, this.GetForeColor(), true, true, true, true);
				// The restart button is offered only while recognition is not busy.
				if (!state.Busy)
				{
					this.DrawTextButton(g, this.GetLocalizedText(StringTable.CachedString140(), StringTable.CachedString141()), new RectangleF(content.X, content.Y + 304f, content.Width, 36f), new Action(RestartListening), false, true);
				}
			}
		}

		private void DrawTranslationPage(Graphics g)
		{
			RectangleF content = GetContentBounds();
			this.DrawHeader(g, this.GetLocalizedText(StringTable.CachedString99(), StringTable.CachedString100()));
			this.DrawIconAction(g, StringTable.CachedString101(), new RectangleF(content.Right - 24f, content.Y - 15f, 25f, 25f), new Action(CloseTranslator), this.GetMutedColor(), true);
			TranslationResult result = Translator.State;
			// For any status other than one stored value, only the localized status is shown and
			// the page returns before the scroll fields are updated.
			if (result.Status != StringTable.CachedString66())
			{
				TextPainter.DrawText(g, this.LocalizeLanguage(result.Status), content.X, content.Y + 65f, content.Width, 150f, 13f, this.GetForeColor(), true, true, true, true);
				return;
			}
			TextPainter.DrawText(g, this.FormatTranslation(result), content.X, content.Y + 34f, content.Width, 40f, 10f, this.GetMutedColor(), true, false, true, true);
			// The text scrolls within lyricsViewport, using the same scroll fields as lyrics. Max
			// scroll is the text height beyond the viewport. For example, a 250-unit text in a
			// 100-unit viewport gives 150.
			lyricsViewport = new RectangleF(content.X, content.Y + 91f, content.Width, content.Height - 157f);
			float textHeight = Math.Max(lyricsViewport.Height, TextPainter.MeasureTextWrapped(g, result.Text, 13f, true, content.Width).Height + 5f);
			lyricsMaxScroll = Math.Max(0f, textHeight - lyricsViewport.Height);
			GraphicsState gState = g.Save();
			g.SetClip(lyricsViewport, CombineMode.Intersect);
			TextPainter.DrawText(g, result.Text, content.X, lyricsViewport.Y - lyricsScrollOffset, content.Width, textHeight, 13f, this.GetForeColor(), true, false, true, true);
			g.Restore(gState);
			this.DrawTextButton(g, this.GetLocalizedText(StringTable.CachedString102(), StringTable.CachedString103()), new RectangleF(content.X, content.Bottom - 40f, content.Width, 35f), new Action(CopyTranslation), false, true);
		}

		/// <summary>
		/// Reports whether another frame is needed because some animation or target has not
		/// settled. It only reads state. The 0.3 s step window outlasts the 0.25 s bump, so the
		/// bump's last frame is drawn. Width and height offsets are compared with the bar's current
		/// targets, and playingLevel must be within 0.005 of 0 or 1.
		/// </summary>
		internal bool NeedsFrames()
		{
			if (NeedsRedraw() || positionSmoother.Changed)
			{
				return true;
			}
			if ((DateTime.UtcNow - lastStepTime).TotalSeconds < 0.3)
			{
				return true;
			}
			if (Math.Abs(extraWidth - (double)Math.Max(0, ActionBarLayout.ComputeBarWidth(GetLayout(), Media.State.Playing, IsDiscordVoiceActive(), GetDiscordFlags(), IsObsConnected()) - GetCurrentWidth())) > 0.01)
			{
				return true;
			}
			if (Math.Abs(sideHeightOffset - (double)Math.Max(0, ActionBarLayout.ComputeBarHeight(GetLayout(), Media.State.Playing, IsDiscordVoiceActive(), GetDiscordFlags(), IsObsConnected()) - GetLayout().SideHeight)) > 0.01)
			{
				return true;
			}
			if (stowProgress > 0.001 && stowProgress < 0.999)
			{
				return true;
			}
			if (showLyrics && (DateTime.UtcNow - lineChangedAt).TotalSeconds < 0.15)
			{
				return true;
			}
			if (itemAnimator.HasChanged)
			{
				return true;
			}
			if ((DateTime.UtcNow - playToggledAt).TotalSeconds < 0.24)
			{
				return true;
			}
			if (Math.Abs(playingLevel - (double)(Media.State.Playing ? 1 : 0)) > 0.005)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Holds a step direction for a click delegate that starts StepMediaAsync.
		/// </summary>
		private sealed class StepRunner
		{
			public int step;

			public MainForm Owner;

			public void Run()
			{
				Owner.StepMediaAsync(step);
			}
		}

		/// <summary>
		/// Holds a page index for a tab's click delegate.
		/// </summary>
		private sealed class IndexAction
		{
			public int index;

			public MainForm Owner;

			public void Execute()
			{
				Owner.SnapToPage(index);
			}
		}

		/// <summary>
		/// Holds the test point for the Any predicates in HitTest.
		/// </summary>
		private sealed class HitTestHelper
		{
			public PointF point;

			public bool ContainsArea(ClickArea area)
			{
				return area.Rect.Contains(point);
			}

			public bool ContainsRegion(RectangleF region)
			{
				return region.Contains(point);
			}

			public bool ContainsButton(KeyValuePair<RectangleF, Action> button)
			{
				return button.Key.Contains(point);
			}
		}

		/// <summary>
		/// Carries the files page's row count so that click actions use the same paging as the
		/// drawing.
		/// </summary>
		private sealed class PageIndexUpdater
		{
			public int count;

			public MainForm Owner;

			public void Apply()
			{
				// As PageDown, but with count rows per page: 9 files at 4 rows stop at page 2.
				Owner.filePageIndex = Math.Min((Owner.AppState.Files.Count - 1) / count, Owner.filePageIndex + 1);
			}
		}

		/// <summary>
		/// Removes its file from AppState.Files, clamps the page index with the shared row count,
		/// and then saves settings.
		/// </summary>
		private sealed class FileRemover
		{
			public PageIndexUpdater Updater;

			public string file;

			public void Remove()
			{
				MainForm owner = Updater.Owner;
				owner.AppState.Files.Remove(file);
				// Removing the only file of the last page moves back to the page before it.
				owner.filePageIndex = Math.Min(owner.filePageIndex, Math.Max(0, (owner.AppState.Files.Count - 1) / Updater.count));
				owner.SaveSettings();
			}
		}
	}
}
