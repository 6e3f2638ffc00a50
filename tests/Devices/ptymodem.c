/* Test helper, loaded with LD_PRELOAD into the test host: lets the modem-line ioctls succeed on a
   pseudo-terminal. A pty has no modem lines, so Linux refuses TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC
   on it, and Mono's SerialPort (which sets DTR/RTS when it opens) cannot open one. Only those four
   requests, and only when the real call fails that way, report success (no lines set); every other
   call is passed through untouched. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r;
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real(fd, request, arg);
    if (r == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        return 0;
    }
    return r;
}
