using System;
using Localization;

namespace App
{
    /// <summary>
    /// The linked mailbox's tokens. The strings are never null, so an unlinked set has an empty
    /// refresh token.
    /// </summary>
    public sealed class AuthTokens
    {
        public string Access = StringTable.CachedString3();
        public string Refresh = StringTable.CachedString3();
        public string Email = StringTable.CachedString3();
        public DateTime Expires = DateTime.MinValue;
    }
}
