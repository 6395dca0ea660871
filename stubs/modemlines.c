/*
 * Stand-in for a serial adapter's modem lines. Mono's SerialPort.Open reads and sets DTR/RTS
 * with TIOCMGET/TIOCMSET, which a pseudo-terminal refuses (ENOTTY), so Open throws on the
 * recorder stand-in's line. Built as a library and preloaded (LD_PRELOAD), this answers just
 * those two requests on such a terminal from one kept value; every other call goes on to libc.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int modem_lines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result < 0 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET) && isatty(fd))
    {
        if (request == TIOCMGET)
            *(int *)arg = modem_lines;
        else
            modem_lines = *(int *)arg;
        return 0;
    }
    return result;
}
