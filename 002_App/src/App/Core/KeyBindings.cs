/*
 * Normalizes, validates, orders and labels keyboard chords stored as integer key codes, and fills
 * settings with default bindings. NormalizeKeys is the shared path: codes are folded to their
 * generic form, filtered, de-duplicated and sorted, so that equal chords compare equal with
 * SequenceEqual. EnsureKeybinds removes unknown binding ids and blanks invalid combos, using
 * KeyEntries' Kind values as the known ids. PressedKeys gathers the keys of one chord as they are
 * pressed and released.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using App;
using Localization;
using System.Windows.Forms;

namespace App.Core {
    /// <summary>
    /// Helpers for the built-in keybinds. Stored bindings use Win32
    /// virtual-key codes.
    /// </summary>
    internal static class KeyBindings {
        /// <summary>
        /// EnsureKeybinds compares each binding id against the Kind of these entries, and removes
        /// any id that has no matching entry from the settings.
        /// </summary>
        internal static readonly NameSet[] KeyEntries = {
            new NameSet(StringTable.CachedString211(), StringTable.CachedString211(), StringTable.CachedString212(), StringTable.CachedString213(), StringTable.Rn()),
            new NameSet(StringTable.CachedString214(), StringTable.CachedString214(), StringTable.CachedString215(), StringTable.CachedString216(), StringTable.RO()),
            new NameSet(StringTable.CachedString202(), StringTable.CachedString202(), StringTable.Ro(), StringTable.RP(), StringTable.Rp()),
            new NameSet(StringTable.Rj(), StringTable.CachedString202(), StringTable.RQ(), StringTable.Rq(), StringTable.RR()),
            new NameSet(StringTable.CachedString98(), StringTable.CachedString98(), StringTable.Rr(), StringTable.RS(), StringTable.Rs()),
            new NameSet(StringTable.CachedString172(), StringTable.CachedString172(), StringTable.RT(), StringTable.CachedString175(), StringTable.Rt()),
            new NameSet(StringTable.CachedString207(), StringTable.CachedString208(), StringTable.RU(), StringTable.Ru(), StringTable.RV()),
            new NameSet(StringTable.dI(), StringTable.dI(), StringTable.Rv(), StringTable.RW(), StringTable.Rw()),
            new NameSet(StringTable.CachedString362(), StringTable.CachedString362(), StringTable.RX(), StringTable.Rx(), StringTable.RY()),
            new NameSet(StringTable.CachedString361(), StringTable.CachedString361(), StringTable.Ry(), StringTable.RZ(), StringTable.Rz()),
            new NameSet(StringTable.CachedString217(), StringTable.CachedString131(), StringTable.rA(), StringTable.CachedString133(), StringTable.ra()),
            new NameSet(StringTable.rB(), StringTable.CachedString266(), StringTable.rb(), StringTable.rC(), StringTable.rc()),
            new NameSet(StringTable.rD(), StringTable.CachedString266(), StringTable.rd(), StringTable.rE(), StringTable.re()),
            new NameSet(StringTable.rF(), StringTable.CachedString232(), StringTable.rf(), StringTable.rG(), StringTable.rg()),
            new NameSet(StringTable.rH(), StringTable.CachedString197(), StringTable.rh(), StringTable.rI(), StringTable.ri()),
            new NameSet(StringTable.qO(), StringTable.CachedString179(), StringTable.rJ(), StringTable.rj(), StringTable.rK()),
            new NameSet(StringTable.rk(), StringTable.CachedString135(), StringTable.rL(), StringTable.rl(), StringTable.rM()),
            new NameSet(StringTable.MY(), StringTable.CachedString224(), StringTable.CachedString230(), StringTable.CachedString231(), StringTable.rm()),
            new NameSet(StringTable.My(), StringTable.CachedString222(), StringTable.CachedString228(), StringTable.CachedString229(), StringTable.rN()),
            new NameSet(StringTable.MZ(), StringTable.CachedString221(), StringTable.rn(), StringTable.rO(), StringTable.ro())
        };

        /// <summary>
        /// Left and right Shift (160/161), Control (162/163) and Alt (164/165) fold to 16, 17 and
        /// 18, and 92 folds to 91, so either side of a modifier matches the same binding.
        /// </summary>
        internal static int NormalizeKey(int key) {
            if (key == 160 || key == 161) {
                return 16;
            }
            if (key == 162 || key == 163) {
                return 17;
            }
            if (key == 164 || key == 165) {
                return 18;
            }
            if (key == 92) {
                return 91;
            }
            return key;
        }

        internal static bool IsModifier(int key) {
            return key == 16 || key == 17 || key == 18 || key == 91;
        }

        /// <summary>
        /// Null input gives an empty array. Codes outside 1..255 are dropped, duplicates are
        /// removed after folding, modifiers are ordered Ctrl, Shift, Alt, Win ahead of other keys
        /// by ascending code, and at most six keys are kept. For example, {65, 162, 161, 65}
        /// becomes {17, 16, 65}.
        /// </summary>
        internal static int[] NormalizeKeys(IEnumerable<int> keys) {
            return (keys ?? new int[0])
                .Select(NormalizeKey)
                .Where(IsValidKeyCode)
                .Distinct()
                .OrderBy(SortOrder)
                .Take(6)
                .ToArray();
        }

        /// <summary>
        /// A chord passes when it has one to five keys including a modifier, plus either a
        /// non-modifier or a second key, or when it is a single key from 112 to 135. {17, 78} and
        /// {17, 18} pass, while {17} and {65} fail. Six distinct keys fail, because NormalizeKeys
        /// keeps six but the limit here is five.
        /// </summary>
        internal static bool IsValidCombo(int[] keys) {
            int[] normalized = NormalizeKeys(keys);
            return normalized.Length > 0 && normalized.Length <= 5 && normalized.Any(IsModifier) && (normalized.Any(IsNotModifier) || normalized.Length >= 2)
                || normalized.Length == 1 && normalized[0] >= 112 && normalized[0] <= 135;
        }

        internal static string FormatKeys(IEnumerable<int> keys) {
            string separator = StringTable.RJ();
            return string.Join(separator, NormalizeKeys(keys).Select(KeyLabel));
        }

        /// <summary>
        /// Preserve explicit user bindings while filling in missing defaults.
        /// </summary>
        internal static void EnsureKeybinds(AppSettings settings) {
            if (settings.Keybinds == null) {
                settings.Keybinds = new Dictionary<string, int[]>();
            }
            // Defaults are added only for ids that have no entry at all. A stored empty array
            // stays empty through normalization, so a binding the user cleared is not restored.
            if (!settings.Keybinds.ContainsKey(StringTable.Rj())) {
                settings.Keybinds[StringTable.Rj()] = new[] { 17, 18, 78 };
            }
            if (!settings.Keybinds.ContainsKey(StringTable.CachedString202())) {
                settings.Keybinds[StringTable.CachedString202()] = new[] { 17, 18, 72 };
            }
            foreach (string id in settings.Keybinds.Keys.ToArray()) {
                if (!KeyEntries.Any(entry => entry.Kind == id)) {
                    settings.Keybinds.Remove(id);
                    continue;
                }
                int[] keys = NormalizeKeys(settings.Keybinds[id]);
                // Keys are iterated from a copy because this loop removes and replaces entries.
                // Stored combos are rewritten in normalized form, and an invalid combo becomes an
                // empty array instead of being removed.
                settings.Keybinds[id] = IsValidCombo(keys) ? keys : new int[] {};
            }
        }
        private static bool IsValidKeyCode(int key) {
            return key > 0 && key < 256;
        }

        private static int SortOrder(int key) {
            switch (key) {
                case 17: return 0;
                case 16: return 1;
                case 18: return 2;
                case 91: return 3;
                default: return 10 + key;
            }
        }

        private static bool IsNotModifier(int key) {
            return !IsModifier(key);
        }

        /// <summary>
        /// Modifiers get fixed labels from StringTable, and other codes use the name of the
        /// matching Keys enum member after string replacements.
        /// </summary>
        private static string KeyLabel(int key) {
            switch (key) {
                case 16: return StringTable.Rm();
                case 17: return StringTable.RN();
                case 18: return StringTable.RM();
                case 91: return StringTable.Rl();
                default: return ((Keys)key).ToString().Replace(StringTable.RK(), StringTable.CachedString3()).Replace(StringTable.Rk(), StringTable.CachedString316()).Replace(StringTable.RL(), StringTable.RL());
            }
        }
    }

    /// <summary>Keys seen since the current chord began; the chord completes once every held key is released.</summary>
    internal sealed class PressedKeys {
        internal int[] ActiveKeys {
            get {
                return KeyBindings.NormalizeKeys(chordKeys);
            }
        }
        internal bool IsIdle {
            get {
                return heldKeys.Count == 0;
            }
        }

        /// <summary>
        /// heldKeys stores raw codes, so left and right keys are released separately, while
        /// chordKeys stores folded codes and keeps every key seen until Reset. Key-down never
        /// completes a chord, and auto-repeat adds nothing because both collections are sets.
        /// Key-up completes only when it releases the last held key, and a key-up for a key that is
        /// not held returns false. Holding Ctrl, tapping K and then releasing Ctrl gives {17, 75}
        /// on the final release.
        /// </summary>
        internal bool SetKeyState(int key, bool down) {
            if (down) {
                heldKeys.Add(key);
                chordKeys.Add(KeyBindings.NormalizeKey(key));
                return false;
            }
            return heldKeys.Remove(key) && heldKeys.Count == 0;
        }

        internal void Reset() {
            heldKeys.Clear();
            chordKeys.Clear();
        }

        private readonly HashSet<int> heldKeys = new HashSet<int>();
        private readonly HashSet<int> chordKeys = new HashSet<int>();
    }
}
