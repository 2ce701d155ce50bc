/*
 * Stand-in for the Windows API's user32.dll on this machine (Linux, Mono, X11).
 *
 * Windows is the host these machines lack, so this is not Windows: it is built into
 * libuser32.so, which Mono loads for AlreNor's [DllImport("user32.dll")] declarations, and it
 * holds only the entry points that AlreNor.Windows.Win32 declares. Each answers plainly, as a
 * call that succeeded and changed nothing, except these, whose callers rely on their work:
 *  - PostMessageW delivers the message to the window's WndProc through Mono's X11 queue; X
 *    carries 32-bit values, so a wider lParam (a record's address) travels as a small token
 *    that GetRawInputData turns back into the address;
 *  - SetWindowLongW keeps each window's value and GetWindowLongW gives it back;
 *  - SystemParametersInfoW keeps the mouse speed that is set, starting at 10;
 *  - GetRawInputData reads a RAWINPUT record of this process, whose address is the handle,
 *    and keyboard records that pass through it set the key-down table that GetAsyncKeyState
 *    answers from. Nothing polls or reads a device.
 */
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>

typedef int BOOL;

/* --- messages ------------------------------------------------------------------------------ */

static Display *display;

#define MAX_POSTED 64

static intptr_t posted[MAX_POSTED];
static unsigned nposted;

/* Mono's X11 driver takes a ClientMessage of this type as a message posted to the window. */
BOOL PostMessageW(void *hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam)
{
    XEvent ev;
    Status sent;

    if (!display && !(display = XOpenDisplay(NULL)))
        return 0;
    if ((uintptr_t)lParam > 0xFFFFFFFFu) {
        unsigned slot = nposted++ % MAX_POSTED;
        posted[slot] = lParam;
        lParam = slot + 1;
    }
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.window = (Window)(uintptr_t)hwnd;
    ev.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)(uintptr_t)hwnd;
    ev.xclient.data.l[1] = (long)msg;
    ev.xclient.data.l[2] = (long)wParam;
    ev.xclient.data.l[3] = (long)lParam;
    sent = XSendEvent(display, (Window)(uintptr_t)hwnd, False, 0, &ev);
    XFlush(display);
    return sent != 0;
}

intptr_t SendMessageW(void *hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam) { return 0; }

/* --- windows ------------------------------------------------------------------------------- */

#define MAX_LONGS 256

static struct { void *hwnd; int index; uint32_t value; } longs[MAX_LONGS];
static int nlongs;

uint32_t GetWindowLongW(void *hwnd, int index)
{
    for (int i = 0; i < nlongs; i++)
        if (longs[i].hwnd == hwnd && longs[i].index == index)
            return longs[i].value;
    return 0;
}

uint32_t SetWindowLongW(void *hwnd, int index, uint32_t value)
{
    uint32_t previous;
    int i;

    for (i = 0; i < nlongs; i++)
        if (longs[i].hwnd == hwnd && longs[i].index == index)
            break;
    if (i == nlongs) {
        if (nlongs == MAX_LONGS)
            return 0;
        longs[nlongs].hwnd = hwnd;
        longs[nlongs].index = index;
        longs[nlongs++].value = 0;
    }
    previous = longs[i].value;
    longs[i].value = value;
    return previous;
}

typedef struct { int x, y; } POINT;

void *GetForegroundWindow(void) { return NULL; }
BOOL SetForegroundWindow(void *hwnd) { return 1; }
BOOL BringWindowToTop(void *hwnd) { return 1; }
BOOL SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, uint32_t flags) { return 1; }
BOOL GetComboBoxInfo(void *hwnd, void *info) { return 1; }
int DrawTextW(void *hdc, const void *text, int count, void *rect, uint32_t format) { return 1; }
void *WindowFromPoint(POINT point) { return NULL; }
void *GetAncestor(void *hwnd, uint32_t flags) { return hwnd; }

/* --- keyboard and mouse -------------------------------------------------------------------- */

static unsigned char keyDown[256];

short GetAsyncKeyState(int vKey)
{
    return (vKey >= 0 && vKey < 256 && keyDown[vKey]) ? (short)0x8000 : 0;
}

void mouse_event(uint32_t flags, int dx, int dy, int data, uintptr_t extraInfo) { }

#define SPI_GETMOUSESPEED 0x0070
#define SPI_SETMOUSESPEED 0x0071

static uint32_t mouseSpeed = 10;

BOOL SystemParametersInfoW(uint32_t action, uint32_t param, void *pv, uint32_t winIni)
{
    if (action == SPI_GETMOUSESPEED)
        *(uint32_t *)pv = mouseSpeed;
    else if (action == SPI_SETMOUSESPEED)
        mouseSpeed = (uint32_t)(uintptr_t)pv;
    return 1;
}

void *CreateCursor(void *inst, int x, int y, int w, int h, const void *andPlane, const void *xorPlane)
{
    return (void *)1;
}

BOOL SetSystemCursor(void *cursor, uint32_t id) { return 1; }
BOOL ClipCursor(const void *rect) { return 1; }

/* --- raw input ----------------------------------------------------------------------------- */

typedef struct {
    uint32_t dwType;
    uint32_t dwSize;
    void *hDevice;
    uintptr_t wParam;
} RAWINPUTHEADER;

#define RIM_TYPEKEYBOARD 1
#define RI_KEY_BREAK 1

BOOL RegisterRawInputDevices(const void *devices, uint32_t count, uint32_t size) { return 1; }

int GetRawInputData(void *handle, uint32_t command, void *data, uint32_t *size, uint32_t headerSize)
{
    const RAWINPUTHEADER *record = handle;

    if ((uintptr_t)handle >= 1 && (uintptr_t)handle <= MAX_POSTED)
        record = (const RAWINPUTHEADER *)posted[(uintptr_t)handle - 1];
    if (!record)
        return -1;
    if (!data) {
        *size = record->dwSize;
        return 0;
    }
    if (*size < record->dwSize)
        return -1;
    memcpy(data, record, record->dwSize);
    if (record->dwType == RIM_TYPEKEYBOARD) {
        /* RAWKEYBOARD: MakeCode, Flags, Reserved, VKey. */
        const uint16_t *keyboard = (const uint16_t *)((const char *)record + headerSize);
        keyDown[keyboard[3] & 0xFF] = !(keyboard[1] & RI_KEY_BREAK);
    }
    return (int)record->dwSize;
}
