/*
 * Wraps authenticated calls to a remote API on top of OAuthClient. CallMethodAsync accepts only
 * method names in allowedMethods and takes its credentials from the current session. The session
 * checks send the device id from GetDeviceId, which is created once, stored in a file under
 * Program.DataDir and then served from a static cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using App;
using Localization;

namespace ActionBar
{
    internal static class ApiClient
    {
        internal static readonly string[] allowedMethods = { StringTable.OB(), StringTable.Ob(), StringTable.OC(), StringTable.Oc(), StringTable.OD() };

        internal static async Task<Dictionary<string, object>> CallMethodAsync(string method, object body, CancellationToken cancel)
        {
            if (!IsWhitelisted(method)) throw new SessionException(StringTable.uH());
            Session session = OAuthClient.Instance.GetSession();
            if (session == null) throw new SessionException(StringTable.CachedString181());
            object result = await OAuthClient.SendApiRequestAsync(StringTable.ug() + method, StringTable.uJ(), body, session.Access, cancel);
            // A reply that is not a JSON object comes back as null rather than throwing.
            return result as Dictionary<string, object>;
        }

        internal static bool IsWhitelisted(string c) { return Array.IndexOf(allowedMethods, c) >= 0; }

        private static string cachedDeviceId;
        internal static string GetDeviceId()
        {
            if (cachedDeviceId != null) return cachedDeviceId;
            string path = Path.Combine(Program.DataDir, StringTable.Oa());
            string text = StringTable.CachedString3();
            // A missing or unreadable file is ignored, and the remaining text is kept only if it
            // parses as a GUID.
            try { text = File.ReadAllText(path); } catch { }
            Guid id;
            if (!Guid.TryParse(text, out id))
            {
                // Unparsable content is replaced by a fresh GUID that is written back, so a
                // corrupted file yields a new device id.
                id = Guid.NewGuid();
                Directory.CreateDirectory(Program.DataDir);
                File.WriteAllText(path, id.ToString());
            }
            return cachedDeviceId = id.ToString();
        }

        internal static async Task<bool> CheckSessionAsync(Session session, CancellationToken cancel)
        {
            object response = await OAuthClient.SendApiRequestAsync(StringTable.uq(), StringTable.uJ(), new
            {
                device = GetDeviceId(),
                appVersion = typeof(Program).Assembly.GetName().Version.ToString(),
                bootMode = Program.ControlMode ? StringTable.oA() : StringTable.uR()
            }, session.Access, cancel);
            Dictionary<string, object> result = response as Dictionary<string, object>;
            object ok, trusted;
            // Only a boolean true under the first key passes; a missing key, a non-boolean value
            // or false all count as an invalid session.
            if (result == null || !result.TryGetValue(StringTable.ur(), out ok) || !(ok is bool) || !(bool)ok) throw new SessionException(StringTable.nD());
            // The second flag defaults to false when it is absent or not a boolean.
            return result.TryGetValue(StringTable.Oo(), out trusted) && trusted is bool && (bool)trusted;
        }

        internal static async Task KeepSessionAliveAsync(Session session)
        {
            if (session == null) return;
            try
            {
                // The three-second timeout bounds the ping, and the empty catch swallows every
                // failure, including cancellation.
                using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(3)))
                    await OAuthClient.SendApiRequestAsync(StringTable.uS(), StringTable.uJ(), new { device = GetDeviceId() }, session.Access, cts.Token);
            }
            catch { }
        }
    }
}
