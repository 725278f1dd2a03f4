/* Stands in for the Windows API DLLs (here user32) that the program P/Invokes, when it runs under
 * Mono on Linux with X11. Under Mono's WinForms X11 driver a control's handle is its X11 window
 * id, so window queries answer from X11, and UpdateLayeredWindow moves and sizes the top-level
 * window and puts the DIB section's pixels on the handle's window. Window longs, properties and
 * layered attributes are kept in plain per-window tables. The low-level keyboard hook and the
 * clipboard listeners are served by threads with X connections of their own; other hooks return a
 * handle and never call back. What has no meaning here fails the way Windows reports failure.
 *
 * Lock order: x_lock may be held while taking w32_lock, never the other way round. */
#include "win32.h"

#include <X11/XF86keysym.h>
#include <X11/XKBlib.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/XInput2.h>
#include <X11/extensions/XRes.h>
#include <X11/extensions/Xfixes.h>
#include <X11/keysym.h>
#include <errno.h>
#include <poll.h>
#include <stdlib.h>
#include <string.h>

#define ULW_ALPHA 2u
#define SWP_NOSIZE 0x1u
#define SWP_NOMOVE 0x2u
#define SWP_NOZORDER 0x4u
#define GA_PARENT 1u
#define CWP_SKIPINVISIBLE 1u
#define CWP_SKIPTRANSPARENT 4u
#define GWL_EXSTYLE (-20)
#define WS_EX_TRANSPARENT 0x20
#define CURSOR_SHOWING 1u

typedef struct { DWORD cbSize; DWORD flags; HANDLE hCursor; POINT ptScreenPos; } CURSORINFO;
typedef BOOL (*enum_windows_proc)(HWND window, intptr_t param);

/* ---- one X11 connection of our own ---- */

static pthread_mutex_t x_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *display;
static int display_tried;
static int x_error;
static XErrorHandler previous_handler;

/* Errors on our connection are recorded; errors on WinForms' own connection go to its handler. */
static int on_x_error(Display *from, XErrorEvent *event)
{
    if (from == display) { x_error = event->error_code; return 0; }
    return previous_handler ? previous_handler(from, event) : 0;
}

/* Takes x_lock and returns the display; returns NULL (lock released) when there is none. */
static Display *x_begin(void)
{
    pthread_mutex_lock(&x_lock);
    if (!display && !display_tried) {
        display_tried = 1;
        XInitThreads();
        display = XOpenDisplay(NULL);
    }
    if (!display) { pthread_mutex_unlock(&x_lock); return NULL; }
    XErrorHandler current = XSetErrorHandler(on_x_error);
    if (current != on_x_error) previous_handler = current;
    x_error = 0;
    return display;
}

/* Sends what is queued, releases x_lock, and tells whether no X error came back. */
static int x_end(void)
{
    XSync(display, False);
    int ok = x_error == 0;
    pthread_mutex_unlock(&x_lock);
    return ok;
}

static Window root(void) { return DefaultRootWindow(display); }

static int attributes(Window window, XWindowAttributes *out)
{
    return window && XGetWindowAttributes(display, window, out) != 0 && x_error == 0;
}

/* The ancestor whose parent is the root window (0 if the window does not exist). */
static Window top_level(Window window)
{
    while (window) {
        Window root_window, parent, *children = NULL;
        unsigned int count = 0;
        if (!XQueryTree(display, window, &root_window, &parent, &children, &count) || x_error) return 0;
        if (children) XFree(children);
        if (parent == root_window || parent == None) return window;
        window = parent;
    }
    return 0;
}

static unsigned long cardinal_property(Window window, const char *name, unsigned long fallback)
{
    Atom type;
    int format;
    unsigned long count, after;
    unsigned char *data = NULL;
    unsigned long value = fallback;
    Atom atom = XInternAtom(display, name, True);
    if (atom != None && XGetWindowProperty(display, window, atom, 0, 1, False, AnyPropertyType, &type, &format,
                                           &count, &after, &data) == Success && data && count == 1 && format == 32)
        value = *(unsigned long *)data;
    if (data) XFree(data);
    return value;
}

static uint32_t channel_from(unsigned long pixel, unsigned long mask)
{
    if (!mask) return 0;
    int shift = 0;
    while (!(mask & 1)) { mask >>= 1; shift++; }
    return (uint32_t)(((pixel >> shift) & mask) * 255 / mask);
}

static unsigned long channel_to(uint32_t value, unsigned long mask)
{
    if (!mask) return 0;
    int shift = 0;
    while (!(mask & 1)) { mask >>= 1; shift++; }
    return ((value * mask + 127) / 255) << shift;
}

int x11_read_pixels(unsigned long window, int x, int y, int width, int height, uint32_t *first, intptr_t stride)
{
    if (!x_begin()) return 0;
    Window source = window ? (Window)window : root();
    XWindowAttributes info;
    if (!attributes(source, &info) || info.map_state != IsViewable) { x_end(); return 0; }
    int left = x > 0 ? x : 0, top = y > 0 ? y : 0;
    int right = x + width < info.width ? x + width : info.width;
    int bottom = y + height < info.height ? y + height : info.height;
    if (source != root()) {
        /* Only the part of the window that lies on the screen can be read. */
        int origin_x, origin_y;
        Window child;
        XTranslateCoordinates(display, source, root(), 0, 0, &origin_x, &origin_y, &child);
        int screen_width = DisplayWidth(display, DefaultScreen(display));
        int screen_height = DisplayHeight(display, DefaultScreen(display));
        if (left < -origin_x) left = -origin_x;
        if (top < -origin_y) top = -origin_y;
        if (right > screen_width - origin_x) right = screen_width - origin_x;
        if (bottom > screen_height - origin_y) bottom = screen_height - origin_y;
    }
    if (right <= left || bottom <= top) return x_end();
    XImage *image = XGetImage(display, source, left, top, (unsigned)(right - left), (unsigned)(bottom - top), AllPlanes, ZPixmap);
    if (!image) { x_end(); return 0; }
    Visual *visual = info.visual;
    for (int row = top; row < bottom; row++)
        for (int column = left; column < right; column++) {
            unsigned long pixel = XGetPixel(image, column - left, row - top);
            first[(row - y) * stride + (column - x)] = channel_from(pixel, visual->red_mask) << 16
                | channel_from(pixel, visual->green_mask) << 8 | channel_from(pixel, visual->blue_mask);
        }
    XDestroyImage(image);
    return x_end();
}

