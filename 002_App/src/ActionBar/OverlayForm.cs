/*
 * Draws a borderless, rounded panel that fades in and lets the user connect or disconnect the
 * voice-chat integration, run an install script, switch three voice-button options, and toggle
 * individual chats in a searchable list shown four rows at a time. All drawing happens in OnPaint,
 * which also rebuilds hitTargets on every pass. Mouse clicks run the action of the first stored
 * rectangle that contains the point, so clickable areas exist only after a paint. A 33 ms timer
 * fades the form in, returns the list to the top when newer chat activity appears, re-reads the
 * install flag at most every two seconds unless a value was forced, and repaints. The async
 * actions share the busy flag and the error and status messages, which make DrawButton buttons
 * inert and replace the install button while set.
 */
namespace ActionBar;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;
using App.LiveMonitor;
using Localization;

public sealed class OverlayForm: Form
{
    private readonly App.MainForm mainForm;
    private readonly Timer refreshTimer;
    private readonly TextBox searchBox;
    /// <summary>
    /// Rectangle and action pairs in the order they were drawn; a click uses the first rectangle
    /// that contains the point, so the close target, added first, wins any overlap.
    /// </summary>
    private readonly List<KeyValuePair<RectangleF, Action>> hitTargets = new();
    /// <summary>
    /// Null means detect the add-on; a value fixes the result of ShouldUseVencord and stops the
    /// timer from re-checking.
    /// </summary>
    private readonly bool? forcedVencord;
    private bool vencordInstalled;
    private bool busy;
    /// <summary>
    /// Index of the first visible chat in the filtered list; OnPaint and the wheel handler clamp it
    /// to the range 0 through count minus 4.
    /// </summary>
    private int scrollOffset;
    /// <summary>
    /// Highest LastActivity the timer has seen; a larger value later resets the list to the top.
    /// </summary>
    private long lastActivity;
    private string errorMessage = StringTable.CachedString3();
    private string statusMessage = StringTable.CachedString3();
    /// <summary>
    /// Starts at DateTime.MinValue, so the first timer tick checks the install state at once.
    /// </summary>
    private DateTime nextVencordCheck;

    private string Localize(string primary, string secondary) => mainForm.GetLocalizedText(primary, secondary);

    /// <summary>
    /// A forced value wins; otherwise the add-on is in use when it is either installed or currently
    /// connected.
    /// </summary>
    internal bool ShouldUseVencord() => (forcedVencord ?? (vencordInstalled || mainForm.Discord.VencordConnected));
    /// <summary>
    /// The default of bool? is null, so this constructor leaves detection automatic.
    /// </summary>
    public OverlayForm(App.MainForm mainForm): this(mainForm, default)
    {
    }

    internal OverlayForm(App.MainForm mainForm, bool? forceVencord)
    {
        this.mainForm = mainForm;
        forcedVencord = forceVencord;
        // Seeded here so the first paint has a value before the timer runs.
        vencordInstalled = forceVencord ?? this.mainForm.Discord.VencordInstalled;
        Text = StringTable.lN();
        ClientSize = new Size(620, 800);
        FormBorderStyle = FormBorderStyle.None;
        TopMost = false;
        BackColor = IconPainter.Ink;
        DoubleBuffered = true;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Font = new Font(TextPainter.FontName, 10f);
        KeyPreview = true;
        // Clips the window to a rectangle with rounded corners of radius 22; the path is needed
        // only to build the Region.
        using(var path = TextPainter.CreateRoundedPath(ClientRectangle, 22f))
            Region = new Region(path);
        // Starts invisible; each tick adds 0.13, so full opacity is reached on the eighth tick,
        // about 264 ms.
        Opacity = 0;
        // Placed at (55, 427) inside the search card OnPaint draws at (29, 414, 562, 44), right of
        // the 16 px search icon.
        searchBox = new TextBox
        {
            Name = StringTable.ln(),
            Left = 55,
            Top = 427,
            Width = 506,
            BorderStyle = BorderStyle.None,
            BackColor = IconPainter.Card,
            ForeColor = IconPainter.White,
            Font = new Font(TextPainter.FontName, 11)
        };
        Controls.Add(searchBox);
        searchBox.TextChanged += HandleSearchTextChanged;
        // About 30 repaints a second; row hover is computed from Cursor.Position during paint, so
        // this steady repaint keeps the highlight current.
        refreshTimer = new Timer
        {
            Interval = 33
        };
        refreshTimer.Tick += HandleTimerTick;
        // The timer runs only after the form is shown and is disposed with the form.
        Shown += HandleShown;
        Disposed += HandleDisposed;
        MouseMove += HandleMouseMove;
        MouseWheel += HandleMouseWheel;
        MouseClick += HandleMouseClick;
        KeyDown += HandleKeyDown;
    }

