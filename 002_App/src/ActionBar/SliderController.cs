using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Interop;

using K = Localization.StringTable;

namespace ActionBar
{
    /// <summary>
    /// Drives the system volume slider through UI Automation on a background
    /// thread. When a written value does not stick, the slider track is clicked
    /// once at the requested position.
    /// </summary>
    internal sealed class SliderController : IDisposable
    {
        /// <summary>
        /// Guards requestedVolume and currentVolume, which both the caller's thread and the worker
        /// thread touch.
        /// </summary>
        private readonly object sync = new object();
        private readonly Thread worker;
        /// <summary>
        /// Cleared only by Dispose; the worker loop and RequestVolume both stop honouring work once
        /// it is false.
        /// </summary>
        private volatile bool active = true;
        /// <summary>
        /// True only while the worker holds a slider. Callers use it to decide whether a request
        /// can be accepted.
        /// </summary>
        private volatile bool running;
        private float currentVolume = 1f;
        private double appliedVolume;
        /// <summary>
        /// NaN means no request is pending. The worker swaps it back to NaN after taking a value,
        /// so only the newest request is applied.
        /// </summary>
        private double requestedVolume = Double.NaN;
        private DateTime verifyAt;
        private DateTime restoreAt;
        private RangeValuePattern slider;
        private AutomationElement sliderElement;
        private IntPtr flyoutWindow, sliderWindow, hiddenWindow;
        /// <summary>
        /// Client coordinates of the track ends inside sliderWindow, used to build synthetic mouse
        /// messages.
        /// </summary>
        private ScreenPoint trackStart, trackEnd;
        /// <summary>
        /// Limits the click fallback to one attempt per applied value.
        /// </summary>
        private bool retried;

        [StructLayout(LayoutKind.Sequential)]
        private struct ScreenPoint
        {
            internal Int32 X;
            internal Int32 Y;
        }

        [DllImport("user32.dll", EntryPoint = "ScreenToClient")]
        private static extern Boolean ScreenToClient(IntPtr window, ref ScreenPoint point);

        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        private static extern Boolean IsIconic(IntPtr window);

        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        private static extern Boolean ShowWindowAsync(IntPtr window, Int32 command);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern Boolean SetWindowPos(IntPtr window, IntPtr insertAfter, Int32 x, Int32 y, Int32 width, Int32 height, UInt32 flags);

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern Boolean SetForegroundWindow(IntPtr window);

        [DllImport("user32.dll", EntryPoint = "GetAncestor")]
        private static extern IntPtr GetAncestor(IntPtr window, UInt32 flags);

