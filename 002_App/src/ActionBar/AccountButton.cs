/*
 * Shows the signed-in account as a flat, owner-drawn button with its name, avatar and a trailing
 * icon. The constructor takes the name and avatar address from the session, or from StringTable
 * values when there is no session. Once the window handle exists, an async load fetches the
 * avatar. OnPaint then draws the card, avatar, name, icon and focus ring from the hover flag and
 * whatever image has loaded. Dispose frees that image.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using App;
using App.LiveMonitor;
using Localization;

namespace ActionBar {
    internal sealed class AccountButton : Button {
        private readonly string avatarUrl;
        private Image avatarImage;
        private bool isHovered;
        private bool isLoading;

        internal AccountButton(Session session, AppSettings settings) {
            string name;
            name = session == null ? StringTable.CachedString3() : session.Name;
            // A blank or whitespace name is replaced by a label localized for the settings'
            // language.
            if(string.IsNullOrWhiteSpace(name)) name = ZoneCatalog.LocalizeForLanguage(settings, StringTable.Nf(), StringTable.nr());
            Text=name;
            // The accessible name repeats the visible name and appends the same localized label
            // after a StringTable separator.
            AccessibleName=name+StringTable.dr()+ZoneCatalog.LocalizeForLanguage(settings, StringTable.Nf(), StringTable.nr());
            avatarUrl=session==null?StringTable.CachedString3():session.AvatarUrl;
            Cursor=Cursors.Hand; FlatStyle=FlatStyle.Flat; FlatAppearance.BorderSize=0;
            BackColor=IconPainter.Ink; ForeColor=IconPainter.White; Font=new Font(TextPainter.FontName,10f,FontStyle.Bold);
            // With UserPaint set, OnPaint does all of the drawing, and double buffering keeps the
            // frequent hover repaints from flickering.
            SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer,true);
            // The hover flag only changes paint colours, so each change just queues a repaint.
            MouseEnter+=delegate { isHovered=true; Invalidate(); };
            MouseLeave+=delegate { isHovered=false; Invalidate(); };
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            // The handle can be created more than once, so the guards in LoadAvatar stop a second
            // fetch while one is running or after an image is already held.
            LoadAvatar();
        }

        private async void LoadAvatar() {
            if(isLoading||avatarImage!=null||!AvatarLoader.IsAllowedUrl(avatarUrl)) return;
            isLoading=true;
            try {
                // ConfigureAwait(true) resumes on the captured UI context, so avatarImage and
                // Invalidate are touched only on the control's thread.
                Image image=await AvatarLoader.LoadAvatarAsync(avatarUrl)
                    .ConfigureAwait(true);
                // If the button was disposed during the download, Dispose has already run and will
                // not free this image, so it is freed here.
                if(IsDisposed) { if(image!=null) image.Dispose(); return; }
                avatarImage=image;
                Invalidate();
            } catch {
            } finally {
                // Any load failure is swallowed and leaves avatarImage null, so a later handle
                // creation can try again.
                isLoading=false;
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing&&avatarImage!=null) { avatarImage.Dispose(); avatarImage=null; }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e) {
            Graphics g=e.Graphics;
            IconPainter.ApplyHighQualityRendering(g);
            g.Clear(IconPainter.Ink);
            // The half-pixel inset puts the 1 px border on pixel centres so it is not clipped at
            // the edges.
            RectangleF bounds=new RectangleF(.5f,.5f,Width-1,Height-1);
            TextPainter.FillRoundedRect(g,bounds,isHovered?Color.FromArgb(34,40,49):IconPainter.Card,14f);
            using(Pen pen=new Pen(isHovered?Color.FromArgb(81,128,109):IconPainter.Line))
                using(GraphicsPath path=TextPainter.CreateRoundedPath(bounds,14f)) g.DrawPath(pen,path);
            AvatarLoader.DrawAvatar(g,avatarImage,new RectangleF(9,8,27,27));
            // Text starts right of the 27 px avatar at x=45 and ends before the icon: at Width 200
            // the text spans 45 to 171 and the icon spans 176 to 188.
            TextPainter.DrawText(g,Text,45,0,Width-74,Height,10,IconPainter.White,true,false,false,false);
            IconPainter.DrawIcon(g,StringTable.CachedString232(),new RectangleF(Width-24,15,12,12),isHovered?IconPainter.Mint:IconPainter.Gray,1.6f);
            if(Focused) using(Pen focusPen=new Pen(IconPainter.Mint))
                using(GraphicsPath focusPath=TextPainter.CreateRoundedPath(new RectangleF(2,2,Width-5,Height-5),12)) g.DrawPath(focusPen,focusPath);
        }
    }
}
