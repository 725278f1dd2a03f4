using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ActionBar;
using Localization;
using Xunit;

public class SignInTests
{
    [Fact]
    public async Task StoredSessionIsAcceptedUntilTheServerForgetsIt()
    {
        string here = Path.GetDirectoryName(typeof(SignInTests).Assembly.Location);
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        string server = "http://127.0.0.1:" + port;
        using (Process standIn = Process.Start(new ProcessStartInfo("python3", Path.Combine(here, "..", "..", "..", "..", "stubs", "account-server", "server.py") + " " + port) { UseShellExecute = false, RedirectStandardOutput = true }))
        {
            try
            {
                standIn.StandardOutput.ReadLine();
                Environment.SetEnvironmentVariable(OAuthClient.ServerVariable, server);
                using (Process handoff = Process.Start(new ProcessStartInfo("mono", Path.Combine(here, "SignInHandoff.exe")) { UseShellExecute = false }))
                {
                    handoff.WaitForExit();
                    Assert.Equal(0, handoff.ExitCode);
                }
                OAuthClient client = OAuthClient.Instance;
                Assert.True(await client.ValidateSessionAsync(CancellationToken.None));
                Assert.True(client.HasValidSession());
                await OAuthClient.SendApiRequestAsync(server + "/logout", StringTable.uJ(), null, client.GetSession().Access, CancellationToken.None);
                SessionException refused = await Assert.ThrowsAsync<SessionException>(() => client.ValidateSessionAsync(CancellationToken.None));
                Assert.Equal(StringTable.nD(), refused.Reason);
                client.ClearSession();
                Assert.Null(SessionStore.Load());
            }
            finally
            {
                Environment.SetEnvironmentVariable(OAuthClient.ServerVariable, null);
                standIn.Kill();
            }
        }
    }
}
