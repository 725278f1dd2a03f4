/* Stands in for the Windows API DLLs (here gdi32) that the program P/Invokes, when it runs under
 * Mono on Linux with X11. Device contexts and DIB sections are plain memory: a memory DC holds
 * one selected bitmap, a DIB section is a 32-bpp buffer laid out top-down or bottom-up as its
 * BITMAPINFOHEADER says. A DC from GetDC reads its pixels from the X11 window (the screen for
 * GetDC(NULL)). */
#include "win32.h"

#include <stdlib.h>
#include <string.h>

#define BI_RGB 0u
#define SRCCOPY 0x00CC0020u
#define CLR_INVALID 0xFFFFFFFFu

typedef struct {
    int width, height, top_down;
    uint32_t *bits;
    HDC selected_in;
    int stock;
} bitmap;

typedef struct {
    int memory;              /* from CreateCompatibleDC, else from GetDC */
    unsigned long window;    /* GetDC: the X11 window, 0 for the screen */
    HGDIOBJ bitmap;          /* memory DC: the selected bitmap */
} dc;

/* The 1x1 bitmap a new memory DC starts with, like the stock bitmap of Windows. */
static HGDIOBJ stock_bitmap;

static HGDIOBJ get_stock_bitmap(void)
{
    if (!stock_bitmap) {
        bitmap *object = calloc(1, sizeof(bitmap));
        if (!object) return NULL;
        object->bits = calloc(1, sizeof(uint32_t));
        object->width = object->height = 1;
        object->top_down = 1;
        object->stock = 1;
        stock_bitmap = handle_add(H_BITMAP, object);
    }
    return stock_bitmap;
}

/* Address of pixel (x, y) counted from the top, and the step from one row to the next. */
static uint32_t *pixel_at(bitmap *object, int x, int y)
{
    int row = object->top_down ? y : object->height - 1 - y;
    return object->bits + (size_t)row * object->width + x;
}

static intptr_t row_step(bitmap *object) { return object->top_down ? object->width : -(intptr_t)object->width; }

static bitmap *selected_bitmap(dc *context)
{
    return context && context->memory ? handle_get(context->bitmap, H_BITMAP) : NULL;
}

static HDC new_dc(int memory, unsigned long window)
{
    dc *context = calloc(1, sizeof(dc));
    if (!context) return NULL;
    context->memory = memory;
    context->window = window;
    HDC handle = NULL;
    pthread_mutex_lock(&w32_lock);
    if (memory) context->bitmap = get_stock_bitmap();
    if (!memory || context->bitmap) handle = handle_add(H_DC, context);
    pthread_mutex_unlock(&w32_lock);
    if (!handle) free(context);
    return handle;
}

static void free_dc(dc *context)
{
    bitmap *selected = selected_bitmap(context);
    if (selected && !selected->stock) selected->selected_in = NULL;
    free(context);
}

/* ---- user32 DC calls (GetDC/ReleaseDC share the DC table) ---- */

W32API HDC GetDC(HWND window) { return new_dc(0, (unsigned long)(uintptr_t)window); }

W32API int ReleaseDC(HWND window, HDC hdc)
{
    (void)window;
    pthread_mutex_lock(&w32_lock);
    dc *context = handle_get(hdc, H_DC);
    if (context && !context->memory) handle_remove(hdc, H_DC);
    else context = NULL;
    pthread_mutex_unlock(&w32_lock);
    if (context) free_dc(context);
    return context != NULL;
}

/* ---- gdi32 ---- */

W32API HDC CreateCompatibleDC(HDC hdc)
{
    if (hdc) {
        pthread_mutex_lock(&w32_lock);
        int valid = handle_get(hdc, H_DC) != NULL;
        pthread_mutex_unlock(&w32_lock);
        if (!valid) return NULL;
    }
    return new_dc(1, 0);
}

W32API BOOL DeleteDC(HDC hdc)
{
    pthread_mutex_lock(&w32_lock);
    dc *context = handle_remove(hdc, H_DC);
    if (context) free_dc(context);
    pthread_mutex_unlock(&w32_lock);
    return context != NULL;
}

/* Only bitmaps are selected here. A bitmap selected into another DC cannot be selected again. */
W32API HGDIOBJ SelectObject(HDC hdc, HGDIOBJ object)
{
    HGDIOBJ previous = NULL;
    pthread_mutex_lock(&w32_lock);
    dc *context = handle_get(hdc, H_DC);
    bitmap *next = handle_get(object, H_BITMAP);
    if (context && context->memory && next && (next->stock || !next->selected_in || next->selected_in == hdc)) {
        bitmap *current = handle_get(context->bitmap, H_BITMAP);
        if (current && !current->stock) current->selected_in = NULL;
        previous = context->bitmap;
        context->bitmap = object;
        if (!next->stock) next->selected_in = hdc;
    }
    pthread_mutex_unlock(&w32_lock);
    return previous;
}

/* A stock bitmap is never deleted; a bitmap still selected into a DC is not deleted either. */
W32API BOOL DeleteObject(HGDIOBJ object)
{
    BOOL result = 0;
    pthread_mutex_lock(&w32_lock);
    bitmap *target = handle_get(object, H_BITMAP);
    if (target && target->stock) {
        result = 1;
    } else if (target && !target->selected_in) {
        handle_remove(object, H_BITMAP);
        free(target->bits);
        free(target);
        result = 1;
    }
    pthread_mutex_unlock(&w32_lock);
    return result;
}

