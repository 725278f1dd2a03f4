/* Stands in for the Windows audio device (ole32's CoCreateInstance of the Core Audio device
 * enumerator, and the Core Audio objects the program calls), when it runs under Mono on Linux.
 * There is one output device. What it plays is the WAV file named by AUDIO_DEVICE_WAV (read when
 * the first device enumerator is created, then played on repeat from that moment, at its real
 * pace), or silence when the variable is unset. Its mix format is the file's own format. Loopback
 * capture delivers those samples in 10 ms packets; the one session's meter reports their peak. The
 * session belongs to the process whose executable is named by AUDIO_DEVICE_PROCESS while one runs
 * (the music player's), else to the calling process. */
#define _GNU_SOURCE
#include "win32.h"

#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define S_OK 0
#define AUDCLNT_S_BUFFER_EMPTY 0x08890001
#define E_NOINTERFACE ((int32_t)0x80004002u)
#define E_POINTER ((int32_t)0x80004003u)
#define E_FAIL ((int32_t)0x80004005u)
#define E_INVALIDARG ((int32_t)0x80070057u)
#define E_NOTFOUND ((int32_t)0x80070490u)
#define REGDB_E_CLASSNOTREG ((int32_t)0x80040154u)
#define AUDCLNT_E_NOT_INITIALIZED ((int32_t)0x88890001u)
#define AUDCLNT_E_ALREADY_INITIALIZED ((int32_t)0x88890002u)
#define AUDCLNT_E_NOT_STOPPED ((int32_t)0x88890005u)
#define DEVICE_STATE_ACTIVE 1u
#define PERIOD_MS 10

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

static const GUID CLSID_MMDeviceEnumerator = {0xBCDE0395, 0xE52F, 0x467C, {0x8E, 0x3D, 0xC4, 0x57, 0x92, 0x91, 0x69, 0x2E}};
static const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46}};
static const GUID IID_IMMDeviceEnumerator = {0xA95664D2, 0x9614, 0x4F35, {0xA7, 0x46, 0xDE, 0x8D, 0xB6, 0x36, 0x17, 0xE6}};
static const GUID IID_IMMDeviceCollection = {0x0BD7A1BE, 0x7A1A, 0x44DB, {0x83, 0x97, 0xCC, 0x53, 0x92, 0x38, 0x7B, 0x5E}};
static const GUID IID_IMMDevice = {0xD666063F, 0x1587, 0x4E43, {0x81, 0xF1, 0xB9, 0x48, 0xE8, 0x07, 0x36, 0x3F}};
static const GUID IID_IAudioClient = {0x1CB9AD4C, 0xDBFA, 0x4C32, {0xB1, 0x78, 0xC2, 0xF5, 0x68, 0xA7, 0x03, 0xB2}};
static const GUID IID_IAudioCaptureClient = {0xC8ADBD64, 0xE71E, 0x48A0, {0xA4, 0xDE, 0x18, 0x5C, 0x39, 0x5C, 0xD3, 0x17}};
static const GUID IID_IAudioSessionManager2 = {0x77AA99A0, 0x1BD6, 0x484F, {0x8B, 0xC7, 0x2C, 0x65, 0x4C, 0x9A, 0x9B, 0x6F}};
static const GUID IID_IAudioSessionEnumerator = {0xE2F5BB11, 0x0570, 0x40CA, {0xAC, 0xDD, 0x3A, 0xA0, 0x12, 0x77, 0xDE, 0xE8}};
static const GUID IID_IAudioSessionControl2 = {0xBFB7FF88, 0x7239, 0x4FC9, {0x8F, 0xA2, 0x07, 0xC9, 0x50, 0xBE, 0x9C, 0x6D}};
static const GUID IID_IAudioMeterInformation = {0xC02216F6, 0x8C67, 0x4B5B, {0x9D, 0x00, 0xD0, 0x08, 0xE7, 0x3E, 0x00, 0x64}};

/* ---- what the device plays ---- */

static struct {
    int32_t result;           /* S_OK once the device is set up */
    uint8_t *format;          /* the WAV "fmt " chunk, at least a WAVEFORMATEX (18 bytes) */
    size_t format_size;
    const uint8_t *data;      /* the samples, NULL for silence */
    uint64_t frames;
    unsigned channels, rate, block, bits;
    int is_float;
    struct timespec start;
} device;