        [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
        private static extern Int32 DwmSetWindowAttribute(IntPtr window, Int32 attribute, ref Int32 value, Int32 size);

        [DllImport("dwmapi.dll", EntryPoint = "DwmGetWindowAttribute")]
        private static extern Int32 DwmGetWindowAttribute(IntPtr window, Int32 attribute, out Int32 value, Int32 size);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SetProp")]
        private static extern Boolean SetProp(IntPtr window, String name, IntPtr data);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetProp")]
        private static extern IntPtr GetProp(IntPtr window, String name);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "RemoveProp")]
        private static extern IntPtr RemoveProp(IntPtr window, String name);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern Int32 GetWindowLong(IntPtr window, Int32 index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern Int32 SetWindowLong(IntPtr window, Int32 index, Int32 value);

        [DllImport("user32.dll", EntryPoint = "SetLayeredWindowAttributes")]
        private static extern Boolean SetLayeredWindowAttributes(IntPtr window, UInt32 colorKey, Byte alpha, UInt32 flags);

        [DllImport("user32.dll", EntryPoint = "GetLayeredWindowAttributes")]
        private static extern Boolean GetLayeredWindowAttributes(IntPtr window, out UInt32 colorKey, out Byte alpha, out UInt32 flags);

        [DllImport("user32.dll", EntryPoint = "ChildWindowFromPointEx")]
        private static extern IntPtr ChildWindowFromPointEx(IntPtr parent, ScreenPoint point, UInt32 flags);

        [DllImport("user32.dll", EntryPoint = "SendMessageTimeout", SetLastError = true)]
        private static extern IntPtr SendMessageTimeout(IntPtr window, UInt32 message, IntPtr wParam, IntPtr lParam, UInt32 flags, UInt32 timeout, out IntPtr result);

        internal Boolean IsRunning { get { return running; } }

        internal Single CurrentVolume { get { lock (sync) return currentVolume; } }

        /// <summary>
        /// The worker starts at once. IsRunning stays false until a matching slider has been found.
        /// </summary>
        internal SliderController()
        {
            worker = new Thread(
                Run)
            {
                IsBackground = true,
                Name = K.jQ()
            };
            // UI Automation clients are run on an MTA thread here so calls are not marshalled
            // through a message loop this thread never pumps.
            worker.SetApartmentState(ApartmentState.MTA);
            worker.Start();
        }

        /// <summary>
        /// Returns false without storing anything when no slider is held. Values are clamped to
        /// 0..1, so 1.4 becomes 1.0 and -0.2 becomes 0.0.
        /// </summary>
        internal Boolean RequestVolume(float value)
        {
            if (!running || !active) return false;
            lock (sync)
            {
                requestedVolume = Math.Max(0.0, Math.Min(1.0, value));
                // Reported at once so readers see the requested level before the worker confirms
                // it.
                currentVolume = (float)requestedVolume;
            }
            return true;
        }

        /// <summary>
        /// Accepts a writable slider starting at 0 whose maximum is 1 (within 1e-5) regardless of
        /// label. A 0..100 slider also needs one of the listed label fragments. Any other range is
        /// rejected.
        /// </summary>
        internal static bool IsVolumeSlider(string label, double minimum, double maximum, bool readOnly)
        {
            if (readOnly || minimum != 0.0) return false;
            if (Math.Abs(maximum - 1.0) < 0.00001) return true;
            if (maximum != 100.0) return false;
            label = (label ?? K.CachedString3()).ToLowerInvariant();
            return label.Contains(K.CachedString266()) || label.Contains(K.jq())
                || label.Contains(K.jR()) || label.Contains(K.jr()) || label.Contains(K.jS()) || label.Contains(K.js()) || label.Contains(K.jT());
        }

        /// <summary>
        /// Resolves the deepest child window under the slider's centre and converts the track ends
        /// into that window's client coordinates. It returns early and leaves the previous values
        /// untouched when the flyout is minimised or the bounds are too small to click.
        /// </summary>
        private void LocateTrack()
        {
            if (sliderElement == null || flyoutWindow == IntPtr.Zero || IsIconic(flyoutWindow)) return;
            var bounds = sliderElement.Current.BoundingRectangle;
            if (bounds.IsEmpty || bounds.Width < 8.0 || bounds.Height < 2.0) return;
            var centre = new ScreenPoint
            {
                X = (int)(bounds.Left + bounds.Width / 2.0),
                Y = (int)(bounds.Top + bounds.Height / 2.0)
            };
            var target = flyoutWindow;
            // Descends at most 8 levels. Flags 7 skip invisible, disabled and transparent
            // children, so the hit is a window that would receive a real click.
            for (var depth = 0; depth < 8; depth++)
            {
                var local = centre;
                if (!ScreenToClient(target, ref local)) return;
                var child = ChildWindowFromPointEx(target, local, 7u);
                if (child == IntPtr.Zero || child == target) break;
                target = child;
            }
            // The ends are inset by 1 px so both points stay on the track rather than its border.
            var start = new ScreenPoint { X = (int)bounds.Left + 1, Y = centre.Y };
            var end = new ScreenPoint { X = (int)bounds.Right - 1, Y = centre.Y };
            // Mouse lParam packs X and Y as 16-bit values, so points outside 0..32767 cannot be
            // sent.
            if (!ScreenToClient(target, ref start) || !ScreenToClient(target, ref end)
                || start.X < 0 || start.Y < 0 || end.X > 32767 || end.Y > 32767) return;
            sliderWindow = target;
            trackStart = start;
            trackEnd = end;
        }

        /// <summary>
        /// Sends move, left-down (MK_LBUTTON) and left-up at the fraction along the track. With
        /// trackStart.X = 10, trackEnd.X = 210 and fraction 0.25, x = 60.
        /// </summary>
        private void ClickAt(double fraction)
        {
            LocateTrack();
            if (sliderWindow == IntPtr.Zero) return;
            var foreground = GetForegroundWindow();
            var x = (int)Math.Round(trackStart.X + (trackEnd.X - trackStart.X) * fraction);
            // Y goes in the high word and X in the low word; the mask keeps X from spilling into
            // Y.
            var position = new IntPtr(trackStart.Y << 16 | x & 0xFFFF);
            IntPtr result;
            // SMTO_ABORTIFHUNG with 100 ms, so a hung flyout cannot stall the worker.
            SendMessageTimeout(sliderWindow, 0x0200u, IntPtr.Zero, position, 2u, 100u, out result);
            SendMessageTimeout(sliderWindow, 0x0201u, new IntPtr(1), position, 2u, 100u, out result);
            SendMessageTimeout(sliderWindow, 0x0202u, IntPtr.Zero, position, 2u, 100u, out result);
            // The click can pull focus to the flyout. Focus goes back only if the click moved it
            // there from some other root window.
            if (foreground != IntPtr.Zero && GetAncestor(foreground, 2u) != flyoutWindow
                && GetAncestor(GetForegroundWindow(), 2u) == flyoutWindow)
                SetForegroundWindow(foreground);
        }

        /// <summary>
        /// Saves the flyout's extended style and layered attributes as window properties, marks the
        /// window as owned by this process, then starts the guard helper and waits up to 1.5 s for
        /// it to signal the named event. On any failure it removes the ownership marks and
        /// rethrows, so HideFlyout does not go on to change the window.
        /// </summary>
        private void ArmRestoreGuard()
        {
            // Another owner's mark already exists. Taking over could overwrite the saved original
            // style.
            if (GetProp(flyoutWindow, K.jH()) != IntPtr.Zero) throw new InvalidOperationException();
            var exStyle = GetWindowLong(flyoutWindow, -20);
            uint colorKey = 0u;
            uint flags = 2u;
            byte alpha = 255;
            // Defaults (alpha 255, LWA_ALPHA) stand for a window that was not layered; a layered
            // window must report its real attributes.
            if ((exStyle & 0x80000) != 0 && !GetLayeredWindowAttributes(flyoutWindow, out colorKey, out alpha, out flags))
                throw new InvalidOperationException();
            SetProp(flyoutWindow, K.jh(), new IntPtr(exStyle));
            SetProp(flyoutWindow, K.jI(), new IntPtr((int)alpha));
            SetProp(flyoutWindow, K.ji(), new IntPtr((long)colorKey));
            SetProp(flyoutWindow, K.jJ(), new IntPtr((long)flags));
            var processId = Process.GetCurrentProcess().Id;
            // Process id plus a fresh GUID makes the event name unique for each arming.
            var eventName = K.jj() + processId + K.jK() + Guid.NewGuid().ToString(K.Jt());
            using (var ready = new EventWaitHandle(false, EventResetMode.ManualReset, eventName))
            {
                // Written after the saved values, so anyone who sees the owner mark can also read
                // a complete saved state.
                if (!SetProp(flyoutWindow, K.jH(), new IntPtr(processId))) throw new InvalidOperationException();
                // Tick count refreshed while hidden; RestoreFlyout keeps updating it.
                SetProp(flyoutWindow, K.jk(), new IntPtr(Environment.TickCount));
                try
                {
                    var startInfo = new ProcessStartInfo(
                        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, K.jL()),
                        flyoutWindow.ToInt64() + K.Es() + processId + K.Es() + eventName);
                    startInfo.UseShellExecute = false;
                    startInfo.CreateNoWindow = true;
                    using (var guard = Process.Start(startInfo))
                    {
                        if (!ready.WaitOne(1500)) throw new InvalidOperationException();
                    }
                }
                catch
                {
                    RemoveProp(flyoutWindow, K.jH());
                    RemoveProp(flyoutWindow, K.jk());
                    throw;
                }
            }
        }

