/*
 * Serves as the program's entry point and handles the package embedded as the "LYRA.Payload"
 * resource. Validate checks the payload's SHA-256 against a fixed value, checks every entry path,
 * checks required names and rejects one forbidden name. Extract repeats that validation before
 * writing anything. Main picks a mode: --verify-package writes a report file, --apply-update opens
 * ApplyUpdateWindow, and anything else opens SetupWindow.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;

internal static class Setup
{
    internal static byte[] Payload()
    {
        using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("LYRA.Payload"))
        using (var memory = new MemoryStream()) { stream.CopyTo(memory); return memory.ToArray(); }
    }

    internal static string Hash(byte[] bytes)
    {
        // Returns uppercase hex without separators, 64 characters, the same form as the constant
        // Validate compares against with case-sensitive equality.
        using (var sha = SHA256.Create()) return BitConverter.ToString(sha.ComputeHash(bytes)).Replace("-", "");
    }

    internal static string SafePath(string root, string relative)
    {
        // Rejects empty, rooted and colon-containing names, which covers drive-relative paths like
        // "C:x" before any path resolution.
        if (string.IsNullOrEmpty(relative) || Path.IsPathRooted(relative) || relative.IndexOf(':') >= 0) throw new InvalidDataException("Invalid installation path.");
        // The root gets a trailing separator so that a sibling such as "...\Temp2\x" cannot pass
        // the prefix test for "...\Temp". With this check, "../evil" resolves outside the root and
        // throws.
        var fullRoot = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        var full = Path.GetFullPath(Path.Combine(fullRoot, relative.Replace('/', Path.DirectorySeparatorChar)));
        if (!full.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase)) throw new InvalidDataException("Unsafe installation path.");
        return full;
    }

    internal static int Validate(byte[] payload)
    {
        if (Hash(payload) != "EB8A71F7179436733A1352ED9F4241BD6DB50DE4256B28D13E8C2A8056D0ED61") throw new InvalidDataException("The installation package is damaged. Download LYRA Setup again.");
        using (var memory = new MemoryStream(payload))
        using (var archive = new ZipArchive(memory, ZipArchiveMode.Read))
        {
            // Entries are checked against the temp path only for their shape; Extract checks them
            // again against the real target directory.
            foreach (var entry in archive.Entries) SafePath(Path.GetTempPath(), entry.FullName);
            foreach (var name in new[] { "LYRA.exe", "LYRA.VolumeGuard.exe", "Install.ps1", "Register-Identity.ps1", "Trust-NOVA.ps1", "NOVA.Identity.msix", "NOVA.Signing.cer", "SongEngine/SongEngine.exe" })
            {
                // Backslashes are normalised so that either separator in an entry name matches the
                // required forward-slash name.
                if (!archive.Entries.Any(e => e.FullName.Replace('\\', '/') == name)) throw new InvalidDataException("The installation package is incomplete: " + name);
            }
            if (archive.Entries.Any(e => e.FullName.EndsWith("LYRA Control.exe", StringComparison.OrdinalIgnoreCase))) throw new InvalidDataException("Unexpected administrator program.");
            return archive.Entries.Count;
        }
    }

    internal static void Extract(byte[] payload, string directory)
    {
        Validate(payload);
        Directory.CreateDirectory(directory);
        using (var memory = new MemoryStream(payload))
        using (var archive = new ZipArchive(memory, ZipArchiveMode.Read))
        foreach (var entry in archive.Entries)
        {
            var target = SafePath(directory, entry.FullName);
            // A zip entry with an empty Name is a directory entry whose FullName ends in a
            // separator.
            if (string.IsNullOrEmpty(entry.Name)) Directory.CreateDirectory(target);
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // File.Create overwrites an existing file at the target path.
                using (var source = entry.Open()) using (var destination = File.Create(target)) source.CopyTo(destination);
            }
        }
    }

    [STAThread]
    private static int Main(string[] args)
    {
        // Verify mode runs before any UI setup. It reports only through the file named by args[1]
        // and through exit code 0 or 1.
        if (args.Length == 2 && args[0] == "--verify-package")
        {
            try
            {
                var payload = Payload(); var entries = Validate(payload);
                File.WriteAllText(args[1], "PASS payload SHA-256: " + Hash(payload) + Environment.NewLine + "PASS safe package entries: " + entries + Environment.NewLine + "PASS required installation files; no Control executable." + Environment.NewLine);
                return 0;
            }
            catch (Exception ex) { File.WriteAllText(args[1], ex.ToString()); return 1; }
        }
        Application.EnableVisualStyles(); Application.SetCompatibleTextRenderingDefault(false);
        // Main returns 0 here even when the update failed, because errors are shown in the window
        // instead.
        if (args.Length == 2 && args[0] == "--apply-update") { Application.Run(new ApplyUpdateWindow(args[1])); return 0; }
        Application.Run(new SetupWindow());
        return 0;
    }
}
