/*
 * ptyshim: a tiny LD_PRELOAD shim used by the tests, so that Mono's System.IO.Ports.SerialPort
 * accepts the pseudo-terminal of the DM-2 stand-in (stubs/dm2_stub.py) as a serial port.
 *
 * Mono (libMonoPosixHelper) sets DTR/RTS, reads the modem lines and sends breaks with ioctls
 * that a pty refuses with ENOTTY. When the real ioctl fails with ENOTTY for one of those
 * modem-control requests, this shim makes it succeed; TIOCMGET then reports DTR, RTS, CTS,
 * DSR and CD as set. Every other call goes to the real ioctl unchanged.
 *
 * Build: gcc -shared -fPIC -o ptyshim.so stubs/ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

typedef int (*ioctl_fn)(int, unsigned long, ...);

int ioctl(int fd, unsigned long request, ...)
{
    static ioctl_fn real;
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real)
        real = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");
    ret = real(fd, request, arg);
    if (ret == 0 || errno != ENOTTY)
        return ret;

    switch (request) {
    case TIOCMGET:
        if (arg)
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        /* fall through */
    case TIOCMSET:
    case TIOCMBIS:
    case TIOCMBIC:
    case TIOCSBRK:
    case TIOCCBRK:
        errno = 0;
        return 0;
    default:
        return ret;
    }
}
