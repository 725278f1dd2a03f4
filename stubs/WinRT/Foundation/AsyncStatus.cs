// Stand-in for the Windows Runtime async operations (Windows.Foundation) under Mono: each operation runs to its end when it is started.
namespace Windows.Foundation
{
    public enum AsyncStatus
    {
        Started,
        Completed,
        Canceled,
        Error
    }
}
