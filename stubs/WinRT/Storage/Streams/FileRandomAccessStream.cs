// Stand-in for the Windows Runtime streams (Windows.Storage.Streams) under Mono: plain file streams.
using System.IO;

namespace Windows.Storage.Streams
{
    /// <summary>The only stream kind here: an open file, read by DataReader.</summary>
    internal sealed class FileRandomAccessStream : IRandomAccessStreamWithContentType
    {
        internal readonly Stream Inner;

        internal FileRandomAccessStream(Stream inner)
        {
            Inner = inner;
        }

        public ulong Size => (ulong)Inner.Length;

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