/* ---- per-window tables: window longs, properties, layered attributes; also the keyboard hooks
 * (by hook handle) and the clipboard listeners that the watcher threads serve ---- */

enum { E_LONG = 1, E_PROP, E_LAYERED, E_KEYBOARD_HOOK, E_CLIPBOARD };
typedef struct entry {
    unsigned long window;
    int kind, index;
    WCHAR *name;
    intptr_t values[3];
    struct entry *next;
} entry;
static entry *entries;

static int same_name(const WCHAR *a, const WCHAR *b)
{
    if (!a || !b) return a == b;
    while (*a && *a == *b) { a++; b++; }
    return *a == *b;
}

/* Caller holds w32_lock. */
static entry *find_entry(HWND window, int kind, int index, const WCHAR *name, int create)
{
    entry **link = &entries;
    for (; *link; link = &(*link)->next) {
        entry *item = *link;
        if (item->window == (unsigned long)(uintptr_t)window && item->kind == kind && item->index == index
            && same_name(item->name, name))
            return item;
    }
    if (!create) return NULL;
    entry *item = calloc(1, sizeof(entry));
    if (!item) return NULL;
    if (name) {
        size_t length = 0;
        while (name[length]) length++;
        item->name = malloc((length + 1) * sizeof(WCHAR));
        if (!item->name) { free(item); return NULL; }
        memcpy(item->name, name, (length + 1) * sizeof(WCHAR));
    }
    item->window = (unsigned long)(uintptr_t)window;
    item->kind = kind;
    item->index = index;
    *link = item;
    return item;
}

static void remove_entry(entry *target)
{
    for (entry **link = &entries; *link; link = &(*link)->next)
        if (*link == target) {
            *link = target->next;
            free(target->name);
            free(target);
            return;
        }
}

W32API int32_t GetWindowLong(HWND window, int index)
{
    pthread_mutex_lock(&w32_lock);
    entry *item = find_entry(window, E_LONG, index, NULL, 0);
    int32_t value = item ? (int32_t)item->values[0] : 0;
    pthread_mutex_unlock(&w32_lock);
    return value;
}

W32API int32_t SetWindowLong(HWND window, int index, int32_t value)
{
    pthread_mutex_lock(&w32_lock);
    entry *item = find_entry(window, E_LONG, index, NULL, 1);
    int32_t previous = 0;
    if (item) { previous = (int32_t)item->values[0]; item->values[0] = value; }
    pthread_mutex_unlock(&w32_lock);
    return previous;
}

W32API BOOL SetProp(HWND window, const WCHAR *name, HANDLE data)
{
    if (!window || !name) return 0;
    pthread_mutex_lock(&w32_lock);
    entry *item = find_entry(window, E_PROP, 0, name, 1);
    if (item) item->values[0] = (intptr_t)data;
    pthread_mutex_unlock(&w32_lock);
    return item != NULL;
}

W32API HANDLE GetProp(HWND window, const WCHAR *name)
{
    pthread_mutex_lock(&w32_lock);
    entry *item = name ? find_entry(window, E_PROP, 0, name, 0) : NULL;
    HANDLE value = item ? (HANDLE)item->values[0] : NULL;
    pthread_mutex_unlock(&w32_lock);
    return value;
}

W32API HANDLE RemoveProp(HWND window, const WCHAR *name)
{
    pthread_mutex_lock(&w32_lock);
    entry *item = name ? find_entry(window, E_PROP, 0, name, 0) : NULL;
    HANDLE value = item ? (HANDLE)item->values[0] : NULL;
    if (item) remove_entry(item);
    pthread_mutex_unlock(&w32_lock);
    return value;
}

W32API BOOL SetLayeredWindowAttributes(HWND window, COLORREF key, uint8_t alpha, DWORD flags)
{
    if (!window) return 0;
    pthread_mutex_lock(&w32_lock);
    entry *item = find_entry(window, E_LAYERED, 0, NULL, 1);
    if (item) { item->values[0] = key; item->values[1] = alpha; item->values[2] = flags; }
    pthread_mutex_unlock(&w32_lock);
    return item != NULL;
}

/* Only answers for a window whose attributes were set with SetLayeredWindowAttributes. */
W32API BOOL GetLayeredWindowAttributes(HWND window, COLORREF *key, uint8_t *alpha, DWORD *flags)
{
    pthread_mutex_lock(&w32_lock);
    entry *item = find_entry(window, E_LAYERED, 0, NULL, 0);
    if (item) {
        if (key) *key = (COLORREF)item->values[0];
        if (alpha) *alpha = (uint8_t)item->values[1];
        if (flags) *flags = (DWORD)item->values[2];
    }
    pthread_mutex_unlock(&w32_lock);
    return item != NULL;
}

