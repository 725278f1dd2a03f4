using System;
using System.Runtime.InteropServices;

namespace App.LiveMonitor
{
    /// <summary>
    /// Closes a message dialog that shows a notice already handled here.
    /// </summary>
    static class DialogDismisser
    {
        const uint WM_CLOSE = 0x0010;
        /// <summary>The window class of standard dialogs and message boxes.</summary>
        const string DialogClass = "#32770";

        [DllImport("user32.dll", CharSet = CharSet.Unicode)] static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowName);
        [DllImport("user32.dll")] static extern bool PostMessage(IntPtr window, uint message, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Finds the top-level dialog captioned title that holds a control with the given text,
        /// and asks it to close. Nothing happens when there is none.
        /// </summary>
        public static void DismissDialog(string title, string text)
        {
            IntPtr dialog = IntPtr.Zero;
            while ((dialog = FindWindowEx(IntPtr.Zero, dialog, DialogClass, title)) != IntPtr.Zero)
            {
                if (FindWindowEx(dialog, IntPtr.Zero, null, text) == IntPtr.Zero) continue;
                PostMessage(dialog, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                return;
            }
        }
    }
}
