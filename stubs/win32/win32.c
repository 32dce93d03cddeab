/*
 * Stand-in for the Windows DLLs user32 and gdi32 under Mono on Linux.
 * Built as libuser32.so and libgdi32.so next to jyq.exe (see src/jyq.csproj).
 * Each entry point that the program imports through DllImport is here; it does
 * nothing and returns a harmless value (success, or no window).
 */
#include <stdint.h>

typedef void *HWND;

/* user32 */
int SetWindowPos(HWND hWnd, intptr_t hWndInsertAfter, int x, int y, int cx, int cy, int flags) { return 1; }
HWND GetForegroundWindow(void) { return 0; }
int RegisterHotKey(HWND hWnd, int id, unsigned int modifiers, int vk) { return 1; }
int UnregisterHotKey(HWND hWnd, int id) { return 1; }
void SwitchToThisWindow(HWND hWnd, int fAltTab) { }
int MoveWindow(HWND hWnd, int x, int y, int width, int height, int repaint) { return 1; }
int SetWindowLong(HWND hWnd, int nIndex, int dwNewLong) { return 0; }
HWND FindWindow(const char *className, const char *windowName) { return 0; }
int GetWindowRect(HWND hWnd, void *rect) { return 0; }

/* gdi32 */
int SetTextCharacterExtra(void *hdc, int nCharExtra) { return 0; }
