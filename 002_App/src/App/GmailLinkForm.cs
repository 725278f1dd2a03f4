/*
 * A borderless, custom-painted dialog for linking a Gmail account through Ctx.Gmail, importing
 * client credentials, switching the service on or off, and unlinking. OnPaint draws the current
 * state and rebuilds Hits, a list of clickable rectangles that MouseDown dispatches to. StartLink
 * runs one connect attempt at a time under a five-minute token. While it runs, Polling swaps the
 * main tile for a cancel tile and hides the second row. Errors go into Notice, which replaces the
 * status line until cleared. Closing or disposing the form cancels any attempt still running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ActionBar;
using Localization;

namespace App {
  public sealed class GmailLinkForm : Form {
    private readonly MainForm Ctx;
    private readonly System.Windows.Forms.Timer EnterTimer;
    /// <summary>
    /// Rebuilt on each paint in drawing order, so the close button comes first and wins if
    /// rectangles overlap.
    /// </summary>
    private readonly List<KeyValuePair<RectangleF, Action>> Hits = new List<KeyValuePair<RectangleF, Action>>();
    /// <summary>
    /// Non-null only while a link attempt runs; CancelLink, FormClosing and Disposed cancel through
    /// it.
    /// </summary>
    private CancellationTokenSource LinkCts;
    /// <summary>
    /// Blocks a second StartLink or ImportClientFile and decides which tiles OnPaint draws.
    /// </summary>
    private bool Polling;
    private bool HasClientCredentials;
    /// <summary>
    /// When its length is above zero, OnPaint shows this in salmon instead of the translated Gmail
    /// status.
    /// </summary>
    private string Notice = StringTable.CachedString3();

    private string T(string first, string second) => Ctx.GetLocalizedText(first, second);

    /// <summary>
    /// Maps a status code to a localized pair and falls back to a default pair for unknown codes;
    /// three codes share one message, and one code's text depends on Ctx.Gmail.Linked.
    /// </summary>
    private string T(string status) {
      if (status == StringTable.CachedString482()) return T(StringTable.CachedString485(), StringTable.CachedString486());
      if (status == StringTable.CachedString478()) return T(StringTable.CachedString487(), StringTable.CachedString488());
      if (status == StringTable.CachedString474()) return T(StringTable.CachedString489(), StringTable.CachedString490());
      if (status == StringTable.CachedString483()) return T(StringTable.CachedString491(), StringTable.CachedString492());
      if (status == StringTable.CachedString477() || status == StringTable.CachedString181() || status == StringTable.CachedString484())
        return T(StringTable.CachedString493(), StringTable.CachedString494());
      if (status == StringTable.CachedString415()) return T(StringTable.CachedString495(), StringTable.CachedString496());
      if (status == StringTable.CachedString428()) return T(StringTable.CachedString497(), StringTable.CachedString498());
      if (status == StringTable.CachedString79()) return T(StringTable.CachedString499(), StringTable.CachedString500());
      if (status == StringTable.CachedString67()) return T(StringTable.CachedString501(), StringTable.CachedString502());
      if (status == StringTable.CachedString475()) {
        if (!Ctx.Gmail.Linked) return T(StringTable.CachedString503(), StringTable.CachedString504());
        return T(StringTable.CachedString505(), StringTable.CachedString506());
      }
      return T(StringTable.CachedString507(), StringTable.CachedString508());
    }

    public GmailLinkForm(MainForm ctx) {
      Ctx = ctx;
      // Read once here and afterwards changed only by ImportClientFile; it decides whether the
      // import tile appears.
      HasClientCredentials = ClientCredentials.Default() != null;
      Text = StringTable.CachedString481();
      ClientSize = new Size(580, 470);
      FormBorderStyle = FormBorderStyle.None;
      TopMost = false;
      BackColor = IconPainter.Ink;
      DoubleBuffered = true;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Font = new Font(TextPainter.FontName, 10);
      KeyPreview = true;
      // The path is disposed at the end of the constructor, after Region has been built from it.
      using var path = TextPainter.CreateRoundedPath(ClientRectangle, 22);
      Region = new Region(path);
      Opacity = 0;
      // Fade-in: every 33 ms tick raises Opacity by 0.12, capped at 1, so the ninth tick (1.08)
      // reaches full opacity after about 0.3 s.
      EnterTimer = new System.Windows.Forms.Timer { Interval = 33 };
      EnterTimer.Tick += (sender, e) => {
        Opacity = Math.Min(1, Opacity + 0.12);
        Invalidate();
      };
      Shown += (sender, e) => EnterTimer.Start();
      FormClosing += (sender, e) => { if (LinkCts != null) LinkCts.Cancel();
      };
      // Setting LinkCts to null here makes StartLink's finally skip a second Dispose.
      Disposed += (sender, e) => {
        EnterTimer.Dispose();
        if (LinkCts != null) {
          LinkCts.Cancel();
          LinkCts.Dispose();
          LinkCts = null;
        }
      };
      MouseDown += (sender, m) => {
        if (m.Button != MouseButtons.Left) return;
        // Loops over a copy, so an action that alters Hits cannot break the iteration; only the
        // first matching rectangle runs.
        foreach (var hit in Hits.ToArray()) {
          if (hit.Key.Contains(m.Location)) {
            hit.Value();
            return;
          }
        }
      };
      KeyDown += (sender, k) => {
        if (k.KeyCode == Keys.Escape) Close();
      };
    }

    /// <summary>
    /// Order: get broker consent once and persist it, recheck credentials, connect, and save
    /// settings only when the connect succeeds. Each failure is caught inside, because async void
    /// would otherwise raise it on the UI thread.
    /// </summary>
    private async void StartLink() {
      if (Polling) return;
      if (!Ctx.AppState.GmailBrokerConsent) {
        // The default button is the second one, so anything but an explicit Yes returns without
        // storing consent.
        if (MessageBox.Show(this, T(StringTable.CachedString1991(), StringTable.CachedString1992()), StringTable.CachedString481(), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
        Ctx.AppState.GmailBrokerConsent = true;
        Ctx.SaveSettings();
      }
      // Credentials are checked afresh rather than trusting HasClientCredentials.
      if (ClientCredentials.Default() == null) {
        Notice = T(StringTable.CachedString1993(), StringTable.CachedString1994());
        Invalidate();
        return;
      }
      Polling = true;
      Notice = StringTable.CachedString3();
      // The token also cancels by itself after five minutes; that timeout and a user cancel both
      // land in the same OperationCanceledException branch and message.
      LinkCts = new CancellationTokenSource(TimeSpan.FromMinutes(5));
      Invalidate();
      try {
        await Ctx.Gmail.ConnectAsync(Ctx.AppState, LinkCts.Token);
        Ctx.SaveSettings();
      } catch (SessionException ex) {
        // The session's reason code goes through the same status-to-text mapping as Gmail.Status.
        Notice = T(ex.Reason);
      } catch (OperationCanceledException) {
        Notice = T(StringTable.CachedString501(), StringTable.CachedString502());
      } catch {
        Notice = T(StringTable.CachedString1995(), StringTable.CachedString1996());
      } finally {
        Polling = false;
        if (LinkCts != null) {
          LinkCts.Dispose();
          LinkCts = null;
        }
        if (!IsDisposed) Invalidate();
      }
    }

    /// <summary>
    /// Draws a rounded tile and registers its rectangle in Hits. A primary tile is white, has an
    /// icon and indents its text by 45 px, so a 522 px tile leaves 467 px for text, against 506 px
    /// otherwise.
    /// </summary>
    private void tile(Graphics g, string text, RectangleF r, Action action, bool primary = false) {
      TextPainter.FillRoundedRect(g, r, primary ? Color.White : IconPainter.Card, 12);
      if (primary) IconPainter.DrawIcon(g, StringTable.CachedString509(), new RectangleF(r.X + 18, r.Y + 12, 23, 23), Color.White, 1.7F);
      TextPainter.DrawText(g, text, r.X + (primary ? 45 : 8), r.Y, r.Width - (primary ? 55 : 16), r.Height, 11, primary ? IconPainter.Ink : IconPainter.White, true, true, false, false);
      Hits.Add(new KeyValuePair<RectangleF, Action>(r, action));
    }

    /// <summary>
    /// If the dialog is cancelled nothing changes; a failed save leaves HasClientCredentials as it
    /// was and sets an error Notice.
    /// </summary>
    private void ImportClientFile() {
      if (Polling) return;
      using (var dialog = new OpenFileDialog { Title = StringTable.CachedString510(), Filter = StringTable.CachedString511(), CheckFileExists = true }) {
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        try {
          ClientCredentials.Save(dialog.FileName);
          HasClientCredentials = true;
          Notice = StringTable.CachedString3();
        } catch {
          Notice = T(StringTable.CachedString512(), StringTable.CachedString513());
        }
        Invalidate();
      }
    }

    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      Graphics g = e.Graphics;
      IconPainter.ApplyHighQualityRendering(g);
      // Cleared first so that only the rectangles drawn in this pass stay clickable.
      Hits.Clear();
      IconPainter.DrawIcon(g, StringTable.CachedString192(), new RectangleF(29, 26, 37, 31), Color.FromArgb(234, 67, 53), 1.7F);
      TextPainter.DrawText(g, StringTable.CachedString421(), 81, 18, 440, 44, 25, IconPainter.White, true, false, false, false); IconPainter.DrawIcon(g, StringTable.CachedString101(), new RectangleF(535, 29, 18, 18), IconPainter.Gray, 1.7F);
      // The close hit area is 47×48, much larger than the 18 px icon.
      Hits.Add(new KeyValuePair<RectangleF, Action>(new RectangleF(519, 14, 47, 48), Close));
      TextPainter.DrawText(g, T(StringTable.CachedString514(), StringTable.CachedString515()), 30, 77, 520, 31, 12, IconPainter.Gray, false, false, false, false);
      TextPainter.FillRoundedRect(g, new RectangleF(29, 128, 522, 111), IconPainter.Card, 16); IconPainter.DrawIcon(g, StringTable.CachedString516(), new RectangleF(46, 147, 26, 26), IconPainter.Mint, 1.7F);
      TextPainter.DrawText(g, Ctx.Gmail.Linked ? Ctx.Gmail.Account.Email : T(StringTable.CachedString517(), StringTable.CachedString518()), 86, 140, 446, 31, 13, IconPainter.White, true, false, false, true);
      TextPainter.DrawText(g, Notice.Length > 0 ? Notice : T(Ctx.Gmail.Status), 46, 181, 486, 43, 10, Notice.Length > 0 ? Color.Salmon : IconPainter.Gray, false, false, true, true);
      if (Polling) tile(g, T(StringTable.CachedString519(), StringTable.CachedString520()), new RectangleF(29, 263, 522, 48), CancelLink);
      else tile(g, T(StringTable.CachedString521(), StringTable.CachedString522()), new RectangleF(29, 263, 522, 48), StartLink, true);
      // Second row: a linked account with no attempt running gets toggle and unlink tiles. Without
      // one, the import tile shows only when no credentials are known.
      if (Ctx.Gmail.Linked && !Polling) {
        tile(g, Ctx.AppState.GmailEnabled ? T(StringTable.CachedString525(), StringTable.CachedString526()) : T(StringTable.CachedString523(), StringTable.CachedString524()), new RectangleF(29, 324, 255, 39), ToggleGmail, false);
        tile(g, T(StringTable.CachedString527(), StringTable.CachedString528()), new RectangleF(296, 324, 255, 39), Unlink, false);
      } else if (!HasClientCredentials && !Polling) tile(g, T(StringTable.CachedString529(), StringTable.CachedString530()), new RectangleF(29, 324, 522, 39), ImportClientFile, false);
      TextPainter.DrawText(g, T(StringTable.CachedString531(), StringTable.CachedString532()), 31, 379, 518, 32, 10, IconPainter.White, false, false, true, true);
      TextPainter.DrawText(g, T(StringTable.CachedString533(), StringTable.CachedString534()), 31, 417, 518, 30, 8.5F, IconPainter.Gray, false, false, true, true);
      using var pen = new Pen(IconPainter.Line);
      // The half-pixel inset keeps the 1 px border inside the rounded region clip.
      using var path = TextPainter.CreateRoundedPath(new RectangleF(.5F, .5F, Width - 1, Height - 1), 22);
      g.DrawPath(pen, path);
    }

    /// <summary>
    /// Only signals the token; StartLink's catch and finally handle the outcome and cleanup.
    /// </summary>
    private void CancelLink() {
      if (LinkCts != null) LinkCts.Cancel();
    }

    /// <summary>
    /// Flips the current GmailEnabled value through MainForm, passing this form as the owner
    /// window.
    /// </summary>
    private async void ToggleGmail() {
      await Ctx.SetServiceEnabledAsync(StringTable.CachedString192(), !Ctx.AppState.GmailEnabled, this);
    }

    /// <summary>
    /// Disconnects, dismisses notifications under the same key used for toggling, then persists the
    /// changed state.
    /// </summary>
    private void Unlink() {
      Ctx.Gmail.Disconnect(Ctx.AppState);
      Ctx.DismissNotifications(StringTable.CachedString192());
      Ctx.SaveSettings();
    }
  }
}
