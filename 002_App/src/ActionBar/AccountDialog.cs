/*
 * Shows the current session's name and provider details in a fixed-size dialog with one action
 * button. The session is read once, when the dialog is built. Clicking the button sets isConfirmed
 * and closes the dialog, so the caller reads isConfirmed after the dialog closes.
 */
using System.Drawing;
using System.Windows.Forms;
using App;
using App.LiveMonitor;
using Localization;

namespace ActionBar {
    internal sealed class AccountDialog : Form {
        internal bool isConfirmed;

        internal AccountDialog(AppSettings settings) {
            Session session;
            Label nameLabel,detailLabel;
            Button actionButton;
            Text=StringTable.nS(); ClientSize=new Size(410,230); StartPosition=FormStartPosition.CenterParent;
            FormBorderStyle=FormBorderStyle.FixedDialog; MaximizeBox=MinimizeBox=false;
            BackColor=IconPainter.Ink; ForeColor=IconPainter.White; Font=new Font(TextPainter.FontName,11);
            session=OAuthClient.Instance.GetSession();
            // Without a session, a localized placeholder is shown in place of the name.
            nameLabel=new Label { Text=session==null?ZoneCatalog.LocalizeForLanguage(settings,StringTable.ns(),StringTable.eS()):session.Name, Left=26, Top=26, Width=358, Height=42, Font=new Font(TextPainter.FontName,18,FontStyle.Bold) };
            // With a session, the detail joins a localized label with one of two StringTable
            // strings, chosen by comparing Provider to a fixed value.
            detailLabel=new Label { Text=session==null?StringTable.CachedString3():ZoneCatalog.LocalizeForLanguage(settings,StringTable.nT(),StringTable.nt())+(session.Provider==StringTable.eu()?StringTable.kY():StringTable.gu()), Left=28, Top=79, Width=354, Height=28, ForeColor=IconPainter.Gray };
            actionButton=new Button { Text=ZoneCatalog.LocalizeForLanguage(settings,StringTable.nU(),StringTable.nu()), Left=28, Top=143, Width=354, Height=46, FlatStyle=FlatStyle.Flat, BackColor=IconPainter.Card, ForeColor=IconPainter.White };
            actionButton.FlatAppearance.BorderSize=0;
            // Closing the dialog any other way leaves isConfirmed false, so only this button
            // counts as confirmation.
            actionButton.Click+=delegate { isConfirmed=true; Close(); };
            Controls.AddRange(new Control[]{nameLabel,detailLabel,actionButton});
        }
    }
}
