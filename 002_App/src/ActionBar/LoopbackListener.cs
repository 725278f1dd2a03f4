using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Localization;

namespace ActionBar {
  /// <summary>
  /// Authorization-code receiver for one OAuth handoff.
  /// It accepts loopback GETs only, binds <c>state</c> and exact redirect
  /// metadata to the per-operation value, and serves a generic browser response.
  /// No request logging or header echo is produced.
  /// </summary>
  internal sealed class LoopbackListener : IDisposable {
    /// <summary>
    /// Binds immediately to IPv4 loopback with a kernel-assigned port. The
    /// port value is available immediately; accepting starts in WaitForCallbackAsync.
    /// </summary>
    internal LoopbackListener(string state) {
      expectedState = state;
      listener = new TcpListener(IPAddress.Loopback, 0);
      // A backlog of 3 keeps pending connections few since requests are served one at a time.
      listener.Start(3);
      RedirectUri = StringTable.EJ() + ((IPEndPoint)listener.LocalEndpoint).Port +
           StringTable.NH() + OAuthClient.GenerateCodeVerifier() + StringTable.Ei();
    }

    /// <summary>
    /// Validates one loopback callback URI without logging it. A valid target
    /// matches scheme, host, port and path of <paramref name="redirectUri"/>,
    /// has no fragment, single-valued query parameters and a matching state.
    /// It succeeds when a code or an error is present.
    /// </summary>
    internal static bool TryValidateCallback(Uri callback, string redirectUri, string state, out string code,
                           out string error) {
      code = error = StringTable.CachedString3();
      Uri redirect;
      if (!Uri.TryCreate(redirectUri, UriKind.Absolute, out redirect) ||
          callback.Scheme != StringTable.Ej() || callback.Host != StringTable.Nh() ||
          callback.Port != redirect.Port || callback.AbsolutePath != redirect.AbsolutePath ||
          callback.Fragment.Length > 0) {
        return false;
      }
      var parameters = new Dictionary<string, string>();
      try {
        var query = callback.Query.TrimStart('?');
        foreach (var pair in query.Split('&')) {
          var parts = pair.Split(new[] { '=' }, 2);
          var key = Uri.UnescapeDataString(parts[0]);
          // A repeated key, including a repeated state, rejects the whole callback rather than
          // letting one value win.
          if (parameters.ContainsKey(key)) return false;
          parameters.Add(key, parts.Length == 2 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : StringTable.CachedString3());
        }
        string receivedState;
        // State is compared in constant time and must be present; a callback without it never
        // yields a code or error.
        if (!parameters.TryGetValue(StringTable.EK(), out receivedState) || !OAuthClient.ConstantTimeEquals(receivedState, state)) return false;
        parameters.TryGetValue(StringTable.Eg(), out code);
        parameters.TryGetValue(StringTable.Ek(), out error);
        // Success needs either a non-empty code of at most 4096 chars or a non-empty error under
        // 256 chars; a callback with state only is rejected.
        return (!string.IsNullOrEmpty(code) && code.Length <= 4096) ||
               (!string.IsNullOrEmpty(error) && error.Length < 256);
      } catch { return false; }
    }

    /// <summary>
    /// Accepts loopback requests until a valid callback arrives and returns its
    /// authorization code. The cancellation token closes the listener. Each
    /// connection gets one GET header read (8 KiB cap, 3 s total), a response
    /// and is closed.
    /// </summary>
    internal async Task<string> WaitForCallbackAsync(CancellationToken cancel) {
      using (cancel.Register(StopListening)) {
        while (true) {
          cancel.ThrowIfCancellationRequested();
          TcpClient peer;
          try {
            peer = await listener.AcceptTcpClientAsync();
          } catch {
            // Stopping the listener from the cancel registration makes the pending accept fail;
            // this turns that failure into an OperationCanceledException, while other accept
            // failures propagate unchanged.
            cancel.ThrowIfCancellationRequested();
            throw;
          }
          using (peer)
          using (cancel.Register(() => peer.Close()))
          using (var cancels = CancellationTokenSource.CreateLinkedTokenSource(cancel))
          using (cancels.Token.Register(() => peer.Close()))
          using (var stream = peer.GetStream()) {
            // The 3 s budget covers the whole header read for one connection, not each ReadAsync,
            // so a slow sender cannot hold the single accept loop open.
            cancels.CancelAfter(3000);
            string text = StringTable.CachedString3();
            var buf = new byte[2048];
            // One read loop — handles fragmented headers while enforcing caps.
            try {
              while (true) {
                var n = await stream.ReadAsync(buf, 0, buf.Length, cancels.Token);
                // The 8192 cap is checked before appending, so a chunk that would push the header
                // past 8 KiB ends the read and the partial text is then rejected by the
                // request-line checks instead of growing further.
                if (n == 0 || text.Length + n > 8192) break;
                text += Encoding.ASCII.GetString(buf, 0, n);
                if (text.IndexOf(StringTable.sz(), StringComparison.Ordinal) >= 0) break;
              }
            } catch (Exception) {
              // A timeout on the linked source or a read error, such as a peer that resets, only
              // drops this connection and keeps accepting; cancellation of the caller's token
              // rethrows instead of looping.
              cancel.ThrowIfCancellationRequested();
              continue;
            }
            string code = StringTable.CachedString3();
            string error = StringTable.CachedString3();
            // Only the request line is parsed; the headers after it are never read or echoed.
            var head = text.Split(new[] { StringTable.QA() }, StringSplitOptions.None)[0];
            var parts = head.Split(' ');
            bool ok = parts.Length == 3 && parts[0] == StringTable.TA() &&
                      parts[1].StartsWith(StringTable.Ei(), StringComparison.Ordinal) &&
                      !parts[1].StartsWith(StringTable.uc(), StringComparison.Ordinal) &&
                      Uri.TryCreate(StringTable.EJ() + new Uri(RedirectUri).Port +
                                    parts[1], UriKind.Absolute, out Uri target) &&
                      LoopbackListener.TryValidateCallback(target, RedirectUri, expectedState, out code, out error);
            string response = ok ? StringTable.ud() : StringTable.uD();
            var body = Encoding.UTF8.GetBytes(response);
            var reply = Encoding.ASCII.GetBytes(
              StringTable.Tb() +
              (ok ? StringTable.Tc() : StringTable.TC()) + StringTable.uE() +
              body.Length + StringTable.ue());
            // Best-effort response; failure is not a sign-in event.
            try {
              await stream.WriteAsync(reply, 0, reply.Length, cancel);
              await stream.WriteAsync(body, 0, body.Length, cancel);
            } catch { }
            // Invalid requests still receive a response but do not end the wait, so stray or
            // forged requests cannot abort sign-in.
            if (!ok) continue;
            if (!string.IsNullOrEmpty(error))
              throw new SessionException(error == StringTable.EG() ? StringTable.CachedString67() : StringTable.uF());
            return code;
          }
        }
      }
    }

    public void Dispose() { listener.Stop(); }
    private void StopListening() { listener.Stop(); }

    private readonly TcpListener listener;
    private readonly string expectedState;
    internal readonly string RedirectUri;
  }
}
