/*
 * Builds the app's flat, dark, bold-text buttons and wires a plain callback to each one, so
 * callers supply only the caption and the action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using App;

namespace App.Core {
    internal static class ButtonFactory {
        /// <summary>
        /// Each button gets its own Font instance, disposed with the button.
        /// </summary>
        internal static Button CreateButton(string text, Action onClick) {
            Font font = new Font(TextPainter.FontName, 10, FontStyle.Bold);
            Button button = new Button {Text = text, Height = 36, FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(39, 45, 59), ForeColor = IconPainter.White, Font = font, Cursor = Cursors.Hand};
            button.Disposed += delegate { font.Dispose(); };
            button.FlatAppearance.BorderColor = IconPainter.Line;
            button.FlatAppearance.MouseOverBackColor = Color.FromArgb(55, 65, 85);
            // Sender and event arguments are dropped, and onClick runs once for each Click on the
            // button's own thread.
            button.Click += delegate { onClick(); };
            return button;
        }
    }
}
