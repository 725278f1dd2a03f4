using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;

namespace App
{
    /// <summary>
    /// Keeps the mailbox tokens in the data directory, encrypted with DPAPI for the current user,
    /// the way SessionStore keeps the account session.
    /// </summary>
    internal static class TokenStore
    {
        internal static string TokenPath => Path.Combine(Program.DataDir, "mail-tokens.dat");

        /// <summary>
        /// Never null: a missing, unreadable or incomplete file gives an empty, unlinked set.
        /// </summary>
        internal static AuthTokens Load()
        {
            try {
                if (!File.Exists(TokenPath) || new FileInfo(TokenPath).Length > 65536) {
                    return new AuthTokens();
                }
                AuthTokens tokens = new JavaScriptSerializer().Deserialize<AuthTokens>(Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(TokenPath), null, DataProtectionScope.CurrentUser)));
                return tokens != null && tokens.Access != null && tokens.Refresh != null && tokens.Email != null ? tokens : new AuthTokens();
            }
            catch {
                return new AuthTokens();
            }
        }

        internal static void Store(AuthTokens tokens)
        {
            Directory.CreateDirectory(Program.DataDir);
            string temporaryPath = TokenPath + ".tmp";
            // Written to a temporary file first, so the stored tokens are never left half-written.
            File.WriteAllBytes(temporaryPath, ProtectedData.Protect(Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(tokens)), null, DataProtectionScope.CurrentUser));
            if (File.Exists(TokenPath)) {
                File.Replace(temporaryPath, TokenPath, null);
            }
            else {
                File.Move(temporaryPath, TokenPath);
            }
        }

        internal static void Delete()
        {
            if (File.Exists(TokenPath)) {
                File.Delete(TokenPath);
            }
        }
    }
}
