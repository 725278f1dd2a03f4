using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Automation;
using System.Windows.Forms;
using Localization;

namespace App
{
    /// <summary>
    /// Reads the text selected in the focused element through UI Automation. The app does not
    /// read it in its own process: it starts itself in probe mode for the foreground window and
    /// takes the one JSON ApiResponse the probe writes to stdout.
    /// </summary>
    public static class FocusProbe
    {
        [DllImport("user32.dll")] static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")] static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        /// <summary>
        /// True when the window belongs to the process with the given id.
        /// </summary>
        public static bool IsOwnProcessWindow(IntPtr window, int processId)
        {
            uint owner;
            return GetWindowThreadProcessId(window, out owner) != 0 && owner == (uint)processId;
        }

        /// <summary>
        /// Reads the selection of the focused element. While live, the focus must lie in the given
        /// window's process, so text focused elsewhere is never taken for its selection. Statuses:
        /// CachedString70 with the text; CachedString63 when nothing is selected there;
        /// CachedString64 when the selection is over the translator's limit; CachedString68 when
        /// the element exposes no text selection. A failure keeps the default status and puts the
        /// error in Detail.
        /// </summary>
        public static ApiResponse ProbeFocusedElement(IntPtr window, bool live)
        {
            ApiResponse response = new ApiResponse();
            try
            {
                AutomationElement element = AutomationElement.FocusedElement;
                uint owner;
                if (element == null || live && (GetWindowThreadProcessId(window, out owner) == 0 || element.Current.ProcessId != (int)owner))
                {
                    response.Status = StringTable.CachedString63();
                    return response;
                }
                object pattern;
                if (!element.TryGetCurrentPattern(TextPattern.Pattern, out pattern))
                {
                    response.Status = StringTable.CachedString68();
                    return response;
                }
                TextPatternRange[] selection = ((TextPattern)pattern).GetSelection();
                string text = selection.Length > 0 ? selection[0].GetText(-1) : null;
                if (string.IsNullOrWhiteSpace(text)) response.Status = StringTable.CachedString63();
                else if (text.Trim().Length > TranslationService.MaxCharacters) response.Status = StringTable.CachedString64();
                else
                {
                    response.Status = StringTable.CachedString70();
                    response.Text = text;
                }
            }
            catch (Exception ex)
            {
                response.Detail = ex.Message;
            }
            return response;
        }

        /// <summary>
        /// Probes the current foreground window in a helper process of this program. Cancelling
        /// kills the helper and throws OperationCanceledException.
        /// </summary>
        public static async Task<ApiResponse> ProbeForegroundAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            IntPtr window = GetForegroundWindow();
            int self;
            using (Process current = Process.GetCurrentProcess()) self = current.Id;
            ProcessStartInfo info = new ProcessStartInfo(Application.ExecutablePath, StringTable.CachedString535() + " " + window.ToInt64() + " " + self)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = new UTF8Encoding(false)
            };
            using (Process probe = Process.Start(info))
            using (token.Register(() => { try { if (!probe.HasExited) probe.Kill(); } catch (InvalidOperationException) { } catch (System.ComponentModel.Win32Exception) { } }))
            {
                string output = await probe.StandardOutput.ReadToEndAsync();
                token.ThrowIfCancellationRequested();
                probe.WaitForExit();
                return new JavaScriptSerializer().Deserialize<ApiResponse>(output) ?? new ApiResponse();
            }
        }
    }
}
