using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Speech.Synthesis;
using System.Threading.Tasks;

using K = Localization.StringTable;

namespace ActionBar
{
    /// <summary>
    /// Speaks text through an installed English voice.
    /// </summary>
    public sealed class SpeechOutput : IDisposable
    {
        private readonly SpeechSynthesizer synthesizer; private readonly object sync = new object();
        private readonly Dictionary<Prompt, TaskCompletionSource<bool>> pending = new Dictionary<Prompt, TaskCompletionSource<bool>>();
        private bool disposed; private string voiceName;
        public string VoiceName { get { return voiceName; } private set { voiceName = value; } }

        /// <summary>
        /// Prefers an enabled English female voice whose name contains the given fragment, then any
        /// English female voice, then any English voice. Throws when no enabled English voice is
        /// installed.
        /// </summary>
        public static string SelectVoice(SpeechSynthesizer speaker)
        {
            var available = speaker.GetInstalledVoices();
            var english = available.Where(voice => voice.Enabled && voice.VoiceInfo.Culture.TwoLetterISOLanguageName == K.CachedString16()).ToList();
            var selected = english.FirstOrDefault(voice => voice.VoiceInfo.Gender == VoiceGender.Female
                && !(voice.VoiceInfo.Name.IndexOf(K.KV(), StringComparison.OrdinalIgnoreCase) < 0))
                ?? english.FirstOrDefault(voice => voice.VoiceInfo.Gender == VoiceGender.Female)
                ?? english.FirstOrDefault();
            if (selected == null) throw new InvalidOperationException(K.Kt());
            speaker.SelectVoice(selected.VoiceInfo.Name);
            return selected.VoiceInfo.Name;
        }

        /// <summary>Escapes text before embedding it in SSML.</summary>
        public static string ToSsml(string text) { return K.KU() + SecurityElement.Escape(text ?? K.CachedString3()) + K.Ku(); }

        public SpeechOutput(bool disableOutput = false)
        {
            synthesizer = new SpeechSynthesizer();
            try { VoiceName = SelectVoice(synthesizer); }
            catch { synthesizer.Dispose(); throw; }
            synthesizer.Volume = 85;
            // With output set to null, speech still completes and raises events but makes no
            // sound.
            if (disableOutput) synthesizer.SetOutputToNull();
            synthesizer.SpeakCompleted += OnSpeakCompleted;
        }

        /// <summary>Speaks escaped SSML, cancelling any previous narration.</summary>
        public Task<bool> SpeakTextAsync(string ssmlText)
        {
            lock (sync)
            {
                if (disposed) return Task.FromResult(false);
                // Cancelled prompts finish through OnSpeakCompleted with Cancelled set, so their
                // tasks resolve to false.
                synthesizer.SpeakAsyncCancelAll();
                var prompt = new Prompt(ToSsml(ssmlText), SynthesisTextFormat.Ssml);
                var completion = new TaskCompletionSource<bool>();
                pending[prompt] = completion;
                // A failed start resolves the task to false at once rather than leaving it pending
                // forever.
                try { synthesizer.SpeakAsync(prompt); } catch { pending.Remove(prompt); completion.TrySetResult(false); }
                return completion.Task;
            }
        }

        /// <summary>Cancels pending text without awaiting.</summary>
        public void CancelPending()
        {
            lock (sync)
            {
                if (disposed) return;
                synthesizer.SpeakAsyncCancelAll();
                // Tasks are resolved here as well, so callers don't wait for the synthesizer's
                // cancel events.
                foreach (var completion in pending.Values) completion.TrySetResult(false);
                pending.Clear();
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                if (disposed) return;
                // Called while sync is already held; the lock is re-entrant. disposed is set only
                // afterwards so that CancelPending still runs.
                CancelPending();
                disposed = true;
            }
            // Outside the lock, so completion callbacks that need sync cannot deadlock with
            // disposal.
            synthesizer.Dispose();
        }

        private void OnSpeakCompleted(object sender, SpeakCompletedEventArgs completed)
        {
            TaskCompletionSource<bool> completion = null;
            lock (sync) if (pending.TryGetValue(completed.Prompt, out completion)) pending.Remove(completed.Prompt);
            // Completed outside the lock so continuations cannot run while sync is held. True only
            // when speech finished without cancel or error.
            if (completion != null) completion.TrySetResult(!completed.Cancelled && completed.Error == null);
        }
    }
}