/* ---- layered window contents ---- */

/* The source block (premultiplied BGRA) goes onto the handle's window; the top-level window is
 * moved and sized to pptDst/psize. The colour key is not used. */
W32API BOOL UpdateLayeredWindow(HWND hwnd, HDC screen_dc, POINT *position, SIZE *size, HDC source_dc,
                                POINT *source_position, COLORREF key, BLENDFUNCTION *blend, DWORD flags)
{
    (void)screen_dc; (void)key;
    if (!hwnd || (size && (size->cx <= 0 || size->cy <= 0)) || ((flags & ULW_ALPHA) && !blend)) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    if (!x_begin()) { errno = ERROR_INVALID_WINDOW_HANDLE; return 0; }
    Window window = (Window)(uintptr_t)hwnd, frame = top_level(window);
    XWindowAttributes info, frame_info;
    if (!attributes(window, &info) || !attributes(frame, &frame_info)) {
        x_end();
        errno = ERROR_INVALID_WINDOW_HANDLE;
        return 0;
    }
    int width = size ? size->cx : info.width, height = size ? size->cy : info.height;
    uint32_t *pixels = NULL;
    if (source_dc) {
        pixels = malloc((size_t)width * height * sizeof(uint32_t));
        if (!pixels || !dc_copy_pixels(source_dc, source_position ? source_position->x : 0,
                                       source_position ? source_position->y : 0, width, height, pixels)) {
            free(pixels);
            x_end();
            errno = ERROR_INVALID_PARAMETER;
            return 0;
        }
        /* Without a compositor the window is shown over black: premultiplied colours as they are,
         * scaled by the constant alpha. */
        if ((flags & ULW_ALPHA) && blend->SourceConstantAlpha != 255) {
            uint32_t alpha = blend->SourceConstantAlpha;
            for (size_t i = 0; i < (size_t)width * height; i++) {
                uint32_t pixel = pixels[i], scaled = 0;
                for (int shift = 0; shift < 32; shift += 8)
                    scaled |= (((pixel >> shift) & 0xFF) * alpha / 255) << shift;
                pixels[i] = scaled;
            }
        }
    }
    int x = position ? position->x : frame_info.x, y = position ? position->y : frame_info.y;
    if (frame_info.x != x || frame_info.y != y || frame_info.width != width || frame_info.height != height)
        XMoveResizeWindow(display, frame, x, y, (unsigned)width, (unsigned)height);
    if (window != frame && (info.width != width || info.height != height))
        XResizeWindow(display, window, (unsigned)width, (unsigned)height);
    if (pixels) {
        XImage *image = XCreateImage(display, info.visual, (unsigned)info.depth, ZPixmap, 0, NULL,
                                     (unsigned)width, (unsigned)height, 32, 0);
        char *data = image ? malloc((size_t)image->bytes_per_line * height) : NULL;
        if (!data) {
            if (image) XDestroyImage(image);
            free(pixels);
            x_end();
            errno = ERROR_INVALID_PARAMETER;
            return 0;
        }
        image->data = data;
        Visual *visual = info.visual;
        uint32_t probe = 1;
        if (image->bits_per_pixel == 32 && visual->red_mask == 0xFF0000 && visual->green_mask == 0xFF00
            && visual->blue_mask == 0xFF) {
            image->byte_order = *(uint8_t *)&probe ? LSBFirst : MSBFirst;
            for (int row = 0; row < height; row++)
                memcpy(data + (size_t)row * image->bytes_per_line, pixels + (size_t)row * width, (size_t)width * 4);
        } else {
            for (int row = 0; row < height; row++)
                for (int column = 0; column < width; column++) {
                    uint32_t pixel = pixels[(size_t)row * width + column];
                    XPutPixel(image, column, row, channel_to((pixel >> 16) & 0xFF, visual->red_mask)
                              | channel_to((pixel >> 8) & 0xFF, visual->green_mask) | channel_to(pixel & 0xFF, visual->blue_mask));
                }
        }
        GC gc = XCreateGC(display, window, 0, NULL);
        XPutImage(display, window, gc, image, 0, 0, 0, 0, (unsigned)width, (unsigned)height);
        XFreeGC(display, gc);
        XDestroyImage(image);
        free(pixels);
    }
    if (!x_end()) { errno = ERROR_INVALID_WINDOW_HANDLE; return 0; }
    return 1;
}

/* ---- window placement and queries ---- */

W32API BOOL SetWindowPos(HWND hwnd, HWND insert_after, int x, int y, int width, int height, UINT flags)
{
    if (!x_begin()) return 0;
    Window frame = top_level((Window)(uintptr_t)hwnd);
    if (!frame) { x_end(); return 0; }
    XWindowChanges changes;
    unsigned int mask = 0;
    if (!(flags & SWP_NOMOVE)) { changes.x = x; changes.y = y; mask |= CWX | CWY; }
    if (!(flags & SWP_NOSIZE)) {
        changes.width = width > 0 ? width : 1;
        changes.height = height > 0 ? height : 1;
        mask |= CWWidth | CWHeight;
    }
    if (!(flags & SWP_NOZORDER)) {
        intptr_t after = (intptr_t)insert_after;
        if (after == 0 || after == -1) { changes.stack_mode = Above; mask |= CWStackMode; }          /* TOP, TOPMOST */
        else if (after == 1) { changes.stack_mode = Below; mask |= CWStackMode; }                  /* BOTTOM */
        else if (after != -2) {                                                                     /* below a window */
            Window sibling = top_level((Window)after);
            if (sibling && sibling != frame) { changes.sibling = sibling; changes.stack_mode = Below; mask |= CWSibling | CWStackMode; }
        }
    }
    /* As on Windows, a topmost window does not cover popup menus and tooltips: the mapped
     * override-redirect windows are raised back above it, in their order. */
    Window root_window, parent, *children = NULL;
    unsigned int count = 0, popups = 0;
    if ((mask & CWStackMode) && (intptr_t)insert_after == -1)
        XQueryTree(display, root(), &root_window, &parent, &children, &count);
    for (unsigned int i = 0; i < count; i++) {
        XWindowAttributes info;
        if (children[i] != frame && attributes(children[i], &info) && info.override_redirect && info.map_state == IsViewable)
            children[popups++] = children[i];
        x_error = 0;
    }
    if (mask) XConfigureWindow(display, frame, mask, &changes);
    for (unsigned int i = 0; i < popups; i++) XRaiseWindow(display, children[i]);
    if (children) XFree(children);
    return x_end();
}

