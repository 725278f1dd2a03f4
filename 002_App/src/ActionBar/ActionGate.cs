using System;

using K = Localization.StringTable;

namespace ActionBar
{
    /// <summary>
    /// Tracks local narration and its post-audio suppression. Only the latest
    /// token may clear the blocked state, which is followed by a 650 ms cooldown.
    /// </summary>
    public sealed class ActionGate
    {
        private readonly object sync = new object();
        private readonly Func<DateTime> clock;
        private DateTime cooldownUntil;
        private Int32 token;
        private Boolean speaking;

        /// <summary>
        /// The clock can be injected so the cooldown can be tested; by default it uses UTC now.
        /// </summary>
        public ActionGate(Func<DateTime> utcNow = null)
        {
            clock = utcNow ?? new Func<DateTime>(UtcNow);
        }

        public Boolean Blocked
        {
            get
            {
                lock (sync) return speaking || clock() < cooldownUntil;
            }
        }

        /// <summary>True only for the newest narration or readout task.</summary>
        public Boolean IsCurrentToken(Int32 token)
        {
            lock (sync) return token == this.token;
        }

        public Int32 Begin()
        {
            lock (sync)
            {
                speaking = true;
                // Each Begin makes every earlier token stale.
                return ++token;
            }
        }

        /// <summary>Clears audio suppression and extends the cooldown from now.</summary>
        public void Release(Int32 token)
        {
            lock (sync)
            {
                // A stale token is ignored, so an older narration ending cannot unblock a newer
                // one.
                if (token != this.token) return;
                speaking = false;
                // Blocked stays true for 650 ms after release, so the tail of the audio is not
                // heard as input.
                cooldownUntil = clock().AddMilliseconds(650);
            }
        }

        /// <summary>Makes every outstanding token obsolete and starts the cooldown from now.</summary>
        public void Reset()
        {
            lock (sync)
            {
                // Bumping the token makes every outstanding Release a no-op.
                ++token;
                speaking = false;
                cooldownUntil = clock().AddMilliseconds(650);
            }
        }

        private static DateTime UtcNow() { return DateTime.UtcNow; }
    }
}
