/*
 * Signs a user in to a Gmail account through a browser-based OAuth authorization with PKCE, keeps
 * and refreshes the resulting tokens, and turns Gmail message JSON into MailMessage objects from
 * which a verification code can be picked out. OAuthFlow builds the authorization URL, waits on a
 * LoopbackListener for the code, exchanges it through AuthFlow.RequestTokenAsync and validates the
 * reply in ToTokenInfo. AccountSession starts from TokenStore.Load, and each successful sign-in or
 * refresh is persisted with TokenStore.Store before it replaces the in-memory token. MessageParser
 * walks a message's MIME part tree, prefers plain-text bodies over HTML, and scores code-like runs
 * by how close they sit to keyword matches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Localization;
using ActionBar;
namespace App
{
    /// <summary>
    /// OAuth 2.0 + PKCE (RFC 7636). The user grants consent and Google redirects the browser to THIS machine's loopback listener with the authorization code — so no client secret and no hosted server are involved. PKCE's verifier is what makes the code useless to anyone else.
    /// </summary>
    public static class OAuthFlow
    {
        /// <summary>
        /// Read-only by design. Narrowing the scope doesn't just limit overreach, it makes review far more tractable.
        /// </summary>
        public const string Scope = "https://www.googleapis.com/auth/gmail.readonly";
        /// <summary>S256 transform per RFC 7636: BASE64URL-ENCODE(SHA256(verifier)), no padding.</summary>
        public static string ToBase64Url (byte [] bytes)
        {
            // Padding '=' is removed, '+' becomes '-' and '/' becomes '_'. For example 32 bytes
            // encode to 44 Base64 characters ending in one '=', leaving 43.
            return Convert.ToBase64String (bytes).TrimEnd (new char [] { '=' }).Replace ('+', '-').Replace ('/', '_');
        }
        /// <summary>43+ chars. RNGCryptoServiceProvider, never System.Random. Verifier entropy is what makes the code useless to an interceptor.</summary>
        public static string CreateCodeVerifier ()
        {
            // 32 random bytes give exactly 43 URL-safe characters after ToBase64Url.
            byte [] bytes = new byte [32];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create ()) { rng.GetBytes (bytes); }
            return ToBase64Url (bytes);
        }
        public static string CreateCodeChallenge (string verifier)
        {
            // The challenge is the SHA-256 digest of the verifier's ASCII bytes, encoded the same
            // way, so a 32-byte digest is also 43 characters. Only this challenge goes into the
            // URL, while the verifier itself is sent later in the token request, so both must come
            // from the same string.
            using (SHA256 sha = SHA256.Create ()) { return ToBase64Url (sha.ComputeHash (Encoding.ASCII.GetBytes (verifier))); }
        }
        public static string BuildAuthorizationUrl (ClientCredentials client, string redirect, string state, string verifier)
        {
            Dictionary<string, string> query = new Dictionary<string, string> { { StringTable.EA (), client.ClientId }, { StringTable.Eh (), redirect }, { StringTable.EL (), StringTable.Eg () }, { StringTable.El (), StringTable.EM () }, { StringTable.EK (), state }, { StringTable.Em (), CreateCodeChallenge (verifier) }, { StringTable.EN (), StringTable.En () }, { StringTable.EO (), StringTable.CachedString272 () }, { StringTable.Eo (), StringTable.EP () } };
            string baseUrl = StringTable.Ep ();
            string separator = StringTable.EQ ();
            // Each key and value is escaped with Uri.EscapeDataString, joined by StringTable.Er()
            // and separated by StringTable.EQ(); nothing is inserted between baseUrl and the first
            // pair.
            return baseUrl + String.Join (separator, query.Select ((KeyValuePair<string, string> pair) => Uri.EscapeDataString (pair.Key) + StringTable.Er () + Uri.EscapeDataString (pair.Value)));
        }
        public static async Task<AuthTokens> AuthorizeAsync (ClientCredentials client, CancellationToken cancel)
        {
            // Two independent random values: state goes into the URL and to the listener, and the
            // verifier stays in this method until the token request.
            string state = CreateCodeVerifier ();
            string verifier = CreateCodeVerifier ();
            // The listener exists before the browser opens so its Redirect is known for the URL,
            // and the using block disposes it after the exchange or on any exception or
            // cancellation.
            using (LoopbackListener listener = new LoopbackListener (state))
            {
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo (BuildAuthorizationUrl (client, listener.Redirect, state, verifier));
                // UseShellExecute hands the URL to the operating system's default browser;
                // Process.Start returns at once and consent happens outside this process.
                startInfo.UseShellExecute = true; System.Diagnostics.Process.Start (startInfo);
                // Suspends until the listener yields an authorization code or cancel fires.
                string authCode = await listener.WaitForCodeAsync (cancel);
                // The same redirect sent in the authorization URL is sent again here together with
                // the verifier.
                Dictionary<string, object> response = await AuthFlow.RequestTokenAsync (new Dictionary<string, string> { { StringTable.EA (), client.ClientId }, { StringTable.Eg (), authCode }, { StringTable.EH (), verifier }, { StringTable.Eh (), listener.Redirect }, { StringTable.Ee (), StringTable.EF () } }, cancel);
                // With no previous tokens, a reply lacking a refresh token makes ToTokenInfo
                // throw; Email is left for SignInAsync to fill.
                return ToTokenInfo (response, null);
            }
        }
        /// <summary>
        /// Google omits refresh_token on a refresh response, so it is carried over.
        /// </summary>
        public static AuthTokens ToTokenInfo (Dictionary<string, object> response, AuthTokens previous)
        {
            string access = JsonReader.GetString (response, StringTable.Eq ());
            string refresh = JsonReader.GetString (response, StringTable.Ef ());
            string scope = JsonReader.GetString (response, StringTable.El ());
            int expiresIn;
            // The reply is rejected when the access token is under 10 or over 16384 characters,
            // the expiry does not parse as an Int32 or is under 60 seconds, or a non-empty scope
            // list split on spaces lacks StringTable.EM(). Because && binds tighter than ||, an
            // empty scope passes.
            if (access.Length < 10 || access.Length > 16384 || !Int32.TryParse (JsonReader.GetString (response, StringTable.ER ()), out expiresIn) || expiresIn < 60 || scope.Length > 0 && !scope.Split (new char[] { ' ' }).Contains (StringTable.EM ())) { throw new SessionException (StringTable.EG ()); }
            // When the reply has no refresh token and previous tokens are given, the old refresh
            // token is kept, so a refresh does not unlink the account.
            if (refresh.Length == 0 && previous != null) { refresh = previous.Refresh; }
            if (refresh.Length == 0 || refresh.Length > 16384) { throw new SessionException (StringTable.CachedString181 ()); }
            // Lifetime is capped at 86400 seconds: an expiry of 90000 yields one day from now,
            // 3600 yields one hour. Email is copied from previous so refreshes keep the signed-in
            // address.
            return new AuthTokens { Access = access, Refresh = refresh, Expires = DateTime.UtcNow.AddSeconds (Math.Min (expiresIn, 86400.0)), Email = previous == null ? StringTable.CachedString3 () : previous.Email };
        }
    }
    /// <summary>
    /// Keeps the session fresh.
    /// </summary>
    public sealed class AccountSession
    {
        /// <summary>
        /// Linked depends only on a non-empty refresh token, so an expired access token still
        /// counts as linked.
        /// </summary>
        public bool Linked { get { return this.token.Refresh.Length > 0; } }
        public string Email { get { return this.token.Email; } }
        public async Task SignInAsync (CancellationToken cancel)
        {
            ClientCredentials clientConfig = ClientCredentials.Default ();
            // A null from ClientCredentials.Default() stops sign-in before any browser is opened.
            if (clientConfig == null) { throw new SessionException (StringTable.dz ()); }
            AuthTokens received = await OAuthFlow.AuthorizeAsync (clientConfig, cancel);
            AuthTokens signedIn = received;
            // The new access token is used at once with no form body, and the reply's
            // StringTable.TE() field becomes the account email.
            Dictionary<string, object> response = await TokenRequester.PostFormAsync (StringTable.Td (), null, signedIn.Access, cancel);
            Dictionary<string, object> userInfo = response;
            signedIn.Email = JsonReader.GetString (userInfo, StringTable.TE ());
            // An email that is empty or over 254 characters fails the whole sign-in, so nothing is
            // stored.
            if (signedIn.Email.Length == 0 || signedIn.Email.Length > 254) { throw new SessionException (StringTable.EG ()); }
            // Checked once more before anything is persisted, so a cancelled sign-in leaves the
            // stored tokens and this.token unchanged.
            cancel.ThrowIfCancellationRequested ();
            // Stored before this.token is replaced; if Store throws, the session keeps its old
            // tokens.
            TokenStore.Store (signedIn);
            this.token = signedIn;
            return;
        }
        public async Task<string> GetAccessTokenAsync (CancellationToken cancel)
        {
            // Without a refresh token nothing can be renewed, so SignInAsync must succeed first.
            if (!this.Linked) { throw new SessionException (StringTable.CachedString181 ()); }
            DateTime expires = this.token.Expires;
            DateTime now = DateTime.UtcNow;
            // One-minute margin: a token with two minutes left is reused, one with fifty seconds
            // left is refreshed. ExpireToken sets Expires to DateTime.MinValue to force this
            // refresh path.
            if (expires > now.AddMinutes (1.0) && this.token.Access.Length > 0) { return this.token.Access; }
            ClientCredentials clientConfig = ClientCredentials.Default ();
            if (clientConfig == null) { throw new SessionException (StringTable.dz ()); }
            // StringTable.Ef() serves both as the key for the stored refresh token and as the
            // value under StringTable.Ee().
            Dictionary<string, object> response = await AuthFlow.RequestTokenAsync (new Dictionary<string, string> { { StringTable.EA (), clientConfig.ClientId }, { StringTable.Ef (), this.token.Refresh }, { StringTable.Ee (), StringTable.Ef () } }, cancel);
            Dictionary<string, object> refreshResponse = response;
            // Passing this.token as previous keeps the refresh token and email when the reply
            // omits the refresh token.
            AuthTokens refreshed = OAuthFlow.ToTokenInfo (refreshResponse, this.token);
            cancel.ThrowIfCancellationRequested ();
            TokenStore.Store (refreshed);
            this.token = refreshed;
            return this.token.Access;
        }
        /// <summary>
        /// Forces the next access-token request to refresh.
        /// </summary>
        public void ExpireToken () { this.token.Expires = DateTime.MinValue; }
        /// <summary>
        /// Persisted tokens are deleted first, then the in-memory ones are replaced by a new
        /// AuthTokens.
        /// </summary>
        public void SignOut () { TokenStore.Delete (); this.token = new AuthTokens (); }
        /// <summary>
        /// Initialised from TokenStore.Load() when the session is constructed, so a saved sign-in
        /// is picked up without a browser step.
        /// </summary>
        private AuthTokens token = TokenStore.Load ();
    }
    /// <summary>
    /// Body text is reduced to plain prose and the raw message is never stored.
    /// </summary>
    public sealed class MailMessage
    {
        public string Id = StringTable.CachedString3 ();
        public string Sender = StringTable.CachedString3 ();
        public string Subject = StringTable.CachedString3 ();
        public string Text = StringTable.CachedString3 ();
        /// <summary>
        /// Set by ParseMessage from the message's internal date, as UTC.
        /// </summary>
        public DateTime Received;
    }
    public static class MessageParser
    {
        /// <summary>
        /// All four patterns are case-insensitive and built once; a keyword and an intent match are
        /// required before candidates are examined, and the exclusion pattern vetoes a candidate by
        /// its surrounding context.
        /// </summary>
        private static readonly Regex KeywordRegex = new Regex (StringTable.eB (), RegexOptions.IgnoreCase);
        private static readonly Regex IntentRegex = new Regex (StringTable.eb (), RegexOptions.IgnoreCase);
        private static readonly Regex ExclusionRegex = new Regex (StringTable.eC (), RegexOptions.IgnoreCase);
        private static readonly Regex CandidateRegex = new Regex (StringTable.ec (), RegexOptions.IgnoreCase);
        /// <summary>
        /// A run with at least one digit that is all digits, or letters and digits with no lowercase. Scored by closeness to a keyword on either side.
        /// </summary>
        public static string ExtractVerificationCode (string subject, string body)
        {
            // Subject and body are joined with StringTable.ES() so a code in the subject can be
            // scored against keywords in the body; null parts are replaced.
            string text = (subject ?? StringTable.CachedString3 ()) + StringTable.ES () + (body ?? StringTable.CachedString3 ());
            // Capped at 100000 characters to bound regex work.
            if (text.Length > 100000) { text = text.Substring (0, 100000); }
            List<System.Text.RegularExpressions.Match> keywords = KeywordRegex.Matches (text).Cast<System.Text.RegularExpressions.Match> ().ToList ();
            if (keywords.Count == 0 || !IntentRegex.IsMatch (text)) { return StringTable.CachedString3 (); }
            string best = StringTable.CachedString3 ();
            int bestScore = Int32.MaxValue;
            foreach (System.Text.RegularExpressions.Match candidate in CandidateRegex.Matches (text))
            {
                // Every occurrence of StringTable.Es() and StringTable.ET() is removed from the
                // matched text to form the returned code.
                string code = candidate.Value.Replace (StringTable.Es (), StringTable.CachedString3 ()).Replace (StringTable.ET (), StringTable.CachedString3 ());
                if (!code.Any (char.IsDigit)) { continue; }
                // Kept if the cleaned code is all digits, or has a letter while the raw match has
                // no lowercase: 482913 and A7KX2 pass, a7kx2 does not.
                if (!(code.All (char.IsDigit) || (code.Any (char.IsLetter) && candidate.Value == candidate.Value.ToUpperInvariant ()))) { continue; }
                foreach (System.Text.RegularExpressions.Match keyword in keywords)
                {
                    // Gap between the end of the earlier match and the start of the later one,
                    // negative when they overlap. Keyword at 10 of length 4 and candidate at 20
                    // give 20 - 14 = 6.
                    int distance = candidate.Index >= keyword.Index ? candidate.Index - (keyword.Index + keyword.Length) : keyword.Index - (candidate.Index + candidate.Length);
                    if (distance > 65) { continue; }
                    // The context spans both matches plus 20 characters before and 30 after,
                    // clamped to the text bounds.
                    int start = Math.Max (0, Math.Min (candidate.Index, keyword.Index) - 20);
                    int end = Math.Min (text.Length, Math.Max (candidate.Index + candidate.Length, keyword.Index + keyword.Length) + 30);
                    string context = text.Substring (start, end - start);
                    if (ExclusionRegex.IsMatch (context)) { continue; }
                    // Negative gaps count as 0, and a candidate before its keyword adds 5, so a
                    // gap of 6 after scores 6 but 6 before scores 11.
                    int score = Math.Max (0, distance) + (candidate.Index < keyword.Index ? 5 : 0);
                    // Only a strictly lower score replaces the best, so on a tie the earliest
                    // qualifying candidate is kept.
                    if (score >= bestScore) { continue; }
                    bestScore = score; best = code;
                }
            }
            // StringTable.CachedString3() is returned when no candidate qualifies.
            return best;
        }
        private static string DecodeBase64Url (string data)
        {
            // Inputs over 524288 characters are not decoded.
            if (data.Length > 512 * 1024) { return StringTable.CachedString3 (); }
            try
            {
                string padded = data.Replace ('-', '+').Replace ('_', '/');
                // Restores '=' padding to a multiple of four: 22 characters become 24.
                padded = padded.PadRight ((padded.Length + 3) / 4 * 4, '=');
                return Encoding.UTF8.GetString (Convert.FromBase64String (padded));
            }
            catch { return StringTable.CachedString3 (); }
        }
        private static void CollectBodies (Dictionary<string, object> part, List<string> plain, List<string> html, int depth)
        {
            // Recursion stops on a null part, beyond depth 12, or when StringTable.Et() is
            // non-empty, which also skips all of that part's children.
            if (part == null || depth > 12 || JsonReader.GetString (part, StringTable.Et ()).Length > 0) { return; }
            string mimeType = JsonReader.GetString (part, StringTable.EU ());
            string data = JsonReader.GetString (JsonReader.GetObject (part, StringTable.Eu ()), StringTable.dY ());
            // MIME types are compared exactly and case-sensitively against two StringTable values.
            if (mimeType == StringTable.EV ()) { plain.Add (DecodeBase64Url (data)); }
            else if (mimeType == StringTable.Ev ()) { html.Add (DecodeBase64Url (data)); }
            // Children are visited even after this part contributed a body, in list order.
            foreach (Dictionary<string, object> child in JsonReader.GetObjectList (part, StringTable.EW ())) { CollectBodies (child, plain, html, depth + 1); }
        }
        public static MailMessage ParseMessage (Dictionary<string, object> message)
        {
            string id = JsonReader.GetString (message, StringTable.CachedString13 ());
            // A bad id or a StringTable.EX() value that is not a 64-bit integer yields null rather
            // than an exception.
            if (!System.Text.RegularExpressions.Regex.IsMatch (id, StringTable.Ew ())) { return null; }
            long internalDate;
            if (!Int64.TryParse (JsonReader.GetString (message, StringTable.EX ()), out internalDate)) { return null; }
            Dictionary<string, object> payload = JsonReader.GetObject (message, StringTable.Ex ());
            List<Dictionary<string, object>> headers = JsonReader.GetObjectList (payload, StringTable.EY ()).ToList ();
            // Header names match case-insensitively; the first match's value is returned, or
            // StringTable.CachedString3() when none matches.
            Func<string, string> header = (string name) => headers.Where ((Dictionary<string, object> entry) => JsonReader.GetString (entry, StringTable.hc ()).Equals (name, StringComparison.OrdinalIgnoreCase)).Select ((Dictionary<string, object> entry) => JsonReader.GetString (entry, StringTable.oY ())).FirstOrDefault () ?? StringTable.CachedString3 ();
            List<string> plain = new List<string> ();
            List<string> html = new List<string> ();
            CollectBodies (payload, plain, html, 0);
            string text = String.Join (StringTable.ES (), plain);
            // HTML bodies are used only when plain-text parts join to whitespace; two pattern
            // replacements run and HTML entities are decoded last.
            if (String.IsNullOrWhiteSpace (text))
            {
                text = String.Join (StringTable.ES (), html);
                text = System.Text.RegularExpressions.Regex.Replace (text, StringTable.Ey (), StringTable.Es (), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                text = System.Net.WebUtility.HtmlDecode (System.Text.RegularExpressions.Regex.Replace (text, StringTable.EZ (), StringTable.Es ()));
            }
            if (text.Length > 100000) { text = text.Substring (0, 100000); }
            string sender = header (StringTable.Ez ());
            string subject = header (StringTable.eA ());
            // Only the text before the first '<' is kept, stripped of spaces and double quotes.
            if (sender.Contains (StringTable.ea ())) { sender = sender.Substring (0, sender.IndexOf ('<')).Trim (new char [] { ' ', '"' }); }
            // If that leaves nothing, as with a bare address in angle brackets, the full header
            // value is used again.
            if (sender.Length == 0) { sender = header (StringTable.Ez ()); }
            // Subject is cut to 500 and sender to 120 characters; internalDate is milliseconds
            // since the Unix epoch, and a value outside DateTime's range throws inside the try, so
            // the message becomes null.
            try { return new MailMessage { Id = id, Subject = subject.Length > 500 ? subject.Substring (0, 500) : subject, Sender = sender.Length > 120 ? sender.Substring (0, 120) : sender, Text = text, Received = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds (internalDate) }; }
            catch { return null; }
        }
    }
}
