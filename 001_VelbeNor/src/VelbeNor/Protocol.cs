/*
 * Plain data shapes read by JavaScriptSerializer, whose field names match the JSON keys. Envelope
 * on LyraRelease is skipped by that serializer through ScriptIgnore.
 */
using System.Web.Script.Serialization;

namespace VelbeNor
{
    public sealed class LyraRelease
    {
        public string appId;
        public string version;
        public string url;
        public string sha256;
        public long size;
        public bool mandatory;

        [ScriptIgnore]
        public string Envelope;
    }

    public sealed class ReleaseEnvelope
    {
        public string payload;
        public string signature;
    }

    public sealed class UpdateApplyRequest
    {
        public string target;
        public string envelope;
        public int parentPid;
        public long parentStarted;
        public string[] arguments;
    }
}
