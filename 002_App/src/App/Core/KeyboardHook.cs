/*
 * Installs a system-wide low-level keyboard hook and turns raw key events into either a chord
 * capture or a binding match, posting the result to the owner form's thread. Every key-down and
 * key-up passes through PressedKeys. While a capture id is set, chord changes go to KeysChanged
 * subscribers and capture ends when the chord completes. Otherwise a completed chord is looked up
 * in settings.Keybinds and its id goes to onKeybind. SetCaptureId and ClearCaptureId start and
 * stop capture, and Dispose removes the hook.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using App;
using Localization;

namespace App.Core {
    /// <summary>Low-level hook. Ordinary single letters are not consumed.</summary>
    internal sealed class KeyboardHook : IDisposable {
        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// The delegate is kept in a field so it stays reachable while native code still calls it;
        /// if it were collected, the hook would call into freed memory.
        /// </summary>
        private readonly HookProc hookProc;
        private readonly Form owner;
        private readonly AppSettings settings;
        private readonly Action<string> onKeybind;
        private readonly PressedKeys pressedKeys = new PressedKeys();
        private IntPtr hookHandle;
        internal string captureId = StringTable.CachedString3();

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);
        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);
        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        internal event Action<int[], bool> KeysChanged;

        internal KeyboardHook(Form owner, AppSettings settings, Action<string> onKeybind, bool install) {
            this.owner = owner;
            this.settings = settings;
            this.onKeybind = onKeybind;
            KeyBindings.EnsureKeybinds(settings);
            hookProc = HookCallback;
            if (install) {
                // Hook type 13 with thread id 0 receives keyboard input for the whole desktop.
                // When install is false, no hook is set and hookHandle stays zero.
                hookHandle = SetWindowsHookEx(13, hookProc, GetModuleHandle(null), 0);
            }
        }
        internal bool IsActive {
            get {
                return hookHandle != IntPtr.Zero || Program.Preview;
            }
        }

        internal void SetCaptureId(string id) {
            captureId = id;
            pressedKeys.Reset();
        }

        internal void ClearCaptureId() {
            captureId = StringTable.CachedString3();
            pressedKeys.Reset();
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam) {
            const int SYSKEYDOWN = 260;
            const int SYSKEYUP = 261;
            if (nCode >= 0) {
                int message = wParam.ToInt32();
                if (message == 256 || message == SYSKEYDOWN || message == 257 || message == SYSKEYUP) {
                    // The first field of the hook data is the virtual-key code.
                    int key = Marshal.ReadInt32(lParam);
                    // Escape is taken over only when no capture is running and the main form
                    // reports a blocking window. Returning 1 stops the key from reaching later
                    // hooks and the focused window, and this key-down is not added to pressedKeys.
                    if ((message == 256 || message == SYSKEYDOWN) && key == 27 && captureId.Length == 0) {
                        MainForm mainForm = owner as MainForm;
                        if (mainForm != null && mainForm.HasBlockingWindow()) {
                            PostToOwner(mainForm.CollapseAll);
                            return new IntPtr(1);
                        }
                    }
                    bool complete = pressedKeys.SetKeyState(key, message == 256 || message == SYSKEYDOWN);
                    int[] keys = pressedKeys.ActiveKeys;
                    // captureId is read once here because it is cleared below while the posted
                    // handler still needs this chord's state.
                    string active = captureId;
                    if (complete) {
                        pressedKeys.Reset();
                    }
                    // While a capture is pending, every key change goes to KeysChanged and bindings
                    // never fire.
                    if (active.Length > 0) {
                        if (complete) {
                            captureId = StringTable.CachedString3();
                        }
                        PostToOwner(delegate {
                            Action<int[], bool> handler = KeysChanged;
                            if (handler != null) {
                                handler(keys, complete);
                            }
                        });
                    } else if (complete) {
                        // Each stored combo is normalized again before the comparison, and the
                        // first match in dictionary order wins. With no match, the default pair's
                        // Key is null.
                        string id = settings.Keybinds.FirstOrDefault(binding => binding.Value != null && KeyBindings.NormalizeKeys(binding.Value).SequenceEqual(keys)).Key;
                        if (id != null) {
                            PostToOwner(() => onKeybind(id));
                        }
                    }
                }
            }
            // Every other event is passed on, so the hook observes keys without blocking them.
            return CallNextHookEx(hookHandle, nCode, wParam, lParam);
        }

        private void PostToOwner(Action action) {
            try {
                if (!owner.IsDisposed) {
                    // BeginInvoke queues the action onto the form's UI thread. It throws
                    // InvalidOperationException while the window handle does not exist, and that
                    // exception is ignored here.
                    owner.BeginInvoke(action);
                }
            } catch (System.InvalidOperationException) {
            }
        }

        public void Dispose() {
            if (hookHandle != IntPtr.Zero) {
                UnhookWindowsHookEx(hookHandle);
                hookHandle = IntPtr.Zero;
            }
            KeysChanged = null;
        }
    }
}