static pthread_once_t device_once = PTHREAD_ONCE_INIT;

static uint16_t u16(const uint8_t *p) { return (uint16_t)(p[0] | p[1] << 8); }
static uint32_t u32(const uint8_t *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }

/* Reads the WAV file; returns 0 when it is no readable WAV with a format and data. */
static int load_wav(const char *path)
{
    FILE *file = fopen(path, "rb");
    if (!file) return 0;
    uint8_t *bytes = NULL;
    size_t size = 0, got;
    do {
        uint8_t *grown = realloc(bytes, size + 65536);
        if (!grown) { fclose(file); free(bytes); return 0; }
        bytes = grown;
        got = fread(bytes + size, 1, 65536, file);
        size += got;
    } while (got > 0);
    fclose(file);
    if (size < 12 || memcmp(bytes, "RIFF", 4) != 0 || memcmp(bytes + 8, "WAVE", 4) != 0) { free(bytes); return 0; }
    for (size_t at = 12; at + 8 <= size; ) {
        size_t length = u32(bytes + at + 4), body = at + 8;
        if (length > size - body) length = size - body;
        if (memcmp(bytes + at, "fmt ", 4) == 0 && length >= 16) {
            device.format_size = length < 18 ? 18 : length;
            device.format = calloc(1, device.format_size);
            memcpy(device.format, bytes + body, length);
        } else if (memcmp(bytes + at, "data", 4) == 0) {
            device.data = bytes + body;
            device.frames = length;
        }
        at = body + length + (length & 1);
    }
    if (!device.format || !device.data || u16(device.format + 2) == 0 || u16(device.format + 12) == 0) return 0;
    device.frames /= u16(device.format + 12);
    return device.frames > 0;
}

static void device_setup(void)
{
    const char *path = getenv("AUDIO_DEVICE_WAV");
    if (path && *path) {
        if (!load_wav(path)) {
            fprintf(stderr, "audio device stand-in: %s is no readable WAV file\n", path);
            device.result = E_FAIL;
            return;
        }
    } else {
        /* Silence: 48 kHz stereo 16-bit PCM. */
        static uint8_t pcm[18] = {1, 0, 2, 0, 0x80, 0xBB, 0, 0, 0, 0xEE, 2, 0, 4, 0, 16, 0, 0, 0};
        device.format = pcm;
        device.format_size = sizeof pcm;
    }
    device.channels = u16(device.format + 2);
    device.rate = u32(device.format + 4);
    device.block = u16(device.format + 12);
    device.bits = u16(device.format + 14);
    uint16_t tag = u16(device.format);
    /* WAVE_FORMAT_IEEE_FLOAT, or WAVE_FORMAT_EXTENSIBLE whose sub-format starts with that tag. */
    device.is_float = tag == 3 || (tag == 0xFFFE && device.format_size >= 26 && u16(device.format + 24) == 3);
    clock_gettime(CLOCK_MONOTONIC, &device.start);
    device.result = S_OK;
}

/* Frames played since the device started. */
static uint64_t device_position(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    int64_t ns = (int64_t)(now.tv_sec - device.start.tv_sec) * 1000000000 + (now.tv_nsec - device.start.tv_nsec);
    return (uint64_t)((unsigned __int128)ns * device.rate / 1000000000);
}

/* The frame played at the given position (the file repeats), NULL for silence. */
static const uint8_t *device_frame(uint64_t position)
{
    return device.data ? device.data + (size_t)(position % device.frames) * device.block : NULL;
}

/* Copies count frames from the given position on. */
static void device_read(uint64_t position, uint32_t count, uint8_t *out)
{
    for (uint32_t i = 0; i < count; i++, out += device.block) {
        const uint8_t *frame = device_frame(position + i);
        if (frame) memcpy(out, frame, device.block); else memset(out, 0, device.block);
    }
}

/* One sample as -1..1: 32-bit float, 8-bit unsigned, or signed 16/24/32-bit. */
static float sample_value(const uint8_t *p)
{
    if (device.is_float) { float value; memcpy(&value, p, 4); return value; }
    if (device.bits == 8) return (p[0] - 128) / 128.0f;
    int32_t value = 0;
    for (unsigned i = 0; i < device.bits / 8; i++) value |= (int32_t)((uint32_t)p[i] << (8 * (4 - device.bits / 8 + i)));
    return value / 2147483648.0f;
}

