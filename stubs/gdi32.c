/*
 * Stand-in for the Windows API's gdi32.dll on this machine (Linux, Mono), built into
 * libgdi32.so; AlreNor.dll.config maps AlreNor's gdi32.dll imports to it, since Mono's own
 * map sends gdi32.dll to libgdiplus, which lacks these. It holds only the entry points that
 * AlreNor.Windows.Win32 declares, each answering as a call that succeeded and drew nothing.
 */
#include <stdint.h>

typedef int BOOL;

int SetROP2(void *hdc, int mode) { return 13; /* R2_COPYPEN, the default */ }
BOOL MoveToEx(void *hdc, int x, int y, void *previous) { return 1; }
BOOL LineTo(void *hdc, int x, int y) { return 1; }
int SetBkMode(void *hdc, int mode) { return 2; /* OPAQUE, the default */ }
void *SelectObject(void *hdc, void *object) { return object; }
BOOL DeleteObject(void *object) { return 1; }
uint32_t SetTextColor(void *hdc, uint32_t color) { return 0; }
