/*
 * Stand-in for the modem lines of a serial device, for a pty made by display.sh.
 * Mono opens a serial port by reading its modem lines (TIOCMGET), which a pty doesn't have, so
 * Open fails with "Inappropriate ioctl for device". Preloaded (LD_PRELOAD), this passes every
 * ioctl on and, where a file has no modem lines, lets TIOCMGET report none set and the
 * TIOCMSET/TIOCMBIS/TIOCMBIC writes succeed.
 * Build: gcc -shared -fPIC -o libptyioctl.so ptyioctl.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);

    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, argument);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        return 0;
    }
    return result;
}
