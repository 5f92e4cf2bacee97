/* Stand-in for user32.dll's GetScrollInfo and SetScrollInfo, which Mono on Linux does not have.
   Built by user32.targets (imported by torveTec.wdListingCtrl.csproj) into libwduser32.so.
   torveTec.wdListingCtrl (Win32.cs) calls them for its list's vertical scroll position; its
   torveTec.wdListingCtrl.dll.config maps user32.dll here. Like Windows, it keeps each window's
   scroll bar values (range, page, position) as set and hands them back as asked by fMask.
   It moves no real scroll bar: the list scrolls itself through SetDisplayRectLocation. */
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
