/* Stand-in for Windows' user32.dll (not available here): the functions src/NorroVik/Extensions/WinAPI/User32.cs
   imports. Mono loads it through the dllmap in Game.dll.config. The message box prints and answers its default button. */
#include <stdio.h>

int MessageBoxA(void *hWnd, const char *text, const char *caption, unsigned int type)
{
    /* Buttons of each MB_ type (low 4 bits), as IDOK=1, IDCANCEL=2, IDABORT=3, IDRETRY=4, IDIGNORE=5, IDYES=6, IDNO=7,
       IDTRYAGAIN=10, IDCONTINUE=11; MB_DEFBUTTON2/3/4 (bits 8-11) pick another, else the first. */
    static const int buttons[7][3] = {{1}, {1, 2}, {3, 4, 5}, {6, 7, 2}, {6, 7}, {4, 2}, {2, 10, 11}};
    unsigned int kind = type & 0xF, def = (type >> 8) & 0xF;
    (void)hWnd;
    printf("[messagebox] %s: %s\n", caption ? caption : "", text ? text : "");
    fflush(stdout);
    if (kind > 6) return 1;
    return def < 3 && buttons[kind][def] ? buttons[kind][def] : buttons[kind][0];
}

void *GetDesktopWindow(void) { return (void *)1; }
void *GetWindowDC(void *hWnd) { (void)hWnd; return (void *)1; }
void *GetDC(void *hWnd) { (void)hWnd; return (void *)1; }
int ReleaseDC(void *hWnd, void *dc) { (void)hWnd; (void)dc; return 1; }
int InvalidateRect(void *hWnd, void *rect, int erase) { (void)hWnd; (void)rect; (void)erase; return 1; }
int GetSystemMetrics(int index) { (void)index; return 0; } /* no display here: every metric is 0 */
