/*
 * Stand-in for Windows' user32.dll, built as libuser32.so so that PHTest.Win32.User32 and
 * Functions run under Mono. Not the real library: there is no window system behind it, so it
 * knows no windows. It enumerates none, and no handle is a window that takes a message.
 */
#include <stdint.h>
#include <stddef.h>

typedef int (*EnumWindowsProc)(intptr_t hWnd, intptr_t lParam);

/* There are no top-level windows to hand to the callback. */
int EnumWindows(EnumWindowsProc callback, intptr_t lParam)
{
    (void)callback;
    (void)lParam;
    return 1;
}

/* No handle belongs to a thread or a process. */
unsigned int GetWindowThreadProcessId(intptr_t hWnd, unsigned int *processId)
{
    (void)hWnd;
    if (processId != NULL)
    {
        *processId = 0;
    }
    return 0;
}

int IsWindow(intptr_t hWnd)
{
    (void)hWnd;
    return 0;
}

int PostMessage(intptr_t hWnd, unsigned int msg, intptr_t wParam, intptr_t lParam)
{
    (void)hWnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
