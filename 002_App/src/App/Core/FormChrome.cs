/*
 * Gives forms a shared window behaviour: hand cursors on buttons and track bars at any depth, a
 * taskbar entry, a minimize box and TopMost switched off. Only borderless forms also get
 * Escape-to-close and drawn close and minimize buttons.
 */
using System.Windows.Forms;

using App.LiveMonitor;
using Localization;

namespace App.Core {
    internal static class FormChrome {
        private static void ApplyHandCursor(Control parent) {
            foreach (Control child in parent.Controls) {
                if (child is ButtonBase || child is TrackBar) {
                    child.Cursor = Cursors.Hand;
                }
                if (child.HasChildren) {
                    ApplyHandCursor(child);
                }
            }
        }
        internal static void ApplyFormChrome(Form form) {
            ApplyHandCursor(form);
            form.TopMost = false;
            form.ShowInTaskbar = true;
            form.MinimizeBox = true;
            // Bordered forms keep their system caption buttons, so the rest of this method applies
            // only to borderless forms.
            if (form.FormBorderStyle != FormBorderStyle.None) {
                return;
            }
            // KeyPreview lets the form see Escape even while a child control has focus.
            form.KeyPreview = true;
            if (!(form is OverlayForm)) {
                form.KeyDown += delegate (object sender, KeyEventArgs e) {
                    if (e.KeyCode == Keys.Escape) {
                        form.Close();
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                };
            }
            // ContainsKey matches on control Name, which WindowButton sets, so calling this twice
            // adds no duplicates. With a 400-pixel client width, the close button starts at x 338
            // and the minimize button at x 292, and the right anchor keeps those offsets when the
            // form is resized.
            if (!form.Controls.ContainsKey(StringTable.rP())) {
                WindowButton closeButton = new WindowButton {Left = form.ClientSize.Width - 62, Top = 21, Anchor = AnchorStyles.Top | AnchorStyles.Right};
                form.Controls.Add(closeButton);
                closeButton.BringToFront();
            }
            if (form.Controls.ContainsKey(StringTable.rp())) {
                return;
            }
            {
                WindowButton minimizeButton = new WindowButton(true) {Left = form.ClientSize.Width - 108, Top = 21, Anchor = AnchorStyles.Top | AnchorStyles.Right};
                form.Controls.Add(minimizeButton);
                minimizeButton.BringToFront();
            }
        }
    }
}
