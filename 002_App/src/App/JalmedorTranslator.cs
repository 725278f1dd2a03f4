/*
 * Looks up supported languages from a table of pipe-separated rows, sends selected text to a
 * remote HTTP translation endpoint, and tracks one translation at a time.
 * TranslationSession.Translate gets text through a fetch delegate and checks it with
 * TranslationService.ValidateInput. It then calls a translate delegate, by default
 * TranslationService.TranslateAsync, which posts the text and passes the size-capped reply to
 * ParseTranslation. LanguageCatalog normalizes and checks codes on both sides. The session reports
 * progress by replacing its volatile State object, and a version counter bumped by Cancel stops
 * stale runs from overwriting newer ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using App.LiveMonitor;
using Localization;

namespace App
{
    /// <summary>
    /// Carries a single reason string that TranslationSession.Translate copies into the Status of
    /// the published result, so every failure path ends in a status value rather than an exception.
    /// </summary>
    public sealed class TranslationException : Exception
    {
        public readonly string Reason;
        public TranslationException(string reason) { Reason = reason; }
    }

    /// <summary>
    /// Busy is true only for the two status values Translate sets while fetching and while
    /// translating; Cancel relies on it to decide whether a running state must be replaced.
    /// </summary>
    public sealed class TranslationResult
    {
        public bool Busy { get { return Status == StringTable.CachedString0() || Status == StringTable.CachedString1(); } }
        public string Status = StringTable.CachedString2(), Text = StringTable.CachedString3(), Source = StringTable.CachedString3(), Target = StringTable.CachedString3();
    }

    public sealed class ApiResponse
    {
        public string Status = StringTable.CachedString4(), Text = StringTable.CachedString3(), Detail = StringTable.CachedString3();
    }

    public static class LanguageCatalog
    {
        /// <summary>
        /// Each row is split on '|' with field 0 as the language code; GetDisplayName reads up to
        /// field 9 and GetLanguageOptions reads fields 1 and 3, so a row with fewer fields fails at
        /// that index.
        /// </summary>
        private static readonly string[] LanguageRows = new string[]
        {
            StringTable.CachedString23(),
            StringTable.CachedString24(),
            StringTable.CachedString25(),
            StringTable.CachedString26(),
            StringTable.CachedString27(),
            StringTable.CachedString28(),
            StringTable.CachedString29(),
            StringTable.CachedString30(),
            StringTable.CachedString31(),
            StringTable.CachedString32(),
            StringTable.CachedString33(),
            StringTable.CachedString34(),
            StringTable.CachedString35(),
            StringTable.CachedString36(),
            StringTable.CachedString37(),
            StringTable.CachedString38(),
            StringTable.CachedString39(),
            StringTable.CachedString40(),
            StringTable.CachedString41(),
            StringTable.CachedString42(),
            StringTable.CachedString43(),
            StringTable.CachedString44(),
            StringTable.CachedString45(),
            StringTable.CachedString46(),
            StringTable.CachedString47(),
            StringTable.CachedString48(),
            StringTable.CachedString49(),
            StringTable.CachedString50(),
            StringTable.CachedString51(),
            StringTable.CachedString52(),
            StringTable.CachedString53(),
            StringTable.CachedString54(),
            StringTable.CachedString55(),
            StringTable.CachedString56(),
            StringTable.CachedString57(),
            StringTable.CachedString58(),
            StringTable.CachedString59(),
            StringTable.CachedString60(),
            StringTable.CachedString61(),
            StringTable.CachedString62()
        };

        /// <summary>
        /// Keys are matched case-insensitively, while NormalizeCode compares with exact ordinal
        /// equality. Two rows with the same code, in any casing, make ToDictionary throw during
        /// static initialization, which leaves the class unusable.
        /// </summary>
        private static readonly Dictionary<string, string[]> Languages = LanguageRows.Select(delegate(string line)
        {
            return line.Split('|');
        }).ToDictionary(delegate(string[] row)
        {
            return row[0];
        }, StringComparer.OrdinalIgnoreCase);

        public static string NormalizeCode(string code)
        {
            // A null code becomes the same string the result fields default to, and surrounding
            // whitespace is removed before the alias checks below.
            code = (code ?? StringTable.CachedString3()).Trim();
            // Maps a fixed set of alias codes to the form used as dictionary keys; anything not
            // listed passes through unchanged and is left for the dictionary lookup to accept or
            // reject.
            if (code == StringTable.CachedString5())
            {
                return StringTable.CachedString6();
            }
            if (code == StringTable.CachedString7() || code == StringTable.CachedString8())
            {
                return StringTable.CachedString9();
            }
            if (code == StringTable.CachedString10())
            {
                return StringTable.CachedString11();
            }
            if (code == StringTable.CachedString12())
            {
                return StringTable.CachedString13();
            }
            if (code == StringTable.CachedString14())
            {
                return StringTable.CachedString15();
            }
            return code;
        }

        public static bool IsSupported(string code)
        {
            return Languages.ContainsKey(NormalizeCode(code));
        }

        /// <summary>
        /// Prefers the configured translation target, falls back to the UI language, and finally
        /// returns a fixed default. Neither setting value is checked for null here, but
        /// NormalizeCode turns a null value into a string.
        /// </summary>
        public static string ResolveLanguage(AppSettings settings)
        {
            string value = NormalizeCode(settings.TranslationTarget);
            if (IsSupported(value))
            {
                return value;
            }
            value = NormalizeCode(settings.Language);
            if (!IsSupported(value))
            {
                return StringTable.CachedString16();
            }
            return value;
        }

        public static string GetDisplayName(string code, string uiLanguage)
        {
            code = NormalizeCode(code);
            string[] row;
            if (Languages.TryGetValue(code, out row))
            {
                // Picks the name column by UI language: seven specific language codes select
                // columns 2, 4, 5, 6, 7, 8 or 9, and any other value, including null, selects
                // column 1.
                int column = (uiLanguage == StringTable.CachedString6()) ? 2 : ((uiLanguage == StringTable.CachedString17()) ? 4 : ((uiLanguage == StringTable.CachedString18()) ? 5 : ((uiLanguage == StringTable.CachedString7()) ? 6 : ((uiLanguage == StringTable.CachedString19()) ? 7 : ((uiLanguage == StringTable.CachedString20()) ? 8 : ((uiLanguage != StringTable.CachedString21()) ? 1 : 9))))));
                return row[column];
            }
            // Codes not in the table fall back to the .NET culture name. If the culture lookup
            // throws, a code of 1 to 14 characters is shown as-is and anything else gets a fixed
            // placeholder.
            try
            {
                return CultureInfo.GetCultureInfo(code).EnglishName;
            }
            catch
            {
                if (code.Length > 0 && code.Length < 15)
                {
                    return code;
                }
                return StringTable.CachedString22();
            }
        }

        public static IEnumerable<ZoneOption> GetLanguageOptions(AppSettings settings)
        {
            // Sorts by the localized display name and builds one option per table row, so only
            // table languages are offered even though GetDisplayName can name others.
            return Languages.Values.OrderBy(row => GetDisplayName(row[0], settings.Language)).Select(delegate(string[] row)
            {
                return new ZoneOption(row[0], GetDisplayName(row[0], settings.Language), row[3] + StringTable.dr() + row[1]);
            });
        }
    }

    public static class TranslationService
    {
        /// <summary>
        /// One shared client for all requests. Redirects are not followed, so a 3xx reply counts as
        /// a non-success status below, and each request is limited to 12 seconds on top of the
        /// caller's token.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient(new HttpClientHandler
        {
            AllowAutoRedirect = false
        })
        {
            Timeout = TimeSpan.FromSeconds(12.0)
        };

        public const int MaxCharacters = 2000;

        /// <summary>
        /// Returns the trimmed text. Null, empty or whitespace-only input and input longer than
        /// MaxCharacters after trimming are rejected with two different reasons.
        /// </summary>
        public static string ValidateInput(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new TranslationException(StringTable.CachedString63());
            }
            text = text.Trim();
            if (text.Length > MaxCharacters)
            {
                throw new TranslationException(StringTable.CachedString64());
            }
            return text;
        }

        /// <summary>
        /// Expects a JSON array whose element 0 is an array of segments, each starting with a
        /// string, and whose element 2 is the detected source code. For example, [[["Hola ","Hello
        /// "],["mundo","world"]],null,"en"] gives Text "Hola mundo" and Source "en".
        /// </summary>
        public static TranslationResult ParseTranslation(string json, string target)
        {
            if (json == null || json.Length > 1000000)
            {
                throw new TranslationException(StringTable.CachedString65());
            }
            try
            {
                object[] reply = new JavaScriptSerializer
                {
                    MaxJsonLength = 1000000
                }.DeserializeObject(json) as object[];
                if (reply == null || reply.Length < 3)
                {
                    throw new TranslationException(StringTable.CachedString65());
                }
                object[] segments = reply[0] as object[];
                string sourceLanguage = reply[2] as string;
                // The source code must be 1 to 14 characters, made only of letters and hyphens,
                // before it is normalized into the result.
                if (segments == null || segments.Length == 0 || string.IsNullOrEmpty(sourceLanguage) || sourceLanguage.Length > 14 || sourceLanguage.Any((char value) => !char.IsLetter(value) && value != '-'))
                {
                    throw new TranslationException(StringTable.CachedString65());
                }
                StringBuilder stringBuilder = new StringBuilder();
                foreach (object item in segments)
                {
                    object[] segment = item as object[];
                    if (segment == null || segment.Length == 0 || !(segment[0] is string))
                    {
                        throw new TranslationException(StringTable.CachedString65());
                    }
                    stringBuilder.Append((string)segment[0]);
                    // Caps the joined text at 12000 characters, checked after each append, so a
                    // reply of many small segments cannot grow it without limit.
                    if (stringBuilder.Length > 12000)
                    {
                        throw new TranslationException(StringTable.CachedString65());
                    }
                }
                if (string.IsNullOrWhiteSpace(stringBuilder.ToString()))
                {
                    throw new TranslationException(StringTable.CachedString65());
                }
                return new TranslationResult
                {
                    Status = StringTable.CachedString66(),
                    Text = stringBuilder.ToString(),
                    Source = LanguageCatalog.NormalizeCode(sourceLanguage),
                    Target = LanguageCatalog.NormalizeCode(target)
                };
            }
            catch (TranslationException)
            {
                throw;
            }
            catch
            {
                throw new TranslationException(StringTable.CachedString65());
            }
        }

        public static async Task<TranslationResult> TranslateAsync(string selected, string target, CancellationToken token)
        {
            selected = ValidateInput(selected);
            // The target is normalized and checked before any request is made, and the escaped
            // normalized code is what goes into the request address.
            target = LanguageCatalog.NormalizeCode(target);
            if (!LanguageCatalog.IsSupported(target))
            {
                throw new TranslationException(StringTable.Sy());
            }
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, StringTable.SZ() + Uri.EscapeDataString(target) + StringTable.Sz()))
            {
                request.Content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
                {
                    new KeyValuePair<string, string>(StringTable.sA(), selected)
                });
                // ResponseHeadersRead lets the status and Content-Length be checked before the
                // body is read. Status 429 gets its own reason, and every other non-success code
                // gets the generic one.
                using (HttpResponseMessage response = await Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    if (response.StatusCode == (HttpStatusCode)429)
                    {
                        throw new TranslationException(StringTable.CachedString79());
                    }
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new TranslationException(StringTable.CachedString65());
                    }
                    long? contentLength = response.Content.Headers.ContentLength;
                    // GetValueOrDefault gives 0 when the header is absent, so this rejects only a
                    // declared length above 1,000,000 bytes; a missing or understated length is
                    // caught by the read loop.
                    if ((contentLength.GetValueOrDefault() > 1000000L) & contentLength.HasValue)
                    {
                        throw new TranslationException(StringTable.CachedString65());
                    }
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        byte[] chunk = new byte[8192];
                        int count;
                        while ((count = await stream.ReadAsync(chunk, 0, chunk.Length, token)) > 0)
                        {
                            // Stops as soon as the buffered body would exceed 1,000,000 bytes, the
                            // same limit ParseTranslation puts on the JSON string, and reads in 8
                            // KB chunks with the caller's token.
                            if (buffer.Length + count > 1000000L)
                            {
                                throw new TranslationException(StringTable.CachedString65());
                            }
                            buffer.Write(chunk, 0, count);
                        }
                        return ParseTranslation(Encoding.UTF8.GetString(buffer.ToArray()), target);
                    }
                }
            }
        }
    }

    public sealed class TranslationSession : IDisposable
    {
        /// <summary>
        /// Supplies the text to translate; Translate proceeds only when the returned Status equals
        /// one specific success value and the Text passes ValidateInput.
        /// </summary>
        private readonly Func<CancellationToken, Task<ApiResponse>> fetchSelection;

        private readonly Func<string, string, CancellationToken, Task<TranslationResult>> translate;

        private CancellationTokenSource cancellation;

        /// <summary>
        /// Incremented by every Cancel. A Translate run remembers the value it started with and
        /// writes State only while the two still match, so an older run finishing late leaves a
        /// newer run's state alone.
        /// </summary>
        private int version;

        private bool disposed;

        /// <summary>
        /// Always replaced with a new object, never changed in place, so a reader on another thread
        /// sees one consistent status, text and target.
        /// </summary>
        public volatile TranslationResult State = new TranslationResult();

        public TranslationSession() : this(FocusProbe.ProbeForegroundAsync, TranslationService.TranslateAsync)
        {
        }

        /// <summary>
        /// Lets the fetch and translate steps be swapped for other delegates; the public
        /// constructor wires in the foreground probe and TranslationService.TranslateAsync.
        /// </summary>
        internal TranslationSession(Func<CancellationToken, Task<ApiResponse>> fetchSelection, Func<string, string, CancellationToken, Task<TranslationResult>> translate)
        {
            this.fetchSelection = fetchSelection;
            this.translate = translate;
        }

        public async Task Translate(string target)
        {
            if (disposed)
            {
                return;
            }
            // Cancelling first ends any run in progress and bumps the version, and the snapshot is
            // taken afterwards so this call counts as the current one.
            Cancel();
            int snapshot = version;
            // One 20-second token covers both the fetch and the translation; when it fires, the
            // run ends in the cancelled status.
            CancellationTokenSource timeoutSource = new CancellationTokenSource(TimeSpan.FromSeconds(20.0));
            cancellation = timeoutSource;
            State = new TranslationResult
            {
                Status = StringTable.CachedString0(),
                Target = target
            };
            try
            {
                ApiResponse fetched = await fetchSelection(timeoutSource.Token);
                // Checked again after the await in case the delegate finished without observing a
                // cancellation that was already requested.
                timeoutSource.Token.ThrowIfCancellationRequested();
                if (fetched.Status != StringTable.CachedString70())
                {
                    // Fetch failures are reduced to three reasons: two specific statuses pass
                    // through and every other non-success status becomes the empty-input reason.
                    throw new TranslationException((fetched.Status == StringTable.CachedString68()) ? StringTable.CachedString68() : ((fetched.Status == StringTable.CachedString64()) ? StringTable.CachedString64() : StringTable.CachedString63()));
                }
                string text = TranslationService.ValidateInput(fetched.Text);
                // If a newer call or Dispose happened during the fetch, this run quietly stops
                // without touching State.
                if (snapshot != version || disposed)
                {
                    return;
                }
                State = new TranslationResult
                {
                    Status = StringTable.CachedString1(),
                    Target = target
                };
                TranslationResult result = await translate(text, target, timeoutSource.Token);
                timeoutSource.Token.ThrowIfCancellationRequested();
                if (snapshot == version && !disposed)
                {
                    State = result;
                }
            }
            catch (OperationCanceledException)
            {
                if (snapshot == version && !disposed)
                {
                    State = new TranslationResult
                    {
                        Status = StringTable.CachedString67(),
                        Target = target
                    };
                }
            }
            catch (TranslationException ex)
            {
                if (snapshot == version && !disposed)
                {
                    State = new TranslationResult
                    {
                        Status = ex.Reason,
                        Target = target
                    };
                }
            }
            catch
            {
                if (snapshot == version && !disposed)
                {
                    State = new TranslationResult
                    {
                        Status = StringTable.CachedString65(),
                        Target = target
                    };
                }
            }
            finally
            {
                // Clears the shared source only while this run is still current; otherwise it
                // already belongs to a newer call. Cancel may already have cancelled this source,
                // and disposing it afterwards is why Cancel ignores ObjectDisposedException.
                if (snapshot == version)
                {
                    cancellation = null;
                }
                timeoutSource.Dispose();
            }
        }

        /// <summary>
        /// Safe to call when nothing is running: the version still advances, and State changes only
        /// if it shows a busy status, which then becomes the cancelled status without a target.
        /// </summary>
        public void Cancel()
        {
            version++;
            CancellationTokenSource source = cancellation;
            cancellation = null;
            if (source != null)
            {
                try
                {
                    source.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }
            }
            if (State.Busy)
            {
                State = new TranslationResult
                {
                    Status = StringTable.CachedString67()
                };
            }
        }

        public void Dispose()
        {
            // Set before Cancel so any run still awaiting sees disposed and stops writing State,
            // and later Translate calls return at once; State is then reset to the defaults.
            disposed = true;
            Cancel();
            State = new TranslationResult();
        }
    }
}