    /// <summary>
    /// A null chat list counts as empty. Valid chats are kept when their Name contains the trimmed
    /// search text, ignoring case, and the newest activity comes first. Empty text keeps every chat
    /// because IndexOf of an empty string returns 0. Example: " ab " is trimmed to "ab" and matches
    /// "Lab".
    /// </summary>
    internal List<Chat> GetFilteredChats() => (mainForm.AppState.DiscordChats ?? new()).Where(chat => ChatStore.IsValidChat(chat) && !(chat.Name.IndexOf(searchBox.Text.Trim(), StringComparison.CurrentCultureIgnoreCase) < 0)).OrderByDescending(chat => chat.LastActivity).ToList();

    /// <summary>
    /// Toggles the integration. When it is enabled, this disconnects and dismisses notifications.
    /// Otherwise it updates the status and launches the app when that leaves no connection.
    /// Settings are saved only if no exception occurs.
    /// </summary>
    private async void ConnectDiscord()
    {
        // Ignores clicks while another action runs or when the add-on is not in use.
        if (!busy && ShouldUseVencord())
        {
            busy = true;
            // Clearing both messages lets the install button return once neither is set.
            errorMessage = statusMessage = StringTable.CachedString3();
            Invalidate();
            try
            {
                if (mainForm.AppState.DiscordEnabled)
                {
                    mainForm.Discord.Disconnect(mainForm.AppState); mainForm.DismissNotifications(StringTable.CachedString77());
                }
                else
                {
                    await mainForm.Discord.UpdateStatus(mainForm.AppState, true);
                    if (!mainForm.Discord.VencordConnected)
                    {
                        // If the connect attempt did not leave the add-on connected, the app is
                        // found and started.
                        await mainForm.LaunchAppAsync(StringTable.gu(), this);
                    }
                }
                mainForm.SaveSettings();
            }
            catch
            {
                // Any exception becomes one generic localized error, and its details are dropped.
                errorMessage = Localize(StringTable.hN(), StringTable.hn());
            }
            finally
            {
                busy = false;
                // The awaited work can finish after the form has closed, so Invalidate is skipped
                // then.
                if (!IsDisposed)
                    Invalidate();
            }
        }
    }

    /// <summary>
    /// Fills a rounded card, mint only when primary and enabled. The text is inset 8 px on each
    /// side and turns gray when disabled. A click target is stored only when enabled and not busy,
    /// so a button drawn during a busy pass cannot be clicked.
    /// </summary>
    private void DrawButton(Graphics g, string text, RectangleF bounds, Action action, bool primary = false, bool enabled = true)
    {
        TextPainter.FillRoundedRect(g, bounds, primary && enabled ? IconPainter.Mint : IconPainter.Card, 11f);
        TextPainter.DrawText(g, text, bounds.X + 8, bounds.Y, bounds.Width - 16, bounds.Height, 10, !enabled ? IconPainter.Gray : primary ? IconPainter.Ink : IconPainter.White, true, true, false, false);
        if (enabled && !busy) hitTargets.Add(new(bounds, action));
    }

