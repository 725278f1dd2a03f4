using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using App;
using App.LiveMonitor;
using Localization;

namespace ActionBar {
    /// <summary>
    /// Button that paints its own rounded card with an avatar, the user's name and a trailing icon;
    /// the avatar is fetched once after the handle exists.
    /// </summary>
    internal sealed class AccountButton : Button {
        private readonly string avatarUrl;
        private Image avatarImage;
        private bool isHovered;
        private bool isLoading;

        internal AccountButton(Session c, AppSettings d) {
            string e;
            // A null session still yields a name: the fallback string is used, and a blank name is
            // replaced by the localized label.
            e = c == null ? StringTable.CachedString3() : c.Name;
            if(string.IsNullOrWhiteSpace(e)) e = ZoneCatalog.LocalizeForLanguage(d, StringTable.Nf(), StringTable.nr());
            Text=e;
            AccessibleName=e+StringTable.dr()+ZoneCatalog.LocalizeForLanguage(d, StringTable.Nf(), StringTable.nr());
            avatarUrl=c==null?StringTable.CachedString3():c.AvatarUrl;
            Cursor=Cursors.Hand; FlatStyle=FlatStyle.Flat; FlatAppearance.BorderSize=0;
            BackColor=IconPainter.Ink; ForeColor=IconPainter.White; Font=new Font(TextPainter.FontName,10f,FontStyle.Bold);
            // UserPaint with double buffering hands all drawing to OnPaint, so the flat button's
            // own face never flickers through.
            SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer,true);
            MouseEnter+=delegate { isHovered=true; Invalidate(); };
            MouseLeave+=delegate { isHovered=false; Invalidate(); };
        }

        protected override void OnHandleCreated(EventArgs c) {
            base.OnHandleCreated(c);
            LoadAvatar();
        }

        private async void LoadAvatar() {
            // The guard stops a second fetch while one is in flight or after one has succeeded; a
            // failed fetch leaves the image null, so a recreated handle tries again.
            if(isLoading||avatarImage!=null||!AvatarLoader.IsAllowedUrl(avatarUrl)) return;
            isLoading=true;
            try {
                Image d=await AvatarLoader.LoadAvatarAsync(avatarUrl)
                    .ConfigureAwait(true);
                // The control may have been disposed during the download; the fresh image is then
                // disposed here because nothing else would own it.
                if(IsDisposed) { if(d!=null) d.Dispose(); return; }
                avatarImage=d;
                Invalidate();
            } catch {
            } finally {
                isLoading=false;
            }
        }

        protected override void Dispose(bool c) {
            if(c&&avatarImage!=null) { avatarImage.Dispose(); avatarImage=null; }
            base.Dispose(c);
        }

        protected override void OnPaint(PaintEventArgs c) {
            Graphics d=c.Graphics;
            IconPainter.ApplyHighQualityRendering(d);
            d.Clear(IconPainter.Ink);
            // Half-pixel inset with one pixel trimmed keeps the one-pixel outline fully inside the
            // client area.
            RectangleF e=new RectangleF(.5f,.5f,Width-1,Height-1);
            TextPainter.FillRoundedRect(d,e,isHovered?Color.FromArgb(34,40,49):IconPainter.Card,14f);
            using(Pen f=new Pen(isHovered?Color.FromArgb(81,128,109):IconPainter.Line))
                using(GraphicsPath g=TextPainter.CreateRoundedPath(e,14f)) d.DrawPath(f,g);
            AvatarLoader.DrawAvatar(d,avatarImage,new RectangleF(9,8,27,27));
            TextPainter.DrawText(d,Text,45,0,Width-74,Height,10,IconPainter.White,true,false,false,false);
            IconPainter.DrawIcon(d,StringTable.CachedString232(),new RectangleF(Width-24,15,12,12),isHovered?IconPainter.Mint:IconPainter.Gray,1.6f);
            // The focus ring is drawn inset by 2 pixels with a smaller radius so it sits inside
            // the outer border.
            if(Focused) using(Pen h=new Pen(IconPainter.Mint))
                using(GraphicsPath i=TextPainter.CreateRoundedPath(new RectangleF(2,2,Width-5,Height-5),12)) d.DrawPath(h,i);
        }
    }
}
