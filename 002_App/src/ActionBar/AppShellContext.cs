/*
 * Keeps the application's main form in step with the OAuth session. It starts on the sign-in form.
 * A successful sign-in opens ActionBar.MainForm or App.MainForm, depending on Program.ControlMode,
 * and starts a 10-second timer that re-verifies the session. A failed check, or
 * RestartWithTimeout, closes the main window and shows sign-in again. The static current field
 * lets that static restart reach the live instance, and it is cleared on exit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;
using Localization;

namespace ActionBar {
    internal sealed class AppShellContext : ApplicationContext {
        private static AppShellContext current;
        private readonly OAuthClient client = OAuthClient.Instance;
        private readonly System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer { Interval = 10000 };
        private bool isExiting;
        private bool isVerifying;

        internal AppShellContext() {
            current=this;
            // The handler is async void, so ticks can overlap, and VerifySessionAsync guards
            // against this with isVerifying.
            refreshTimer.Tick+=async delegate {
                await VerifySessionAsync();
            };
            ShowSignIn();
        }

        private static void CloseForm(Form form) {
            App.MainForm mainForm=form as App.MainForm;
            if(mainForm!=null)mainForm.CloseAll();else if(form!=null) form.Close();
        }

        internal static async Task RestartWithTimeout() {
            AppShellContext c=current;
            if(c==null||c.isExiting) return;
            // Sign-out gets at most 5 seconds through the token before the restart continues.
            using(CancellationTokenSource d=new CancellationTokenSource(TimeSpan.FromSeconds(5))) await c.client.SignOutAsync(d.Token).ConfigureAwait(true);
            // The application may have begun exiting during the await.
            if(c.isExiting) return;
            Form e=c.MainForm;
            // MainForm is cleared before the old form closes, because ApplicationContext ends the
            // thread when its MainForm is destroyed.
            c.MainForm=null;
            c.refreshTimer.Stop();
            CloseForm(e);
            c.ShowSignIn();
        }

        private void ShowSignIn() {
            refreshTimer.Stop();
            SignInForm login=new SignInForm(client);
            MainForm=login;
            login.SignedIn+=delegate {
                if(isExiting||!client.HasValidSession()) return;
                Form c=Program.ControlMode?(Form)new ActionBar.MainForm():new App.MainForm();
                // The new window becomes MainForm before the login form closes, so closing the
                // login form does not end the application.
                MainForm=c;
                login.Close();
                c.Show();
                refreshTimer.Start();
            };
            login.Show();
        }

        private async Task VerifySessionAsync() {
            if(isVerifying||isExiting||client.GetSession()==null) return;
            isVerifying=true;
            bool c=false;
            try {
                using(CancellationTokenSource d=new CancellationTokenSource(TimeSpan.FromSeconds(12)))
                    await client.EnsureSessionAsync(d.Token).ConfigureAwait(true);
            } catch(SessionException e) {
                // The session is dropped only for three specific failure reasons, or when the
                // client no longer holds a valid session. Other errors, such as a timeout, keep a
                // still-valid session.
                c=e.Reason==StringTable.EG()||e.Reason==StringTable.nD()||e.Reason==StringTable.CachedString181()||!client.HasValidSession();
            } catch { c=!client.HasValidSession(); }
            finally { isVerifying=false; }
            if(!c||isExiting) return;
            client.ClearSession();
            Form form=MainForm;
            MainForm=null;
            refreshTimer.Stop();
            CloseForm(form);
            ShowSignIn();
        }

        protected override void ExitThreadCore() {
            // isExiting is set first so that pending handlers and awaits return without swapping
            // forms.
            isExiting=true;
            current=null;
            refreshTimer.Stop();
            refreshTimer.Dispose();
            base.ExitThreadCore();
        }
    }
}
