/*
 * Stand-in for the user32 functions that WUDownload calls, which Windows provides and Mono does
 * not. The build compiles it with gcc into the output folder as user32.dll, the first name that
 * Mono tries for the program's DllImport("user32.dll").
 *
 * Menus are only recorded, never drawn: GetSystemMenu gives each window a menu handle and
 * AppendMenu adds the item to it. There are no native windows here, so EnumThreadWindows finds
 * none and the window functions that would follow it fail.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;
typedef void *HANDLE;

#define MAX_MENUS 64

struct menu_item { unsigned int flags; uintptr_t id; char *caption; };
struct menu { HANDLE window; int count; struct menu_item *items; };

static struct menu menus[MAX_MENUS];
static int menu_count;

/* The handle of menus[i] is i + 1, so no handle is zero. */
HANDLE GetSystemMenu(HANDLE window, BOOL revert)
{
    int i;
    for (i = 0; i < menu_count; i++)
        if (menus[i].window == window)
            break;
    if (i == menu_count) {
        if (menu_count == MAX_MENUS)
            return 0;
        menus[menu_count++].window = window;
    }
    if (revert) {
        menus[i].count = 0;
        return 0;
    }
    return (HANDLE)(uintptr_t)(i + 1);
}

BOOL AppendMenu(HANDLE menu_handle, unsigned int flags, uintptr_t id, const char *caption)
{
    uintptr_t index = (uintptr_t)menu_handle;
    struct menu *m;
    struct menu_item *items;
    if (index == 0 || index > (uintptr_t)menu_count)
        return 0;
    m = &menus[index - 1];
    items = realloc(m->items, (m->count + 1) * sizeof *items);
    if (items == NULL)
        return 0;
    m->items = items;
    items[m->count].flags = flags;
    items[m->count].id = id;
    items[m->count].caption = caption ? strdup(caption) : NULL;
    m->count++;
    return 1;
}

typedef BOOL (*EnumThreadWndProc)(HANDLE window, intptr_t param);

BOOL EnumThreadWindows(unsigned int thread, EnumThreadWndProc callback, intptr_t param)
{
    return 1;
}

int GetClassName(HANDLE window, char *name, int max)
{
    return 0;
}

BOOL GetWindowRect(HANDLE window, void *rect)
{
    return 0;
}

BOOL MoveWindow(HANDLE window, int x, int y, int width, int height, BOOL repaint)
{
    return 0;
}
