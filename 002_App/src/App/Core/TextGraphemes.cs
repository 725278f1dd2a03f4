/*
 * Detects emoji-like characters and shortens text by visible clusters instead of UTF-16 units, so
 * a cut does not split a surrogate pair, combining mark, skin-tone modifier, joined sequence or
 * flag pair.
 */
using System.Globalization;

using Localization;

namespace App.Core {
    internal static class TextGraphemes {
        internal static bool ContainsEmoji(string text) {
            if (text == null) {
                return false;
            }
            foreach (char ch in text) {
                // Any surrogate, the U+2600 to U+27FF range, U+FE0F and the zero-width joiner all
                // count.
                if (char.IsSurrogate(ch) || (ch >= '☀' && ch <= '⟿' || (ch == '\uFE0F' || ch == '\u200D'))) {
                    return true;
                }
            }
            return false;
        }

        internal static string TruncateGraphemes(string text, int maxGraphemes) {
            if (string.IsNullOrEmpty(text)) {
                return text ?? StringTable.CachedString3();
            }
            int count = 0;
            int end = 0;
            int regionalRun = 0;
            bool afterJoiner = false;
            for (int index = 0; index < text.Length;) {
                int codePoint = char.ConvertToUtf32(text, index);
                int width = codePoint > 65535 ? 2 : 1;
                UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory(text, index);
                bool isModifier = category == UnicodeCategory.NonSpacingMark || category == UnicodeCategory.SpacingCombiningMark || codePoint == 0xFE0F || codePoint >= 0x1F3FB && codePoint <= 0x1F3FF;
                bool isRegional = codePoint >= 0x1F1E6 && codePoint <= 0x1F1FF;
                // A code point continues the current cluster if it follows a joiner, if it is a
                // mark, a modifier or the joiner itself, or if it is the second regional indicator
                // of a pair. regionalRun parity splits four indicators in a row into two clusters.
                bool startsCluster = !afterJoiner && !isModifier && codePoint != 0x200D && (!isRegional || !(regionalRun % 2 == 1));
                if (startsCluster && count >= maxGraphemes) {
                    break;
                }
                if (startsCluster) {
                    count++;
                }
                index += width;
                end = index;
                afterJoiner = codePoint == 0x200D;
                regionalRun = isRegional ? regionalRun + 1 : 0;
            }
            return end >= text.Length ? text : text.Substring(0, end) + StringTable.CachedString324();
        }
    }
}
