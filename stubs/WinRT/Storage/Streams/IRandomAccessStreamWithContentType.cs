// Stand-in for the Windows Runtime streams (Windows.Storage.Streams) under Mono: plain file streams.
using System;

namespace Windows.Storage.Streams
{
    public interface IRandomAccessStreamWithContentType : IDisposable
    {
        ulong Size { get; }
    }
}
