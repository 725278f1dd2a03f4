/*
 * Parses a countdown length written as whole minutes or minutes:seconds into total seconds,
 * rejecting signs, empty parts and out-of-range values.
 */
using System;
using Localization;

namespace App.LiveMonitor
{
    public static class DurationParser
    {
        public static bool TryParseDuration(string text, out int totalSeconds)
        {
            totalSeconds = 0;
            string[] parts = (text ?? StringTable.CachedString3()).Trim().Split(':');
            int minutes; int seconds = 0;
            if (parts.Length < 1 || parts.Length > 2 || !int.TryParse(parts[0], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out minutes) || minutes < 0 || minutes > 180) return false;
            if (parts.Length == 2 && (!int.TryParse(parts[1], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds < 0 || seconds > 59)) return false;
            totalSeconds = minutes * 60 + seconds;
            // Each part passes on its own, but the total must still be 1 to 10800 seconds: "2:30"
            // gives 150, while "180:30" gives 10830 and "0" gives 0, and both fail.
            return totalSeconds >= 1 && totalSeconds <= 10800;
        }
    }
}