    /// <summary>
    /// Looks for a script in the application base directory and runs it through a hidden process
    /// with the script path embedded in the arguments. A missing file or a nonzero exit code ends
    /// in the catch block and shows an error.
    /// </summary>
    private async void InstallVencord()
    {
        if (!busy && ShouldUseVencord())
        {
            busy = true;
            errorMessage = statusMessage = StringTable.CachedString3();
            Invalidate();
            try
            {
                string script = Path.Combine(AppDomain.CurrentDomain
                               .BaseDirectory, StringTable.UL());
                if (!File.Exists(script))
                    throw new FileNotFoundException();

                // Waiting on the process runs on a pool thread so the UI thread keeps painting.
                int code = await Task.Run(() =>
                {
                    using var p = Process.Start(
                        new ProcessStartInfo(StringTable.UK(), StringTable.Uk() + script + StringTable.FR())
                        {
                            UseShellExecute = false,
                            CreateNoWindow = true,
                            WindowStyle = ProcessWindowStyle.Hidden,
                            RedirectStandardOutput = true,
                            RedirectStandardError = true
                        });

                    // consumimos la salida para no bloquear
                    var output = p.StandardOutput.ReadToEndAsync();
                    var errors = p.StandardError.ReadToEndAsync();
                    // Waiting for both reads after exit ensures the streams are drained before
                    // ExitCode is read; the text itself is discarded.
                    p.WaitForExit();
                    Task.WaitAll(output, errors);

                    return p.ExitCode;
                });

                if (code != 0) throw new InvalidOperationException();
                // A set statusMessage keeps the install button hidden and shows this text until a
                // later ConnectDiscord run clears it.
                statusMessage = Localize(StringTable.Ul(), StringTable.UM());
            }
            catch
            {
                errorMessage = Localize(StringTable.Um(), StringTable.UN());
            }
            finally
            {
                busy = false;
                if (!IsDisposed) Invalidate();
            }
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics graph = e.Graphics;
        // Clearing before drawing means the targets match only what this pass draws.
        IconPainter.ApplyHighQualityRendering(graph); hitTargets.Clear();
        // installed reflects ShouldUseVencord, so a forced value or a live connection also counts.
        bool installed = ShouldUseVencord(), connected = mainForm.Discord.VencordConnected;
        IconPainter.DrawIcon(graph, StringTable.CachedString77(), new(28, 25, 36, 36), Color.FromArgb(125, 137, 255), 1.7f);
        TextPainter.DrawText(graph, StringTable.gu(), 79, 19, 400, 43, 23, IconPainter.White, true, false, false, false);
        IconPainter.DrawIcon(graph, StringTable.CachedString101(), new(574, 30, 18, 18), IconPainter.Gray, 1.7f);
        hitTargets.Add(new(new(558, 14, 47, 48), CloseOverlay));
        TextPainter.DrawText(graph, Localize(StringTable.lO(), StringTable.lo()), 29, 73, 562, 27, 11, IconPainter.Gray, false, false, false, false);
        TextPainter.FillRoundedRect(graph, new(29, 108, 562, 98), IconPainter.Card, 13f);
        // Three cases: add-on not in use, in use and connected, in use but not connected.
        string status = !installed ? Localize(StringTable.lR(), StringTable.lr()) : installed && connected ? Localize(StringTable.lQ(), StringTable.lq()) : Localize(StringTable.lP(), StringTable.lp());
        string guide = !installed ? Localize(StringTable.lU(), StringTable.lu()) : connected ? Localize(StringTable.lT(), StringTable.lt()) : Localize(StringTable.lS(), StringTable.ls());
        if (installed) guide += Localize(StringTable.lV(), StringTable.lv());
        TextPainter.DrawText(graph, status, 44, 117, 532, 26, 12, connected ? IconPainter.Mint : IconPainter.White, true, false, false, false);
        TextPainter.DrawText(graph, guide, 44, 148, 532, 50, 9.5f, IconPainter.Gray, false, false, true, false);
        // The label shows a busy text, a disconnect text when in use and enabled, or a connect
        // text; the button is clickable only when the add-on is in use.
        DrawButton(graph, busy ? Localize(StringTable.hQ(), StringTable.hq()) : installed && mainForm.AppState.DiscordEnabled ? Localize(StringTable.Fd(), StringTable.FE()) : Localize(StringTable.lW(), StringTable.lw()), new(29, 219, 272, 42), ConnectDiscord, true, installed);
        DrawButton(graph, Localize(StringTable.lX(), StringTable.lx()), new(314, 219, 277, 42), Reconnect);
        // The install button appears only when the add-on is in use and no message is set.
        // Otherwise a text line shows the error in salmon, then the status, then a fallback when
        // both are empty.
        if (installed && errorMessage.Length == 0 && statusMessage.Length == 0)
            DrawButton(graph, installed && connected ? Localize(StringTable.lZ(), StringTable.lz()) : Localize(StringTable.lY(), StringTable.ly()), new(29, 369, 562, 34), InstallVencord);
        else
            TextPainter.DrawText(graph,
                errorMessage.Length > 0 ? errorMessage : statusMessage.Length > 0 ? statusMessage : Localize(StringTable.MA(), StringTable.Ma()),
                30, 375, 560, 29, 10,
                errorMessage.Length > 0 ? Color.Salmon : IconPainter.Gray, false, false, true, false);
        DrawVoiceOptions(graph);
        TextPainter.FillRoundedRect(graph, new(29, 414, 562, 44), IconPainter.Card, 11f);
        IconPainter.DrawIcon(graph, StringTable.fF(), new(36, 427, 16, 16), IconPainter.Gray, 1.7f);
        TextPainter.DrawText(graph, Localize(StringTable.hT(), StringTable.ht()), 30, 469, 475, 26, 9, IconPainter.Gray, true, false, false, false);
        // --- lista de chats (máx 4) ---
        var chats = GetFilteredChats();
        // Example: 10 chats with offset 8 gives min(8, 6) = 6, showing chats 7 to 10; if the
        // filter leaves 3 chats, the offset becomes 0.
        scrollOffset = Math.Min(scrollOffset, Math.Max(0, chats.Count - 4));
        // Rows are 51 px high with a 4 px gap, so four rows span y 505 to 721.
        int pos = 505;
        foreach (Chat chat in chats.Skip(scrollOffset).Take(4))
        {
            bool enabled = ChatStore.IsNotBlocked(mainForm.AppState, chat.Id);
            RectangleF row = new(29, pos, 562, 51);
            bool hover = row.Contains(PointToClient(Cursor.Position));
            TextPainter.FillRoundedRect(graph, row, hover ? Color.FromArgb(34, 38, 49) : IconPainter.Card, 12f);
            TextPainter.FillRoundedRect(graph, new(40, pos + 8, 35, 35), Color.FromArgb(42, 46, 74), 12f);   // halo
            IconPainter.DrawIcon(graph, StringTable.CachedString77(), new(48, pos + 16, 19, 19), Color.FromArgb(151, 160, 255), 1.7f);
            TextPainter.DrawText(graph, chat.Name, 87, pos + 2, 439, 27, 11, IconPainter.White, true, false, false, true);
            TextPainter.DrawText(graph, chat.IsGroup ? Localize(StringTable.hV(), StringTable.hv()) : Localize(StringTable.hU(), StringTable.hu()), 88, pos + 29, 430, 18, 8, IconPainter.Gray, false, false, false, false);
            IconPainter.DrawIcon(graph, enabled ? StringTable.fG() : StringTable.CachedString101(), new(550, pos + 16, 21, 21),
                enabled ? IconPainter.Mint : Color.Salmon, 1.7f);
            // The closure captures the chat object and re-reads its blocked state at click time,
            // so it acts on the row drawn rather than on an index.
            hitTargets.Add(new(row, () =>
            {
                mainForm.SetChannelMuted(chat.Id, !ChatStore.IsNotBlocked(mainForm.AppState, chat.Id));   // toggle
                Invalidate();
            }));
            pos += 55;
        }
        // Separates "chats exist but the search hides them all" from "no chats at all".
        if (chats.Count == 0)
            TextPainter.DrawText(graph, (mainForm.AppState.DiscordChats ?? new()).Count > 0 ? Localize(StringTable.hX(), StringTable.hx()) : Localize(StringTable.MB(), StringTable.Mb()), 52, 528, 516, 90, 12, IconPainter.Gray, false, true, true, false);
        // Paging appears only past four chats; up is disabled at the top, and down is disabled
        // once the last chat is visible.
        if (chats.Count > 4)
        {
            DrawButton(graph, StringTable.CachedString247(), new(519, 467, 32, 30), ScrollPageUp, false, scrollOffset > 0);
            DrawButton(graph, StringTable.CachedString248(), new(559, 467, 32, 30), () =>
            {
                // Example: 10 chats at offset 4 gives min(6, 8) = 6.
                scrollOffset = Math.Min(chats.Count - 4, scrollOffset + 4);
                Invalidate();
            }, false, scrollOffset + 4 < chats.Count);
            // Example: offset 6 of 10 chats shows 7, then 10, then 10, with separators from
            // StringTable.
            TextPainter.DrawText(graph, $"{scrollOffset + 1}{StringTable.hY()}{Math.Min(scrollOffset + 4, chats.Count)}{StringTable.hy()}{chats.Count}", 462, 758, 129, 23, 9, IconPainter.Gray, false, true, false, false);
        }
        TextPainter.DrawText(graph, Localize(StringTable.hz(), StringTable.IA()), 30, 758, 425, 25, 8, IconPainter.Gray, false, false, false, false);
        // --- fin lista ---
        using (var pen = new Pen(IconPainter.Line))
        using (var path = TextPainter.CreateRoundedPath(new(.5f, .5f, Width - 1, Height - 1), 22))
            graph.DrawPath(pen, path);
    }

    /// <summary>
    /// Draws three 171 px tiles at x = 41, 224 and 407. Each tile flips one AppState flag and saves
    /// settings at once.
    /// </summary>
    private void DrawVoiceOptions(Graphics g)
    {
        TextPainter.FillRoundedRect(g, new(29, 273, 562, 85), IconPainter.Card, 12f);
        TextPainter.DrawText(g, Localize(StringTable.MC(), StringTable.Mc()), 43, 278, 530, 24, 9, IconPainter.Gray, true, false, false, false);
        string[] titles = {StringTable.MD(), StringTable.Md(), StringTable.CachedString226()}, subtitles = {StringTable.ME(), StringTable.Me(), StringTable.CachedString227()}, images = {StringTable.CachedString224(), StringTable.CachedString222(), StringTable.CachedString221()};
        bool[] values = {mainForm.AppState.DiscordShowMute, mainForm.AppState.DiscordShowDeafen, mainForm.AppState.DiscordShowLeave};
        for (int i = 0; i < 3; i++)
        {
            float x = 41 + i * 183; RectangleF bounds = new(x, 309, 171, 35);
            // A for loop shares one i across iterations, so each closure needs its own copy to
            // toggle the right flag.
            int index = i;
            TextPainter.FillRoundedRect(g, bounds, values[i] ? Color.FromArgb(39, 65, 58) : Color.FromArgb(32, 37, 47), 9);
            IconPainter.DrawIcon(g, images[i], new(x + 9, 318, 17, 17), values[i] ? IconPainter.Mint : IconPainter.Gray, 1.7f);
            TextPainter.DrawText(g, Localize(titles[i], subtitles[i]), x + 33, 309, 104, 35, 9, IconPainter.White, true, false, false, false);
            IconPainter.DrawIcon(g, values[i] ? StringTable.fG() : StringTable.CachedString101(), new(x + 146, 319, 15, 15), values[i] ? IconPainter.Mint : IconPainter.Gray, 1.7f);
            hitTargets.Add(new(bounds, () =>
            {
                if (index == 0) mainForm.AppState.DiscordShowMute = !mainForm.AppState.DiscordShowMute;
                else if (index == 1) mainForm.AppState.DiscordShowDeafen = !mainForm.AppState.DiscordShowDeafen;
                else mainForm.AppState.DiscordShowLeave = !mainForm.AppState.DiscordShowLeave;
                mainForm.SaveSettings();
                Invalidate();
            }));
        }
    }

    private void HandleSearchTextChanged(object sender, EventArgs e)
    {
        // A new search starts the list at its first row.
        scrollOffset = 0;
        Invalidate();
    }

    private void HandleTimerTick(object sender, EventArgs e)
    {
        var chats = (mainForm.AppState.DiscordChats ?? new()).ToList();
        // DefaultIfEmpty keeps Max from throwing on an empty list.
        long latestActivity = chats.Select(chat => chat.LastActivity).DefaultIfEmpty(0L).Max();
        if (latestActivity > lastActivity)
        {               // chat nuevo/reordenado
            lastActivity = latestActivity;
            scrollOffset = 0;
        }
        Opacity = Math.Min(1, Opacity + .13f);
        // Sólo re-comprobamos Vencord cuando no estamos forzados
        if (forcedVencord == null && DateTime.UtcNow >= nextVencordCheck)
        {
            // Limits the install check to once every two seconds.
            nextVencordCheck = DateTime.UtcNow.AddSeconds(2);
            vencordInstalled = mainForm.Discord.VencordInstalled;
        }
        Invalidate();
    }
    private void HandleShown(object sender, EventArgs e) => refreshTimer.Start();
    private void HandleDisposed(object sender, EventArgs e) => refreshTimer.Dispose();

    /// <summary>
    /// Uses the targets of the last paint, so buttons drawn while busy show the default cursor.
    /// </summary>
    private void HandleMouseMove(object sender, MouseEventArgs e) => Cursor = hitTargets.Any(target => target.Key.Contains(e.Location)) ? Cursors.Hand : Cursors.Default;

    private void HandleMouseWheel(object sender, MouseEventArgs e)
    {
        // Moves one row per wheel event whatever the delta. Example: 6 chats at offset 2 scrolled
        // down stays at max(0, 6 − 4) = 2.
        scrollOffset = Math.Max(0, Math.Min(Math.Max(0, GetFilteredChats().Count - 4), scrollOffset + (e.Delta > 0 ? -1 : 1))); Invalidate();
    }
    private void HandleMouseClick(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Left) return;
        // Only one action runs per click, the first match in paint order.
        foreach (var item in hitTargets.ToArray())
            if (item.Key.Contains(e.Location)) { item.Value.Invoke(); return; }
    }

    private void HandleKeyDown(object sender, KeyEventArgs e)
    {
        // KeyPreview lets the form see Escape even while the search box has focus.
        if (e.KeyCode == Keys.Escape) Close();
    }

    private void CloseOverlay() => Close();
    /// <summary>
    /// Unlike ConnectDiscord, this does not check or set busy.
    /// </summary>
    private async void Reconnect()
    {
        await mainForm.LaunchAppAsync(StringTable.gu(), this);
    }
    private void ScrollPageUp()
    {
        // Example: offset 2 goes to 0, not −2.
        scrollOffset = Math.Max(0, scrollOffset - 4);
        Invalidate();
    }
}