W32API BOOL GetWindowRect(HWND hwnd, RECT *rect)
{
    if (!rect || !x_begin()) return 0;
    Window window = (Window)(uintptr_t)hwnd, child;
    XWindowAttributes info;
    int x = 0, y = 0;
    int ok = attributes(window, &info) && XTranslateCoordinates(display, window, root(), 0, 0, &x, &y, &child);
    if (ok) { rect->left = x; rect->top = y; rect->right = x + info.width; rect->bottom = y + info.height; }
    return x_end() && ok;
}

W32API BOOL GetClientRect(HWND hwnd, RECT *rect)
{
    if (!rect || !x_begin()) return 0;
    XWindowAttributes info;
    int ok = attributes((Window)(uintptr_t)hwnd, &info);
    if (ok) { rect->left = rect->top = 0; rect->right = info.width; rect->bottom = info.height; }
    return x_end() && ok;
}

static BOOL translate(HWND hwnd, POINT *point, int to_screen)
{
    if (!point || !hwnd || !x_begin()) return 0;
    Window window = (Window)(uintptr_t)hwnd, child;
    int x, y;
    int ok = to_screen ? XTranslateCoordinates(display, window, root(), point->x, point->y, &x, &y, &child)
                       : XTranslateCoordinates(display, root(), window, point->x, point->y, &x, &y, &child);
    if (!x_end() || !ok) return 0;
    point->x = x;
    point->y = y;
    return 1;
}

W32API BOOL ClientToScreen(HWND hwnd, POINT *point) { return translate(hwnd, point, 1); }

W32API BOOL ScreenToClient(HWND hwnd, POINT *point) { return translate(hwnd, point, 0); }

/* The top-level window that holds the X11 input focus. */
W32API HWND GetForegroundWindow(void)
{
    if (!x_begin()) return NULL;
    Window focus;
    int revert;
    XGetInputFocus(display, &focus, &revert);
    Window frame = focus == None || focus == PointerRoot ? 0 : top_level(focus);
    return x_end() ? (HWND)(uintptr_t)frame : NULL;
}

/* The process of the client that made the window: X-Resource tells it for a client on this
 * machine (this program's own windows too), else _NET_WM_PID where the window has one; 0 when
 * neither does. */
static unsigned long owner_pid(Window frame)
{
    XResClientIdSpec spec = { frame, XRES_CLIENT_ID_PID_MASK };
    XResClientIdValue *ids = NULL;
    long count = 0;
    int event_base, error_base;
    unsigned long pid = 0;
    if (XResQueryExtension(display, &event_base, &error_base) && XResQueryClientIds(display, 1, &spec, &count, &ids) == Success)
        for (long i = 0; i < count && !pid; i++)
            if (XResGetClientPid(&ids[i]) > 0) pid = (unsigned long)XResGetClientPid(&ids[i]);
    if (ids) XResClientIdsDestroy(count, ids);
    return pid ? pid : cardinal_property(frame, "_NET_WM_PID", 0);
}

/* X11 has no thread ids: a window's thread is told by its process id (the id of a Linux process's
 * main thread), or by its top-level window where the process is not known. 0 for no window. */
W32API DWORD GetWindowThreadProcessId(HWND hwnd, DWORD *process_id)
{
    unsigned long pid = 0, thread = 0;
    if (x_begin()) {
        Window frame = top_level((Window)(uintptr_t)hwnd);
        if (frame) { pid = owner_pid(frame); thread = pid ? pid : frame; }
        if (!x_end()) pid = thread = 0;
    }
    if (process_id) *process_id = (DWORD)pid;
    return (DWORD)thread;
}

W32API int GetClassName(HWND hwnd, char *name, int capacity)
{
    (void)hwnd;
    if (name && capacity > 0) name[0] = 0;
    return 0;
}

W32API BOOL IsWindowVisible(HWND hwnd)
{
    if (!x_begin()) return 0;
    XWindowAttributes info;
    int visible = attributes((Window)(uintptr_t)hwnd, &info) && info.map_state == IsViewable;
    return x_end() && visible;
}

/* ICCCM WM_STATE IconicState (3), on the window or its top-level window. */
W32API BOOL IsIconic(HWND hwnd)
{
    if (!x_begin()) return 0;
    Window window = (Window)(uintptr_t)hwnd, frame = top_level(window);
    int iconic = frame && (cardinal_property(window, "WM_STATE", 0) == IconicState || cardinal_property(frame, "WM_STATE", 0) == IconicState);
    return x_end() && iconic;
}

