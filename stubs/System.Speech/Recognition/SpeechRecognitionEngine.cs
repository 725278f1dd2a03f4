// Stand-in for System.Speech (speech recogniser) under Mono: a plain device with no recogniser and no audio input.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Speech.Recognition
{
    /// <summary>
    /// Holds the grammars and timeouts it is given. No recogniser is installed and there is no
    /// microphone, so opening the default audio device fails and no speech event is ever raised.
    /// </summary>
    public class SpeechRecognitionEngine : IDisposable
    {
        private readonly List<Grammar> grammars = new List<Grammar>();

        /// <summary>The recogniser makes no difference to an engine that never hears speech.</summary>
        public SpeechRecognitionEngine(RecognizerInfo recognizerInfo)
        {
        }

        public event EventHandler<SpeechDetectedEventArgs> SpeechDetected;
        public event EventHandler<SpeechRecognitionRejectedEventArgs> SpeechRecognitionRejected;
        public event EventHandler<AudioLevelUpdatedEventArgs> AudioLevelUpdated;
        public event EventHandler<SpeechHypothesizedEventArgs> SpeechHypothesized;
        public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;
        public event EventHandler<RecognizeCompletedEventArgs> RecognizeCompleted;
        public event EventHandler<RecognizerUpdateReachedEventArgs> RecognizerUpdateReached;

        public ReadOnlyCollection<Grammar> Grammars => grammars.AsReadOnly();
        public TimeSpan InitialSilenceTimeout { get; set; }
        public TimeSpan EndSilenceTimeout { get; set; }
        public TimeSpan EndSilenceTimeoutAmbiguous { get; set; }
        public TimeSpan BabbleTimeout { get; set; }

        /// <summary>No recogniser is installed here, so the list is empty.</summary>
        public static ReadOnlyCollection<RecognizerInfo> InstalledRecognizers()
        {
            return new List<RecognizerInfo>().AsReadOnly();
        }

        public void LoadGrammar(Grammar grammar)
        {
            grammars.Add(grammar);
        }

        /// <summary>Fails as Windows does on a machine without a microphone.</summary>
        public void SetInputToDefaultAudioDevice()
        {
            throw new InvalidOperationException();
        }

        public void SetInputToNull()
        {
        }

        /// <summary>With no audio input no speech arrives, so nothing is recognised or raised.</summary>
        public void RecognizeAsync(RecognizeMode mode)
        {
        }

        public void RecognizeAsyncCancel()
        {
        }

        public void RequestRecognizerUpdate()
        {
        }

        public void Dispose()
        {
            grammars.Clear();
        }
    }
}
