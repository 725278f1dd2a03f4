/*
 * Works out the size of a dock bar and the rectangles of its icons from the dock settings and some
 * runtime flags. Three private builders return ordered key lists for a centred core group, a
 * leading group and a trailing group, and every public method rebuilds these lists on each call.
 * The size methods make room for both side groups using the larger of their two counts, doubled,
 * so the core stays centred. The layout methods centre the core in the given extent and add the
 * side groups only when expanded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Localization;

namespace ActionBar
{
    internal static class ActionBarLayout
    {
        /// <summary>
        /// Horizontal pitch of one slot: each icon rectangle is 34 wide and inset 2 from the slot
        /// start, leaving 2 on each side within the 38.
        /// </summary>
        private const float ItemSpacing = 38f;
        
        /// <summary>
        /// Core keys come in a fixed order. Music is added only when its setting is on and playing
        /// is true, so the core count, and with it the centring, changes when playback starts or
        /// stops.
        /// </summary>
        private static List<string> GetCoreItems(DockSettings settings, bool playing)
        {
            List<string> list = new List<string>();
            if (settings.Clock)
            {
                list.Add(StringTable.CachedString179());
            }
            if (settings.Bell)
            {
                list.Add(StringTable.CachedString172());
            }
            if (settings.Eye)
            {
                list.Add(StringTable.CachedString202());
            }
            if (settings.Weather)
            {
                list.Add(StringTable.CachedString180());
            }
            if (settings.Music && playing)
            {
                list.Add(StringTable.CachedString131());
            }
            return list;
        }
        
        /// <summary>
        /// The Obs key needs both the connection flag and its setting. The last key is added
        /// unconditionally, so this list never has fewer than one entry.
        /// </summary>
        private static List<string> GetLeadingItems(DockSettings settings, bool obsConnected)
        {
            List<string> list = new List<string>();
            if (obsConnected && settings.Obs)
            {
                list.Add(StringTable.CachedString211());
            }
            if (settings.Recognize)
            {
                list.Add(StringTable.CachedString217());
            }
            list.Add(StringTable.CachedString207());
            return list;
        }
        
        /// <summary>
        /// Can return an empty list. Voice keys need both voiceActive and the Voice setting before
        /// any flag bit is checked.
        /// </summary>
        private static List<string> GetTrailingItems(DockSettings settings, bool voiceActive, int discordFlags, bool obsConnected)
        {
            List<string> list = new List<string>();
            if (settings.Translate)
            {
                list.Add(StringTable.CachedString98());
            }
            if (settings.Capture)
            {
                list.Add(StringTable.CachedString214());
            }
            if (voiceActive && settings.Voice)
            {
                // Bits 1, 2 and 4 of discordFlags each add one item; the default mask of 7 adds all
                // three.
                if ((discordFlags & 1) != 0)
                {
                    list.Add(StringTable.MY());
                }
                if ((discordFlags & 2) != 0)
                {
                    list.Add(StringTable.My());
                }
                if ((discordFlags & 4) != 0)
                {
                    list.Add(StringTable.MZ());
                }
            }
            return list;
        }
        
        /// <summary>
        /// Example: with 3 core, 2 leading and 1 trailing item, the width is 3*38 + 2*(2*38 + 14) =
        /// 114 + 180 = 294. The cast truncates any fraction.
        /// </summary>
        internal static int ComputeBarWidth(DockSettings settings, bool playing, bool voiceActive, int discordFlags = 7, bool obsConnected = false)
        {
            // The playing flag gates only the core list, obsConnected the leading list, and
            // voiceActive with discordFlags the trailing list, so callers must pass the same flags
            // to the layout methods or sizes and positions disagree.
            return (int)(GetCoreItems(settings, playing).Count * ActionBarLayout.ItemSpacing + 2f * (Math.Max(GetLeadingItems(settings, obsConnected).Count, GetTrailingItems(settings, voiceActive, discordFlags, obsConnected).Count) * ActionBarLayout.ItemSpacing + 14f));
        }
        
        /// <summary>
        /// Vertical pitch is 30 per item, with 20 added once rather than 14 per side. Example: 3
        /// core and max(2, 1) = 2 side items give 90 + 2*2*30 + 20 = 230.
        /// </summary>
        internal static int ComputeBarHeight(DockSettings settings, bool playing, bool voiceActive, int discordFlags = 7, bool obsConnected = false)
        {
            return GetCoreItems(settings, playing).Count * 30 + 2 * Math.Max(GetLeadingItems(settings, obsConnected).Count, GetTrailingItems(settings, voiceActive, discordFlags, obsConnected).Count) * 30 + 20;
        }
        
        internal static List<KeyValuePair<string, RectangleF>> LayoutHorizontalItems(DockSettings settings, float width, bool expanded, bool playing, bool voiceActive = false, int discordFlags = 7, bool obsConnected = false)
        {
            List<string> coreItems = GetCoreItems(settings, playing);
            // Left edge of the centred core run; it goes negative when width is narrower than the
            // core run.
            float coreStart = (width - coreItems.Count * ActionBarLayout.ItemSpacing) / 2f;
            // x keeps moving after the core loop, so trailing items continue directly after the
            // last core slot.
            float x = coreStart;
            List<KeyValuePair<string, RectangleF>> list = new List<KeyValuePair<string, RectangleF>>();
            foreach (string item in coreItems)
            {
                list.Add(new KeyValuePair<string, RectangleF>(item, new RectangleF(x + 2f, 2f, 34f, 30f)));
                x += ActionBarLayout.ItemSpacing;
            }
            
            // When not expanded, only the core rectangles are returned.
            if (expanded)
            {
                List<string> leadingItems = GetLeadingItems(settings, obsConnected);
                // Leading items end exactly where the core run begins, so they are laid out back
                // from coreStart.
                float leadingX = coreStart - leadingItems.Count * ActionBarLayout.ItemSpacing;
                
                foreach (string item in leadingItems)
                {
                    // Side icons use the same top of 2 and height of 30 as core icons, so all
                    // items share one row.
                    list.Add(new KeyValuePair<string, RectangleF>(item, new RectangleF(leadingX + 2f, 2f, 34f, 30f)));
                    leadingX += ActionBarLayout.ItemSpacing;
                }
                
                foreach (string item in GetTrailingItems(settings, voiceActive, discordFlags, obsConnected))
                {
                    list.Add(new KeyValuePair<string, RectangleF>(item, new RectangleF(x + 2f, 2f, 34f, 30f)));
                    x += ActionBarLayout.ItemSpacing;
                }
            }
            
            // Sorting by left edge puts leading, then core, then trailing items in screen order.
            // Ties keep insertion order because OrderBy is stable.
            return list.OrderBy((KeyValuePair<string, RectangleF> item) => item.Value.X).ToList<KeyValuePair<string, RectangleF>>();
        }
        
        internal static List<KeyValuePair<string, RectangleF>> LayoutVerticalItems(DockSettings settings, float x, float height, bool expanded, bool playing, bool voiceActive = false, int discordFlags = 7, bool obsConnected = false)
        {
            List<string> coreItems = GetCoreItems(settings, playing);
            // Example: height 200 with 3 core items gives (200 - 90) / 2 = 55, so core rows start
            // at 55, 85 and 115.
            float coreTop = (height - coreItems.Count * 30f) / 2f;
            List<KeyValuePair<string, RectangleF>> list = new List<KeyValuePair<string, RectangleF>>();
            for (int i = 0; i < coreItems.Count; i++)
            {
                // Each row is 28 tall on a 30 pitch, leaving a 2-pixel gap. The literal 38 width
                // equals ItemSpacing.
                list.Add(new KeyValuePair<string, RectangleF>(coreItems[i], new RectangleF(x, coreTop + i * 30f, 38f, 28f)));
            }
            
            if (expanded)
            {
                List<string> leadingItems = GetLeadingItems(settings, obsConnected);
                // Leading rows stack upward from coreTop, with the last item directly above the
                // first core row.
                for (int i = 0; i < leadingItems.Count; i++)
                {
                    list.Add(new KeyValuePair<string, RectangleF>(leadingItems[i], new RectangleF(x, coreTop - (leadingItems.Count - i) * 30f, ActionBarLayout.ItemSpacing, 28f)));
                }
                
                List<string> trailingItems = GetTrailingItems(settings, voiceActive, discordFlags, obsConnected);
                for (int i = 0; i < trailingItems.Count; i++)
                {
                    // Trailing rows start just below the last core row, at coreTop + core
                    // count * 30.
                    list.Add(new KeyValuePair<string, RectangleF>(trailingItems[i], new RectangleF(x, coreTop + coreItems.Count * 30f + i * 30f, ActionBarLayout.ItemSpacing, 28f)));
                }
            }
            // Unlike the horizontal layout, this list is not sorted. Its order is core, then
            // leading, then trailing, so callers that need top-to-bottom order must sort by Y.
            return list;
        }
    }
}
