using System.Collections.Generic;

namespace ActionBar
{
    /// <summary>
    /// Lookup tables for string switches, built by their user on first use (null until then).
    /// </summary>
    static class CommandCaches
    {
        internal static Dictionary<string, int> LocalizedReasons;
        internal static Dictionary<string, int> Reasons;
    }
}
