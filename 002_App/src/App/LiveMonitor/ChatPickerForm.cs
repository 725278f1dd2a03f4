/*
 * Borderless rounded picker window that connects the Telegram service and lets the user switch
 * individual chats on or off, drawing everything itself in OnPaint. Each paint clears and rebuilds
 * HitTargets, pairing every clickable rectangle it draws with an action, and the left-click
 * handler runs the first target that contains the pointer. The search box and mouse wheel only
 * change the filter text or ScrollOffset and then repaint. The five visible rows are worked out
 * again from GetFilteredChats on every paint. Connect runs asynchronously with Busy holding back
 * button targets until it finishes, and closing the form passes it to Telegram.ReleaseOwner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Localization;

namespace App.LiveMonitor
{
	public sealed class ChatPickerForm : Form
	{
		private readonly MainForm mainForm;

		/// <summary>
		/// Raises Opacity from zero by 0.13 every 33 ms and reaches full opacity on the eighth tick
		/// (8 × 0.13 = 1.04, capped at 1). It is never stopped before disposal, so each later tick
		/// still repaints.
		/// </summary>
		private readonly Timer FadeTimer;

		private readonly TextBox SearchBox;

		/// <summary>
		/// Clickable rectangles in client coordinates, each paired with its action, valid only for
		/// the latest paint. Where rectangles overlap, the earlier entry wins because the click
		/// handler stops at the first match.
		/// </summary>
		private readonly List<KeyValuePair<RectangleF, Action>> HitTargets;

		/// <summary>
		/// Index of the first visible chat in the filtered list, kept between 0 and the match count
		/// minus 5.
		/// </summary>
		private int ScrollOffset;

		/// <summary>
		/// True while Connect awaits. It blocks re-entry and stops DrawButton from registering
		/// button targets.
		/// </summary>
		private bool Busy;

		/// <summary>
		/// Shown in place of the hint whenever its length is nonzero. Connect resets it to the
		/// initial value before each attempt.
		/// </summary>
		private string Error;

		private string Localize(string english, string russian)
		{
			return mainForm.GetLocalizedText(english, russian);
		}

		public ChatPickerForm(MainForm owner)
		{
			this.HitTargets = new List<KeyValuePair<RectangleF, Action>>();
			this.Error = StringTable.CachedString3();
			this.mainForm = owner;
			this.Text = StringTable.PickerTitle();
			this.ClientSize = new Size(620, 650);
			this.FormBorderStyle = FormBorderStyle.None;
			this.TopMost = false;
			this.BackColor = IconPainter.Ink;
			this.DoubleBuffered = true;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Font = new Font(TextPainter.FontName, 10f);
			this.KeyPreview = true;
			// Clips the window to a rounded rectangle of radius 22, matching the outline drawn at
			// the end of OnPaint. The path is disposed once the region has been built.
			GraphicsPath graphicsPath = TextPainter.CreateRoundedPath(this.ClientRectangle, 22f);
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
			// Starts invisible; the fade timer started on Shown brings it up.
			this.Opacity = 0.0;
			// Placed inside the search card painted at (29, 246) and to the right of the search
			// icon at x 36, so the painted card acts as the box's frame.
			this.SearchBox = new TextBox
			{
				Left = 53,
				Top = 258,
				Width = 510,
				BorderStyle = BorderStyle.None,
				BackColor = IconPainter.Card,
				ForeColor = IconPainter.White,
				Font = new Font(TextPainter.FontName, 11f)
			};
			base.Controls.Add(this.SearchBox);
			this.SearchBox.TextChanged += delegate
			{
				// A new filter changes the list, so scrolling goes back to the top.
				ScrollOffset = 0;
				Invalidate();
			};
			this.FadeTimer = new Timer
			{
				Interval = 33
			};
			this.FadeTimer.Tick += delegate
			{
				Opacity = System.Math.Min(1.0, Opacity + 0.13);
				Invalidate();
			};
			base.Shown += delegate
			{
				FadeTimer.Start();
			};
			base.FormClosing += delegate(object sender, FormClosingEventArgs _)
			{
				// Passes the closing form to Telegram.ReleaseOwner. This covers Escape, the close
				// icon and any other way the form closes.
				mainForm.Telegram.ReleaseOwner((Form)sender);
			};
			base.Disposed += delegate
			{
				FadeTimer.Dispose();
			};
			base.MouseWheel += delegate(object _, MouseEventArgs e)
			{
				// One wheel notch moves one row, whatever the size of Delta. The upper bound is
				// count minus 5, so with 12 matches the offset stays within 0..7, and with 5 or
				// fewer matches it stays 0.
				ScrollOffset = System.Math.Max(0, System.Math.Min(System.Math.Max(0, GetFilteredChats().Count - 5), ScrollOffset + ((e.Delta > 0) ? (-1) : 1)));
				Invalidate();
			};
			base.MouseClick += delegate(object _, MouseEventArgs e)
			{
				if (e.Button != MouseButtons.Left)
				{
					return;
				}
				// Copied first because an action may close the form or trigger a repaint that
				// clears HitTargets.
				KeyValuePair<RectangleF, Action>[] targets = HitTargets.ToArray();
				for (int i = 0; i < targets.Length; i++)
				{
					KeyValuePair<RectangleF, Action> target = targets[i];
					// Hit rectangles and e.Location are both in client coordinates.
					if (target.Key.Contains(e.Location))
					{
						target.Value();
						break;
					}
				}
			};
			// Because KeyPreview is set above, Escape closes the form even while the search box
			// has focus.
			base.KeyDown += delegate(object _, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Escape)
				{
					Close();
				}
			};
		}

		private List<RecentItem> GetFilteredChats()
		{
			// Matches the trimmed text anywhere in the name, ignoring case. An empty search
			// matches every chat because IndexOf returns 0 for an empty string. The list is
			// rebuilt on every call.
			string value = this.SearchBox.Text.Trim();
			return this.mainForm.Telegram.Chats.Where((RecentItem c) => c.Name.IndexOf(value, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
		}

		private async void Connect()
		{
			// Connect is async void, so no caller could observe its exceptions; they are all
			// caught below.
			if (this.Busy)
			{
				return;
			}
			this.Busy = true;
			this.Error = StringTable.CachedString3();
			base.Invalidate();
			try
			{
				// Settings are saved only when enabling completes without throwing.
				await this.mainForm.Telegram.EnableAsync(this.mainForm.AppState, this);
				this.mainForm.SaveSettings();
			}
			catch (FileNotFoundException)
			{
				// A missing file gets its own message, with the service name inserted into the
				// localized format string. Every other exception falls through to the generic
				// message below.
				this.Error = string.Format(this.Localize(StringTable.CachedString350(), StringTable.CachedString351()), StringTable.ServiceName());
			}
			catch
			{
				this.Error = this.Localize(StringTable.ConnectFailedEn(), StringTable.ConnectFailedRu());
			}
			finally
			{
				// The form may have been closed and disposed during the await; in that case the
				// state reset and the repaint are skipped.
				if (!base.IsDisposed)
				{
					this.Busy = false;
					base.Invalidate();
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics graphics = e.Graphics;
			IconPainter.ApplyHighQualityRendering(graphics);
			// HitTargets must be cleared here so clicks only match what the current paint drew.
			this.HitTargets.Clear();
			IconPainter.DrawIcon(graphics, StringTable.CachedString249(), new RectangleF(28f, 25f, 36f, 36f), ServiceStyle.GetBrandColor(StringTable.CachedString249()), 1.7f);
			TextPainter.DrawText(graphics, StringTable.ServiceName(), 79f, 19f, 400f, 43f, 23f, IconPainter.White, true, false, false, false);
			IconPainter.DrawIcon(graphics, StringTable.CachedString101(), new RectangleF(574f, 30f, 18f, 18f), IconPainter.Gray, 1.7f);
			// The close icon's hit area is larger than the 18-pixel icon at (574, 30) and covers
			// the top-right corner.
			this.HitTargets.Add(new KeyValuePair<RectangleF, Action>(new RectangleF(558f, 14f, 47f, 48f), delegate
			{
				Close();
			}));
			TextPainter.DrawText(graphics, this.Localize(StringTable.IntroEn(), StringTable.IntroRu()), 29f, 73f, 562f, 27f, 11f, IconPainter.Gray, false, false, false, false);
			// The hint is chosen in this order: connected first, then a service Status equal to
			// one particular value, then whether TelegramEnabled is set in AppState.
			string hint = this.mainForm.Telegram.Connected ? this.Localize(StringTable.ConnectedHintEn(), StringTable.ConnectedHintRu()) : ((this.mainForm.Telegram.Status == StringTable.CachedString65()) ? this.Localize(StringTable.CodeHintEn(), StringTable.CodeHintRu()) : (!this.mainForm.AppState.TelegramEnabled ? this.Localize(StringTable.ProxyOptionalHintEn(), StringTable.ProxyOptionalHintRu()) : this.Localize(StringTable.ProxyEnabledHintEn(), StringTable.ProxyEnabledHintRu())));
			// A nonempty Error replaces the hint and turns it salmon. Otherwise the text is mint
			// when connected and gray when not.
			TextPainter.DrawText(graphics, (this.Error.Length > 0) ? this.Error : hint, 29f, 108f, 562f, 36f, 10f, (this.Error.Length > 0) ? System.Drawing.Color.Salmon : (this.mainForm.Telegram.Connected ? IconPainter.Mint : IconPainter.Gray), false, false, true, false);
			// The primary label depends on Busy first and on connection state second. Its click
			// target is always Connect.
			this.DrawButton(graphics, this.Busy ? this.Localize(StringTable.ConnectingEn(), StringTable.ConnectingRu()) : (this.mainForm.Telegram.Connected ? this.Localize(StringTable.ConnectedEn(), StringTable.ConnectedRu()) : this.Localize(StringTable.ConnectEn(), StringTable.ConnectRu())), new RectangleF(29f, 155f, 272f, 42f), Connect, primary: true);
			this.DrawButton(graphics, this.Localize(StringTable.UseProxyEn(), StringTable.UseProxyRu()), new RectangleF(314f, 155f, 277f, 42f), LaunchApp, primary: false);
			TextPainter.DrawText(graphics, this.Localize(StringTable.PrivacyNoteEn(), StringTable.PrivacyNoteRu()), 30f, 205f, 560f, 30f, 9f, IconPainter.Gray, false, false, true, false);
			TextPainter.FillRoundedRect(graphics, new RectangleF(29f, 246f, 562f, 44f), IconPainter.Card, 11f);
			IconPainter.DrawIcon(graphics, StringTable.SearchIcon(), new RectangleF(36f, 258f, 16f, 16f), IconPainter.Gray, 1.7f);
			TextPainter.DrawText(graphics, this.Localize(StringTable.SearchHintEn(), StringTable.SearchHintRu()), 30f, 300f, 562f, 26f, 9f, IconPainter.Gray, true, false, false, false);
			List<RecentItem> chats = this.GetFilteredChats();
			// Clamped again here because filtering can shrink the list below the current offset.
			// For example, an offset of 7 with 8 matches becomes 3.
			this.ScrollOffset = System.Math.Min(this.ScrollOffset, System.Math.Max(0, chats.Count - 5));
			// Rows are 51 pixels tall on a 55-pixel step starting at y 336, so the fifth row spans
			// 556 to 607, just above the footer at 610.
			int top = 336;
			foreach (RecentItem item in chats.Skip(this.ScrollOffset).Take(5))
			{
				// A chat counts as enabled unless its Id is in the blocked list; a null list is
				// treated as empty.
				bool enabled = !(this.mainForm.AppState.TelegramBlockedChats ?? new List<string>()).Contains(item.Id);
				RectangleF row = new RectangleF(29f, top, 562f, 51f);
				// The hover highlight uses the pointer position at paint time, and the fade
				// timer's repeated repaints keep it current.
				TextPainter.FillRoundedRect(graphics, row, row.Contains(this.PointToClient(System.Windows.Forms.Cursor.Position)) ? System.Drawing.Color.FromArgb(33, 42, 43) : IconPainter.Card, 12f);
				using Image image = this.mainForm.Telegram.GetAvatar(item.Id);
				// Each avatar is disposed after its row is drawn. When none is returned, a dark
				// circle with the brand icon is drawn in its place.
				if (image != null)
				{
					IconPainter.DrawImageCover(graphics, image, new RectangleF(40f, top + 8, 35f, 35f), 1f, 17.5f);
				}
				else
				{
					TextPainter.FillRoundedRect(graphics, new RectangleF(40f, top + 8, 35f, 35f), System.Drawing.Color.FromArgb(25, 49, 65), 17.5f);
					IconPainter.DrawIcon(graphics, StringTable.CachedString249(), new RectangleF(48f, top + 16, 19f, 19f), ServiceStyle.GetBrandColor(StringTable.CachedString249()), 1.7f);
				}
				TextPainter.DrawText(graphics, item.Name, 87f, top + 2, 439f, 27f, 11f, IconPainter.White, true, false, false, true);
				TextPainter.DrawText(graphics, item.IsGroup ? this.Localize(StringTable.GroupEn(), StringTable.GroupRu()) : this.Localize(StringTable.PrivateChatEn(), StringTable.PrivateChatRu()), 88f, top + 29, 430f, 18f, 8f, IconPainter.Gray, false, false, false, false);
				IconPainter.DrawIcon(graphics, enabled ? StringTable.SlashIcon() : StringTable.CachedString101(), new RectangleF(550f, top + 16, 21f, 21f), enabled ? IconPainter.Mint : System.Drawing.Color.Salmon, 1.7f);
				this.HitTargets.Add(new KeyValuePair<RectangleF, Action>(row, delegate
				{
					// The blocked state is read again from AppState at click time rather than
					// taken from this paint's enabled value.
					this.mainForm.SetTelegramChatBlocked(item.Id, (mainForm.AppState.TelegramBlockedChats ?? new List<string>()).Contains(item.Id));
				}));
				top += 55;
			}
			// With no rows to show, the message depends on connection: the no-matches text when
			// connected, the empty-list text otherwise.
			if (chats.Count == 0)
			{
				TextPainter.DrawText(graphics, this.mainForm.Telegram.Connected ? this.Localize(StringTable.NoMatchesEn(), StringTable.NoMatchesRu()) : this.Localize(StringTable.EmptyListEn(), StringTable.EmptyListRu()), 52f, 368f, 516f, 95f, 12f, IconPainter.Gray, false, true, true, false);
			}
			if (chats.Count > 5)
			{
				// Shows the 1-based first and last visible positions and the total. An offset of 3
				// with 12 chats gives 4, 8 and 12.
				TextPainter.DrawText(graphics, $"{ScrollOffset + 1}{StringTable.RangeDash()}{System.Math.Min(ScrollOffset + 5, chats.Count)}{StringTable.RangeOf()}{chats.Count}{StringTable.RangeHint()}", 440f, 611f, 150f, 22f, 9f, IconPainter.Gray, false, true, false, false);
			}
			TextPainter.DrawText(graphics, this.Localize(StringTable.FooterEn(), StringTable.FooterRu()), 30f, 610f, 400f, 25f, 8f, IconPainter.Gray, false, false, false, false);
			// The outline is drawn half a pixel in and one pixel smaller, so the one-pixel pen
			// lands inside the rounded region.
			using (Pen pen = new Pen(IconPainter.Line))
			{
				using GraphicsPath path = TextPainter.CreateRoundedPath(new RectangleF(0.5f, 0.5f, Width - 1, Height - 1), 22f);
				graphics.DrawPath(pen, path);
			}
		}

		/// <summary>
		/// Primary buttons are mint with ink text; others are card-coloured with white text. The
		/// target is registered only while Busy is false, so both buttons ignore clicks during a
		/// connect.
		/// </summary>
		private void DrawButton(Graphics graphics, string text, RectangleF bounds, Action action, bool primary = false)
		{
			TextPainter.FillRoundedRect(graphics, bounds, primary ? IconPainter.Mint : IconPainter.Card, 11f);
			TextPainter.DrawText(graphics, text, bounds.X + 8f, bounds.Y, bounds.Width - 16f, bounds.Height, 10f, primary ? IconPainter.Ink : IconPainter.White, true, true, false, false);
			if (!this.Busy)
			{
				this.HitTargets.Add(new KeyValuePair<RectangleF, Action>(bounds, action));
			}
		}

		/// <summary>
		/// An async void wrapper, so the owner's LaunchAppAsync can serve as an Action click
		/// target.
		/// </summary>
		private async void LaunchApp()
		{
			await this.mainForm.LaunchAppAsync(StringTable.ServiceName(), this);
		}
	}
}
