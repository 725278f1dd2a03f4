/*
 * Runs a per-frame callback for a form on a native frame timer, passing the seconds since the
 * previous tick. Start and Resume create or wake the timer at rate 120. A tick stops the ticker
 * once the form is hidden or disposed. After Stop, IsRunning is false and Rate reads 0.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using App;

namespace ActionBar {
    internal sealed class FrameTicker : IDisposable {
        private readonly Form form;
        private readonly Action<double> onFrame;
        private NativeMethods.FrameTimer timer;
        private long lastTimestamp;

        internal bool IsRunning { get { return timer!=null; } }

        internal int Rate {
            get { return timer!=null?timer.Rate:0; }
            set { if(timer!=null) timer.Rate=value; }
        }

        internal FrameTicker(Form form, Action<double> onFrame) { this.form=form; this.onFrame=onFrame; }

        internal void Start() {
            if(form.IsDisposed||!form.Visible) return;
            // The timestamp is reset so the first delta does not include idle time.
            lastTimestamp=Stopwatch.GetTimestamp();
            if(timer==null) timer=new NativeMethods.FrameTimer(form,OnTick);
            timer.Rate=120;
            timer.Wake();
        }

        internal void Resume() {
            if(timer==null) Start();
            else { timer.Rate=120; timer.Wake(); }
        }

        private void OnTick() {
            if(form.IsDisposed||!form.Visible) { Stop(); return; }
            long now=Stopwatch.GetTimestamp();
            // The delta is clamped to between 0.0001 and 0.05 seconds, so a 200 ms stall is
            // reported as 0.05.
            double elapsed=Math.Max(.0001,Math.Min(.05,(now-lastTimestamp)/(double)Stopwatch.Frequency));
            lastTimestamp=now;
            onFrame(elapsed);
        }

        internal void Stop() {
            // The field is cleared before disposal, so IsRunning reads false and any re-entrant
            // call sees no timer.
            NativeMethods.FrameTimer stopped=timer; timer=null;
            if(stopped!=null) stopped.Dispose();
        }

        public void Dispose() { Stop(); }
    }
}
