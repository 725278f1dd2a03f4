/*
 * Resolves a name to something launchable and starts it. Find first looks for a matching package
 * installed for the user, then probes fixed file paths under the roaming and local application
 * data folders. Start calls Find and either hands the result to LaunchTarget or, for one name,
 * runs the found executable directly with an extra argument.
 */
namespace App.LiveMonitor {
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Automation;
    using System.Windows.Forms;
    using Windows.Management.Deployment;
    using Windows.Storage;
    using WA = Windows.UI;

    public static class AppLocator {
        /// <summary>
        /// Returns a target with an AppId for a package match, or a target with an Executable for
        /// the first candidate file that exists. It returns null when neither is found, including
        /// for any name that has no candidate list.
        /// </summary>
        public static LaunchTarget Find(string name) {
            // Any exception while enumerating packages is swallowed, so the file-path probe below
            // still runs.
            try { foreach (var package in new PackageManager().FindPackagesForUser(Localization.StringTable.CachedString3())) {
                var packageName = package.Id.Name;
                // Only two names are checked against packages: one by a name prefix, the other by
                // a case-insensitive substring. The AppId is the package family name plus a suffix
                // chosen per name.
                if ((name == Localization.StringTable.gx() && packageName.StartsWith(Localization.StringTable.HT(), StringComparison.OrdinalIgnoreCase)) || (name == Localization.StringTable.fC() && packageName.IndexOf(Localization.StringTable.fC(), StringComparison.OrdinalIgnoreCase) >= 0))
                    return new LaunchTarget { AppId = package.Id.FamilyName + (name == Localization.StringTable.gx() ? Localization.StringTable.HU() : Localization.StringTable.Ht()) };
            }} catch { }
            var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var roamingAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var candidates = name == Localization.StringTable.gY() ? new[] { Path.Combine(roamingAppData, Localization.StringTable.HX(), Localization.StringTable.Hx()), Path.Combine(localAppData, Localization.StringTable.HX(), Localization.StringTable.Hx()) } :
                    name == Localization.StringTable.gu() ? new[] { Path.Combine(localAppData, Localization.StringTable.gu(), Localization.StringTable.Hw()) } :
                    name == Localization.StringTable.fC() ? new[] { Path.Combine(roamingAppData, Localization.StringTable.fC(), Localization.StringTable.HV()), Path.Combine(localAppData, Localization.StringTable.Hv(), Localization.StringTable.HW(), Localization.StringTable.HV()) } :
                    name == Localization.StringTable.gx() ? new[] { Path.Combine(localAppData, Localization.StringTable.gx(), Localization.StringTable.Hu()) } : new string[0];
            // Candidates are tried in array order, so a roaming path wins over a local one when
            // both exist.
            foreach (var path in candidates) if (File.Exists(path)) return new LaunchTarget { Executable = path };
            return null;
        }

        public static void Start(string name) {
            var target = Find(name);
            // When Find returns null, callers get a FileNotFoundException that carries the name.
            if (target == null) throw new FileNotFoundException(name);
            if (name == Localization.StringTable.gu() && target.Executable.EndsWith(Localization.StringTable.Hw(), StringComparison.OrdinalIgnoreCase)) Process.Start(new ProcessStartInfo(target.Executable, Localization.StringTable.HY()) { UseShellExecute = true });
            else target.Launch();
        }
    }
}