/* The root window's children, topmost first; the callback runs without any lock held. */
W32API BOOL EnumWindows(enum_windows_proc callback, intptr_t param)
{
    if (!callback) return 0;
    Window *list = NULL;
    unsigned int count = 0;
    if (x_begin()) {
        Window root_window, parent, *children = NULL;
        if (XQueryTree(display, root(), &root_window, &parent, &children, &count) && children && count) {
            list = malloc(count * sizeof(Window));
            if (list) memcpy(list, children, count * sizeof(Window));
            else count = 0;
        } else {
            count = 0;
        }
        if (children) XFree(children);
        x_end();
    }
    BOOL result = 1;
    for (unsigned int i = count; i > 0; i--)
        if (!callback((HWND)(uintptr_t)list[i - 1], param)) { result = 0; break; }
    free(list);
    return result;
}

W32API HWND GetAncestor(HWND hwnd, UINT flags)
{
    if (!x_begin()) return NULL;
    Window window = (Window)(uintptr_t)hwnd, result = 0;
    if (flags == GA_PARENT) {
        Window root_window, parent = 0, *children = NULL;
        unsigned int count;
        if (window && XQueryTree(display, window, &root_window, &parent, &children, &count)) result = parent;
        if (children) XFree(children);
    } else {
        result = top_level(window);
    }
    return x_end() ? (HWND)(uintptr_t)result : NULL;
}

/* The topmost child containing the point (client coordinates), the parent itself when no child
 * does, NULL when the point lies outside the parent. Disabled windows do not exist on X11. */
W32API HWND ChildWindowFromPointEx(HWND hwnd, POINT point, UINT flags)
{
    if (!x_begin()) return NULL;
    Window parent = (Window)(uintptr_t)hwnd, result = 0;
    XWindowAttributes info;
    if (attributes(parent, &info) && point.x >= 0 && point.y >= 0 && point.x < info.width && point.y < info.height) {
        result = parent;
        Window root_window, up, *children = NULL;
        unsigned int count = 0;
        if (XQueryTree(display, parent, &root_window, &up, &children, &count))
            for (unsigned int i = count; i > 0; i--) {
                XWindowAttributes child;
                if (!attributes(children[i - 1], &child)) { x_error = 0; continue; }
                if ((flags & CWP_SKIPINVISIBLE) && child.map_state != IsViewable) continue;
                if ((flags & CWP_SKIPTRANSPARENT)
                    && (GetWindowLong((HWND)(uintptr_t)children[i - 1], GWL_EXSTYLE) & WS_EX_TRANSPARENT))
                    continue;
                if (point.x >= child.x && point.y >= child.y && point.x < child.x + child.width + 2 * child.border_width
                    && point.y < child.y + child.height + 2 * child.border_width) {
                    result = children[i - 1];
                    break;
                }
            }
        if (children) XFree(children);
    }
    return x_end() ? (HWND)(uintptr_t)result : NULL;
}

/* SW_HIDE unmaps, the minimising commands iconify, every other command maps the window. */
W32API BOOL ShowWindowAsync(HWND hwnd, int command)
{
    if (!x_begin()) return 0;
    Window frame = top_level((Window)(uintptr_t)hwnd);
    if (frame) {
        if (command == 0) XUnmapWindow(display, frame);
        else if (command == 2 || command == 6 || command == 7 || command == 11)
            XIconifyWindow(display, frame, DefaultScreen(display));
        else XMapWindow(display, frame);
    }
    return x_end() && frame;
}

W32API BOOL SetForegroundWindow(HWND hwnd)
{
    if (!x_begin()) return 0;
    Window frame = top_level((Window)(uintptr_t)hwnd);
    XWindowAttributes info;
    int viewable = frame && attributes(frame, &info) && info.map_state == IsViewable;
    if (viewable) {
        XRaiseWindow(display, frame);
        XSetInputFocus(display, frame, RevertToParent, CurrentTime);
    }
    return x_end() && viewable;
}

/* UTF-8 copy of a UTF-16 string (caller frees). */
static char *utf8_of(const WCHAR *text)
{
    size_t length = 0;
    while (text[length]) length++;
    char *out = malloc(length * 3 + 1), *end = out;
    if (!out) return NULL;
    for (size_t i = 0; i < length; i++) {
        uint32_t code = text[i];
        if (code >= 0xD800 && code < 0xDC00 && i + 1 < length && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000)
            code = 0x10000 + ((code - 0xD800) << 10) + (text[++i] - 0xDC00);
        if (code < 0x80) *end++ = (char)code;
        else if (code < 0x800) { *end++ = (char)(0xC0 | code >> 6); *end++ = (char)(0x80 | (code & 0x3F)); }
        else if (code < 0x10000) { *end++ = (char)(0xE0 | code >> 12); *end++ = (char)(0x80 | (code >> 6 & 0x3F)); *end++ = (char)(0x80 | (code & 0x3F)); }
        else { *end++ = (char)(0xF0 | code >> 18); *end++ = (char)(0x80 | (code >> 12 & 0x3F)); *end++ = (char)(0x80 | (code >> 6 & 0x3F)); *end++ = (char)(0x80 | (code & 0x3F)); }
    }
    *end = 0;
    return out;
}

/* The window's caption: _NET_WM_NAME, else WM_NAME (caller frees with XFree). */
static char *caption_of(Window window)
{
    Atom type, name_atom = XInternAtom(display, "_NET_WM_NAME", True);
    int format;
    unsigned long count, after;
    unsigned char *data = NULL;
    if (name_atom != None && XGetWindowProperty(display, window, name_atom, 0, 4096, False, AnyPropertyType, &type,
                                                &format, &count, &after, &data) == Success && data && format == 8)
        return (char *)data;
    if (data) XFree(data);
    char *name = NULL;
    return XFetchName(display, window, &name) && name ? name : NULL;
}