        /// <summary>
        /// Only a minimised flyout is taken over. It is made fully transparent (alpha 0), shown
        /// without activation, waited on for up to about 180 ms, and pushed to the bottom of the Z
        /// order. Each call pushes the restore deadline 700 ms further out.
        /// </summary>
        private void HideFlyout()
        {
            if (flyoutWindow == IntPtr.Zero) return;
            if (IsIconic(flyoutWindow) && hiddenWindow == IntPtr.Zero)
            {
                ArmRestoreGuard();
                hiddenWindow = flyoutWindow;
                // WS_EX_LAYERED must be set before SetLayeredWindowAttributes can take effect.
                SetWindowLong(flyoutWindow, -20, GetWindowLong(flyoutWindow, -20) | 0x80000);
                if (!SetLayeredWindowAttributes(flyoutWindow, 0u, (byte)0, 2u))
                    throw new InvalidOperationException(K.jl());
                ShowWindowAsync(flyoutWindow, 4);
                for (var i = 0; i < 12 && active && IsIconic(flyoutWindow); i++) Thread.Sleep(15);
                // HWND_BOTTOM with NOSIZE, NOMOVE, NOACTIVATE and NOOWNERZORDER (531 = 0x213).
                SetWindowPos(flyoutWindow, new IntPtr(1), 0, 0, 0, 0, 531u);
                // Gives the flyout time to lay out its controls before UI Automation reads or
                // writes the slider.
                Thread.Sleep(90);
            }
            if (hiddenWindow != IntPtr.Zero) restoreAt = DateTime.UtcNow.AddMilliseconds(700);
        }

