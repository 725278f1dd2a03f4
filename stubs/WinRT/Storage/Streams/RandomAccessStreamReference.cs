// Stand-in for the Windows Runtime streams (Windows.Storage.Streams) under Mono: plain file streams.
using System.IO;
using Windows.Foundation;

namespace Windows.Storage.Streams
{
    /// <summary>Refers to a file; the file is opened, or found missing, only when it is read.</summary>
    public sealed class RandomAccessStreamReference
    {
        private readonly string path;

        internal RandomAccessStreamReference(string path)
        {
            this.path = path;
        }

        public IAsyncOperation<IRandomAccessStreamWithContentType> OpenReadAsync()
        {
            return new AsyncOperation<IRandomAccessStreamWithContentType>(() => new FileRandomAccessStream(File.OpenRead(path)));
        }
    }
}
