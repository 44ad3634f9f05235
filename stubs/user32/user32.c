/* Stand-in for Windows' user32.dll, which Linux lacks: only SetParent, which the SDK's
 * TPluginUserControl.LoadIntoContainer calls. Under Mono's WinForms a control's Handle is its X
 * window, so SetParent moves the child X window into the parent window over this library's own
 * display connection. Built to libuser32.so, where Mono finds it for "user32.dll". */
#include <stdint.h>
#include <X11/Xlib.h>

static Display *display;
static int failed;

static int note_error(Display *d, XErrorEvent *e)
{
    (void)d; (void)e;
    failed = 1;
    return 0;
}

/* Returns the previous parent of the child window, or 0 when the move failed. */
intptr_t SetParent(intptr_t child, intptr_t parent)
{
    Window root, previous = 0, *children = NULL;
    unsigned int count;
    int (*handler)(Display *, XErrorEvent *);

    if (!display && !(display = XOpenDisplay(NULL)))
        return 0;
    failed = 0;
    handler = XSetErrorHandler(note_error);
    if (XQueryTree(display, (Window)child, &root, &previous, &children, &count) && children)
        XFree(children);
    XReparentWindow(display, (Window)child, (Window)parent, 0, 0);
    XSync(display, False);
    XSetErrorHandler(handler);
    return failed ? 0 : (intptr_t)previous;
}
