using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Localization;

namespace ActionBar
{
    internal static class ActionBarLayout
    {
        private const float ItemSpacing = 38f;
        
        private static List<string> GetCoreItems(DockSettings c, bool d)
        {
            List<string> list = new List<string>();
            if (c.Clock)
            {
                list.Add(StringTable.CachedString179());
            }
            if (c.Bell)
            {
                list.Add(StringTable.CachedString172());
            }
            if (c.Eye)
            {
                list.Add(StringTable.CachedString202());
            }
            if (c.Weather)
            {
                list.Add(StringTable.CachedString180());
            }
            if (c.Music && d)
            {
                list.Add(StringTable.CachedString131());
            }
            return list;
        }
        
        private static List<string> GetLeadingItems(DockSettings c, bool d)
        {
            List<string> list = new List<string>();
            if (d && c.Obs)
            {
                list.Add(StringTable.CachedString211());
            }
            if (c.Recognize)
            {
                list.Add(StringTable.CachedString217());
            }
            // This item is always added, so the leading group is never empty.
            list.Add(StringTable.CachedString207());
            return list;
        }
        
        private static List<string> GetTrailingItems(DockSettings c, bool d, int e, bool f)
        {
            List<string> list = new List<string>();
            if (c.Translate)
            {
                list.Add(StringTable.CachedString98());
            }
            if (c.Capture)
            {
                list.Add(StringTable.CachedString214());
            }
            if (d && c.Voice)
            {
                // Bits 1, 2 and 4 of e each add one item; the default mask of 7 adds all three.
                if ((e & 1) != 0)
                {
                    list.Add(StringTable.MY());
                }
                if ((e & 2) != 0)
                {
                    list.Add(StringTable.My());
                }
                if ((e & 4) != 0)
                {
                    list.Add(StringTable.MZ());
                }
            }
            return list;
        }
        
        /// <summary>
        /// Width is the core run plus two equal side slots, each sized for the longer of the
        /// leading and trailing groups plus 14px, so the core stays centred. Example: 3 core, 2
        /// leading, 1 trailing gives 3*38 + 2*(2*38 + 14) = 294.
        /// </summary>
        internal static int ComputeBarWidth(DockSettings c, bool d, bool e, int f = 7, bool g = false)
        {
            // The d flag gates only the core list, g the leading list, and e with f the trailing
            // list, so callers must pass the same flags to the layout methods or sizes and
            // positions disagree.
            return (int)((float)GetCoreItems(c, d).Count * ActionBarLayout.ItemSpacing + 2f * ((float)Math.Max(GetLeadingItems(c, g).Count, GetTrailingItems(c, e, f, g).Count) * ActionBarLayout.ItemSpacing + 14f));
        }
        
        internal static int ComputeBarHeight(DockSettings c, bool d, bool e, int f = 7, bool g = false)
        {
            // Uses a 30px row pitch, not ItemSpacing; e.g. 2 core and 3 leading give 2*30 + 2*3*30
            // + 20 = 260.
            return GetCoreItems(c, d).Count * 30 + 2 * Math.Max(GetLeadingItems(c, g).Count, GetTrailingItems(c, e, f, g).Count) * 30 + 20;
        }
        
        internal static List<KeyValuePair<string, RectangleF>> LayoutHorizontalItems(DockSettings c, float d, bool e, bool f, bool g = false, int h = 7, bool i = false)
        {
            List<string> buttonTypes = GetCoreItems(c, f);
            // Left edge of the centred core run; it goes negative when d is narrower than the core
            // run.
            float num = (d - (float)buttonTypes.Count * ActionBarLayout.ItemSpacing) / 2f;
            float x = num;
            List<KeyValuePair<string, RectangleF>> list = new List<KeyValuePair<string, RectangleF>>();
            foreach (string text in buttonTypes)
            {
                list.Add(new KeyValuePair<string, RectangleF>(text, new RectangleF(x + 2f, 2f, 34f, 30f)));
                x += ActionBarLayout.ItemSpacing;
            }
            
            if (e)
            {
                List<string> theseDrawn = GetLeadingItems(c, i);
                // Leading items end exactly where the core run begins, so they are laid out back
                // from num.
                float num2 = (float)(num - (float)theseDrawn.Count * ActionBarLayout.ItemSpacing);
                
                foreach (string text2 in theseDrawn)
                {
                    list.Add(new KeyValuePair<string, RectangleF>(text2, new RectangleF(num2 + 2f, 2f, 34f, 30f)));
                    num2 += ActionBarLayout.ItemSpacing;
                }
                
                // Trailing items continue from x, which the core loop has left at the core run's
                // right end.
                foreach (string text3 in GetTrailingItems(c, g, h, i))
                {
                    list.Add(new KeyValuePair<string, RectangleF>(text3, new RectangleF(x + 2f, 2f, 34f, 30f)));
                    x += ActionBarLayout.ItemSpacing;
                }
            }
            
            // Items were added core, leading, trailing; sorting by X restores left-to-right order.
            return list.OrderBy((KeyValuePair<string, RectangleF> item) => item.Value.X).ToList<KeyValuePair<string, RectangleF>>();
        }
        
        internal static List<KeyValuePair<string, RectangleF>> LayoutVerticalItems(DockSettings c, float d, float e, bool f, bool g, bool h = false, int i = 7, bool j = false)
        {
            List<string> buttonTypes = GetCoreItems(c, g);
            float num = (float)((e - (float)buttonTypes.Count * 30f) / 2f);
            List<KeyValuePair<string, RectangleF>> list = new List<KeyValuePair<string, RectangleF>>();
            for (int i2 = 0; i2 < buttonTypes.Count; i2++)
            {
                list.Add(new KeyValuePair<string, RectangleF>(buttonTypes[i2], new RectangleF(d, num + (float)i2 * 30f, 38f, 28f)));
            }
            
            if (f)
            {
                List<string> list2 = GetLeadingItems(c, j);
                // Leading rows stack upward from num, with the last item directly above the first
                // core row.
                for (int i3 = 0; i3 < list2.Count; i3++)
                {
                    list.Add(new KeyValuePair<string, RectangleF>(list2[i3], new RectangleF(d, (float)(num - (float)(list2.Count - i3) * 30f), ActionBarLayout.ItemSpacing, 28f)));
                }
                
                List<string> theseDrawn = GetTrailingItems(c, h, i, j);
                for (int i4 = 0; i4 < theseDrawn.Count; i4++)
                {
                    // Trailing rows start just below the last core row, at num + core count * 30.
                    list.Add(new KeyValuePair<string, RectangleF>(theseDrawn[i4], new RectangleF(d, num + (float)buttonTypes.Count * 30f + (float)i4 * 30f, ActionBarLayout.ItemSpacing, 28f)));
                }
            }
            // Unlike the horizontal layout, this list stays in core, leading, trailing order, not
            // top-to-bottom.
            return list;
        }
    }
}
