/* Stands in for the Windows API DLLs (here kernel32) that the program P/Invokes, when it runs
 * under Mono on Linux with X11. Events and waitable timers work for real on pthreads; the handle
 * table used by every part of the library lives here. Named pipes and app packages do not exist
 * here and fail the way Windows reports it. */
#define _GNU_SOURCE
#include "win32.h"

#include <dlfcn.h>
#include <errno.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define WAIT_OBJECT_0 0u
#define WAIT_TIMEOUT 0x102u
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu
#define MAXIMUM_WAIT_OBJECTS 64u
#define CREATE_WAITABLE_TIMER_MANUAL_RESET 1u
#define APPMODEL_ERROR_NO_PACKAGE 15700
/* 100 ns intervals between 1601-01-01 (FILETIME) and 1970-01-01. */
#define FILETIME_UNIX_EPOCH 116444736000000000LL

pthread_mutex_t w32_lock = PTHREAD_MUTEX_INITIALIZER;

/* ---- handle table ---- */

typedef struct { int kind; void *object; } slot;
static slot *slots;
static size_t slot_count;

/* Handles look like Windows ones: non-zero multiples of 4. */
static HANDLE slot_handle(size_t index) { return (HANDLE)(uintptr_t)(0x1000 + 4 * index); }

static slot *slot_of(HANDLE handle)
{
    uintptr_t value = (uintptr_t)handle;
    if (value < 0x1000 || (value & 3) != 0) return NULL;
    size_t index = (value - 0x1000) / 4;
    if (index >= slot_count || slots[index].kind == 0) return NULL;
    return &slots[index];
}

HANDLE handle_add(int kind, void *object)
{
    size_t index = 0;
    while (index < slot_count && slots[index].kind != 0) index++;
    if (index == slot_count) {
        size_t count = slot_count ? slot_count * 2 : 64;
        slot *grown = realloc(slots, count * sizeof(slot));
        if (!grown) return NULL;
        memset(grown + slot_count, 0, (count - slot_count) * sizeof(slot));
        slots = grown;
        slot_count = count;
    }
    slots[index].kind = kind;
    slots[index].object = object;
    return slot_handle(index);
}

void *handle_get(HANDLE handle, int kind)
{
    slot *entry = slot_of(handle);
    if (!entry || (kind != 0 && entry->kind != kind)) return NULL;
    return entry->object;
}

int handle_kind(HANDLE handle)
{
    slot *entry = slot_of(handle);
    return entry ? entry->kind : 0;
}

void *handle_remove(HANDLE handle, int kind)
{
    slot *entry = slot_of(handle);
    if (!entry || (kind != 0 && entry->kind != kind)) return NULL;
    void *object = entry->object;
    entry->kind = 0;
    entry->object = NULL;
    return object;
}

/* ---- events and waitable timers ---- */

typedef struct {
    int manual_reset;
    int signaled;
    int timer_active;          /* timers only: a due time is set */
    struct timespec due;       /* CLOCK_MONOTONIC */
    long period_ms;
} waitable;

/* Every waiter sleeps on this one condition; anything that may satisfy a wait broadcasts. */
static pthread_cond_t w32_changed;
static pthread_once_t cond_once = PTHREAD_ONCE_INIT;

static void init_cond(void)
{
    pthread_condattr_t attributes;
    pthread_condattr_init(&attributes);
    pthread_condattr_setclock(&attributes, CLOCK_MONOTONIC);
    pthread_cond_init(&w32_changed, &attributes);
    pthread_condattr_destroy(&attributes);
}

static struct timespec now_monotonic(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return now;
}

static struct timespec add_ns(struct timespec time, int64_t ns)
{
    int64_t total = (int64_t)time.tv_nsec + ns % 1000000000LL;
    time.tv_sec += ns / 1000000000LL + total / 1000000000LL;
    total %= 1000000000LL;
    if (total < 0) { total += 1000000000LL; time.tv_sec--; }
    time.tv_nsec = (long)total;
    return time;
}

static int before(struct timespec a, struct timespec b)
{
    return a.tv_sec < b.tv_sec || (a.tv_sec == b.tv_sec && a.tv_nsec < b.tv_nsec);
}

/* A timer turns signaled once its due time has passed; a periodic one is set again. */
static void update_timer(waitable *object, int kind, struct timespec now)
{
    if (kind != H_TIMER || !object->timer_active || before(now, object->due)) return;
    object->signaled = 1;
    if (object->period_ms > 0) {
        while (!before(now, object->due)) object->due = add_ns(object->due, object->period_ms * 1000000LL);
    } else {
        object->timer_active = 0;
    }
}

static HANDLE new_waitable(int kind, int manual_reset, int signaled)
{
    pthread_once(&cond_once, init_cond);
    waitable *object = calloc(1, sizeof(waitable));
    if (!object) return NULL;
    object->manual_reset = manual_reset;
    object->signaled = signaled;
    pthread_mutex_lock(&w32_lock);
    HANDLE handle = handle_add(kind, object);
    pthread_mutex_unlock(&w32_lock);
    if (!handle) free(object);
    return handle;
}

W32API HANDLE CreateEvent(void *attributes, BOOL manual_reset, BOOL initial_state, const WCHAR *name)
{
    (void)attributes; (void)name;
    return new_waitable(H_EVENT, manual_reset != 0, initial_state != 0);
}

W32API HANDLE CreateWaitableTimerEx(void *attributes, const WCHAR *name, DWORD flags, DWORD access)
{
    (void)attributes; (void)name; (void)access;
    return new_waitable(H_TIMER, (flags & CREATE_WAITABLE_TIMER_MANUAL_RESET) != 0, 0);
}

