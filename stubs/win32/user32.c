/* Stand-in for Windows' user32.dll under Mono: the functions the installer imports, with no
 * window manager behind them. Built by src/Brivato.Erp.PushIMSetup.csproj into libuser32.so. */
#include <stdint.h>

int SetProcessDPIAware(void) { return 1; }

int ReleaseCapture(void) { return 1; }

/* Nothing receives the message here (WM_SYSCOMMAND SC_MOVE from BaseForm's drag). */
intptr_t SendMessage(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { return 0; }
