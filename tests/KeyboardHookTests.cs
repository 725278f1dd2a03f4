using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using App;
using App.Core;
using Localization;
using Xunit;

public class KeyboardHookTests
{
    [Fact]
    public void DefaultGhostChordRunsItsKeybindOnFullRelease()
    {
        using (var owner = new Form())
        {
            // Reading Handle creates the owner's window before the hook is built.
            Assert.NotEqual(IntPtr.Zero, owner.Handle);
            var ran = new List<string>();
            using (var hook = new KeyboardHook(owner, new AppSettings(), ran.Add, false))
            {
                var callback = typeof(KeyboardHook).GetMethod("HookCallback", BindingFlags.NonPublic | BindingFlags.Instance);
                // 24 bytes hold the low-level keyboard record; only its first field, the key code,
                // is ever written.
                IntPtr info = Marshal.AllocHGlobal(24);
                try
                {
                    void Key(int message, int key)
                    {
                        Marshal.WriteInt32(info, key);
                        // nCode 0 is HC_ACTION. 256/257 are key down/up, and 260/261 are their
                        // system-key forms.
                        callback.Invoke(hook, new object[] { 0, new IntPtr(message), info });
                    }
                    void Pump()
                    {
                        // About 200 ms of message pumping lets queued keybind runs complete.
                        for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
                    }
                    // Left Ctrl, left Alt (system keys while Alt is held), N; Ctrl is let go first.
                    Key(256, 162); Key(260, 164); Key(260, 78); Key(261, 78); Key(257, 162);
                    Pump();
                    // Releasing Ctrl and N is not enough; the chord waits until Alt is up too.
                    Assert.Empty(ran);
                    Key(261, 164);
                    Pump();
                    Assert.Equal(new[] { StringTable.Rj() }, ran);
                    // Right Ctrl and right Alt fold onto the same chord.
                    Key(256, 163); Key(260, 165); Key(260, 78); Key(261, 78); Key(261, 165); Key(257, 163);
                    Pump();
                    // This time Alt is released before Ctrl, and the chord still fires once more.
                    Assert.Equal(new[] { StringTable.Rj(), StringTable.Rj() }, ran);
                }
                finally
                {
                    Marshal.FreeHGlobal(info);
                }
            }
        }
    }
}
