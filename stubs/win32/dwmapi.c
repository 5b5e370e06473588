/* Stand-in for Windows' dwmapi.dll under Mono: desktop composition is reported off, so BaseForm
 * uses the class drop shadow. Built by src/Brivato.Erp.PushIMSetup.csproj into libdwmapi.so. */
#include <stdint.h>

int DwmIsCompositionEnabled(int *enabled) { *enabled = 0; return 0; }

int DwmSetWindowAttribute(void *hwnd, int attr, int *value, int size) { return 0; }

int DwmExtendFrameIntoClientArea(void *hwnd, void *margins) { return 0; }