/* ---- COM objects: one struct for every kind, the method table first ---- */

typedef struct object object;
struct object {
    void *const *methods;
    int refs;
    const GUID *iid;
    object *owner;            /* capture client: its audio client */
    uint32_t count;           /* device collection: how many devices it holds */
    uint32_t buffer_frames;   /* audio client */
    int initialized, started;
    uint64_t read_position;   /* audio client: next frame the capture client delivers */
    uint8_t *packet;          /* capture client */
};

static object *object_new(void *const *methods, const GUID *iid)
{
    object *self = calloc(1, sizeof(object));
    if (!self) return NULL;
    self->methods = methods;
    self->refs = 1;
    self->iid = iid;
    return self;
}

static int32_t give(object *self, void **out)
{
    *out = self;
    return self ? S_OK : E_FAIL;
}

static int32_t object_QueryInterface(object *self, const GUID *iid, void **out);

static uint32_t object_AddRef(object *self) { return (uint32_t)__atomic_add_fetch(&self->refs, 1, __ATOMIC_SEQ_CST); }

static uint32_t object_Release(object *self)
{
    int refs = __atomic_sub_fetch(&self->refs, 1, __ATOMIC_SEQ_CST);
    if (refs == 0) {
        if (self->owner) object_Release(self->owner);
        free(self->packet);
        free(self);
    }
    return (uint32_t)refs;
}

/* IAudioMeterInformation::GetPeakValue: the peak of the last period the device played. */
static int32_t meter_GetPeakValue(object *self, float *peak)
{
    (void)self;
    if (!peak) return E_POINTER;
    uint32_t count = device.rate * PERIOD_MS / 1000;
    uint64_t end = device_position();
    float highest = 0;
    for (uint64_t position = end > count ? end - count : 0; position < end && device.data; position++)
        for (unsigned channel = 0; channel < device.channels; channel++) {
            float value = sample_value(device_frame(position) + channel * (device.bits / 8));
            if (value < 0) value = -value;
            if (value > highest) highest = value;
        }
    *peak = highest > 1 ? 1 : highest;
    return S_OK;
}

static void *const meter_methods[] = {object_QueryInterface, object_AddRef, object_Release, meter_GetPeakValue};

/* IAudioSessionControl2::GetProcessId: the one session is that of the first process in /proc whose
 * executable has the name in AUDIO_DEVICE_PROCESS, or the calling process's own when none runs. */
static int32_t session_GetProcessId(object *self, DWORD *id)
{
    (void)self;
    if (!id) return E_POINTER;
    *id = (DWORD)getpid();
    const char *name = getenv("AUDIO_DEVICE_PROCESS");
    DIR *processes = name && *name ? opendir("/proc") : NULL;
    for (struct dirent *entry; processes && (entry = readdir(processes)); ) {
        char link[300], exe[4096];
        if (entry->d_name[0] < '1' || entry->d_name[0] > '9') continue;
        snprintf(link, sizeof link, "/proc/%s/exe", entry->d_name);
        ssize_t length = readlink(link, exe, sizeof exe - 1);
        if (length <= 0) continue;
        exe[length] = 0;
        const char *base = strrchr(exe, '/');
        if (strcmp(base ? base + 1 : exe, name) == 0) { *id = (DWORD)atoi(entry->d_name); break; }
    }
    if (processes) closedir(processes);
    return S_OK;
}

static void *const session_methods[] = {object_QueryInterface, object_AddRef, object_Release,
    NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, session_GetProcessId};

/* IAudioSessionEnumerator: GetCount, GetSession. */
static int32_t sessions_GetCount(object *self, int *count)
{
    (void)self;
    if (!count) return E_POINTER;
    *count = 1;
    return S_OK;
}

static int32_t sessions_GetSession(object *self, int index, void **session)
{
    (void)self;
    if (!session) return E_POINTER;
    *session = NULL;
    if (index != 0) return E_INVALIDARG;
    return give(object_new(session_methods, &IID_IAudioSessionControl2), session);
}

static void *const sessions_methods[] = {object_QueryInterface, object_AddRef, object_Release, sessions_GetCount, sessions_GetSession};

/* IAudioSessionManager2::GetSessionEnumerator. */
static int32_t manager_GetSessionEnumerator(object *self, void **sessions)
{
    (void)self;
    if (!sessions) return E_POINTER;
    return give(object_new(sessions_methods, &IID_IAudioSessionEnumerator), sessions);
}

