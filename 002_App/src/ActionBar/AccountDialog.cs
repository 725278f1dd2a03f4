using System.Drawing;
using System.Windows.Forms;
using App;
using App.LiveMonitor;
using Localization;

namespace ActionBar {
    /// <summary>
    /// Modal account summary; isConfirmed is true only when the action button closed the dialog,
    /// and stays false for any other close.
    /// </summary>
    internal sealed class AccountDialog : Form {
        internal bool isConfirmed;

        internal AccountDialog(AppSettings c) {
            Session d;
            Label e,f;
            Button g;
            Text=StringTable.nS(); ClientSize=new Size(410,230); StartPosition=FormStartPosition.CenterParent;
            FormBorderStyle=FormBorderStyle.FixedDialog; MaximizeBox=MinimizeBox=false;
            BackColor=IconPainter.Ink; ForeColor=IconPainter.White; Font=new Font(TextPainter.FontName,11);
            d=OAuthClient.Instance.GetSession();
            e=new Label { Text=d==null?ZoneCatalog.LocalizeForLanguage(c,StringTable.ns(),StringTable.eS()):d.Name, Left=26, Top=26, Width=358, Height=42, Font=new Font(TextPainter.FontName,18,FontStyle.Bold) };
            // With no session the detail line is the fallback string; otherwise the localized
            // prefix is joined to one of two texts, chosen by whether the provider matches.
            f=new Label { Text=d==null?StringTable.CachedString3():ZoneCatalog.LocalizeForLanguage(c,StringTable.nT(),StringTable.nt())+(d.Provider==StringTable.eu()?StringTable.kY():StringTable.gu()), Left=28, Top=79, Width=354, Height=28, ForeColor=IconPainter.Gray };
            g=new Button { Text=ZoneCatalog.LocalizeForLanguage(c,StringTable.nU(),StringTable.nu()), Left=28, Top=143, Width=354, Height=46, FlatStyle=FlatStyle.Flat, BackColor=IconPainter.Card, ForeColor=IconPainter.White };
            g.FlatAppearance.BorderSize=0;
            g.Click+=delegate { isConfirmed=true; Close(); };
            Controls.AddRange(new Control[]{e,f,g});
        }
    }
}
