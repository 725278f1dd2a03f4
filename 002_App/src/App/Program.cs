/*
 * Starts the application, or, when the first argument matches a fixed string, runs a headless
 * focus probe. The probe writes its result as JSON to standard output and exits without any UI.
 * Otherwise start flags are read from the arguments and a named mutex keeps to one instance. DPI
 * and visual styles are set, and an update prompt may end startup. AppShellContext then runs with
 * a 1 ms timer resolution. DataDir, LogException and OpenUrl are shared helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Management;
using System.Linq;
using System.Diagnostics;
using System.Text;
using System.Web.Script.Serialization;
using ActionBar;
using App.Core;
using Localization;
namespace App {
  static class Program {
    public static bool Preview;
    public static bool ShowSettings;
    public static bool OpenConnections;
    public static bool ResumeGmail;
    public static bool ConnectObs;
    [DllImport("user32.dll")] private static extern bool SetProcessDPIAware();
    public static bool ControlMode => false;
    [STAThread] static void Main(string[] argv) {
      if (argv.Length > 1 && argv[0] == StringTable.CachedString535()) {
        long window; ApiResponse result;
        if (!long.TryParse(argv[1], out window)) result = new ApiResponse();
        else {
          // The optional third argument is a mode for the own-process check. Its negation is
          // passed to the probe.
          bool ownWindow = argv.Length > 2 && int.TryParse(argv[2], out var mode) && FocusProbe.IsOwnProcessWindow(new IntPtr(window), mode);
          // The probe runs on a thread-pool thread. GetResult rethrows the original exception, not
          // an AggregateException.
          result = System.Threading.Tasks.Task.Run(() => FocusProbe.ProbeFocusedElement(new IntPtr(window), !ownWindow)).GetAwaiter().GetResult();
          result.Detail += StringTable.CachedString536() + ownWindow;
        }
        // UTF8Encoding(false) writes no byte-order mark, so the output is plain JSON.
        using (var output = new StreamWriter(Console.OpenStandardOutput(), new System.Text.UTF8Encoding(false)))
          output.Write(new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(result));
        return;
      }
      var args = new List<string>(argv);
      ConnectObs = args.Contains(StringTable.CachedString537());
      ResumeGmail = args.Contains(StringTable.CachedString538());
      Preview = false;
      ShowSettings = args.Contains(StringTable.CachedString390());
      OpenConnections = args.Contains(StringTable.CachedString539());
      // The mutex name depends on the mode. When first is false, another instance holds the mutex
      // and this one exits. The using keeps the mutex held until Main returns.
      bool first; using var mutex = new Mutex(true, ControlMode ? StringTable.CachedString542() : Preview ? StringTable.CachedString541() : StringTable.CachedString540(), out first);
      if (!first) return;
      SetProcessDPIAware();
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.ThreadException += (s, e) => LogException(e.Exception);
      // When the update prompt returns false, startup stops before any window opens.
      if (!ControlMode && !Preview && !UpdateDialog.PromptUpdate(argv)) return;
      // The finally block always pairs timeBeginPeriod with timeEndPeriod and clears the font
      // cache.
      NativeMethods.timeBeginPeriod(1); try { Application.Run(new AppShellContext()); } finally { NativeMethods.timeEndPeriod(1); TextPainter.ClearFontCache(); }
    }
    /// <summary>
    /// Preview keeps data beside the executable. Otherwise it lives under the local application
    /// data folder.
    /// </summary>
    public static string DataDir { get { return Preview ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.CachedString545()) : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ControlMode ? StringTable.CachedString544() : StringTable.CachedString543()); } }
    /// <summary>
    /// Every error is swallowed, so logging never throws into the caller.
    /// </summary>
    public static void LogException(Exception ex) { try { Directory.CreateDirectory(DataDir); File.AppendAllText(Path.Combine(DataDir, StringTable.CachedString546()), DateTime.Now + StringTable.CachedString453() + ex + Environment.NewLine); } catch { }
    }
    public static void OpenUrl(string url) {
      // UseShellExecute makes the default handler open the link. Mono on Linux does not hand a
      // file, folder or URL to the desktop's opener that way, so there xdg-open is started by name.
      // A failure is logged and shown to the user instead of being thrown.
      try { Process.Start(Environment.OSVersion.Platform == PlatformID.Unix ? new ProcessStartInfo("xdg-open", "\"" + url + "\""){UseShellExecute=false} : new ProcessStartInfo(url){UseShellExecute=true}); }
      catch(Exception ex){ LogException(ex); MessageBox.Show(StringTable.CachedString547(), StringTable.CachedString182()); }
    }
  }
}
