// Stand-in for the Windows Runtime async operations (Windows.Foundation) under Mono: each operation runs to its end when it is started.
namespace Windows.Foundation
{
    public interface IAsyncOperation<TResult>
    {
        AsyncStatus Status { get; }

        TResult GetResults();

        void Cancel();

        void Close();
    }
}
