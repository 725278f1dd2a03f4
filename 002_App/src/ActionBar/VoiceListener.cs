/*
 * Runs continuous speech recognition from the default audio device. A wake phrase opens a session,
 * and recognized text becomes wake, Google or command events. TryStartListeningAsync builds the
 * engine on a worker thread and wires it to a RecognizerEventHandlers instance stamped with the
 * current ticket; Stop bumps that ticket, so events from an old engine, a start still in flight or
 * a stale speech task are ignored. A 200 ms timer and the recognizer handlers call
 * RequestListeningUpdate, which asks the engine for an update point where RecognizerUpdateHandler
 * switches the command grammar to match the session and playback state. HandleTextAsync reads text
 * aloud while holding the Playback gate, which keeps command recognition off until it is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Speech.Recognition;
using System.Threading;
using System.Threading.Tasks;
using App;
using Localization;

namespace ActionBar
{
    /// <summary>
    /// Continuous on-device speech recognition built on System.Speech. One engine listens
    /// for the wake phrases; a second grammar with the command phrases is switched on only
    /// while a listening session is open and nothing is being read aloud.
    /// </summary>
    public sealed class VoiceListener : IDisposable
    {
        /// <summary>
        /// Guards the engine, the timer, the ticket and the applied listening flag, and also the
        /// checks that decide whether a start or a spoken reply may still hand over its result.
        /// </summary>
        private readonly object _sync = new object();
        private SpeechRecognitionEngine _engine;
        private Timer _timer;
        /// <summary>
        /// The command grammar state last requested from the engine; RequestListeningUpdate
        /// compares against it so that an update is requested only on a change.
        /// </summary>
        private bool _listeningApplied;
        /// <summary>
        /// Generation number: Stop and each real start increment it, and every handler and async
        /// step compares its captured copy with it to drop work that belongs to an older engine or
        /// run.
        /// </summary>
        private int _ticket;
        private bool _disposed;
        public volatile bool Enabled;
        public volatile bool Starting;
        /// <summary>
        /// Audio level scaled to 0..1 from the engine's 0..100 reading; it is forced to 0 while
        /// speaking or stopped.
        /// </summary>
        public volatile float Level;
        private SpeechOutput _speech;
        public string Status = StringTable.CachedString391();
        public readonly ListeningSession State = new ListeningSession(null);
        private AppSettings _settings = new AppSettings();
        private readonly ChimePlayer _chime = new ChimePlayer();
        /// <summary>
        /// Held by HandleTextAsync while text is read aloud; while it is Blocked, recognized speech
        /// is ignored and the command grammar stays off.
        /// </summary>
        public readonly ActionGate Playback = new ActionGate(null);

        public event Action WakeRecognized;
        public event Action GoogleRequested;
        public event Action<VoiceCommand> CommandReceived;

        public VoiceListener()
        {
        }

        /// <summary>
        /// Only the session's command list changes here; the loaded grammars keep their phrases
        /// until a new engine is built, which StartAsync does.
        /// </summary>
        public void SetCommands(AppSettings settings)
        {
            _settings = settings;
            State.Commands = CommandSupport.BuildCommandList(settings);
        }

        /// <summary>
        /// Restarts with the current settings so that a new grammar is built; a listener that was
        /// not enabled is only stopped, not started.
        /// </summary>
        public async Task StartAsync()
        {
            bool wasEnabled = Enabled;
            Stop();
            SetCommands(_settings);
            if (wasEnabled)
            {
                await TryStartListeningAsync();
            }
        }

        /// <summary>
        /// Requests a grammar update first so that commands become available, then gives audible
        /// and event feedback.
        /// </summary>
        private void OnWake()
        {
            RequestListeningUpdate();
            _chime.Play();
            Action handler = WakeRecognized;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Looks for an installed recognizer whose culture name matches exactly, then falls back to
        /// any with the same two-letter language; returns null when neither is installed.
        /// </summary>
        public static RecognizerInfo FindRecognizer()
        {
            RecognizerInfo recognizer = SpeechRecognitionEngine.InstalledRecognizers()
                .FirstOrDefault(r => r.Culture.Name == StringTable.CachedString598());
            if (recognizer == null)
            {
                recognizer = SpeechRecognitionEngine.InstalledRecognizers()
                    .FirstOrDefault(r => r.Culture.TwoLetterISOLanguageName == StringTable.CachedString16());
            }
            return recognizer;
        }

        /// <summary>
        /// Grammars are matched by name, so only the grammar that CreateEngine gave the command
        /// name is switched; the wake grammar stays on.
        /// </summary>
        public static void SetCommandGrammarEnabled(SpeechRecognitionEngine engine, bool enabled)
        {
            foreach (Grammar grammar in engine.Grammars)
            {
                if (grammar.Name == StringTable.CachedString656())
                {
                    grammar.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Builds two grammars on the chosen recognizer: a wake grammar, enabled from the start,
        /// and a command grammar that is loaded disabled with higher priority. Throws
        /// InvalidOperationException when no recognizer is found, which TryStartListeningAsync
        /// reports as a start failure.
        /// </summary>
        public static SpeechRecognitionEngine CreateEngine(AppSettings settings = null)
        {
            RecognizerInfo recognizer = FindRecognizer();
            if (recognizer == null)
            {
                throw new InvalidOperationException(StringTable.CachedString657());
            }
            var engine = new SpeechRecognitionEngine(recognizer);
            // Besides the bare wake phrases, the wake grammar also holds each wake phrase joined
            // to each command phrase. This lets a wake phrase followed by a command match as one
            // utterance while the command grammar is still off. For example, two wake phrases and
            // three commands give 2 + 6 phrases.
            var wakePhrases = new List<string>(ListeningSession.WakePhrases);
            var commandPhrases = new List<string> { StringTable.CachedString577() };
            foreach (VoiceCommand command in CommandSupport.BuildCommandList(settings ?? new AppSettings()))
            {
                commandPhrases.Add(command.Phrase);
                foreach (string prefix in ListeningSession.WakePhrases.Select(p => p + StringTable.CachedString297()))
                {
                    wakePhrases.Add(prefix + command.Phrase);
                }
            }
            foreach (bool isCommandGrammar in new[] { false, true })
            {
                var builder = new GrammarBuilder { Culture = recognizer.Culture };
                // Distinct drops phrases produced twice, for instance when two commands share a
                // phrase.
                builder.Append(new Choices((isCommandGrammar ? commandPhrases : wakePhrases).Distinct().ToArray()));
                engine.LoadGrammar(new Grammar(builder)
                {
                    Name = isCommandGrammar ? StringTable.CachedString656() : StringTable.CachedString658(),
                    Enabled = !isCommandGrammar,
                    Priority = isCommandGrammar ? 100 : 0
                });
            }
            engine.InitialSilenceTimeout = TimeSpan.FromSeconds(12d);
            engine.EndSilenceTimeout = TimeSpan.FromMilliseconds(450d);
            engine.EndSilenceTimeoutAmbiguous = TimeSpan.FromMilliseconds(700d);
            engine.BabbleTimeout = TimeSpan.FromSeconds(12d);
            SetCommandGrammarEnabled(engine, false);
            return engine;
        }

        /// <summary>
        /// Runs engine callbacks only while the listener is enabled and the ticket still matches.
        /// Any exception is logged and turned into a status message and a session keep-alive
        /// instead of escaping into the recognizer's event.
        /// </summary>
        private void RunGuarded(int ticket, Action action)
        {
            try
            {
                if (Enabled && ticket == _ticket)
                {
                    action();
                }
            }
            catch (Exception ex)
            {
                Program.LogException(ex);
                State.KeepAlive();
                Status = StringTable.CachedString659();
            }
        }

        /// <summary>
        /// Works in two steps. The desired state is recorded here and RequestRecognizerUpdate is
        /// called; the grammar switch itself happens later in
        /// RecognizerUpdateHandler.ApplyListeningState, which reads the state again at that moment.
        /// </summary>
        private void RequestListeningUpdate()
        {
            lock (_sync)
            {
                if (!Enabled || _engine == null)
                {
                    return;
                }
                // Commands are heard only while a session is open and no playback is in progress.
                bool listening = State.Listening && !Playback.Blocked;
                if (listening == _listeningApplied)
                {
                    return;
                }
                _listeningApplied = listening;
                try
                {
                    _engine.RequestRecognizerUpdate();
                }
                catch
                {
                    // On failure the recorded state is turned back, so the next timer tick sees
                    // the difference again and retries.
                    _listeningApplied = !listening;
                }
            }
        }

        /// <summary>
        /// Returns true when listening is running, including when it already was. Returns false
        /// when audio is unavailable, the listener is disposed, another start is in progress, or
        /// opening the engine fails or is overtaken by Stop.
        /// </summary>
        public async Task<bool> TryStartListeningAsync()
        {
            var handlers = new RecognizerEventHandlers { Owner = this };
            if (!AudioSupport.Available)
            {
                Status = StringTable.CachedString1099();
                return false;
            }
            lock (_sync)
            {
                if (_disposed || Starting)
                {
                    return false;
                }
                if (Enabled)
                {
                    return true;
                }
                // The new ticket marks this attempt; a Stop or a later start during the await
                // makes it stale.
                handlers.Ticket = ++_ticket;
                Starting = true;
                Status = StringTable.CachedString1100();
            }
            SpeechRecognitionEngine created = null;
            try
            {
                try
                {
                    // Creating the engine and attaching the audio device run on the thread pool,
                    // outside the lock.
                    created = await Task.Run(new Func<SpeechRecognitionEngine>(OpenEngine));
                    lock (_sync)
                    {
                        var update = new RecognizerUpdateHandler { Handlers = handlers };
                        // Stop or Dispose ran while the engine was being opened, so the new engine
                        // is discarded rather than installed.
                        if (_disposed || handlers.Ticket != _ticket)
                        {
                            created.Dispose();
                            return false;
                        }
                        // An engine that ended by itself is still held with its timer; both are
                        // released before the new one takes their place.
                        if (_timer != null) _timer.Dispose();
                        if (_engine != null) _engine.Dispose();
                        _engine = created;
                        // Clearing the local hands ownership to _engine, so the catch block below
                        // does not dispose it a second time.
                        created = null;
                        Enabled = true;
                        // The command grammar was loaded disabled, so the applied flag starts
                        // false and the first timer tick enables the grammar if a session is
                        // already open.
                        _listeningApplied = false;
                        update.Running = _engine;
                        _engine.RecognizerUpdateReached += update.OnRecognizerUpdateReached;
                        _engine.SpeechDetected += handlers.OnSpeechDetected;
                        _engine.SpeechRecognitionRejected += handlers.OnSpeechRejected;
                        _engine.AudioLevelUpdated += handlers.OnAudioLevelUpdated;
                        _engine.SpeechHypothesized += handlers.OnSpeechHypothesized;
                        _engine.SpeechRecognized += handlers.OnSpeechRecognized;
                        _engine.RecognizeCompleted += handlers.OnRecognizeCompleted;
                        _engine.RecognizeAsync(RecognizeMode.Multiple);
                        // Polling every 200 ms lets session timeouts inside State and playback
                        // changes reach the grammar even when no recognition event fires.
                        _timer = new Timer(OnTimerTick, null, 200, 200);
                        Status = StringTable.CachedString1101();
                        return true;
                    }
                }
                catch
                {
                    lock (_sync)
                    {
                        // Failure is reported only when this attempt is still current, because a
                        // Stop in between has already reset the status. The status tells a missing
                        // recognizer apart from other failures.
                        if (handlers.Ticket == _ticket)
                        {
                            Enabled = false;
                            Status = FindRecognizer() == null ? StringTable.CachedString1103() : StringTable.CachedString1102();
                        }
                    }
                    if (created != null)
                    {
                        created.Dispose();
                    }
                    SpeechRecognitionEngine running = null;
                    lock (_sync)
                    {
                        // An engine that this attempt installed before the failure is taken out
                        // and disposed outside the lock.
                        if (handlers.Ticket == _ticket)
                        {
                            running = _engine;
                            _engine = null;
                        }
                    }
                    if (running != null)
                    {
                        running.Dispose();
                    }
                    return false;
                }
            }
            finally
            {
                lock (_sync)
                {
                    // Starting is left alone when the ticket has moved on, because Stop has
                    // cleared it and a newer attempt may own it.
                    if (handlers.Ticket == _ticket)
                    {
                        Starting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Speaks text through a SpeechOutput that is created on first use. The ticket and playback
        /// token captured at the start are rechecked after each await; when the listener was
        /// stopped or the token is no longer current, the call returns without speaking or showing
        /// its status.
        /// </summary>
        public async Task HandleTextAsync(string text)
        {
            if (!AudioSupport.Available || !Enabled || string.IsNullOrEmpty(text))
            {
                return;
            }
            int ticket = _ticket;
            int token = Playback.Begin();
            // The status stays up for 5 plus one per ten characters, capped at 20: 60 characters
            // give 11, and 200 characters give 20.
            State.ShowStatus(text, Math.Min(20, 5 + text.Length / 10));
            // Playback now blocks, so this turns the command grammar off before speaking starts.
            RequestListeningUpdate();
            try
            {
                try
                {
                    if (_speech == null)
                    {
                        // The speech output is created off the caller's thread. A result that
                        // arrives after Stop, Dispose or a token change is disposed instead of
                        // being kept.
                        SpeechOutput speech = await Task.Run(() => new SpeechOutput(false));
                        lock (_sync)
                        {
                            if (_disposed || ticket != _ticket || !Playback.IsCurrentToken(token))
                            {
                                speech.Dispose();
                                return;
                            }
                            _speech = speech;
                        }
                    }
                    if (!Enabled || ticket != _ticket || !Playback.IsCurrentToken(token))
                    {
                        return;
                    }
                    // The result decides which status is shown for 4: the text itself when it was
                    // spoken, otherwise a fixed message.
                    bool spoken = await _speech.SpeakTextAsync(text);
                    if (Enabled && ticket == _ticket && Playback.IsCurrentToken(token))
                    {
                        State.ShowStatus(spoken ? text : StringTable.CachedString1104(), 4);
                    }
                }
                catch (Exception ex)
                {
                    Program.LogException(ex);
                    if (Enabled && ticket == _ticket && Playback.IsCurrentToken(token))
                    {
                        State.ShowStatus(StringTable.CachedString1105(), 4);
                    }
                }
            }
            finally
            {
                // Always releases the token and reapplies the grammar state, so commands come back
                // after speaking even on failure or early return.
                Playback.Release(token);
                RequestListeningUpdate();
            }
        }

        /// <summary>
        /// Acts like a heard wake phrase: it stops any reading in progress, opens a session and
        /// runs the wake feedback. Does nothing while listening is off.
        /// </summary>
        public void Interrupt()
        {
            if (!Enabled)
            {
                return;
            }
            if (Playback.Blocked)
            {
                Playback.Reset();
                if (_speech != null)
                {
                    _speech.CancelPending();
                }
            }
            State.StartSession();
            OnWake();
        }

        /// <summary>
        /// Can be called at any time, including during a start. Bumping the ticket invalidates that
        /// start and all handlers of the current engine before anything is torn down.
        /// </summary>
        public void Stop()
        {
            SpeechRecognitionEngine engine;
            lock (_sync)
            {
                _ticket++;
                Playback.Reset();
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
                _listeningApplied = false;
                Enabled = Starting = false;
                Level = 0f;
                State.StopSession();
                Status = StringTable.CachedString391();
                engine = _engine;
                _engine = null;
            }
            if (_speech != null)
            {
                _speech.CancelPending();
            }
            // The engine is cancelled and disposed outside the lock. Errors from cancelling or
            // detaching input are ignored, so Dispose still runs.
            if (engine != null)
            {
                try
                {
                    engine.RecognizeAsyncCancel();
                    engine.SetInputToNull();
                }
                catch
                {
                }
                engine.Dispose();
            }
        }

        public void Dispose()
        {
            // Set before Stop, so that a start or speech creation finishing afterwards disposes
            // what it built instead of installing it.
            _disposed = true;
            Stop();
            _chime.Dispose();
            if (_speech != null)
            {
                _speech.Dispose();
            }
        }

        private SpeechRecognitionEngine OpenEngine()
        {
            SpeechRecognitionEngine engine = CreateEngine(_settings);
            try
            {
                // If the default audio device cannot be attached, the engine is disposed before
                // the exception reaches TryStartListeningAsync.
                engine.SetInputToDefaultAudioDevice();
                return engine;
            }
            catch
            {
                engine.Dispose();
                throw;
            }
        }

        private void OnTimerTick(object state)
        {
            RequestListeningUpdate();
        }

        /// <summary>
        /// Event sink for one start: Ticket holds the value of _ticket when that start began, so
        /// events from an engine of an earlier start fail the ticket check.
        /// </summary>
        private sealed class RecognizerEventHandlers
        {
            public int Ticket;
            public VoiceListener Owner;

            /// <summary>
            /// Speech heard during an open session extends it, while rejected speech only keeps it
            /// alive in OnSpeechRejected; both are ignored during playback.
            /// </summary>
            public void OnSpeechDetected(object sender, SpeechDetectedEventArgs e)
            {
                if (Owner.Enabled && Ticket == Owner._ticket && !Owner.Playback.Blocked)
                {
                    Owner.State.ExtendListening();
                }
            }

            public void OnSpeechRejected(object sender, SpeechRecognitionRejectedEventArgs e)
            {
                if (Owner.Enabled && Ticket == Owner._ticket && !Owner.Playback.Blocked)
                {
                    Owner.State.KeepAlive();
                }
            }

            public void OnAudioLevelUpdated(object sender, AudioLevelUpdatedEventArgs e)
            {
                if (Owner.Enabled && Ticket == Owner._ticket)
                {
                    // For example, a reading of 45 becomes 0.45.
                    Owner.Level = Owner.Playback.Blocked ? 0f : e.AudioLevel / 100f;
                }
            }

            /// <summary>
            /// Hypothesis and recognition events go through RunGuarded, so an exception in their
            /// processing is logged instead of reaching the engine.
            /// </summary>
            public void OnSpeechHypothesized(object sender, SpeechHypothesizedEventArgs e)
            {
                var handler = new HypothesisHandler { Handlers = this, Args = e };
                Owner.RunGuarded(Ticket, handler.Check);
            }

            public void OnSpeechRecognized(object sender, SpeechRecognizedEventArgs e)
            {
                var handler = new RecognizedHandler { Handlers = this, Args = e };
                Owner.RunGuarded(Ticket, handler.Process);
            }

            /// <summary>
            /// Raised when recognition ends. For the current engine that happens only when it
            /// stopped on its own, because Stop bumps the ticket first. The listener then turns
            /// itself off and reports whether an error caused the end.
            /// </summary>
            public void OnRecognizeCompleted(object sender, RecognizeCompletedEventArgs e)
            {
                if (Ticket != Owner._ticket || Owner._disposed)
                {
                    return;
                }
                Owner.Enabled = false;
                Owner.Level = 0f;
                Owner.State.StopSession();
                Owner.Status = e.Error == null ? StringTable.CachedString1098() : StringTable.CachedString1097();
            }

            private sealed class HypothesisHandler
            {
                public RecognizerEventHandlers Handlers;
                public SpeechHypothesizedEventArgs Args;

                /// <summary>
                /// Lets a wake phrase act on a partial result before the final recognition. The
                /// hypothesis must reach 0.72 confidence and be a wake phrase, and Interpret must
                /// answer Wake; a hypothesis at 0.70 is left for the final result.
                /// </summary>
                public void Check()
                {
                    VoiceListener owner = Handlers.Owner;
                    if (owner.Enabled && Handlers.Ticket == owner._ticket && !owner.Playback.Blocked
                        && Args.Result.Confidence >= 0.72f
                        && ListeningSession.IsWakePhrase(Args.Result.Text)
                        && owner.State.Interpret(Args.Result.Text, Args.Result.Confidence) == RecognitionResult.Wake)
                    {
                        owner.OnWake();
                    }
                }
            }

            private sealed class RecognizedHandler
            {
                public RecognizerEventHandlers Handlers;
                public SpeechRecognizedEventArgs Args;

                /// <summary>
                /// Interprets a final result and raises the matching event: Wake runs the wake
                /// feedback, Google raises GoogleRequested, and Command passes State.LastCommand to
                /// CommandReceived.
                /// </summary>
                public void Process()
                {
                    VoiceListener owner = Handlers.Owner;
                    if (!owner.Enabled || Handlers.Ticket != owner._ticket || owner.Playback.Blocked)
                    {
                        return;
                    }
                    RecognitionResult result = owner.State.Interpret(Args.Result.Text, Args.Result.Confidence);
                    // Unmatched speech that is not a wake phrase still keeps an open session
                    // alive.
                    if (result == RecognitionResult.None && owner.State.Listening && !ListeningSession.IsWakePhrase(Args.Result.Text))
                    {
                        owner.State.KeepAlive();
                    }
                    // Interpret may open or close the session, so the grammar state is reapplied
                    // before any event runs.
                    owner.RequestListeningUpdate();
                    if (result == RecognitionResult.Wake)
                    {
                        owner.OnWake();
                        return;
                    }
                    if (result == RecognitionResult.Google)
                    {
                        Action google = owner.GoogleRequested;
                        if (google != null)
                        {
                            google();
                        }
                    }
                    else if (result == RecognitionResult.Command)
                    {
                        Action<VoiceCommand> command = owner.CommandReceived;
                        if (command != null)
                        {
                            command(owner.State.LastCommand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs at the engine update point that RequestListeningUpdate asks for. Running is the
        /// engine this start installed, and the ticket check in RunGuarded skips the switch once
        /// that engine is stale.
        /// </summary>
        private sealed class RecognizerUpdateHandler
        {
            public RecognizerEventHandlers Handlers;
            public SpeechRecognitionEngine Running;

            public void OnRecognizerUpdateReached(object sender, RecognizerUpdateReachedEventArgs e)
            {
                Handlers.Owner.RunGuarded(Handlers.Ticket, ApplyListeningState);
            }

            public void ApplyListeningState()
            {
                SetCommandGrammarEnabled(Running, Handlers.Owner.State.Listening && !Handlers.Owner.Playback.Blocked);
            }
        }
    }
}