static void *const manager_methods[] = {object_QueryInterface, object_AddRef, object_Release, NULL, NULL, manager_GetSessionEnumerator};

/* IAudioCaptureClient: GetBuffer, ReleaseBuffer, GetNextPacketSize. Packets are one period of what
 * the device played since the client's last read; a client that falls a whole buffer behind
 * loses the oldest frames. */
static uint32_t capture_pending(object *client)
{
    if (!client->started) return 0;
    uint64_t now = device_position();
    if (now - client->read_position > client->buffer_frames) client->read_position = now - client->buffer_frames;
    uint64_t pending = now - client->read_position, period = device.rate * PERIOD_MS / 1000;
    return (uint32_t)(pending < period ? pending : period);
}

static int32_t capture_GetBuffer(object *self, uint8_t **data, uint32_t *frames, DWORD *flags, uint64_t *device_pos, uint64_t *counter)
{
    if (!data || !frames || !flags) return E_POINTER;
    *frames = capture_pending(self->owner);
    *flags = 0;
    *data = self->packet;
    if (device_pos) *device_pos = self->owner->read_position;
    if (counter) {
        struct timespec now;
        clock_gettime(CLOCK_MONOTONIC, &now);
        *counter = (uint64_t)now.tv_sec * 10000000 + (uint64_t)now.tv_nsec / 100;
    }
    if (*frames == 0) return AUDCLNT_S_BUFFER_EMPTY;
    device_read(self->owner->read_position, *frames, self->packet);
    return S_OK;
}

static int32_t capture_ReleaseBuffer(object *self, uint32_t frames)
{
    self->owner->read_position += frames;
    return S_OK;
}

static int32_t capture_GetNextPacketSize(object *self, uint32_t *frames)
{
    if (!frames) return E_POINTER;
    *frames = capture_pending(self->owner);
    return S_OK;
}

static void *const capture_methods[] = {object_QueryInterface, object_AddRef, object_Release,
    capture_GetBuffer, capture_ReleaseBuffer, capture_GetNextPacketSize};

/* IAudioClient: Initialize, GetBufferSize, GetMixFormat, Start, Stop, GetService. */
static int32_t client_Initialize(object *self, int mode, DWORD flags, int64_t duration, int64_t periodicity, const void *format, const GUID *session)
{
    (void)mode; (void)flags; (void)periodicity; (void)session;
    if (!format) return E_POINTER;
    if (self->initialized) return AUDCLNT_E_ALREADY_INITIALIZED;
    int64_t frames = duration * device.rate / 10000000, period = device.rate * PERIOD_MS / 1000;
    self->buffer_frames = (uint32_t)(frames > period ? frames : period);
    self->initialized = 1;
    return S_OK;
}

static int32_t client_GetBufferSize(object *self, uint32_t *frames)
{
    if (!frames) return E_POINTER;
    if (!self->initialized) return AUDCLNT_E_NOT_INITIALIZED;
    *frames = self->buffer_frames;
    return S_OK;
}

/* The caller frees the format with CoTaskMemFree, which is free() under Mono. */
static int32_t client_GetMixFormat(object *self, void **format)
{
    (void)self;
    if (!format) return E_POINTER;
    *format = malloc(device.format_size);
    if (!*format) return E_FAIL;
    memcpy(*format, device.format, device.format_size);
    return S_OK;
}

static int32_t client_Start(object *self)
{
    if (!self->initialized) return AUDCLNT_E_NOT_INITIALIZED;
    if (self->started) return AUDCLNT_E_NOT_STOPPED;
    self->read_position = device_position();
    self->started = 1;
    return S_OK;
}

static int32_t client_Stop(object *self)
{
    if (!self->initialized) return AUDCLNT_E_NOT_INITIALIZED;
    self->started = 0;
    return S_OK;
}

static int32_t client_GetService(object *self, const GUID *iid, void **service)
{
    if (!service) return E_POINTER;
    *service = NULL;
    if (!self->initialized) return AUDCLNT_E_NOT_INITIALIZED;
    if (memcmp(iid, &IID_IAudioCaptureClient, sizeof(GUID)) != 0) return E_NOINTERFACE;
    object *capture = object_new(capture_methods, &IID_IAudioCaptureClient);
    if (!capture || !(capture->packet = malloc((size_t)device.rate * PERIOD_MS / 1000 * device.block))) { free(capture); return E_FAIL; }
    object_AddRef(self);
    capture->owner = self;
    return give(capture, service);
}

