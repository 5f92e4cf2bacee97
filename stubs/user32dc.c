/* Stand-in for the two user32.dll calls of torveTec.wdCtrl's wdShadowedForm, GetDC and ReleaseDC,
   which Mono on Linux does not have. GetDC(NULL) hands back the screen (the X root window) as a
   libgdiplus Graphics: that is what Mono's Graphics.GetHdc gives for a bitmap, and what gdi32's
   BitBlt (which Mono maps to libgdiplus) copies between, so the form's copy of the desktop under
   its shadow works as on Windows. Any other window gets NULL, as a failing GetDC gives.
   ReleaseDC frees the Graphics. Built by user32dc.targets (imported by torveTec.wdCtrl.csproj)
   into libwduser32dc.so; torveTec.wdCtrl.dll.config maps user32.dll to it. */
#include <dlfcn.h>
#include <stddef.h>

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
