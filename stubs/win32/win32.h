/* Stands in for the Windows API DLLs (user32, gdi32, kernel32, dwmapi, winmm, shell32) that the
 * program P/Invokes, when it runs under Mono on Linux with X11. Shared declarations of the
 * library: Windows types and layouts, the handle table, and the X11 helpers. */
#ifndef WIN32STUB_H
#define WIN32STUB_H

#include <stdint.h>
#include <pthread.h>

#define W32API __attribute__((visibility("default")))

typedef int BOOL;
typedef uint32_t DWORD;
typedef uint32_t UINT;
typedef uint32_t COLORREF;
typedef void *HANDLE;
typedef void *HWND;
typedef void *HDC;
typedef void *HGDIOBJ;
typedef uint16_t WCHAR;

typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t cx, cy; } SIZE;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { uint8_t BlendOp, BlendFlags, SourceConstantAlpha, AlphaFormat; } BLENDFUNCTION;
typedef struct {
    uint32_t biSize;
    int32_t biWidth, biHeight;
    uint16_t biPlanes, biBitCount;
    uint32_t biCompression, biSizeImage;
    int32_t biXPelsPerMeter, biYPelsPerMeter;
    uint32_t biClrUsed, biClrImportant;
} BITMAPINFOHEADER;

/* Windows error codes, stored in errno where the C# declaration asks for SetLastError (Mono
 * reads errno after the call). */
#define ERROR_INVALID_PARAMETER 87
#define ERROR_CALL_NOT_IMPLEMENTED 120
#define ERROR_INVALID_WINDOW_HANDLE 1400

/* Kinds of object in the handle table. */
enum { H_EVENT = 1, H_TIMER, H_DC, H_BITMAP, H_HOOK, H_WINEVENTHOOK };

/* One lock guards the handle table, the per-window tables and the waitable objects. */
extern pthread_mutex_t w32_lock;
HANDLE handle_add(int kind, void *object);            /* caller holds w32_lock */
void *handle_get(HANDLE handle, int kind);            /* caller holds w32_lock; kind 0 = any */
int handle_kind(HANDLE handle);                       /* caller holds w32_lock */
void *handle_remove(HANDLE handle, int kind);         /* caller holds w32_lock */

/* gdi32.c: copies a block of the bitmap selected into a memory DC, top row first. */
int dc_copy_pixels(HDC hdc, int x, int y, int width, int height, uint32_t *out);

/* X11 side (user32.c). Window 0 means the root window. Pixels are 32-bit 0xAARRGGBB. */
int x11_read_pixels(unsigned long window, int x, int y, int width, int height,
                    uint32_t *first, intptr_t stride);

#endif
