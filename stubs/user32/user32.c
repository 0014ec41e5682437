/*
 * Stand-in for the two Windows user32 calls RemoveOldVersion makes
 * (FindWindow, ShowWindow), used only under Mono on Linux.
 * There is no Windows window manager here, so FindWindow finds no
 * window (returns NULL) and ShowWindow returns 0 (false).
 */
#include <stddef.h>

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    (void)lpClassName;
    (void)lpWindowName;
    return NULL;
}

int ShowWindow(void *hWnd, int nCmdShow)
{
    (void)hWnd;
    (void)nCmdShow;
    return 0;
}