/* Children of the parent (the root for NULL) in Z order from the top, after child_after. Every
 * window's class name is empty here (see GetClassName), so a non-empty class matches none. */
W32API HWND FindWindowEx(HWND parent, HWND child_after, const WCHAR *class_name, const WCHAR *window_name)
{
    if (class_name && class_name[0]) return NULL;
    if (!x_begin()) return NULL;
    Window root_window, up, *children = NULL, found = 0;
    unsigned int count = 0;
    char *wanted = window_name ? utf8_of(window_name) : NULL;
    if ((!window_name || wanted)
        && XQueryTree(display, parent ? (Window)(uintptr_t)parent : root(), &root_window, &up, &children, &count)) {
        unsigned int start = count;
        if (child_after)
            for (unsigned int i = count; i > 0; i--)
                if (children[i - 1] == (Window)(uintptr_t)child_after) { start = i - 1; break; }
        for (unsigned int i = start; i > 0 && !found; i--) {
            if (!wanted) { found = children[i - 1]; break; }
            char *caption = caption_of(children[i - 1]);
            if (caption && strcmp(caption, wanted) == 0) found = children[i - 1];
            if (caption) XFree(caption);
            x_error = 0;
        }
    }
    if (children) XFree(children);
    free(wanted);
    return x_end() ? (HWND)(uintptr_t)found : NULL;
}

/* ---- cursor ---- */

W32API BOOL GetCursorInfo(CURSORINFO *info)
{
    if (!info || info->cbSize != sizeof(CURSORINFO) || !x_begin()) return 0;
    Window root_window, child;
    int x, y, window_x, window_y;
    unsigned int buttons;
    int ok = XQueryPointer(display, root(), &root_window, &child, &x, &y, &window_x, &window_y, &buttons);
    if (!x_end() || !ok) return 0;
    info->flags = CURSOR_SHOWING;
    info->hCursor = NULL;
    info->ptScreenPos.x = x;
    info->ptScreenPos.y = y;
    return 1;
}

/* The cursor is never confined here, so the clip rectangle is the whole screen. */
W32API BOOL GetClipCursor(RECT *rect)
{
    if (!rect || !x_begin()) return 0;
    rect->left = rect->top = 0;
    rect->right = DisplayWidth(display, DefaultScreen(display));
    rect->bottom = DisplayHeight(display, DefaultScreen(display));
    return x_end();
}

W32API BOOL GetGUIThreadInfo(DWORD thread_id, void *info)
{
    (void)thread_id; (void)info;
    return 0;
}

/* ---- hooks and the clipboard listener; watcher threads with X connections of their own ---- */

#define WH_KEYBOARD_LL 13
#define WM_KEYDOWN 0x100
#define WM_KEYUP 0x101
#define WM_SYSKEYDOWN 0x104
#define WM_SYSKEYUP 0x105
#define WM_CLIPBOARDUPDATE 0x31Du
#define LLKHF_ALTDOWN 0x20u
#define LLKHF_UP 0x80u

typedef struct { DWORD vkCode, scanCode, flags, time; uintptr_t dwExtraInfo; } KBDLLHOOKSTRUCT;
typedef intptr_t (*keyboard_proc)(int code, intptr_t wparam, KBDLLHOOKSTRUCT *info);
static int keyboard_watching, clipboard_watching;

/* Mono's WinForms takes a ClientMessage of this type as a message posted to the handle in its first
 * field (its own PostMessage queues the same event), so the message reaches that window's WndProc. */
static int post_message(Display *to, Window window, UINT message, intptr_t wparam, intptr_t lparam)
{
    XEvent event;
    memset(&event, 0, sizeof event);
    event.xclient.type = ClientMessage;
    event.xclient.window = window;
    event.xclient.message_type = XInternAtom(to, "_SWF_PostMessageAtom", False);
    event.xclient.format = 32;
    event.xclient.data.l[0] = (long)window;
    event.xclient.data.l[1] = (long)message;
    event.xclient.data.l[2] = (long)wparam;
    event.xclient.data.l[3] = (long)lparam;
    return XSendEvent(to, window, False, NoEventMask, &event) != 0;
}

/* Adds the entry and starts the watcher thread of its kind unless that runs. */
static BOOL watch(int kind, HANDLE key, intptr_t value, int *running, void *(*watcher)(void *))
{
    pthread_t thread;
    pthread_mutex_lock(&w32_lock);
    entry *item = find_entry(key, kind, 0, NULL, 1);
    if (item) item->values[0] = value;
    if (item && !*running && pthread_create(&thread, NULL, watcher, NULL) == 0) {
        *running = 1;
        pthread_detach(thread);
    }
    pthread_mutex_unlock(&w32_lock);
    return item != NULL;
}

static BOOL unwatch(int kind, HANDLE key)
{
    pthread_mutex_lock(&w32_lock);
    entry *item = find_entry(key, kind, 0, NULL, 0);
    if (item) remove_entry(item);
    pthread_mutex_unlock(&w32_lock);
    return item != NULL;
}

/* The values of the kind's entries (at most max); when there are none or the watcher cannot work,
 * it is marked stopped and 0 is returned, and the watcher ends. */
static int watched(int kind, intptr_t *values, int max, int *running, int usable)
{
    int count = 0;
    pthread_mutex_lock(&w32_lock);
    for (entry *item = entries; item && usable && count < max; item = item->next)
        if (item->kind == kind) values[count++] = item->values[0];
    if (!count) *running = 0;
    pthread_mutex_unlock(&w32_lock);
    return count;
}

