/* Stands in for the Windows API DLLs (here dwmapi, winmm and shell32) that the program P/Invokes,
 * when it runs under Mono on Linux with X11. There is no Desktop Window Manager and no shell
 * icon store, so those calls fail as Windows reports it; the timer resolution needs no change. */
#include "win32.h"

#define E_FAIL ((int32_t)0x80004005u)
#define TIMERR_NOERROR 0u

/* dwmapi */
W32API int32_t DwmGetWindowAttribute(HWND hwnd, DWORD attribute, void *value, DWORD size)
{
    (void)hwnd; (void)attribute; (void)value; (void)size;
    return E_FAIL;
}

/* winmm: the system timers already tick finely enough here. */
W32API UINT timeBeginPeriod(UINT period) { (void)period; return TIMERR_NOERROR; }

W32API UINT timeEndPeriod(UINT period) { (void)period; return TIMERR_NOERROR; }

/* shell32: no icon for any file. */
W32API uintptr_t SHGetFileInfo(const WCHAR *path, DWORD attributes, void *info, UINT info_size, UINT flags)
{
    (void)path; (void)attributes; (void)info; (void)info_size; (void)flags;
    return 0;
}
