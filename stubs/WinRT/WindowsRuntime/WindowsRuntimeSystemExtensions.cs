// Stand-in for the Windows Runtime's await support (System.Runtime.InteropServices.WindowsRuntime) under Mono: an IAsyncOperation is awaited by polling its status.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Windows.Foundation;

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this IAsyncOperation<TResult> source)
        {
            return Task.Run(async () =>
            {
                while (source.Status == AsyncStatus.Started) await Task.Delay(15);
                return source.GetResults();
            }).GetAwaiter();
        }
    }
}
