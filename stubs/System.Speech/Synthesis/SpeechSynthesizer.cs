// Stand-in for System.Speech (speech synthesiser) under Mono: a plain device with no voice installed and no sound.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace System.Speech.Synthesis
{
    /// <summary>
    /// No voice is installed and nothing is played: each prompt completes at once, raising
    /// SpeakCompleted on the thread pool, unless it is cancelled first.
    /// </summary>
    public sealed class SpeechSynthesizer : IDisposable
    {
        private readonly object sync = new object();
        private readonly List<Prompt> queued = new List<Prompt>();

        public event EventHandler<SpeakCompletedEventArgs> SpeakCompleted;

        public int Volume { get; set; } = 100;

        public ReadOnlyCollection<InstalledVoice> GetInstalledVoices()
        {
            return new List<InstalledVoice>().AsReadOnly();
        }

        /// <summary>No installed voice has the name, as GetInstalledVoices shows.</summary>
        public void SelectVoice(string name)
        {
            throw new ArgumentException(null, nameof(name));
        }

        public void SetOutputToNull()
        {
        }

        public Prompt SpeakAsync(string textToSpeak)
        {
            var prompt = new Prompt(textToSpeak, SynthesisTextFormat.Text);
            SpeakAsync(prompt);
            return prompt;
        }

        public void SpeakAsync(Prompt prompt)
        {
            lock (sync) queued.Add(prompt);
            ThreadPool.QueueUserWorkItem(state => Finish(prompt));
        }

        /// <summary>Every prompt not yet completed completes as cancelled.</summary>
        public void SpeakAsyncCancelAll()
        {
            Prompt[] cancelled;
            lock (sync)
            {
                cancelled = queued.ToArray();
                queued.Clear();
            }
            foreach (var prompt in cancelled) ThreadPool.QueueUserWorkItem(state => Raise(prompt, true));
        }

        public void Dispose()
        {
            lock (sync) queued.Clear();
        }

        private void Finish(Prompt prompt)
        {
            lock (sync) if (!queued.Remove(prompt)) return;
            Raise(prompt, false);
        }

        private void Raise(Prompt prompt, bool cancelled)
        {
            SpeakCompleted?.Invoke(this, new SpeakCompletedEventArgs(prompt, cancelled));
        }
    }
}
