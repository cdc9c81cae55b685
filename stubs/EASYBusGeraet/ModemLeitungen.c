/* Steht fuer die Modemleitungen einer echten seriellen Schnittstelle: Linux-Pseudoterminals haben keine,
   Monos SerialPort.Open scheitert dort mit "Inappropriate ioctl for device". Mit LD_PRELOAD geladen
   beantwortet dieser Shim TIOCMGET (CTS, DSR, CD an) und TIOCMSET/TIOCMBIS/TIOCMBIC, wo das echte ioctl scheitert.
   Bauen: gcc -shared -fPIC -o libModemLeitungen.so ModemLeitungen.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*echtesIoctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!echtesIoctl)
        echtesIoctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int ergebnis = echtesIoctl(fd, request, arg);
    if (ergebnis == -1 && (errno == ENOTTY || errno == EINVAL)
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)arg = TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        return 0;
    }
    return ergebnis;
}
