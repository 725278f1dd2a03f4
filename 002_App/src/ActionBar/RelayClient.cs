/*
 * Keeps one WebSocket connection to a local endpoint on a configurable port and proves a password
 * through a salted SHA-256 challenge. It then holds a snapshot of a label and a list of item
 * names, which callers read through state and status and hear about through the changed handlers.
 * ConnectAsync opens the socket, performs the handshake and starts ListenAsync. ListenAsync hands
 * op 7 replies to the waiters that RequestAsync registers, and it turns op 5 events into either a
 * direct label update or a background refresh. RunPeriodicCheck is called repeatedly: it refreshes
 * at most every fifteen seconds while connected and retries the connection at most every five
 * seconds while disconnected. Every failure path goes through Reset, which drops the socket,
 * cancels waiting requests and clears the snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using App;
using App.Core;
using Localization;

namespace ActionBar {
    /// <summary>
    /// Connection, request routing and the stored secret all live here; the instance fields are
    /// touched from UI calls and from socket continuations alike.
    /// </summary>
    internal sealed class RelayClient : IDisposable {
        /// <summary>
        /// ConnectAsync takes this lock with a zero timeout, so a second concurrent connect returns
        /// at once instead of queueing; RunPeriodicCheck reads CurrentCount to skip while a connect
        /// is running.
        /// </summary>
        private readonly SemaphoreSlim connectLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Serializes SendAsync, since a ClientWebSocket permits only one outstanding send at a
        /// time.
        /// </summary>
        private readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
        private readonly object pendingLock = new object();
        /// <summary>
        /// Maps request id to its waiter, guarded by pendingLock; RequestAsync adds and removes
        /// entries, ListenAsync completes them and Reset cancels them.
        /// </summary>
        private readonly Dictionary<string, TaskCompletionSource<Dictionary<string, object>>> pending =
            new Dictionary<string, TaskCompletionSource<Dictionary<string, object>>>();

        private ClientWebSocket socket;
        private CancellationTokenSource cts;
        private bool disposed;
        /// <summary>
        /// Used as 0/1 flags through Interlocked: refreshing marks a refresh in flight, and
        /// refreshPending records that another refresh was asked for meanwhile.
        /// </summary>
        private int refreshing;
        private int refreshPending;
        private DateTime nextConnectAttempt;
        private DateTime nextRefresh;
        /// <summary>
        /// Multicast handler, updated only by the compare-and-swap loops in AddChanged and
        /// RemoveChanged.
        /// </summary>
        private Action changed;

        internal string status = StringTable.CachedString2();
        /// <summary>
        /// Replaced as a whole object instead of being mutated, so a reader never sees a label from
        /// one refresh paired with items from another.
        /// </summary>
        internal Options state = new Options();
        /// <summary>
        /// Volatile because socket continuations write it and other threads read it without a lock.
        /// </summary>
        internal volatile bool isConnected;

        /// <summary>
        /// DPAPI with the fixed entropy bytes and CurrentUser scope, so only the same Windows user
        /// with the same entropy can decrypt the result.
        /// </summary>
        internal static byte[] Protect(string text) {
            return ProtectedData.Protect(Encoding.UTF8.GetBytes(text), entropy, DataProtectionScope.CurrentUser);
        }

        private static string SecretPath {
            get { return Path.Combine(Program.DataDir, StringTable.CachedString1262()); }
        }

        internal static string Unprotect(byte[] data) {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, entropy, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Gives the CachedString3 fallback both when the file is absent and on any read or decrypt
        /// failure, so callers never see an exception.
        /// </summary>
        internal static string LoadSecret() {
            try {
                return File.Exists(SecretPath) ? Unprotect(File.ReadAllBytes(SecretPath)) : StringTable.CachedString3();
            } catch { return StringTable.CachedString3(); }
        }

        /// <summary>
        /// Reads a JSON settings file under roaming AppData and rejects files larger than 64 KiB.
        /// It returns false when the enabling flag is missing or false. The port stays 4455 when
        /// its key is absent, and the password is read only when the auth flag is true. On false
        /// the out values may already be partly set, so callers should ignore them.
        /// </summary>
        internal static bool TryLoadConfig(out int port, out string password) {
            port = 4455;
            password = StringTable.CachedString3();
            try {
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringTable.CachedString1263(), StringTable.CachedString1264(), StringTable.CachedString1265(), StringTable.CachedString1266());
                if (!File.Exists(path) || new FileInfo(path).Length > 65536L) {
                    return false;
                }

                var data = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(File.ReadAllText(path));
                object value;
                if (!data.TryGetValue(StringTable.CachedString1267(), out value) || !Convert.ToBoolean(value)) {
                    return false;
                }

                if (data.TryGetValue(StringTable.CachedString1268(), out value)) {
                    port = Convert.ToInt32(value);
                }

                var flag = data.TryGetValue(StringTable.CachedString1269(), out value) && Convert.ToBoolean(value);
                password = flag ? GetString(data, StringTable.CachedString1270()) : StringTable.CachedString3();
                // An out-of-range value, for example 70000 or 0, makes the result false even
                // though port was assigned.
                return port > 0 && port <= 65535;
            } catch {
                return false;
            }
        }

        internal static void SaveSecret(string secret) {
            Directory.CreateDirectory(Program.DataDir);
            File.WriteAllBytes(SecretPath, Protect(secret));
        }

        /// <summary>
        /// Never returns null: a null, a list or any other non-dictionary value becomes an empty
        /// dictionary, so later lookups simply miss.
        /// </summary>
        private static Dictionary<string, object> AsDictionary(object value) {
            Dictionary<string, object> result;
            if ((result = value as Dictionary<string, object>) == null) {
                result = new Dictionary<string, object>();
            }

            return result;
        }

        private static string GetString(Dictionary<string, object> data, string key) {
            object value;
            if (!data.TryGetValue(key, out value)) {
                return StringTable.CachedString3();
            }
            return Convert.ToString(value);
        }

        /// <summary>
        /// Two rounds: secret = base64(SHA256(password + salt)), then the result is
        /// base64(SHA256(secret + challenge)); both strings are UTF-8 encoded before hashing.
        /// </summary>
        internal static string ComputeHandshakeHash(string password, string salt, string challenge) {
            using (var sha256 = SHA256.Create()) {
                var text = Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(password + salt)));
                return Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(text + challenge)));
            }
        }

        /// <summary>
        /// Lock-free add: if another thread replaced changed between the read and the exchange,
        /// CompareExchange returns that newer value and the loop recombines against it.
        /// </summary>
        internal void AddChanged(Action handler) {
            Action current = changed;
            Action previous;
            do {
                previous = current;
                Action combined = (Action)Delegate.Combine(previous, handler);
                current = Interlocked.CompareExchange(ref changed, combined, previous);
            } while ((object)current != previous);
        }

        internal void RemoveChanged(Action handler) {
            Action current = changed;
            Action previous;
            do {
                previous = current;
                Action remaining = (Action)Delegate.Remove(previous, handler);
                current = Interlocked.CompareExchange(ref changed, remaining, previous);
            } while ((object)current != previous);
        }

        private static readonly byte[] entropy = Encoding.UTF8.GetBytes(StringTable.CachedString1271());

        /// <summary>
        /// Throws ArgumentException for ports outside 1–65535. Every failure after the lock is
        /// taken resets the connection and is rethrown wrapped in InvalidOperationException.
        /// </summary>
        internal async Task ConnectAsync(int port, string password) {
            if (port < 1 || port > 65535) {
                throw new ArgumentException(StringTable.CachedString2108());
            }

            if (!await connectLock.WaitAsync(0)) {
                return;
            }

            try {
                // Drops any previous socket, token source and waiters before opening a new
                // connection.
                Reset();
                if (!disposed) {
                    nextConnectAttempt = DateTime.UtcNow.AddSeconds(5.0);
                    status = StringTable.CachedString483();
                    OnChanged();
                    var ws = new ClientWebSocket();
                    // A null proxy makes the connection to the local port go directly and not
                    // through a system proxy.
                    ws.Options.Proxy = null;
                    ws.Options.KeepAliveInterval = TimeSpan.FromSeconds(20.0);
                    socket = ws;
                    cts = new CancellationTokenSource();
                    var token = cts.Token;
                    // The linked token adds a six-second limit over the connect and both handshake
                    // messages, while Reset cancelling cts still aborts them earlier.
                    var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(new CancellationToken[] {
                        token
                    });
                    try {
                        linkedCts.CancelAfter(6000);
                        await ws.ConnectAsync(new Uri(StringTable.CachedString2109() + port), linkedCts.Token).ConfigureAwait(false);
                        var hello = await ReceiveAsync(ws, linkedCts.Token).ConfigureAwait(false);
                        // The first message must carry op 0, otherwise the handshake is rejected.
                        if (Convert.ToInt32(hello[StringTable.CachedString2110()]) != 0) {
                            throw new InvalidDataException();
                        }

                        var helloData = AsDictionary(hello[StringTable.CachedString2111()]);
                        var identify = new Dictionary<string, object> {
                            {
                                StringTable.CachedString2112(),
                                1
                            },
                            {
                                StringTable.CachedString2113(),
                                5
                            }
                        };

                        object authBlock;
                        // The hash is added only when the first message carries an auth block;
                        // otherwise the identify message goes out without it.
                        if (helloData.TryGetValue(StringTable.CachedString2114(), out authBlock)) {
                            var auth = AsDictionary(authBlock);
                            identify[StringTable.CachedString2114()] = ComputeHandshakeHash(password, GetString(auth, StringTable.CachedString2115()), GetString(auth, StringTable.CachedString2116()));
                        }

                        await SendAsync(ws, new OperationPair<int, Dictionary<string, object>>(1, identify), linkedCts.Token).ConfigureAwait(false);
                        var identified = await ReceiveAsync(ws, linkedCts.Token).ConfigureAwait(false);
                        // The reply to identify must carry op 2.
                        if (Convert.ToInt32(identified[StringTable.CachedString2110()]) != 2) {
                            throw new InvalidDataException();
                        }
                    } finally {
                        linkedCts?.Dispose();
                    }

                    // If Reset or another connect replaced socket during the handshake, this
                    // socket is stale and is not marked connected.
                    if (!disposed && socket == ws) {
                        isConnected = true;
                        status = StringTable.CachedString783();
                        // Not awaited: the listen loop runs until the token is cancelled or a
                        // receive fails.
                        ListenAsync(ws, token);
                        // A failing first refresh lands in the catch below, so the connection is
                        // reset and the caller gets the wrapped exception.
                        await RefreshAsync().ConfigureAwait(false);
                        OnChanged();
                    }
                }
            } catch (Exception innerException) {
                if (!disposed) {
                    Reset();
                    status = StringTable.CachedString65();
                    OnChanged();
                }

                // Rethrows even after dispose; only the state cleanup is skipped in that case.
                throw new InvalidOperationException(StringTable.CachedString2117(), innerException);
            } finally {
                connectLock.Release();
            }
        }

        /// <summary>
        /// Serialization happens before the lock is taken, so the lock is held only for the network
        /// send.
        /// </summary>
        private async Task SendAsync(ClientWebSocket ws, object message, CancellationToken token) {
            var array = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(message));
            await sendLock.WaitAsync(token).ConfigureAwait(false);
            try {
                await ws.SendAsync(new ArraySegment<byte>(array), WebSocketMessageType.Text, true, token).ConfigureAwait(false);
            } finally {
                sendLock.Release();
            }
        }

        /// <summary>
        /// Gathers frames until EndOfMessage. Any non-text frame, including a close frame, throws.
        /// The running total is capped at 1 MiB: for example, after 1,044,480 bytes an 8,192-byte
        /// frame would exceed 1,048,576 and throws InvalidDataException.
        /// </summary>
        private static async Task<Dictionary<string, object>> ReceiveAsync(ClientWebSocket ws, CancellationToken token) {
            using (var memoryStream = new MemoryStream()) {
                WebSocketReceiveResult webSocketReceiveResult;
                var array = new byte[8192];
                do {
                    webSocketReceiveResult = await ws.ReceiveAsync(new ArraySegment<byte>(array), token).ConfigureAwait(false);
                    if (webSocketReceiveResult.MessageType != WebSocketMessageType.Text) {
                        throw new IOException(StringTable.CachedString357());
                    }

                    if (memoryStream.Length + webSocketReceiveResult.Count > 1048576L) {
                        throw new InvalidDataException();
                    }

                    memoryStream.Write(array, 0, webSocketReceiveResult.Count);
                }
                while (!webSocketReceiveResult.EndOfMessage);
                return new JavaScriptSerializer {
                    MaxJsonLength = 1048576
                }.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(memoryStream.ToArray()));
            }
        }

        /// <summary>
        /// Any exception, including cancellation, ends the loop; the connection is reset only if
        /// this socket is still current and the client is not disposed.
        /// </summary>
        private async Task ListenAsync(ClientWebSocket ws, CancellationToken token) {
            while (!token.IsCancellationRequested) {
                try {
                    var message = await ReceiveAsync(ws, token).ConfigureAwait(false);
                    var op = Convert.ToInt32(message[StringTable.CachedString2110()]);
                    var data = AsDictionary(message[StringTable.CachedString2111()]);
                    // Replies whose id has no waiter, for example because it already timed out,
                    // are dropped.
                    if (op == 7) {
                        var requestId = GetString(data, StringTable.CachedString939());
                        TaskCompletionSource<Dictionary<string, object>> waiter;
                        lock (pendingLock) {
                            pending.TryGetValue(requestId, out waiter);
                        }

                        // Completed outside the lock; because the waiter runs continuations
                        // asynchronously, the requester's code does not run on this loop.
                        waiter?.TrySetResult(data);
                    } else if (op == 5) {
                        var eventType = GetString(data, StringTable.CachedString2118());
                        // This event type updates only the label and keeps the current Items,
                        // without a round trip.
                        if (eventType == StringTable.CachedString2119()) {
                            var eventData = AsDictionary(data[StringTable.CachedString2120()]);
                            state = new Options {
                                Items = state.Items,
                                Label = GetString(eventData, StringTable.CachedString2121())
                            };
                            OnChanged();
                        } else if (eventType == StringTable.CachedString2122() || eventType == StringTable.CachedString2123() || eventType == StringTable.CachedString2124() || eventType == StringTable.CachedString2125() || eventType == StringTable.CachedString2126()) {
                            RefreshInBackground();
                        }
                    }
                } catch {
                    if (socket == ws && !disposed) {
                        Reset();
                        status = StringTable.CachedString65();
                        OnChanged();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Throws IOException when not connected. The reply must arrive within five seconds and
        /// report success, otherwise TimeoutException or InvalidOperationException is thrown.
        /// </summary>
        internal async Task<Dictionary<string, object>> RequestAsync(string type, object data = null) {
            if (!isConnected || socket == null) {
                throw new IOException(StringTable.CachedString2127());
            }

            var ws = socket;
            var token = cts.Token;
            var requestId = Guid.NewGuid().ToString(StringTable.CachedString975());
            var waiter = new TaskCompletionSource<Dictionary<string, object>>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (pendingLock) {
                pending[requestId] = waiter;
            }

            try {
                // Sent as op 6; a null data argument is replaced by an EmptyMarker so the payload
                // is never null.
                await SendAsync(ws, new OperationPair<int, RequestEnvelope<string, string, object>>(6,
                    new RequestEnvelope<string, string, object>(type, requestId, data ?? new EmptyMarker())), token).ConfigureAwait(false);
                // If the delay finishes first, including when Reset cancels the token, the call
                // throws TimeoutException.
                var finished = await Task.WhenAny(new Task[] {
                    waiter.Task,
                    Task.Delay(5000, token)
                }).ConfigureAwait(false);
                if (finished != waiter.Task) {
                    throw new TimeoutException();
                }

                // Throws TaskCanceledException if Reset cancelled the waiter.
                var response = await waiter.Task.ConfigureAwait(false);
                var requestStatus = AsDictionary(response[StringTable.CachedString2128()]);
                // The reply's status block must contain the flag and it must be true.
                if (!requestStatus.ContainsKey(StringTable.CachedString940()) || !Convert.ToBoolean(requestStatus[StringTable.CachedString940()])) {
                    throw new InvalidOperationException(StringTable.CachedString2129());
                }

                object value;
                // A reply with no data block yields an empty dictionary, not null.
                return response.TryGetValue(StringTable.CachedString2130(), out value) ? AsDictionary(value) : new Dictionary<string, object>();
            } finally {
                // Removal in finally means a reply arriving after a timeout or failure finds no
                // waiter.
                lock (pendingLock) {
                    pending.Remove(requestId);
                }
            }
        }

        /// <summary>
        /// Coalesces calls: if refresh A is running and calls B and C arrive, both only set
        /// refreshPending, and exactly one further refresh runs after A finishes.
        /// </summary>
        internal async Task RefreshAsync() {
            if (!isConnected) {
                return;
            }

            if (Interlocked.CompareExchange(ref refreshing, 1, 0) != 0) {
                Interlocked.Exchange(ref refreshPending, 1);
                return;
            }

            try {
                var response = await RequestAsync(StringTable.CachedString2131(), null).ConfigureAwait(false);
                var source = response.TryGetValue(StringTable.CachedString2132(), out object value) ? (value as IEnumerable) : null;
                var list = new List<string>();
                if (source != null) {
                    foreach (var scene in source) {
                        var name = GetString(AsDictionary(scene), StringTable.CachedString2121());
                        // Keeps names of 1 to 1024 characters, drops duplicates and keeps the
                        // reply's order.
                        if (name.Length > 0 && name.Length <= 1024 && !list.Contains(name)) {
                            list.Add(name);
                        }
                    }
                }

                state = new Options {
                    Label = GetString(response, StringTable.CachedString2133()),
                    Items = list.ToArray()
                };
                OnChanged();
            } finally {
                Interlocked.Exchange(ref refreshing, 0);
                // The queued refresh runs only if the connection is still up.
                if (Interlocked.Exchange(ref refreshPending, 0) != 0 && isConnected) {
                    RefreshInBackground();
                }
            }
        }

        /// <summary>
        /// Async void, so every exception must be caught here; any refresh failure is treated as a
        /// lost connection.
        /// </summary>
        private async void RefreshInBackground() {
            try {
                await RefreshAsync();
            } catch {
                if (!disposed) {
                    Reset();
                    status = StringTable.CachedString65();
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Names not in the current list are ignored without a request; after a switch the snapshot
        /// is reloaded.
        /// </summary>
        internal async Task SwitchSceneAsync(string name) {
            if (state.Items.Contains(name)) {
                await RequestAsync(StringTable.CachedString2134(), new SceneNameHolder<string>(name));
                await RefreshAsync();
            }
        }

        /// <summary>
        /// Copying to a local prevents a handler removed between the null check and the call from
        /// causing a null invocation; handlers run on the calling thread.
        /// </summary>
        private void OnChanged() {
            var handler = changed;
            if (handler != null) {
                handler();
            }
        }

        /// <summary>
        /// Async void: connection errors are swallowed here because ConnectAsync has already set
        /// status.
        /// </summary>
        internal async void RunPeriodicCheck(AppSettings settings) {
            if (!disposed && settings.ObsEnabled) {
                if (isConnected) {
                    if (DateTime.UtcNow >= nextRefresh) {
                        nextRefresh = DateTime.UtcNow.AddSeconds(15.0);
                        RefreshInBackground();
                    }
                } else if (!(DateTime.UtcNow < nextConnectAttempt) && connectLock.CurrentCount != 0) {
                    nextConnectAttempt = DateTime.UtcNow.AddSeconds(5.0);
                    try {
                        await ConnectAsync(settings.ObsPort, LoadSecret());
                    } catch {
                    }
                }
            }
        }

        /// <summary>
        /// Each field is set to null before its old object is cancelled or aborted, so code that
        /// compares socket to its own copy treats the old socket as stale.
        /// </summary>
        internal void Reset() {
            isConnected = false;
            var cancellationTokenSource = cts;
            cts = null;
            if (cancellationTokenSource != null) {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }

            var clientWebSocket = socket;
            socket = null;
            if (clientWebSocket != null) {
                clientWebSocket.Abort();
                clientWebSocket.Dispose();
            }

            // Cancelling the waiters makes every RequestAsync still waiting end with cancellation
            // instead of waiting for its five-second timeout.
            lock (pendingLock) {
                foreach (var item in pending.Values) {
                    item.TrySetCanceled();
                }

                pending.Clear();
            }

            // Also clears the snapshot and status; callers that report an error set status again
            // afterwards.
            state = new Options();
            status = StringTable.CachedString2();
        }

        /// <summary>
        /// disposed is set first, so the catch blocks elsewhere skip their own Reset and status
        /// update once teardown begins.
        /// </summary>
        public void Dispose() {
            disposed = true;
            Reset();
            changed = null;
        }
    }
}
