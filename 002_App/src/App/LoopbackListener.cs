/*
 * Runs a local OAuth-style redirect receiver and posts validated forms to a token endpoint.
 * LoopbackListener binds to a loopback port, and its Redirect is the address the browser must
 * return to. WaitForCodeAsync accepts connections one at a time and checks each request through
 * TryValidateRedirect, returning the code from the first valid one. Separately,
 * AuthFlow.RequestTokenAsync requires a live OAuthClient session, trims the caller's fields with
 * ValidateFields, and sends them through TokenRequester.PostFormAsync. PostFormAsync caps the
 * response at 2 MiB and turns error replies into SessionException messages.
 */
using ActionBar;
using Localization;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    public static class TokenRequester
    {
        /// <summary>
        /// A null form sends a GET, and any other form sends a POST with URL-encoded content. Each
        /// call builds its own handler and client. Because redirects are not followed, a 3xx reply
        /// lands in the non-success branch and throws.
        /// </summary>
        public static async Task<Dictionary<string, object>> PostFormAsync(string url, Dictionary<string, string> form, string token, CancellationToken cancel)
        {
            // ServicePointManager is process-wide, so every call resets the protocol for all later
            // connections in the process, not only this one.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            using (var handler = new System.Net.Http.HttpClientHandler())
            {
                handler.AllowAutoRedirect = false;
                handler.UseCookies = false;
                handler.AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate;
                using (var httpClient = new System.Net.Http.HttpClient(handler))
                {
                    httpClient.Timeout = System.TimeSpan.FromSeconds(15);
                    var httpMethod = form == null ? System.Net.Http.HttpMethod.Get : System.Net.Http.HttpMethod.Post;
                    using (var request = new System.Net.Http.HttpRequestMessage(httpMethod, url))
                    {
                        if (!string.IsNullOrEmpty(token))
                        {
                            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(StringTable.sX(), token);
                        }
                        if (form != null)
                        {
                            request.Content = new System.Net.Http.FormUrlEncodedContent(form);
                        }

                        // ResponseHeadersRead returns once headers arrive, so the declared length
                        // can be rejected before any body is buffered.
                        using (var response = await httpClient.SendAsync(request, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancel))
                        {
                            // 2097152 is 2 × 1024 × 1024 bytes. A declared length above it fails
                            // without reading the body.
                            if (response.Content.Headers.ContentLength is long contentLength && contentLength > 2097152)
                            {
                                throw new SessionException(StringTable.sx());
                            }

                            string body;
                            using (var responseStream = await response.Content.ReadAsStreamAsync())
                            using (var contentStream = new System.IO.MemoryStream())
                            {
                                var buffer = new byte[8192];
                                int n;
                                // The loop enforces the same cap on the bytes actually received,
                                // which covers replies with no or a false Content-Length. A body
                                // of exactly 2,097,152 bytes, 256 full 8192-byte reads, passes.
                                // One more byte makes the total exceed the cap and throws.
                                while ((n = await responseStream.ReadAsync(buffer, 0, buffer.Length, cancel)) > 0)
                                {
                                    if (contentStream.Length + n > 2097152)
                                    {
                                        throw new SessionException(StringTable.sx());
                                    }
                                    contentStream.Write(buffer, 0, n);
                                }
                                // The body is decoded as UTF-8 whatever charset the reply
                                // declares.
                                body = System.Text.Encoding.UTF8.GetString(contentStream.ToArray());
                            }

                            if (!response.IsSuccessStatusCode)
                            {
                                // The body's JSON error field is checked before the status code,
                                // so a matching error value wins over 401, 403 or 429. If the body
                                // is not JSON, the empty catch keeps the default message.
                                var message = StringTable.nc();
                                try
                                {
                                    var json = JsonReader.ParseDictionary(body);
                                    var error = JsonReader.GetString(json, StringTable.Ek());
                                    if (error == StringTable.sY())
                                    {
                                        message = StringTable.CachedString181();
                                    }
                                    else if (error == StringTable.sy())
                                    {
                                        message = StringTable.dz();
                                    }
                                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                                    {
                                        message = StringTable.eI();
                                    }
                                    else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                                    {
                                        message = StringTable.EG();
                                    }
                                    else if (response.StatusCode == (System.Net.HttpStatusCode)429)
                                    {
                                        message = StringTable.CachedString79();
                                    }
                                }
                                catch { }
                                throw new SessionException(message);
                            }

                            // Only success bodies reach here, and a parse failure propagates to
                            // the caller.
                            return JsonReader.ParseDictionary(body);
                        }
                    }
                }
            }
        }
    }

    internal static class AuthFlow
    {
        /// <summary>
        /// The kind key must hold one of two accepted values, or the call throws. The result holds
        /// only the required keys for that kind, so any extra input keys are dropped. A required
        /// key that is missing or empty also throws, with the same message as a bad kind.
        /// </summary>
        internal static Dictionary<string, string> ValidateFields(Dictionary<string, string> fields)
        {
            var result = new Dictionary<string, string>();
            if (!fields.TryGetValue(StringTable.Ee(), out string kind) || (kind != StringTable.EF() && kind != StringTable.Ef()))
            {
                throw new SessionException(StringTable.EG());
            }

            var requiredKeys = kind == StringTable.EF()
                ? new[] { StringTable.Ee(), StringTable.Eg(), StringTable.EH(), StringTable.Eh() }
                : new[] { StringTable.Ee(), StringTable.Ef() };

            foreach (var key in requiredKeys)
            {
                if (!fields.TryGetValue(key, out var value) || string.IsNullOrEmpty(value))
                {
                    throw new SessionException(StringTable.EG());
                }
                result[key] = value;
            }

            return result;
        }

        internal static async Task<Dictionary<string, object>> RequestTokenAsync(Dictionary<string, string> fields, CancellationToken cancel)
        {
            // The session is checked before the fields are validated, so a missing or invalid
            // session is reported even when the fields are also bad. The session's Access value
            // becomes the authorization token.
            var credentials = global::ActionBar.OAuthClient.Instance.GetSession();
            if (credentials == null || !global::ActionBar.OAuthClient.Instance.HasValidSession())
            {
                throw new SessionException(StringTable.CachedString181());
            }

            return await TokenRequester.PostFormAsync(StringTable.sZ(), AuthFlow.ValidateFields(fields), credentials.Access, cancel);
        }
    }

    public sealed class LoopbackListener : IDisposable
    {
        private readonly System.Net.Sockets.TcpListener listener;
        private readonly string expectedState;
        private readonly string callbackPath;
        public readonly string Redirect;

        public LoopbackListener(string state)
        {
            expectedState = state;
            // The path embeds a value from OAuthFlow.CreateCodeVerifier. TryValidateRedirect
            // requires an exact AbsolutePath match, so only requests to this listener's own path
            // are accepted.
            callbackPath = StringTable.EI() + OAuthFlow.CreateCodeVerifier() + StringTable.Ei();
            listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            // The backlog allows three pending connections. LocalEndpoint is read after Start so
            // Redirect carries the port actually assigned.
            listener.Start(3);
            Redirect = StringTable.EJ() + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port + callbackPath;
        }

        /// <summary>
        /// Host, port and path must match the redirect, and the scheme must match a fixed string.
        /// Parsing new Uri(redirect) happens outside the try, so a malformed redirect throws
        /// instead of returning false.
        /// </summary>
        public static bool TryValidateRedirect(Uri callbackUri, string redirect, string state, out string code, out string errorText)
        {
            code = StringTable.CachedString3();
            errorText = StringTable.CachedString3();
            var expected = new Uri(redirect);
            if (callbackUri.Host != expected.Host || callbackUri.Port != expected.Port || callbackUri.AbsolutePath != expected.AbsolutePath || callbackUri.Scheme != StringTable.Ej())
            {
                return false;
            }

            var query = new Dictionary<string, string>();
            try
            {
                foreach (var pair in callbackUri.Query.TrimStart('?').Split('&'))
                {
                    var parts = pair.Split(new[] { '=' }, 2);
                    var name = Uri.UnescapeDataString(parts[0]);
                    // A repeated parameter name rejects the whole callback. This keeps two
                    // conflicting state or code values from being silently resolved.
                    if (query.ContainsKey(name))
                    {
                        return false;
                    }
                    // Plus signs are turned into spaces before unescaping, following form
                    // encoding.
                    query[name] = parts.Length == 2
                        ? Uri.UnescapeDataString(parts[1].Replace('+', ' '))
                        : StringTable.CachedString3();
                }

                if (!query.TryGetValue(StringTable.EK(), out var receivedState) || receivedState != state)
                {
                    return false;
                }

                // TryGetValue sets the out value to null when the key is absent, which is why the
                // check below applies the null-coalescing fallback.
                query.TryGetValue(StringTable.Eg(), out code);
                query.TryGetValue(StringTable.Ek(), out errorText);

                // Because && binds tighter than ||, this means (the code is 1 to 4096 chars) or
                // (the error text is non-empty). A 5000-char code with no error returns false.
                return (code ?? StringTable.CachedString3()).Length > 0 && (code ?? StringTable.CachedString3()).Length <= 4096
                    || (errorText ?? StringTable.CachedString3()).Length > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the code from the first valid callback, or throws SessionException if that
        /// callback carried an error. Invalid or unreadable requests get a reply, and the loop
        /// waits for the next connection. Cancellation stops the listener so the pending accept
        /// fails, and the catch turns that failure into OperationCanceledException.
        /// </summary>
        public async Task<string> WaitForCodeAsync(System.Threading.CancellationToken cancel)
        {
            using (cancel.Register(StopListener))
            {
                while (true)
                {
                    System.Net.Sockets.TcpClient client;
                    cancel.ThrowIfCancellationRequested();
                    try { client = await listener.AcceptTcpClientAsync(); }
                    catch { cancel.ThrowIfCancellationRequested(); throw; }
                    using (client)
                    using (var clientRegistration = cancel.Register(() => { client.Close(); }))
                    using (var stream = client.GetStream())
                    {
                        var requestText = StringTable.CachedString3();
                        // Reading one byte at a time stops exactly at the end-of-head marker and
                        // never consumes past it. Each byte is cast straight to a char, and the
                        // text is capped at 8192 chars.
                        var readBuffer = new byte[1];
                        using (var timeoutCts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(cancel))
                        {
                            // Each connection gets 8 seconds. When the time runs out the client is
                            // closed, the pending read fails, and the catch moves on to the next
                            // connection unless the caller cancelled.
                            timeoutCts.CancelAfter(TimeSpan.FromSeconds(8));
                            var readCount = 0;
                            using (timeoutCts.Token.Register(() => { client.Close(); }))
                            {
                                try
                                {
                                    while (requestText.Length < 8192 && !requestText.EndsWith(StringTable.sz(), StringComparison.Ordinal))
                                    {
                                        readCount = await stream.ReadAsync(readBuffer, 0, 1, timeoutCts.Token);
                                        if (readCount == 0)
                                        {
                                            break;
                                        }
                                        requestText += (char)readBuffer[0];
                                    }
                                }
                                catch
                                {
                                    cancel.ThrowIfCancellationRequested();
                                    // Continue leaves the using blocks, so the timed-out client is
                                    // disposed before the next accept.
                                    continue;
                                }
                            }
                        }

                        var requestLine = requestText.Split('\n')[0].Trim();
                        var requestParts = requestLine.Split(' ');
                        var code = StringTable.CachedString3();
                        var errorText = StringTable.CachedString3();
                        // Only the request line is used, and it must split into exactly three
                        // space-separated parts. The URI is rebuilt from the redirect prefix and
                        // this listener's own port, so only the path and query come from the
                        // client.
                        bool isValid = requestParts.Length == 3
                            && requestParts[0] == StringTable.TA()
                            && requestParts[1].StartsWith(StringTable.Ei())
                            && Uri.TryCreate(StringTable.EJ() + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port + requestParts[1], UriKind.Absolute, out var callbackUri)
                            && TryValidateRedirect(callbackUri, Redirect, expectedState, out code, out errorText);

                        var responseStatus = isValid ? StringTable.TB() : StringTable.Ta();
                        var responseBytes = Encoding.UTF8.GetBytes(responseStatus);
                        // Content-Length is the UTF-8 byte count of the body, not its char count.
                        var headerBytes = Encoding.ASCII.GetBytes(
                            string.Concat(
                                StringTable.Tb(),
                                isValid ? StringTable.Tc() : StringTable.TC(),
                                StringTable.TD(),
                                responseBytes.Length,
                                StringTable.sz())
                        );
                        // Write failures are ignored, so a browser that disconnects early does not
                        // change the result.
                        try
                        {
                            await stream.WriteAsync(headerBytes, 0, headerBytes.Length, cancel);
                            await stream.WriteAsync(responseBytes, 0, responseBytes.Length, cancel);
                        }
                        catch
                        {
                        }

                        // An invalid request falls through to the next loop pass, so a stray
                        // request does not end the wait.
                        if (isValid)
                        {
                            if (!string.IsNullOrEmpty(errorText))
                            {
                                throw new SessionException(StringTable.CachedString67());
                            }
                            return code;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stopping the listener makes any pending AcceptTcpClientAsync fail.
        /// </summary>
        public void Dispose()
        {
            listener.Stop();
        }

        /// <summary>
        /// Registered as the cancellation callback in WaitForCodeAsync.
        /// </summary>
        private void StopListener()
        {
            listener.Stop();
        }
    }
}