static void *const client_methods[] = {object_QueryInterface, object_AddRef, object_Release,
    client_Initialize, client_GetBufferSize, NULL, NULL, NULL, client_GetMixFormat, NULL,
    client_Start, client_Stop, NULL, NULL, client_GetService};

/* IMMDevice::Activate for IAudioClient and IAudioSessionManager2. */
static int32_t device_Activate(object *self, const GUID *iid, DWORD context, void *parameters, void **out)
{
    (void)self; (void)context; (void)parameters;
    if (!iid || !out) return E_POINTER;
    *out = NULL;
    if (memcmp(iid, &IID_IAudioClient, sizeof(GUID)) == 0) return give(object_new(client_methods, &IID_IAudioClient), out);
    if (memcmp(iid, &IID_IAudioSessionManager2, sizeof(GUID)) == 0) return give(object_new(manager_methods, &IID_IAudioSessionManager2), out);
    return E_NOINTERFACE;
}

static void *const device_methods[] = {object_QueryInterface, object_AddRef, object_Release, device_Activate};

/* IMMDeviceCollection: GetCount, Item. The collection holds the output device or nothing. */
static int32_t devices_GetCount(object *self, uint32_t *count)
{
    if (!count) return E_POINTER;
    *count = self->count;
    return S_OK;
}

static int32_t devices_Item(object *self, uint32_t index, void **out)
{
    if (!out) return E_POINTER;
    *out = NULL;
    if (index >= self->count) return E_INVALIDARG;
    return give(object_new(device_methods, &IID_IMMDevice), out);
}

static void *const devices_methods[] = {object_QueryInterface, object_AddRef, object_Release, devices_GetCount, devices_Item};

/* IMMDeviceEnumerator: EnumAudioEndpoints, GetDefaultAudioEndpoint. The one device renders
 * (data flow 0; 2 is every flow) and is active. */
static int32_t enumerator_EnumAudioEndpoints(object *self, int flow, DWORD mask, void **out)
{
    (void)self;
    if (!out) return E_POINTER;
    object *devices = object_new(devices_methods, &IID_IMMDeviceCollection);
    if (devices) devices->count = (flow == 0 || flow == 2) && (mask & DEVICE_STATE_ACTIVE) ? 1 : 0;
    return give(devices, out);
}

static int32_t enumerator_GetDefaultAudioEndpoint(object *self, int flow, int role, void **out)
{
    (void)self; (void)role;
    if (!out) return E_POINTER;
    *out = NULL;
    if (flow != 0) return E_NOTFOUND;
    return give(object_new(device_methods, &IID_IMMDevice), out);
}

static void *const enumerator_methods[] = {object_QueryInterface, object_AddRef, object_Release,
    enumerator_EnumAudioEndpoints, enumerator_GetDefaultAudioEndpoint};

/* IUnknown::QueryInterface: each object has its own interface; a session also answers for its
 * meter, which is a new object. */
static int32_t object_QueryInterface(object *self, const GUID *iid, void **out)
{
    if (!iid || !out) return E_POINTER;
    *out = NULL;
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) == 0 || memcmp(iid, self->iid, sizeof(GUID)) == 0) {
        object_AddRef(self);
        return give(self, out);
    }
    if (self->methods == session_methods && memcmp(iid, &IID_IAudioMeterInformation, sizeof(GUID)) == 0)
        return give(object_new(meter_methods, &IID_IAudioMeterInformation), out);
    return E_NOINTERFACE;
}

/* ole32 */
W32API int32_t CoCreateInstance(const GUID *clsid, void *outer, DWORD context, const GUID *iid, void **out)
{
    (void)context;
    if (!clsid || !iid || !out) return E_POINTER;
    *out = NULL;
    if (outer || memcmp(clsid, &CLSID_MMDeviceEnumerator, sizeof(GUID)) != 0) return REGDB_E_CLASSNOTREG;
    pthread_once(&device_once, device_setup);
    if (device.result != S_OK) return device.result;
    object *enumerator = object_new(enumerator_methods, &IID_IMMDeviceEnumerator);
    if (!enumerator) return E_FAIL;
    int32_t result = object_QueryInterface(enumerator, iid, out);
    object_Release(enumerator);
    return result;
}
