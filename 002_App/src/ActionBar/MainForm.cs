using System.Collections.Generic;
using System.Windows.Forms;

namespace ActionBar {
    /// <summary>
    /// The control-mode window, opened instead of App.MainForm only when Program.ControlMode is
    /// set, which it never is in this build.
    /// </summary>
    internal sealed class MainForm : Form {
        internal static IEnumerable<Dictionary<string, object>> GetObjectList(Dictionary<string, object> data, string key) { return App.JsonReader.GetObjectList(data, key); }
    }
}
