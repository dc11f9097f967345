/* Stand-in plumbing for the serial line: a pty pair made by socat has no modem control lines, so the
   DTR/RTS ioctls that Mono's SerialPort makes when it opens a port fail with ENOTTY. Loaded with
   LD_PRELOAD into the program that opens the pty, it lets those calls succeed and passes every other
   call on. Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...) = 0;
    va_list ap; va_start(ap, req); void *arg = va_arg(ap, void *); va_end(ap);
    if (!real) real = dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET && arg) *(int *)arg = 0;
        errno = 0; return 0;
    }
    return r;
}
