/*
 * Stand-in for Windows' wininet.dll, built as libwininet.so so that PHConnectionTest's
 * Wininet.InternetGetConnectedState runs under Mono. Not the real library: it only asks the
 * machine whether a network interface other than loopback is up.
 */
#include <ifaddrs.h>
#include <net/if.h>
#include <stddef.h>

#define INTERNET_CONNECTION_LAN 0x02
#define INTERNET_CONNECTION_OFFLINE 0x20

/* Returns 1 and the LAN flag when an interface other than loopback is up, else 0 and OFFLINE. */
int InternetGetConnectedState(int *flags, int reserved)
{
    struct ifaddrs *list = NULL;
    struct ifaddrs *entry;
    int connected = 0;

    (void)reserved;
    if (getifaddrs(&list) == 0)
    {
        for (entry = list; entry != NULL; entry = entry->ifa_next)
        {
            if ((entry->ifa_flags & IFF_UP) && !(entry->ifa_flags & IFF_LOOPBACK))
            {
                connected = 1;
            }
        }
        freeifaddrs(list);
    }

    if (flags != NULL)
    {
        *flags = connected ? INTERNET_CONNECTION_LAN : INTERNET_CONNECTION_OFFLINE;
    }
    return connected;
}