W32API BOOL SetEvent(HANDLE handle)
{
    pthread_mutex_lock(&w32_lock);
    waitable *object = handle_get(handle, H_EVENT);
    if (object) {
        object->signaled = 1;
        pthread_cond_broadcast(&w32_changed);
    }
    pthread_mutex_unlock(&w32_lock);
    return object != NULL;
}

/* A negative due time is relative, in 100 ns units; a positive one is an absolute UTC FILETIME.
 * The period is in milliseconds, 0 for a one-shot timer. */
W32API BOOL SetWaitableTimer(HANDLE handle, const int64_t *due_time, int32_t period, void *completion,
                             void *argument, BOOL resume)
{
    (void)completion; (void)argument; (void)resume;
    if (!due_time || period < 0) return 0;
    struct timespec now = now_monotonic();
    int64_t delay_ns;
    if (*due_time < 0) {
        delay_ns = -*due_time * 100;
    } else {
        struct timespec wall;
        clock_gettime(CLOCK_REALTIME, &wall);
        int64_t wall_100ns = (int64_t)wall.tv_sec * 10000000LL + wall.tv_nsec / 100 + FILETIME_UNIX_EPOCH;
        delay_ns = *due_time > wall_100ns ? (*due_time - wall_100ns) * 100 : 0;
    }
    pthread_mutex_lock(&w32_lock);
    waitable *object = handle_get(handle, H_TIMER);
    if (object) {
        object->signaled = 0;
        object->timer_active = 1;
        object->due = add_ns(now, delay_ns);
        object->period_ms = period;
        pthread_cond_broadcast(&w32_changed);
    }
    pthread_mutex_unlock(&w32_lock);
    return object != NULL;
}

W32API DWORD WaitForMultipleObjects(DWORD count, HANDLE *handles, BOOL wait_all, DWORD milliseconds)
{
    if (count == 0 || count > MAXIMUM_WAIT_OBJECTS || !handles) return WAIT_FAILED;
    pthread_once(&cond_once, init_cond);
    struct timespec deadline = add_ns(now_monotonic(), (int64_t)milliseconds * 1000000LL);
    DWORD result = WAIT_FAILED;
    pthread_mutex_lock(&w32_lock);
    for (;;) {
        struct timespec now = now_monotonic();
        waitable *objects[MAXIMUM_WAIT_OBJECTS];
        DWORD first_signaled = count, signaled = 0;
        int failed = 0;
        for (DWORD i = 0; i < count; i++) {
            int kind = handle_kind(handles[i]);
            objects[i] = (kind == H_EVENT || kind == H_TIMER) ? handle_get(handles[i], kind) : NULL;
            if (!objects[i]) { failed = 1; break; }
            update_timer(objects[i], kind, now);
            if (objects[i]->signaled) {
                signaled++;
                if (first_signaled == count) first_signaled = i;
            }
        }
        if (failed) { result = WAIT_FAILED; break; }
        if (wait_all ? signaled == count : signaled > 0) {
            for (DWORD i = 0; i < count; i++)
                if ((wait_all || i == first_signaled) && !objects[i]->manual_reset) objects[i]->signaled = 0;
            result = WAIT_OBJECT_0 + (wait_all ? 0 : first_signaled);
            break;
        }
        int infinite = milliseconds == INFINITE;
        if (!infinite && !before(now, deadline)) { result = WAIT_TIMEOUT; break; }
        struct timespec wake = deadline;
        int have_wake = !infinite;
        for (DWORD i = 0; i < count; i++) {
            if (handle_kind(handles[i]) != H_TIMER || !objects[i]->timer_active) continue;
            if (!have_wake || before(objects[i]->due, wake)) { wake = objects[i]->due; have_wake = 1; }
        }
        if (have_wake) pthread_cond_timedwait(&w32_changed, &w32_lock, &wake);
        else pthread_cond_wait(&w32_changed, &w32_lock);
    }
    pthread_mutex_unlock(&w32_lock);
    return result;
}

W32API BOOL CloseHandle(HANDLE handle)
{
    pthread_mutex_lock(&w32_lock);
    int kind = handle_kind(handle);
    void *object = (kind == H_EVENT || kind == H_TIMER) ? handle_remove(handle, kind) : NULL;
    if (object) pthread_cond_broadcast(&w32_changed);
    pthread_mutex_unlock(&w32_lock);
    free(object);
    return object != NULL;
}

/* ---- process ---- */

W32API DWORD GetCurrentProcessId(void) { return (DWORD)getpid(); }

/* NULL names the main program; another name only finds a module that is already loaded. */
W32API void *GetModuleHandle(const char *name)
{
    return dlopen(name, name ? RTLD_LAZY | RTLD_NOLOAD : RTLD_LAZY);
}

/* The program is not an app package. */
W32API int32_t GetCurrentPackageFullName(uint32_t *length, WCHAR *name)
{
    (void)length; (void)name;
    return APPMODEL_ERROR_NO_PACKAGE;
}

/* There are no Windows named pipes here: INVALID_HANDLE_VALUE with a last error. */
W32API HANDLE CreateNamedPipe(const WCHAR *name, DWORD open_mode, DWORD pipe_mode, DWORD max_instances,
                              DWORD out_size, DWORD in_size, DWORD timeout, void *attributes)
{
    (void)name; (void)open_mode; (void)pipe_mode; (void)max_instances;
    (void)out_size; (void)in_size; (void)timeout; (void)attributes;
    errno = ERROR_CALL_NOT_IMPLEMENTED;
    return (HANDLE)(intptr_t)-1;
}