/* The Windows virtual-key code of a keysym; 0 for keys without one here. */
static DWORD virtual_key(KeySym sym)
{
    static const struct { KeySym sym; DWORD key; } keys[] = {
        { XK_BackSpace, 8 }, { XK_Tab, 9 }, { XK_Return, 13 }, { XK_Pause, 19 }, { XK_Caps_Lock, 20 },
        { XK_Escape, 27 }, { XK_space, 32 }, { XK_Prior, 33 }, { XK_Next, 34 }, { XK_End, 35 }, { XK_Home, 36 },
        { XK_Left, 37 }, { XK_Up, 38 }, { XK_Right, 39 }, { XK_Down, 40 }, { XK_Print, 44 }, { XK_Insert, 45 },
        { XK_Delete, 46 }, { XK_Super_L, 91 }, { XK_Super_R, 92 }, { XK_Menu, 93 }, { XK_KP_Multiply, 106 },
        { XK_KP_Add, 107 }, { XK_KP_Subtract, 109 }, { XK_KP_Decimal, 110 }, { XK_KP_Divide, 111 },
        { XK_Num_Lock, 144 }, { XK_Scroll_Lock, 145 }, { XK_Shift_L, 160 }, { XK_Shift_R, 161 },
        { XK_Control_L, 162 }, { XK_Control_R, 163 }, { XK_Alt_L, 164 }, { XK_Alt_R, 165 },
        { XK_ISO_Level3_Shift, 165 }, { XF86XK_AudioMute, 173 }, { XF86XK_AudioLowerVolume, 174 },
        { XF86XK_AudioRaiseVolume, 175 }, { XF86XK_AudioNext, 176 }, { XF86XK_AudioPrev, 177 },
        { XF86XK_AudioStop, 178 }, { XF86XK_AudioPlay, 179 }, { XK_semicolon, 186 }, { XK_equal, 187 },
        { XK_comma, 188 }, { XK_minus, 189 }, { XK_period, 190 }, { XK_slash, 191 }, { XK_grave, 192 },
        { XK_bracketleft, 219 }, { XK_backslash, 220 }, { XK_bracketright, 221 }, { XK_apostrophe, 222 },
    };
    if (sym >= XK_a && sym <= XK_z) return 'A' + (DWORD)(sym - XK_a);
    if (sym >= XK_0 && sym <= XK_9) return '0' + (DWORD)(sym - XK_0);
    if (sym >= XK_KP_0 && sym <= XK_KP_9) return 96 + (DWORD)(sym - XK_KP_0);
    if (sym >= XK_F1 && sym <= XK_F24) return 112 + (DWORD)(sym - XK_F1);
    for (size_t i = 0; i < sizeof keys / sizeof keys[0]; i++)
        if (keys[i].sym == sym) return keys[i].key;
    return 0;
}

static int key_held(Display *own, const char *keymap, KeySym sym)
{
    KeyCode code = XKeysymToKeycode(own, sym);
    return code && (keymap[code >> 3] & (1 << (code & 7)));
}

/* Hands each key that goes down or up to the low-level keyboard hooks, in order: X queues the raw
 * key events of the master keyboard (XInput2) for this connection. As on Windows, a key while Alt
 * is held without Ctrl is a system key. What the hooks answer is not used: X has delivered the key
 * already. */
static void *watch_keyboard(void *unused)
{
    (void)unused;
    Display *own = XOpenDisplay(NULL);
    int opcode = 0, event_base, error_base, major = 2, minor = 0;
    int usable = own && XQueryExtension(own, "XInputExtension", &opcode, &event_base, &error_base)
                 && XIQueryVersion(own, &major, &minor) == Success;
    unsigned char bits[XIMaskLen(XI_LASTEVENT)] = { 0 };
    XIEventMask mask = { XIAllMasterDevices, sizeof bits, bits };
    char held[32] = { 0 };
    intptr_t hooks[8];
    int count;
    if (usable) {
        XISetMask(bits, XI_RawKeyPress);
        XISetMask(bits, XI_RawKeyRelease);
        XISelectEvents(own, DefaultRootWindow(own), &mask, 1);
        XQueryKeymap(own, held);
    }
    while ((count = watched(E_KEYBOARD_HOOK, hooks, 8, &keyboard_watching, usable)) > 0) {
        struct pollfd input = { ConnectionNumber(own), POLLIN, 0 };
        if (!XPending(own)) poll(&input, 1, 100);
        while (XPending(own)) {
            XEvent event;
            XNextEvent(own, &event);
            if (event.xcookie.type != GenericEvent || event.xcookie.extension != opcode || !XGetEventData(own, &event.xcookie))
                continue;
            XIRawEvent *raw = event.xcookie.data;
            int code = raw->detail & 0xFF, down = event.xcookie.evtype == XI_RawKeyPress;
            KBDLLHOOKSTRUCT info = { virtual_key(XkbKeycodeToKeysym(own, (KeyCode)code, 0, 0)), (DWORD)code - 8, 0, (DWORD)raw->time, 0 };
            XFreeEventData(own, &event.xcookie);
            if (down) held[code >> 3] |= (char)(1 << (code & 7));
            else held[code >> 3] &= (char)~(1 << (code & 7));
            if (!info.vkCode) continue;
            int alt = info.vkCode == 164 || info.vkCode == 165 || key_held(own, held, XK_Alt_L) || key_held(own, held, XK_Alt_R);
            int system = alt && !key_held(own, held, XK_Control_L) && !key_held(own, held, XK_Control_R);
            info.flags = (alt ? LLKHF_ALTDOWN : 0) | (down ? 0 : LLKHF_UP);
            for (int i = 0; i < count; i++)
                ((keyboard_proc)hooks[i])(0, down ? (system ? WM_SYSKEYDOWN : WM_KEYDOWN) : (system ? WM_SYSKEYUP : WM_KEYUP), &info);
        }
    }
    if (own) XCloseDisplay(own);
    return NULL;
}

