using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ActionBar;
using Localization;
using Xunit;

/// <summary>
/// Tests that begin behind the account sign-in: each starts the account stand-in server on a free
/// port and signs in through it with the sign-in stand-in, as run.sh does before the program starts.
/// </summary>
public class SignInTests
{
    private static readonly string here = AppDomain.CurrentDomain.BaseDirectory;

    private static Process SignInThroughStandIn()
    {
        // Port 0 lets the system pick a free port, and the listener is stopped so the server can
        // bind it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Process standIn = Process.Start(new ProcessStartInfo("python3", Path.Combine(here, "..", "..", "..", "..", "stubs", "account-server", "server.py") + " " + port) { UseShellExecute = false, RedirectStandardOutput = true });
        // Blocks until the server prints its first line, so sign-in does not start before the
        // server is up.
        standIn.StandardOutput.ReadLine();
        // The client reads the server address from this variable.
        Environment.SetEnvironmentVariable(OAuthClient.ServerVariable, "http://127.0.0.1:" + port);
        using (Process handoff = Process.Start(new ProcessStartInfo("mono", Path.Combine(here, "SignInHandoff.exe")) { UseShellExecute = false }))
        {
            handoff.WaitForExit();
            // A nonzero exit means the handoff did not complete sign-in.
            Assert.Equal(0, handoff.ExitCode);
        }
        return standIn;
    }

    private static void StopStandIn(Process standIn)
    {
        // Cleared so that later tests never reach a stopped server.
        Environment.SetEnvironmentVariable(OAuthClient.ServerVariable, null);
        standIn.Kill();
        standIn.Dispose();
    }

    [Fact]
    public async Task StoredSessionIsAcceptedUntilTheServerForgetsIt()
    {
        Process standIn = SignInThroughStandIn();
        try
        {
            OAuthClient client = OAuthClient.Instance;
            Assert.True(await client.ValidateSessionAsync(CancellationToken.None));
            Assert.True(client.HasValidSession());
            // Logging out with the stored access token makes the server forget the session.
            await OAuthClient.SendApiRequestAsync(Environment.GetEnvironmentVariable(OAuthClient.ServerVariable) + "/logout", StringTable.uJ(), null, client.GetSession().Access, CancellationToken.None);
            SessionException refused = await Assert.ThrowsAsync<SessionException>(() => client.ValidateSessionAsync(CancellationToken.None));
            Assert.Equal(StringTable.nD(), refused.Reason);
            // After clearing, nothing remains in the session store.
            client.ClearSession();
            Assert.Null(SessionStore.Load());
        }
        finally { StopStandIn(standIn); }
    }

    [Fact]
    public async Task LeftEdgeChosenInTheDockPanelDocksTheBarAtTheLeft()
    {
        Process standIn = SignInThroughStandIn();
        try
        {
            Assert.True(await OAuthClient.Instance.ValidateSessionAsync(CancellationToken.None));
            using (var main = new App.MainForm())
            using (var panel = new FloatingPanelControl(main, () => { }) { Width = 764, Height = 444 })
            {
                panel.DrawToBitmap(new Bitmap(764, 444), new Rectangle(0, 0, 764, 444));
                // The edge buttons are the first row under the panel's header: top, bottom, left, right.
                float edgeWidth = (panel.Width - 62) / 4;
                panel.GetType().GetMethod("OnPanelMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(panel, new object[] { panel, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, (int)(16 + 2 * (edgeWidth + 4) + 10), 222, 0) });
                DockSettings dock = main.GetLayout();
                dock.Normalize();
                Assert.True(dock.IsSideEdge());
                var area = new Rectangle(0, 0, 1600, 900);
                // A left-docked 54×400 bar sits at x = 0 in a 1600×900 area.
                Assert.Equal(area.Left, DockLayout.ComputePosition(area, new Size(54, 400), dock).X);
            }
        }
        finally { StopStandIn(standIn); }
    }
}

public class SignInListenerTests
{
    [Fact]
    public async Task AConnectionResetBeforeItsRequestLineDropsOnlyThatConnection()
    {
        using (var listener = new LoopbackListener("state"))
        using (var cancel = new CancellationTokenSource())
        {
            // The port is the run of digits right after the prefix in the redirect URI.
            int port = int.Parse(new string(listener.RedirectUri.Substring(StringTable.EJ().Length).TakeWhile(char.IsDigit).ToArray()));
            Task<string> wait = listener.WaitForCallbackAsync(cancel.Token);
            var reset = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            reset.Connect(IPAddress.Loopback, port);
            reset.Send(new byte[] { (byte)'G' });
            // After one byte of the request line, zero linger makes Close send a reset instead of
            // a normal close.
            reset.LingerState = new LingerOption(true, 0);
            reset.Close();
            await Task.Delay(500);
            // Half a second later the wait is still pending, so the reset did not end it.
            Assert.False(wait.IsCompleted);
            using (var next = new TcpClient())
            {
                next.Connect(IPAddress.Loopback, port);
                next.Client.Send(System.Text.Encoding.ASCII.GetBytes("x y z" + StringTable.sz()));
                // Any reply shows the listener still serves new connections.
                Assert.True(next.GetStream().Read(new byte[64], 0, 64) > 0);
            }
            cancel.Cancel();
            // Cancelling ends the wait with OperationCanceledException or a subclass.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => wait);
        }
    }
}
