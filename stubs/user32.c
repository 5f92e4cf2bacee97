/* Stand-in for the user32.dll calls that Mono on Linux does not have. Built by user32.targets
   (imported by torveTec.wdListingCtrl.csproj and torveTec.wdCtrl.csproj) into libwduser32.so;
   each library's .dll.config maps user32.dll here.
   GetScrollInfo and SetScrollInfo: torveTec.wdListingCtrl (Win32.cs) calls them for its list's
   vertical scroll position. Like Windows, it keeps each window's scroll bar values (range, page,
   position) as set and hands them back as asked by fMask. It moves no real scroll bar: the list
   scrolls itself through SetDisplayRectLocation.
   GetDC and ReleaseDC: torveTec.wdCtrl's wdShadowedForm. GetDC(NULL) hands back the screen (the
   X root window) as a libgdiplus Graphics: that is what Mono's Graphics.GetHdc gives for a bitmap,
   and what gdi32's BitBlt (which Mono maps to libgdiplus) copies between, so the form's copy of
   the desktop under its shadow works as on Windows. Any other window gets NULL, as a failing
   GetDC gives. ReleaseDC frees the Graphics. */
#include <dlfcn.h>
#include <stddef.h>
#include <stdint.h>

typedef struct { int cbSize, fMask, nMin, nMax, nPage, nPos, nTrackPos; } SCROLLINFO;
enum { SIF_RANGE = 0x1, SIF_PAGE = 0x2, SIF_POS = 0x4, SIF_TRACKPOS = 0x10 };

#define SLOTS 256
static struct { intptr_t hwnd; int bar; SCROLLINFO si; } bars[SLOTS];
static int used;

static SCROLLINFO *find(intptr_t hwnd, int bar)
{
    for (int i = 0; i < used; i++)
        if (bars[i].hwnd == hwnd && bars[i].bar == bar)
            return &bars[i].si;
    int i = used < SLOTS ? used++ : (int)((uintptr_t)hwnd % SLOTS);
    bars[i].hwnd = hwnd; bars[i].bar = bar;
    bars[i].si = (SCROLLINFO){0};
    return &bars[i].si;
}

int GetScrollInfo(intptr_t hwnd, int bar, SCROLLINFO *si)
{
    SCROLLINFO *s = find(hwnd, bar);
    if (si->fMask & SIF_RANGE) { si->nMin = s->nMin; si->nMax = s->nMax; }
    if (si->fMask & SIF_PAGE) si->nPage = s->nPage;
    if (si->fMask & SIF_POS) si->nPos = s->nPos;
    if (si->fMask & SIF_TRACKPOS) si->nTrackPos = s->nPos;
    return 1;
}

int SetScrollInfo(intptr_t hwnd, int bar, SCROLLINFO *si, int redraw)
{
    SCROLLINFO *s = find(hwnd, bar);
    if (si->fMask & SIF_RANGE) { s->nMin = si->nMin; s->nMax = si->nMax; }
    if (si->fMask & SIF_PAGE) s->nPage = si->nPage;
    if (si->fMask & SIF_POS) s->nPos = si->nPos;
    return s->nPos;
}

static void *sym(const char *lib, const char *name)
{
    void *h = dlopen(lib, RTLD_LAZY);
    return h ? dlsym(h, name) : NULL;
}

void *GetDC(void *hwnd)
{
    static void *display;
    void *(*open)(const char *) = sym("libX11.so.6", "XOpenDisplay");
    unsigned long (*root)(void *) = sym("libX11.so.6", "XDefaultRootWindow");
    int (*create)(unsigned long, void *, void **) = sym("libgdiplus.so.0", "GdipCreateFromXDrawable_linux");
    void *graphics = NULL;
    if (hwnd || !open || !root || !create)
        return NULL;
    if (!display)
        display = open(NULL);
    if (!display || create(root(display), display, &graphics) != 0)
        return NULL;
    return graphics;
}

int ReleaseDC(void *hwnd, void *hdc)
{
    int (*destroy)(void *) = sym("libgdiplus.so.0", "GdipDeleteGraphics");
    if (!hdc || !destroy)
        return 0;
    destroy(hdc);
    return 1;
}
