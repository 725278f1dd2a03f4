/*
 * Installs a pending update described by a request file, then restarts the installed program. When
 * the window is shown, it runs Apply on a background task and blocks closing until that finishes.
 * Apply checks the request file, its target and the release, and waits for the old process to
 * exit. Then, holding the same named mutex as SetupWindow.Install, it extracts the embedded
 * payload, backs up the install folder and runs Install.ps1. If a step fails after the backup
 * exists, it copies the backup back before rethrowing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using VelbeNor;

internal sealed class ApplyUpdateWindow : Form
{
    private readonly string requestPath;
    private readonly Label status;
    /// <summary>
    /// True only while Apply runs. FormClosing cancels every close while it is set, so both paths
    /// clear it before calling Close; otherwise their own Close would be cancelled.
    /// </summary>
    private bool applying;

    internal ApplyUpdateWindow(string request)
    {
        requestPath = request;
        Text = "LYRA · Installing update";
        ClientSize = new Size(455, 155);
        StartPosition = FormStartPosition.CenterScreen;
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        BackColor = Color.FromArgb(12, 15, 21);
        ForeColor = Color.White;
        Font = new Font("Segoe UI", 11);
        status = new Label { Text = "Installing the LYRA update…", Location = new Point(25, 28), Size = new Size(405, 62) };
        Controls.Add(status);
        Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(25, 110), Size = new Size(405, 8) });
        // Shown is an async void handler. An exception thrown by Apply on the worker task reaches
        // the catch through await, back on the UI thread, so status and MessageBox can be used
        // there.
        Shown += async (s, e) =>
        {
            applying = true;
            try { await Task.Run(() => Apply(requestPath)); applying = false; Close(); }
            catch (Exception ex) { applying = false; status.Text = "The update could not be completed."; MessageBox.Show(this, ex.Message, "LYRA update", MessageBoxButtons.OK, MessageBoxIcon.Error); Close(); }
        };
        FormClosing += (s, e) => { if (applying) e.Cancel = true; };
    }

    internal static void Apply(string requestPath)
    {
        var serializer = new JavaScriptSerializer();
        var executable = Assembly.GetExecutingAssembly().Location;
        var executableDirectory = Path.GetDirectoryName(executable);
        // The request must be the request.json file beside this executable and at most 32768
        // bytes. The size is checked before ReadAllText loads the whole file.
        if (!ReleaseProtocol.SamePath(requestPath, Path.Combine(executableDirectory, "request.json")) || !File.Exists(requestPath) || new FileInfo(requestPath).Length > 32768) throw new InvalidDataException("Invalid update request.");
        var request = serializer.Deserialize<UpdateApplyRequest>(File.ReadAllText(requestPath));
        if (request == null || !ReleaseProtocol.SamePath(request.target, ReleaseProtocol.InstalledPath)) throw new InvalidDataException("Invalid update destination.");
        // The release used below comes from request.envelope through ReleaseProtocol.Verify. This
        // executable is passed to VerifyBinary with it before any file is touched.
        var release = ReleaseProtocol.Verify(request.envelope);
        ReleaseProtocol.VerifyBinary(executable, release);
        if (!File.Exists(request.target)) throw new InvalidDataException("Install LYRA before applying an update.");
        var installed = AssemblyName.GetAssemblyName(request.target);
        // A malformed version string throws here, while nothing has been changed yet.
        var newVersion = new Version(release.version);
        // For example, installed 0.35.1 against release 0.35.2 passes. An equal or higher
        // installed version is rejected, so the same version cannot be applied twice.
        if (installed.Name != "KYRO" || installed.Version >= newVersion) throw new InvalidDataException("The installed version is newer or unrelated.");
        try
        {
            // GetProcessById throws ArgumentException when no process has that id; the empty catch
            // treats that as the old instance already being gone. Comparing the UTC start ticks
            // makes sure a reused id belonging to another process is rejected rather than waited
            // on.
            using (var old = Process.GetProcessById(request.parentPid))
            {
                if (!ReleaseProtocol.SamePath(old.MainModule.FileName, request.target) || old.StartTime.ToUniversalTime().Ticks != request.parentStarted)
                    throw new InvalidDataException("The original LYRA process could not be verified.");
                if (!old.WaitForExit(20000)) throw new IOException("Close LYRA and try again.");
            }
        }
        catch (ArgumentException) { }
        // This mutex name is shared with SetupWindow.Install, so an update and a fresh install
        // never run at once. AbandonedMutexException still grants ownership when the previous
        // holder died while holding it.
        using (var mutex = new Mutex(false, @"Local\Lyra.Install.v1"))
        {
            var owned = false;
            try
            {
                try { owned = mutex.WaitOne(TimeSpan.FromSeconds(20)); } catch (AbandonedMutexException) { owned = true; }
                if (!owned) throw new IOException("Another LYRA installation is in progress.");
                // The version is read again under the lock because another installer may have
                // upgraded the target between the first check and acquiring the mutex.
                installed = AssemblyName.GetAssemblyName(request.target);
                if (installed.Version >= newVersion) throw new InvalidDataException("The installed version changed during the update.");

                // Each run gets a GUID-named temp folder: "previous" holds the backup of the
                // install folder and "incoming" holds the extracted payload.
                var temporary = Path.Combine(Path.GetTempPath(), "LYRA-Update-" + Guid.NewGuid().ToString("N"));
                var previous = Path.Combine(temporary, "previous");
                var incoming = Path.Combine(temporary, "incoming");
                var destination = Path.GetDirectoryName(request.target);
                // changed becomes true only after the backup copy completes. A failure before that
                // point leaves the destination untouched, so no restore is attempted.
                var changed = false;
                var preserveRecovery = false;
                try
                {
                    Setup.Extract(Setup.Payload(), incoming);
                    var candidate = AssemblyName.GetAssemblyName(Path.Combine(incoming, "LYRA.exe"));
                    // The payload must carry exactly the release version, not merely a newer one.
                    if (candidate.Name != "KYRO" || candidate.Version != newVersion) throw new InvalidDataException("The update payload version does not match.");
                    CopyTree(destination, previous);
                    changed = true;
                    RunInstaller(incoming);
                    // The target is read again after the script runs, because a zero exit code
                    // alone does not prove the new files landed.
                    if (AssemblyName.GetAssemblyName(request.target).Version != newVersion) throw new InvalidDataException("The new LYRA files were not installed.");
                }
                catch
                {
                    if (changed)
                    {
                        // The restore copies the backed-up files back over the destination,
                        // overwriting what the installer wrote.
                        try { CopyTree(previous, destination); }
                        catch (Exception recovery) { preserveRecovery = true; throw new IOException("The update and automatic recovery could not finish. Your backup is preserved at: " + previous, recovery); }
                    }
                    throw;
                }
                finally
                {
                    // Cleanup errors are swallowed so they cannot replace the exception already
                    // propagating.
                    if (!preserveRecovery) { try { if (Directory.Exists(temporary)) Directory.Delete(temporary, true); } catch { } }
                }
            }
            finally { if (owned) mutex.ReleaseMutex(); }
        }
        // The relaunch happens only after the mutex is released and only on success, with the
        // filtered arguments joined by spaces.
        Process.Start(new ProcessStartInfo(request.target, string.Join(" ", ReleaseProtocol.SafeArguments(request.arguments))) { UseShellExecute = true });
    }

    /// <summary>
    /// Copies recursively, overwriting existing files. It refuses a reparse point at the root and
    /// on every file. Each subfolder is checked when the recursion reaches it as the new root.
    /// </summary>
    private static void CopyTree(string from, string to)
    {
        if ((File.GetAttributes(from) & FileAttributes.ReparsePoint) != 0) throw new IOException("Linked folders cannot be used for update recovery.");
        Directory.CreateDirectory(to);
        foreach (var file in Directory.GetFiles(from))
        {
            if ((File.GetAttributes(file) & FileAttributes.ReparsePoint) != 0) throw new IOException("Linked files cannot be used for update recovery.");
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }
        foreach (var directory in Directory.GetDirectories(from)) CopyTree(directory, Path.Combine(to, Path.GetFileName(directory)));
    }

    private static void RunInstaller(string payload)
    {
        // The script runs with -NoLaunch, leaving the restart to Apply.
        var startInfo = new ProcessStartInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "WindowsPowerShell", "v1.0", "powershell.exe"),
            "-NoLogo -NoProfile -NonInteractive -ExecutionPolicy Bypass -File \"" + Path.Combine(payload, "Install.ps1") + "\" -NoLaunch")
        {
            UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = payload
        };
        using (var process = Process.Start(startInfo))
        {
            // Both streams are drained asynchronously before WaitForExit; a full pipe buffer would
            // otherwise stall the script and the wait together. The output itself is discarded.
            var outputRead = process.StandardOutput.ReadToEndAsync();
            var errorRead = process.StandardError.ReadToEndAsync();
            process.WaitForExit();
            Task.WaitAll(outputRead, errorRead);
            if (process.ExitCode != 0) throw new IOException("Windows could not apply this update. Close LYRA and try again. No new certificate trust was requested.");
        }
    }
}
