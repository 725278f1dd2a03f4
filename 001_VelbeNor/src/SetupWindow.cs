/*
 * Runs a first-time install from a fixed-size window. The button asks the user to confirm the
 * certificate trust change, then runs Install on a background task. Install takes the named mutex
 * shared with ApplyUpdateWindow.Apply. InstallCore extracts the payload to a temp folder, runs
 * Install.ps1 with -EnableNotifications, saves its combined output as install.log, and deletes the
 * temp folder. The busy flag blocks closing and re-entry, and finished turns the button into a
 * close action.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

internal sealed class SetupWindow : Form
{
    private readonly Button install;
    private readonly Label status;
    private readonly ProgressBar progress;
    /// <summary>
    /// Set for the whole install. The FormClosing handler cancels every close while it is true.
    /// </summary>
    private bool busy;
    /// <summary>
    /// Set only after a successful install; the next button click then closes the window instead of
    /// installing.
    /// </summary>
    private bool finished;

    internal SetupWindow()
    {
        Text = "LYRA Setup";
        ClientSize = new Size(544, 350);
        // Setting the minimum and maximum size to the current size stops any resizing.
        MinimumSize = Size;
        MaximumSize = Size;
        StartPosition = FormStartPosition.CenterScreen;
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        BackColor = Color.FromArgb(13, 16, 22);
        ForeColor = Color.FromArgb(240, 243, 249);
        Font = new Font("Segoe UI", 10);
        AutoScaleMode = AutoScaleMode.Dpi;
        // If the icon cannot be extracted, the default form icon is kept.
        try { Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath); } catch { }
        Controls.Add(new Label { Text = "LYRA", Font = new Font("Segoe UI", 29, FontStyle.Bold), Location = new Point(32, 26), Size = new Size(450, 60) });
        Controls.Add(new Label { Text = "Your desktop, a little closer.", ForeColor = Color.FromArgb(150, 161, 182), Location = new Point(35, 90), Size = new Size(460, 28) });
        Controls.Add(new Label { Text = "Install LYRA for this Windows account.\nAfter installation, sign in with Google or Discord.", Location = new Point(35, 140), Size = new Size(474, 55) });
        Controls.Add(new Label { Text = "Windows 10 (2004+) or Windows 11 · 64-bit\nThe notification component requests administrator approval.", ForeColor = Color.FromArgb(150, 161, 182), Font = new Font("Segoe UI", 9), Location = new Point(35, 205), Size = new Size(474, 44) });
        status = new Label { Text = "Version 0.35.2", Location = new Point(35, 293), Size = new Size(295, 30), ForeColor = Color.FromArgb(150, 161, 182) };
        progress = new ProgressBar { Location = new Point(35, 263), Size = new Size(474, 6), Visible = false, Style = ProgressBarStyle.Marquee };
        install = new Button { Text = "Install LYRA", Location = new Point(346, 283), Size = new Size(163, 40), FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(155, 187, 255), ForeColor = Color.FromArgb(10, 20, 17), Font = new Font("Segoe UI", 10, FontStyle.Bold), Cursor = Cursors.Hand };
        install.FlatAppearance.BorderSize = 0;
        install.Click += BeginInstall;
        Controls.Add(status);
        Controls.Add(progress);
        Controls.Add(install);
        FormClosing += (sender, e) => { if (busy) e.Cancel = true; };
    }

    private async void BeginInstall(object sender, EventArgs args)
    {
        if (finished) { Close(); return; }
        // This guards against re-entry; the button is also disabled while busy.
        if (busy) return;
        if (!Environment.Is64BitOperatingSystem) { MessageBox.Show(this, "LYRA requires 64-bit Windows.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
        var text = "LYRA's Windows notification component uses a locally signed package.\n\nInstallation may request administrator approval to add the exact signing certificate 'CN=Sample Publisher' to Local Machine > Trusted People (not Trusted Root). This is a persistent Windows trust change and remains until removed.\n\nNo Discord or Vencord components are changed by this installer.\n\nContinue with installation?";
        // The default button is No, so pressing Enter does not consent to the trust change.
        if (MessageBox.Show(this, text, "LYRA · Notification component", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
        busy = true; install.Enabled = false; progress.Visible = true; status.Text = "Installing LYRA…";
        try
        {
            await Task.Run(Install);
            finished = true; status.Text = "LYRA is ready."; install.Text = "Done";
        }
        catch (Exception ex)
        {
            status.Text = "Installation did not finish."; install.Text = "Try again";
            MessageBox.Show(this, ex.Message, "LYRA Setup", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // The button is re-enabled in every case: after success it reads "Done" and closes,
            // and after failure it reads "Try again".
            busy = false; install.Enabled = true; progress.Visible = false;
        }
    }

    private static void Install()
    {
        using (var mutex = new Mutex(false, @"Local\Lyra.Install.v1"))
        {
            var owned = false;
            try
            {
                // A wait that ends in AbandonedMutexException still grants ownership, so it is
                // treated as acquired.
                try { owned = mutex.WaitOne(TimeSpan.FromSeconds(20)); } catch (AbandonedMutexException) { owned = true; }
                if (!owned) throw new IOException("Another LYRA installation is in progress.");
                InstallCore();
            }
            finally
            {
                if (owned) mutex.ReleaseMutex();
            }
        }
    }

    private static void InstallCore()
    {
        var directory = Path.Combine(Path.GetTempPath(), "LYRA-Setup-" + Guid.NewGuid().ToString("N"));
        var logDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LYRA Setup");
        // The log folder is created before the try block so the log can be written whatever the
        // script does.
        Directory.CreateDirectory(logDirectory);
        try
        {
            Setup.Extract(Setup.Payload(), directory);
            var startInfo = new ProcessStartInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "WindowsPowerShell", "v1.0", "powershell.exe"))
            {
                Arguments = "-NoLogo -NoProfile -NonInteractive -ExecutionPolicy Bypass -File \"" + Path.Combine(directory, "Install.ps1") + "\" -EnableNotifications",
                WorkingDirectory = directory, UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            using (var process = Process.Start(startInfo))
            {
                // Both streams are read asynchronously before waiting, so a full output pipe
                // cannot stall the script and this wait together.
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                process.WaitForExit();
                Task.WaitAll(output, error);
                var log = output.Result + Environment.NewLine + error.Result;
                // Each run overwrites install.log, and the log is written before the exit-code
                // check so failed runs are recorded too.
                File.WriteAllText(Path.Combine(logDirectory, "install.log"), log);
                if (process.ExitCode != 0) throw new InvalidOperationException("LYRA could not be installed. If Windows requested administrator approval, allow it and try again.\n\nDetails: " + Path.Combine(logDirectory, "install.log"));
            }
        }
        finally
        {
            // Errors while deleting the temp folder are ignored so they cannot hide the install
            // result.
            try { if (Directory.Exists(directory)) Directory.Delete(directory, true); } catch { }
        }
    }
}
