/* Stand-in for Windows' user32.dll: this host has no console window, so FindWindow finds none. */
void *FindWindow(const char *lpClassName, const char *lpWindowName) { return 0; }
int ShowWindow(void *hWnd, int nCmdShow) { return 0; }
