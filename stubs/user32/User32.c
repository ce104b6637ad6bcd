/* Stand-in for the two window calls of the Windows desktop (User32) that Storage.SingleInstance
 * makes. The desktop is a host and isn't rebuilt: under Mono another process's MainWindowHandle
 * is 0, so there is no window to raise. Each call writes to stderr what it was asked.
 * The build puts it beside WhatsMyIP.exe as libUser32.so and User32.DLL, the two names Storage's
 * DllImports look for. */
#include <stdio.h>

int SetForegroundWindow(void *hWnd) {
	fprintf(stderr, "User32 stand-in: SetForegroundWindow(%p)\n", hWnd);
	return 0;
}

int ShowWindow(void *hWnd, int nCmdShow) {
	fprintf(stderr, "User32 stand-in: ShowWindow(%p, %d)\n", hWnd, nCmdShow);
	return 0;
}
