/*
 * Stand-in for the Windows calls the program makes (user32.dll GetSystemMenu, AppendMenu and
 * FindWindowEx; hhctrl.ocx HtmlHelpW), which Mono on Linux does not have. Built by the build into
 * libwin32stub.so next to each assembly that sets UsesWin32Stub (Directory.Build.targets), which
 * also writes the <assembly>.dll.config dllmap that sends those libraries here.
 * There is no Windows window manager: there is no system menu, no window to find and no help viewer.
 */
#include <stdint.h>

/* No system menu: returns a null menu handle. */
void *GetSystemMenu(void *hWnd, int bRevert)
{
	return 0;
}

/* Nothing to append to: reports success so the caller goes on. */
int AppendMenu(void *hMenu, uint32_t uFlags, uint32_t uIDNewItem, const char *lpNewItem)
{
	return 1;
}

/* No top-level windows exist: no window is found. */
void *FindWindowEx(void *hwndParent, void *hwndChildAfter, const char *className, const char *caption)
{
	return 0;
}

/* No help viewer: returns no window handle. */
int HtmlHelpW(int caller, const uint16_t *file, uint32_t command, uint32_t data)
{
	return 0;
}
