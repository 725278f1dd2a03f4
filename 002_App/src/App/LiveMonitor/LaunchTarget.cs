/*
 * Holds a package app id or an executable path and starts it. A non-empty AppId takes precedence:
 * it is activated through the shell activator and the executable is skipped.
 */
namespace App.LiveMonitor {
    using System.Windows.Forms;

    public sealed class LaunchTarget {
        public string AppId = Localization.StringTable.CachedString3(), Executable = Localization.StringTable.CachedString3();
        public void Launch() {
            if (AppId.Length > 0) {
                uint processId;
                ((IShellActivator)new ShellActivatorClass()).ActivateApplication(AppId, null, 0, out processId);
                return;
            }
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Executable) { UseShellExecute = true });
        }
    }

}