        /// <summary>
        /// Re-minimises the flyout and puts back its saved style once 700 ms pass with no new
        /// request, or at once when forced. It drops the window without touching it if the owner
        /// mark no longer names this process.
        /// </summary>
        private void RestoreFlyout(bool force = false)
        {
            if (hiddenWindow == IntPtr.Zero) return;
            var processId = Process.GetCurrentProcess().Id;
            if (GetProp(hiddenWindow, K.jH()) != new IntPtr(processId))
            {
                hiddenWindow = IntPtr.Zero;
                return;
            }
            // Refreshed before the deadline check, so the mark stays current while the flyout
            // waits to be restored.
            SetProp(hiddenWindow, K.jk(), new IntPtr(Environment.TickCount));
            if (!force && DateTime.UtcNow < restoreAt) return;
            var window = hiddenWindow;
            // Cleared before restoring, so a failure below is not retried on every loop pass.
            hiddenWindow = IntPtr.Zero;
            // Named per window handle, so only one process restores a given flyout at a time. An
            // abandoned mutex still counts as owned.
            using (var mutex = new Mutex(false, K.jM() + window.ToInt64()))
            {
                var owned = false;
                try
                {
                    try { owned = mutex.WaitOne(1500); }
                    catch (AbandonedMutexException) { owned = true; }
                    if (!owned || GetProp(window, K.jH()) != new IntPtr(processId)) return;
                    try
                    {
                        // SW_SHOWMINNOACTIVE, then up to 300 ms waiting for the minimised state.
                        ShowWindowAsync(window, 7);
                        for (var i = 0; i < 20 && !IsIconic(window); i++) Thread.Sleep(15);
                    }
                    finally
                    {
                        // Runs even if minimising throws, so the window never stays transparent.
                        // Only the layered bit is taken from the saved style; the window's other
                        // current bits are kept.
                        var savedStyle = (int)GetProp(window, K.jh()).ToInt64();
                        if ((savedStyle & 0x80000) != 0)
                            SetLayeredWindowAttributes(window,
                                (uint)GetProp(window, K.ji()).ToInt64(),
                                (byte)GetProp(window, K.jI()).ToInt64(),
                                (uint)GetProp(window, K.jJ()).ToInt64());
                        SetWindowLong(window, -20, GetWindowLong(window, -20) & ~0x80000 | savedStyle & 0x80000);
                        foreach (var suffix in new[] { K.jm(), K.jN(), K.jn(), K.jO(), K.jo(), K.jP() })
                            RemoveProp(window, K.jp() + suffix);
                    }
                }
                finally
                {
                    if (owned) mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Searches every process with the given name for the first slider that passes
        /// IsVolumeSlider. Errors from one process are ignored and the next one is tried. Returns
        /// null when nothing matches.
        /// </summary>
        private RangeValuePattern FindSlider()
        {
            foreach (var process in Process.GetProcessesByName(K.fC()))
                using (process)
                {
                    try
                    {
                        if (process.MainWindowHandle == IntPtr.Zero) continue;
                        var flyout = AutomationElement.FromHandle(process.MainWindowHandle);
                        var sliders = flyout.FindAll(TreeScope.Descendants,
                            new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Slider));
                        foreach (AutomationElement candidate in sliders)
                        {
                            object pattern;
                            if (!candidate.TryGetCurrentPattern(RangeValuePattern.Pattern, out pattern)) continue;
                            var range = (RangeValuePattern)pattern;
                            var info = range.Current;
                            if (!IsVolumeSlider(candidate.Current.Name, info.Minimum, info.Maximum, info.IsReadOnly
                            )) continue;
                            sliderElement = candidate;
                            flyoutWindow = process.MainWindowHandle;
                            return range;
                        }
                    }
                    catch
                    {
                    }
                }
            return null;
        }

        /// <summary>
        /// Polls every ~150 ms in 25 ms steps so Dispose is noticed quickly. A missing slider is
        /// searched for every 2 s. After an error the cached state is dropped and the search runs
        /// again after 500 ms.
        /// </summary>
        private void Run()
        {
            var nextSearch = DateTime.MinValue;
            while (active)
            {
                try
                {
                    if (slider == null && DateTime.UtcNow >= nextSearch)
                    {
                        slider = FindSlider();
                        nextSearch = DateTime.UtcNow.AddSeconds(2);
                    }
                    if (slider != null)
                    {
                        LocateTrack();
                        var info = slider.Current;
                        double requested;
                        lock (sync)
                        {
                            requested = requestedVolume;
                            requestedVolume = Double.NaN;
                        }
                        if (!Double.IsNaN(requested))
                        {
                            HideFlyout();
                            // Maps 0..1 onto the slider's range: 0.3 on a 0..100 slider writes 30.
                            slider.SetValue(info.Minimum + requested * (info.Maximum - info.Minimum));
                            appliedVolume = requested;
                            verifyAt = DateTime.UtcNow.AddMilliseconds(350);
                            retried = false;
                        }
                        info = slider.Current;
                        // Normalised readback, clamped so an odd reported value cannot leave 0..1.
                        var actual = Math.Max(0.0, Math.Min(1.0, (info.Value - info.Minimum) / (info.Maximum - info.Minimum)));
                        // Within 1.5 % counts as applied, and no check is then due.
                        if (Math.Abs(actual - appliedVolume) < 0.015) verifyAt = DateTime.MinValue;
                        // After 350 ms a value still off by more than 1.5 % gets one click, which
                        // is then given 300 ms to settle.
                        if (!retried && verifyAt != DateTime.MinValue && DateTime.UtcNow >= verifyAt
                            && Math.Abs(actual - appliedVolume) > 0.015)
                        {
                            retried = true;
                            ClickAt(appliedVolume);
                            verifyAt = DateTime.UtcNow.AddMilliseconds(300);
                        }
                        lock (sync)
                        {
                            // The readback is published only when no newer request is queued and
                            // the value has settled or the wait has expired, so a pending
                            // request's value is not overwritten with a stale reading.
                            if (Double.IsNaN(requestedVolume)
                                && (DateTime.UtcNow >= verifyAt || Math.Abs(actual - appliedVolume) < 0.015))
                                currentVolume = (float)actual;
                        }
                        running = true;
                    }
                    else running = false;
                }
                catch
                {
                    slider = null;
                    sliderElement = null;
                    sliderWindow = IntPtr.Zero;
                    running = false;
                    nextSearch = DateTime.UtcNow.AddMilliseconds(500);
                }
                // Runs whether or not the pass failed, so a hidden flyout is still restored after
                // an error.
                RestoreFlyout(false);
                for (var i = 0; i < 6 && active; i++) Thread.Sleep(25);
            }
            // Forced on exit so the flyout is not left transparent.
            RestoreFlyout(true);
            running = false;
            slider = null;
        }

        public void Dispose()
        {
            active = false;
            running = false;
            // Waits at most 60 ms and never joins from the worker itself, which would deadlock.
            if (!ReferenceEquals(worker, Thread.CurrentThread)) worker.Join(60);
        }
    }
}