/* 32-bpp BI_RGB sections in process memory; file-mapping sections are not supported. */
W32API HGDIOBJ CreateDIBSection(HDC hdc, const BITMAPINFOHEADER *info, UINT usage, void **bits,
                                HANDLE section, DWORD offset)
{
    (void)hdc; (void)usage; (void)offset;
    if (bits) *bits = NULL;
    if (!info || info->biSize < sizeof(BITMAPINFOHEADER) || info->biWidth <= 0 || info->biHeight == 0
        || info->biHeight == INT32_MIN || info->biPlanes != 1 || info->biBitCount != 32
        || info->biCompression != BI_RGB || section)
        return NULL;
    int height = info->biHeight < 0 ? -info->biHeight : info->biHeight;
    if ((uint64_t)info->biWidth * (uint64_t)height > (uint64_t)INT32_MAX / 4) return NULL;
    bitmap *object = calloc(1, sizeof(bitmap));
    if (!object) return NULL;
    object->width = info->biWidth;
    object->height = height;
    object->top_down = info->biHeight < 0;
    object->bits = calloc((size_t)object->width * height, sizeof(uint32_t));
    if (!object->bits) { free(object); return NULL; }
    pthread_mutex_lock(&w32_lock);
    HGDIOBJ handle = handle_add(H_BITMAP, object);
    pthread_mutex_unlock(&w32_lock);
    if (!handle) { free(object->bits); free(object); return NULL; }
    if (bits) *bits = object->bits;
    return handle;
}

/* Copies (SRCCOPY, CAPTUREBLT allowed) into a memory DC, from another memory DC or from the X11
 * window or screen of a GetDC DC. Parts outside either surface are left as they are. */
W32API BOOL BitBlt(HDC destination, int x, int y, int width, int height, HDC source, int source_x,
                   int source_y, DWORD rop)
{
    if ((rop & 0x00FFFFFFu) != SRCCOPY || width < 0 || height < 0) return 0;
    pthread_mutex_lock(&w32_lock);
    dc *to_dc = handle_get(destination, H_DC), *from_dc = handle_get(source, H_DC);
    bitmap *to = selected_bitmap(to_dc);
    if (!to || !from_dc) { pthread_mutex_unlock(&w32_lock); return 0; }
    /* Clip to the destination bitmap and shift the source with it. */
    int left = x < 0 ? -x : 0, top = y < 0 ? -y : 0;
    int right = width, bottom = height;
    if (x + right > to->width) right = to->width - x;
    if (y + bottom > to->height) bottom = to->height - y;
    if (!from_dc->memory) {
        unsigned long window = from_dc->window;
        uint32_t *first = right > left && bottom > top ? pixel_at(to, x + left, y + top) : NULL;
        intptr_t step = row_step(to);
        pthread_mutex_unlock(&w32_lock);
        if (!first) return 1;
        return x11_read_pixels(window, source_x + left, source_y + top, right - left, bottom - top, first, step);
    }
    bitmap *from = selected_bitmap(from_dc);
    if (!from) { pthread_mutex_unlock(&w32_lock); return 0; }
    if (source_x + left < 0) left = -source_x;
    if (source_y + top < 0) top = -source_y;
    if (source_x + right > from->width) right = from->width - source_x;
    if (source_y + bottom > from->height) bottom = from->height - source_y;
    if (right > left && bottom > top) {
        size_t row_bytes = (size_t)(right - left) * sizeof(uint32_t);
        uint32_t *copy = malloc(row_bytes * (bottom - top));
        if (!copy) { pthread_mutex_unlock(&w32_lock); return 0; }
        for (int row = top; row < bottom; row++)
            memcpy(copy + (size_t)(row - top) * (right - left), pixel_at(from, source_x + left, source_y + row), row_bytes);
        for (int row = top; row < bottom; row++)
            memcpy(pixel_at(to, x + left, y + row), copy + (size_t)(row - top) * (right - left), row_bytes);
        free(copy);
    }
    pthread_mutex_unlock(&w32_lock);
    return 1;
}

/* COLORREF 0x00BBGGRR of one pixel, or CLR_INVALID outside the surface. */
W32API COLORREF GetPixel(HDC hdc, int x, int y)
{
    pthread_mutex_lock(&w32_lock);
    dc *context = handle_get(hdc, H_DC);
    if (!context) { pthread_mutex_unlock(&w32_lock); return CLR_INVALID; }
    uint32_t pixel = 0;
    if (context->memory) {
        bitmap *object = selected_bitmap(context);
        int inside = object && x >= 0 && y >= 0 && x < object->width && y < object->height;
        if (inside) pixel = *pixel_at(object, x, y);
        pthread_mutex_unlock(&w32_lock);
        if (!inside) return CLR_INVALID;
    } else {
        unsigned long window = context->window;
        pthread_mutex_unlock(&w32_lock);
        pixel = 0xFFFFFFFFu;
        if (!x11_read_pixels(window, x, y, 1, 1, &pixel, 1) || pixel == 0xFFFFFFFFu) return CLR_INVALID;
    }
    return ((pixel >> 16) & 0xFF) | (pixel & 0xFF00) | ((pixel & 0xFF) << 16);
}

/* For UpdateLayeredWindow: copies a width x height block at (x, y) of the bitmap selected into a
 * memory DC, top row first. Fails when the block does not lie inside the bitmap. */
int dc_copy_pixels(HDC hdc, int x, int y, int width, int height, uint32_t *out)
{
    pthread_mutex_lock(&w32_lock);
    bitmap *object = selected_bitmap(handle_get(hdc, H_DC));
    int inside = object && x >= 0 && y >= 0 && width > 0 && height > 0
        && x <= object->width - width && y <= object->height - height;
    if (inside)
        for (int row = 0; row < height; row++)
            memcpy(out + (size_t)row * width, pixel_at(object, x, y + row), (size_t)width * sizeof(uint32_t));
    pthread_mutex_unlock(&w32_lock);
    return inside;
}