/* Posts WM_CLIPBOARDUPDATE to the listening windows each time the CLIPBOARD selection changes
 * owner (XFixes tells it). */
static void *watch_clipboard(void *unused)
{
    (void)unused;
    Display *own = XOpenDisplay(NULL);
    int event_base = 0, error_base, major = 5, minor = 0;
    int usable = own && XFixesQueryExtension(own, &event_base, &error_base) && XFixesQueryVersion(own, &major, &minor);
    intptr_t windows[16];
    int count;
    if (usable)
        XFixesSelectSelectionInput(own, DefaultRootWindow(own), XInternAtom(own, "CLIPBOARD", False),
                                   XFixesSetSelectionOwnerNotifyMask);
    while ((count = watched(E_CLIPBOARD, windows, 16, &clipboard_watching, usable)) > 0) {
        struct pollfd input = { ConnectionNumber(own), POLLIN, 0 };
        if (!XPending(own)) poll(&input, 1, 100);
        while (XPending(own)) {
            XEvent event;
            XNextEvent(own, &event);
            if (event.type == event_base + XFixesSelectionNotify)
                for (int i = 0; i < count; i++) post_message(own, (Window)windows[i], WM_CLIPBOARDUPDATE, 0, 0);
        }
        XFlush(own);
    }
    if (own) XCloseDisplay(own);
    return NULL;
}

static HANDLE new_hook(int kind, void *procedure)
{
    if (!procedure) return NULL;
    pthread_mutex_lock(&w32_lock);
    HANDLE handle = handle_add(kind, procedure);
    pthread_mutex_unlock(&w32_lock);
    return handle;
}

static BOOL remove_hook(int kind, HANDLE handle)
{
    pthread_mutex_lock(&w32_lock);
    void *procedure = handle_remove(handle, kind);
    pthread_mutex_unlock(&w32_lock);
    return procedure != NULL;
}

/* Never calls back. */
W32API HANDLE SetWinEventHook(DWORD event_min, DWORD event_max, void *module, void *procedure, DWORD process_id,
                              DWORD thread_id, DWORD flags)
{
    (void)event_min; (void)event_max; (void)module; (void)process_id; (void)thread_id; (void)flags;
    return new_hook(H_WINEVENTHOOK, procedure);
}

W32API BOOL UnhookWinEvent(HANDLE hook) { return remove_hook(H_WINEVENTHOOK, hook); }

/* Only the low-level keyboard hook calls back (see watch_keyboard). */
W32API HANDLE SetWindowsHookEx(int id, void *procedure, void *module, DWORD thread_id)
{
    (void)module; (void)thread_id;
    HANDLE handle = new_hook(H_HOOK, procedure);
    if (handle && id == WH_KEYBOARD_LL) watch(E_KEYBOARD_HOOK, handle, (intptr_t)procedure, &keyboard_watching, watch_keyboard);
    return handle;
}

W32API BOOL UnhookWindowsHookEx(HANDLE hook)
{
    unwatch(E_KEYBOARD_HOOK, hook);
    return remove_hook(H_HOOK, hook);
}

W32API intptr_t CallNextHookEx(HANDLE hook, int code, intptr_t wparam, intptr_t lparam)
{
    (void)hook; (void)code; (void)wparam; (void)lparam;
    return 0;
}

W32API BOOL AddClipboardFormatListener(HWND hwnd)
{
    return hwnd && watch(E_CLIPBOARD, hwnd, (intptr_t)hwnd, &clipboard_watching, watch_clipboard);
}

W32API BOOL RemoveClipboardFormatListener(HWND hwnd) { return unwatch(E_CLIPBOARD, hwnd); }

/* ---- the rest ---- */

W32API BOOL SetProcessDPIAware(void) { return 1; }

W32API BOOL DestroyIcon(HANDLE icon) { (void)icon; return 1; }

/* No display adapter information here. */
W32API BOOL EnumDisplayDevices(const WCHAR *device, DWORD index, void *info, DWORD flags)
{
    (void)device; (void)index; (void)info; (void)flags;
    return 0;
}

/* Sent window messages do not reach X11 windows; posted ones do (see post_message). */
W32API intptr_t SendMessage(HWND hwnd, UINT message, intptr_t wparam, const WCHAR *lparam)
{
    (void)hwnd; (void)message; (void)wparam; (void)lparam;
    return 0;
}

W32API BOOL PostMessage(HWND hwnd, UINT message, intptr_t wparam, intptr_t lparam)
{
    if (!hwnd || !x_begin()) return 0;
    Window window = (Window)(uintptr_t)hwnd;
    XWindowAttributes info;
    int ok = attributes(window, &info) && post_message(display, window, message, wparam, lparam);
    return x_end() && ok;
}

W32API intptr_t SendMessageTimeout(HWND hwnd, UINT message, intptr_t wparam, intptr_t lparam, UINT flags,
                                   UINT timeout, intptr_t *result)
{
    (void)hwnd; (void)message; (void)wparam; (void)lparam; (void)flags; (void)timeout;
    if (result) *result = 0;
    errno = ERROR_CALL_NOT_IMPLEMENTED;
    return 0;
}
