// Stand-in for the Windows Runtime async operations (Windows.Foundation) under Mono: each operation runs to its end when it is started.
using System;
using System.Runtime.ExceptionServices;

namespace Windows.Foundation
{
    /// <summary>
    /// Runs its work in the constructor, so it is Completed, or Error with the work's exception,
    /// as soon as the caller holds it.
    /// </summary>
    internal sealed class AsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        private readonly TResult result;
        private readonly Exception error;

        public AsyncOperation(Func<TResult> work)
        {
            try
            {
                result = work();
                Status = AsyncStatus.Completed;
            }
            catch (Exception ex)
            {
                error = ex;
                Status = AsyncStatus.Error;
            }
        }

        public AsyncStatus Status { get; }

        public TResult GetResults()
        {
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>The work has already ended, so there is nothing left to cancel.</summary>
        public void Cancel()
        {
        }

        /// <summary>The operation holds no resource.</summary>
        public void Close()
        {
        }
    }
}
