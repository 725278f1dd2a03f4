using System;
using System.Collections.Generic;
using System.Globalization;

using K = Localization.StringTable;

namespace ActionBar
{
    /// <summary>
    /// Built-in voice command phrases and their spoken replies.
    /// </summary>
    public static class VoiceCommands
    {
        /// <summary>Builds the phrase list for every built-in command kind.</summary>
        public static List<VoiceCommand> LoadCommands()
        {
            // One entry is added per phrase, so a kind with several phrases yields several
            // entries.
            var result = new List<VoiceCommand>();
            Action<string, string[]> add = delegate(string kind, string[] phrases)
            {
                foreach (var phrase in phrases) result.Add(new VoiceCommand(phrase, K.sO(), kind));
            };
            add(K.hD(), new[] { K.jt(), K.jU(), K.ju(), K.jV() });
            add(K.jv(), new[] { K.jW(), K.jw(), K.jX(), K.jx(), K.jY(), K.jy() });
            add(K.jZ(), new[] { K.jz(), K.KA(), K.Ka() });
            add(K.KB(), new[] { K.Kb() });
            add(K.KC(), new[] { K.Kc(), K.KD() });
            add(K.Kd(), new[] { K.KE() });
            add(K.Ke(), new[] { K.KF() });
            add(K.Kf(), new[] { K.Kf(), K.KG(), K.Kg() });
            add(K.KH(), new[] { K.Kh(), K.KH() });
            add(K.Jm(), new[] { K.KI(), K.Ki(), K.KJ() });
            add(K.Kj(), new[] { K.KK(), K.Kk() });
            add(K.KL(), new[] { K.Kl() });
            return result;
        }

        /// <summary>Returns the reply for a command kind; time and date replies use the current moment.</summary>
        public static string ResolveCommandReply(string kind, DateTime now)
        {
            // Time and date replies are formatted in a fixed culture, so the text matches the
            // voice no matter what the user's locale is.
            if (kind == K.hD())
                return K.KM() + now.ToString(K.Km(), CultureInfo.GetCultureInfo(K.KN())) + K.jK();
            if (kind == K.jv())
                return K.Kn() + now.ToString(K.KO(), CultureInfo.GetCultureInfo(K.KN())) + K.jK();
            if (kind == K.jZ()) return K.Ko();
            if (kind == K.KB()) return K.KP();
            if (kind == K.KC()) return K.Kp();
            if (kind == K.Kd()) return K.KQ();
            if (kind == K.Ke()) return K.Kq();
            if (kind == K.Kf()) return K.KR();
            if (kind == K.KH()) return K.Kr();
            if (kind == K.Jm()) return K.KS();
            if (kind == K.Kj()) return K.Ks();
            if (kind == K.KL()) return K.KT();
            // An unknown kind gets the shared fallback string rather than an exception.
            return K.CachedString3();
        }
    }
}
