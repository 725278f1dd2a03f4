/*
 * Eases a value toward its target each frame, jumping straight to the target on first use, when
 * the key changes, or when snap is set. Changed reports whether the value is still more than 0.02
 * away.
 */
using System;
using System.Windows.Forms;

namespace ActionBar {
    sealed class SmoothingFilter {
        string currentKey = global::Localization.StringTable.CachedString3(); internal double Smoothed; bool initialized; internal bool Changed;
        internal double Smooth(string key, double target, double elapsed, bool snap = false) {
            if (!initialized || currentKey != key || snap) { Smoothed = target; currentKey = key; initialized = true; } else { Smoothed = Easing.Damp(Smoothed, target, 27, elapsed); }
            Changed = Math.Abs(Smoothed - target) > .02;
            return Smoothed;
        }
    }
}
