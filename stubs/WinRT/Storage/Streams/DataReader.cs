// Stand-in for the Windows Runtime streams (Windows.Storage.Streams) under Mono: plain file streams.
using System;
using Windows.Foundation;

namespace Windows.Storage.Streams
{
    /// <summary>
    /// LoadAsync reads up to the given count of bytes from the stream into the reader's buffer;
    /// ReadBytes takes them from there in order. Disposing the reader closes the stream.
    /// </summary>
    public sealed class DataReader : IDisposable
    {
        private readonly FileRandomAccessStream input;
        private byte[] buffer = new byte[0];
        private int consumed;

        public DataReader(IRandomAccessStreamWithContentType inputStream)
        {
            input = (FileRandomAccessStream)inputStream;
        }

        public IAsyncOperation<uint> LoadAsync(uint count)
        {
            return new AsyncOperation<uint>(() =>
            {
                var chunk = new byte[count];
                int total = 0, read;
                while (total < chunk.Length && (read = input.Inner.Read(chunk, total, chunk.Length - total)) > 0) total += read;
                int left = buffer.Length - consumed;
                var kept = new byte[left + total];
                Buffer.BlockCopy(buffer, consumed, kept, 0, left);
                Buffer.BlockCopy(chunk, 0, kept, left, total);
                buffer = kept;
                consumed = 0;
                return (uint)total;
            });
        }

        public void ReadBytes(byte[] value)
        {
            Buffer.BlockCopy(buffer, consumed, value, 0, value.Length);
            consumed += value.Length;
        }

        public void Dispose()
        {
            input.Dispose();
        }
    }
}
