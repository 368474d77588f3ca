/*
 * Stand-in for the Windows host calls of the license server's lockdown (003 VirtualizableServerLockdown):
 * advapi32 LookupAccountName and ConvertSidToStringSid, and kernel32 LocalFree for the string it returns, built as
 * libadvapi32.so, which Mono loads for "advapi32.dll" (Mono's own config sends kernel32.dll to the process's
 * symbols, where LocalFree is found once this library is loaded).
 * Only this computer's account is known: its name resolves to the machine SID, S-1-5-21-a-b-c, whose three
 * sub-authorities are the first 12 bytes of this machine's id (/etc/machine-id, made at random when the system
 * was installed, as Windows makes the machine SID). Any other name is not mapped, as on a machine in no domain.
 */
#include <ctype.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_INVALID_SID 1337
#define ERROR_NONE_MAPPED 1332
#define SID_TYPE_DOMAIN 3

static int machine_sid(unsigned char sid[24])
{
    char id[64];
    FILE *f = fopen("/etc/machine-id", "r");
    if (f == NULL)
        return 0;
    int ok = fgets(id, sizeof id, f) != NULL && strlen(id) >= 24;
    fclose(f);
    if (!ok)
        return 0;
    memset(sid, 0, 24);
    sid[0] = 1;     /* revision */
    sid[1] = 4;     /* sub-authorities */
    sid[7] = 5;     /* SECURITY_NT_AUTHORITY */
    sid[8] = 21;    /* SECURITY_NT_NON_UNIQUE */
    for (int i = 0; i < 3; i++)
    {
        char part[9];
        memcpy(part, id + 8 * i, 8);
        part[8] = 0;
        unsigned long v = strtoul(part, NULL, 16);
        for (int b = 0; b < 4; b++)
            sid[12 + 4 * i + b] = (unsigned char)(v >> (8 * b));
    }
    return 1;
}

static void host_name(char *name, size_t size)
{
    gethostname(name, size);
    name[size - 1] = 0;
    char *dot = strchr(name, '.');
    if (dot != NULL)
        *dot = 0;
}

int LookupAccountName(const char *system_name, const char *account_name, unsigned char *sid, unsigned int *sid_size,
    char *domain_name, unsigned int *domain_name_size, int *use)
{
    char host[256];
    unsigned char machine[24];
    host_name(host, sizeof host);
    if (account_name == NULL || strcasecmp(account_name, host) != 0 || !machine_sid(machine))
    {
        errno = ERROR_NONE_MAPPED;
        return 0;
    }
    unsigned int host_size = (unsigned int)strlen(host) + 1;
    if (sid == NULL || *sid_size < sizeof machine || domain_name == NULL || *domain_name_size < host_size)
    {
        *sid_size = sizeof machine;
        *domain_name_size = host_size;
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    memcpy(sid, machine, sizeof machine);
    *sid_size = sizeof machine;
    for (unsigned int i = 0; i < host_size; i++)
        domain_name[i] = (char)toupper((unsigned char)host[i]);
    *domain_name_size = host_size - 1;
    *use = SID_TYPE_DOMAIN;
    return 1;
}

int ConvertSidToStringSid(const unsigned char *sid, char **string_sid)
{
    if (sid == NULL || sid[0] != 1)
    {
        errno = ERROR_INVALID_SID;
        return 0;
    }
    unsigned long long authority = 0;
    for (int i = 2; i < 8; i++)
        authority = (authority << 8) | sid[i];
    char *s = malloc(16 + 21 + 11 * sid[1]);
    int n = sprintf(s, "S-%u-%llu", sid[0], authority);
    for (int i = 0; i < sid[1]; i++)
    {
        const unsigned char *p = sid + 8 + 4 * i;
        n += sprintf(s + n, "-%u", (unsigned int)p[0] | (unsigned int)p[1] << 8 | (unsigned int)p[2] << 16 | (unsigned int)p[3] << 24);
    }
    *string_sid = s;
    return 1;
}

void *LocalFree(void *mem)
{
    free(mem);
    return NULL;
}
