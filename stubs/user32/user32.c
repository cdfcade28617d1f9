/* Stand-in for the one Windows call the client makes, user32's EnableWindow (AsyncHelperBase),
 * which Mono lacks. Mono's WinForms has no per-window input switch, and input is already dropped
 * by the message filter, so the call only reports what EnableWindow reports: whether the window
 * was disabled before. */
#include <stdint.h>

#define MAX_WINDOWS 256
static intptr_t disabled[MAX_WINDOWS];

int EnableWindow(intptr_t window, int enable)
{
    int i, free_slot = -1, was_disabled = 0;
    for (i = 0; i < MAX_WINDOWS; i++) {
        if (disabled[i] == window && window != 0) { was_disabled = 1; if (enable) disabled[i] = 0; break; }
        if (disabled[i] == 0 && free_slot < 0) free_slot = i;
    }
    if (!was_disabled && !enable && free_slot >= 0) disabled[free_slot] = window;
    return was_disabled;
}
