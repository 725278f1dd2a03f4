/*
 * Dialog that collects a port and password for the owner's OBS client, connects, and stores them
 * on success. The constructor lays out fixed-position controls and prefills them from saved state,
 * with texts picked by the owner's GetLocalizedText between two candidate strings. ConnectAsync
 * performs the connection, and the busy flag stops either button from acting while it runs.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;
using App.Core;

namespace ActionBar {
    sealed class ObsSetupForm : Form {
        readonly App.MainForm owner; readonly TextBox passwordBox; readonly NumericUpDown portBox; readonly Button connectButton; readonly Label statusLabel;
        bool busy;
        string Localize(string primary, string alternate) { return owner.GetLocalizedText(primary, alternate); }
        internal ObsSetupForm(App.MainForm mainForm) {
            owner = mainForm; Text = global::Localization.StringTable.MM(); ClientSize = new Size(550, 436); BackColor = IconPainter.Ink; ForeColor = IconPainter.White; Font = new Font(TextPainter.FontName, 10); FormBorderStyle = FormBorderStyle.None; StartPosition = FormStartPosition.CenterParent; DoubleBuffered = true;
            Controls.Add(new Label { Text = global::Localization.StringTable.gz(), Left = 30, Top = 27, Width = 420, Height = 45, Font = new Font(TextPainter.FontName, 24, FontStyle.Bold) });
            Controls.Add(new Label { Text = Localize(global::Localization.StringTable.Mm(), global::Localization.StringTable.MN()), Left = 31, Top = 82, Width = 486, Height = 25, ForeColor = IconPainter.Gray });
            Controls.Add(new Label { Text = Localize(global::Localization.StringTable.Mn(), global::Localization.StringTable.MO()), Left = 31, Top = 118, Width = 484, Height = 68, ForeColor = IconPainter.Gray });
            Controls.Add(new Label { Text = Localize(global::Localization.StringTable.Mo(), global::Localization.StringTable.MP()), Left = 31, Top = 198, Width = 120 });
            // The stored port is clamped before assignment because NumericUpDown throws when Value
            // lies outside Minimum and Maximum.
            portBox = new NumericUpDown { Left = 31, Top = 226, Width = 120, Minimum = 1, Maximum = 65535, Value = Math.Max(1, Math.Min(65535, owner.AppState.ObsPort)), BackColor = IconPainter.Card, ForeColor = IconPainter.White }; Controls.Add(portBox);
            Controls.Add(new Label { Text = Localize(global::Localization.StringTable.Mp(), global::Localization.StringTable.MQ()), Left = 175, Top = 198, Width = 335 });
            // Preview mode never reads the stored secret.
            passwordBox = new TextBox { Left = 175, Top = 226, Width = 341, BackColor = IconPainter.Card, ForeColor = IconPainter.White, UseSystemPasswordChar = true, Text = Program.Preview ? global::Localization.StringTable.CachedString3() : RelayClient.LoadSecret() }; Controls.Add(passwordBox);
            // When OBS is not enabled, a saved relay config replaces both prefilled values.
            if (!Program.Preview && !owner.AppState.ObsEnabled && RelayClient.TryLoadConfig(out var savedPort, out var savedPassword)) { portBox.Value = savedPort; passwordBox.Text = savedPassword; }
            statusLabel = new Label { Left = 31, Top = 275, Width = 485, Height = 45, ForeColor = IconPainter.Gray }; Controls.Add(statusLabel);
            // The async lambda runs ConnectAsync on the UI thread, so its later control updates
            // need no marshalling.
            connectButton = new Button { Text = Localize(global::Localization.StringTable.hO(), global::Localization.StringTable.ho()), Left = 31, Top = 335, Width = 306, Height = 43, FlatStyle = FlatStyle.Flat, BackColor = IconPainter.Mint, ForeColor = IconPainter.Ink, Cursor = Cursors.Hand }; connectButton.FlatAppearance.BorderSize = 0; connectButton.Click += async (_, __) => await ConnectAsync(); Controls.Add(connectButton);
            var cancel = new Button { Text = Localize(global::Localization.StringTable.Fd(), global::Localization.StringTable.FE()), Left = 350, Top = 335, Width = 166, Height = 43, FlatStyle = FlatStyle.Flat, BackColor = IconPainter.Card, ForeColor = IconPainter.White, Cursor = Cursors.Hand };
            // This button disconnects rather than closes: it turns OBS off, resets the client,
            // saves, and refreshes the status. It does nothing while a connect is running.
            cancel.Click += (_, __) => { if (busy) return; owner.AppState.ObsEnabled = false; owner.obsClient.Reset(); owner.SaveSettings(); UpdateStatus(); }; Controls.Add(cancel);
            Controls.Add(new Label { Text = Localize(global::Localization.StringTable.Mq(), global::Localization.StringTable.MR()), Left = 31, Top = 394, Width = 485, Height = 22, ForeColor = IconPainter.Gray, Font = new Font(TextPainter.FontName, 8) });
            // KeyPreview lets Escape close the dialog even when a text box has focus.
            FormChrome.ApplyFormChrome(this); KeyPreview = true; KeyDown += (_, e) => { if (e.KeyCode == Keys.Escape) Close(); }; UpdateStatus();
        }
        /// <summary>
        /// Returns early once the form is disposed, for example after the dialog closes
        /// mid-connect.
        /// </summary>
        void UpdateStatus() { if (IsDisposed) return; statusLabel.Text = owner.obsClient.isConnected ? Localize(global::Localization.StringTable.Ms(), global::Localization.StringTable.MT()) : Localize(global::Localization.StringTable.Mr(), global::Localization.StringTable.MS()); }
        /// <summary>
        /// The busy flag and the disabled button both stop a second click from starting another
        /// attempt.
        /// </summary>
        async Task ConnectAsync() {
            // The password and port are read before the await so later edits to the boxes do not
            // change what gets saved.
            if (busy) return; busy = true; connectButton.Enabled = false; statusLabel.Text = Localize(global::Localization.StringTable.hQ(), global::Localization.StringTable.hq()); var password = passwordBox.Text; var port = (int)portBox.Value;
            // Settings are saved only after the connection succeeds. If the dialog was closed
            // during the await, nothing is saved even though the attempt succeeded. Any failure
            // shows an error text and leaves stored settings untouched.
            try { await owner.obsClient.ConnectAsync(port, password); if (IsDisposed) return; RelayClient.SaveSecret(password); owner.AppState.ObsPort = port; owner.AppState.ObsEnabled = true; owner.SaveSettings(); UpdateStatus(); }
            catch { if (!IsDisposed) statusLabel.Text = Localize(global::Localization.StringTable.ub(), global::Localization.StringTable.uC()); }
            finally { busy = false; if (!IsDisposed) connectButton.Enabled = true; }
        }
    }
}
