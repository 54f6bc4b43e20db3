/*
 * A stand-in for the Windows host's Kernel32.dll, so that the library's Kernel32 calls run on
 * Linux. It is not Windows: it exports the calls that src/PInvoke.cs declares, with their Win32
 * signatures and struct layouts, and does their work with POSIX calls. A Win32 error code is
 * left in errno, which .NET reports as the last error of an import with SetLastError.
 * The README's command builds it into stubs/bin/libKernel32.so and finds it through
 * LD_LIBRARY_PATH.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <iconv.h>
#include <limits.h>
#include <sched.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef uint16_t WCHAR;

#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)
#define FILE_ATTRIBUTE_DIRECTORY 0x10
#define FILE_ATTRIBUTE_NORMAL 0x80
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_INVALID_HANDLE 6
#define ERROR_NO_MORE_FILES 18
#define ERROR_MOD_NOT_FOUND 126
#define ERROR_PROC_NOT_FOUND 127

typedef struct { DWORD dwLowDateTime, dwHighDateTime; } FILETIME;

typedef struct {
    DWORD dwFileAttributes;
    FILETIME ftCreationTime, ftLastAccessTime, ftLastWriteTime;
    DWORD nFileSizeHigh, nFileSizeLow, dwReserved0, dwReserved1;
    WCHAR cFileName[260];
    WCHAR cAlternateFileName[14];
} WIN32_FIND_DATAW;

typedef struct {
    union {
        DWORD dwOemId;
        struct { uint16_t wProcessorArchitecture, wReserved; } s;
    } u;
    DWORD dwPageSize;
    void *lpMinimumApplicationAddress, *lpMaximumApplicationAddress;
    uintptr_t dwActiveProcessorMask;
    DWORD dwNumberOfProcessors, dwProcessorType, dwAllocationGranularity;
    uint16_t wProcessorLevel, wProcessorRevision;
} SYSTEM_INFO;

/* A search: the open folder and the wildcard pattern that its names must match. */
typedef struct {
    DIR *dir;
    char folder[PATH_MAX];
    char pattern[PATH_MAX];
} SEARCH;

/* Converts between UTF-16LE and UTF-8 with iconv into out, of size bytes, ending in a zero unit. */
static void convert(const char *to, const char *from, const void *in, size_t inBytes, void *out, size_t size, size_t unit)
{
    iconv_t cd = iconv_open(to, from);
    char *src = (char *)in, *dst = out;
    size_t left = size - unit;
    iconv(cd, &src, &inBytes, &dst, &left);
    iconv_close(cd);
    memset(dst, 0, unit);
}

static void to_utf8(const WCHAR *s, char *out, size_t size)
{
    size_t n = 0;
    while (s[n])
        n++;
    convert("UTF-8", "UTF-16LE", s, n * 2, out, size, 1);
}

/* Matches a name against a pattern of * and ?, ignoring the case of letters. */
static int match(const char *p, const char *s)
{
    for (; *p; p++, s++) {
        if (*p == '*') {
            for (p++;; s++) {
                if (match(p, s))
                    return 1;
                if (!*s)
                    return 0;
            }
        }
        if (!*s || (*p != '?' && tolower((unsigned char)*p) != tolower((unsigned char)*s)))
            return 0;
    }
    return !*s;
}

/* 100-nanosecond intervals since 1601-01-01 UTC. */
static FILETIME filetime(struct timespec t)
{
    uint64_t v = ((uint64_t)t.tv_sec + 11644473600ULL) * 10000000ULL + t.tv_nsec / 100;
    return (FILETIME){ (DWORD)v, (DWORD)(v >> 32) };
}

/* Fills data from the search's next name that matches; false when there is none left. */
static int next(SEARCH *f, WIN32_FIND_DATAW *data)
{
    struct dirent *e;
    while ((e = readdir(f->dir)) != NULL) {
        char path[PATH_MAX + NAME_MAX + 2];
        struct stat st;
        if (!match(f->pattern, e->d_name))
            continue;
        memset(data, 0, sizeof *data);
        data->dwFileAttributes = FILE_ATTRIBUTE_NORMAL;
        snprintf(path, sizeof path, "%s/%s", f->folder, e->d_name);
        if (stat(path, &st) == 0) {
            if (S_ISDIR(st.st_mode))
                data->dwFileAttributes = FILE_ATTRIBUTE_DIRECTORY;
            else {
                data->nFileSizeHigh = (DWORD)((uint64_t)st.st_size >> 32);
                data->nFileSizeLow = (DWORD)st.st_size;
            }
            data->ftLastAccessTime = filetime(st.st_atim);
            data->ftLastWriteTime = filetime(st.st_mtim);
        }
        convert("UTF-16LE", "UTF-8", e->d_name, strlen(e->d_name), data->cFileName, sizeof data->cFileName, 2);
        return 1;
    }
    return 0;
}

void SetLastError(DWORD dwErrCode)
{
    errno = (int)dwErrCode;
}

void GetSystemInfo(SYSTEM_INFO *lpSystemInfo)
{
    cpu_set_t cpus;
    memset(lpSystemInfo, 0, sizeof *lpSystemInfo);
#if defined(__x86_64__)
    lpSystemInfo->u.s.wProcessorArchitecture = 9; /* PROCESSOR_ARCHITECTURE_AMD64 */
    lpSystemInfo->dwProcessorType = 8664;         /* PROCESSOR_AMD_X8664 */
    lpSystemInfo->lpMaximumApplicationAddress = (void *)0x7FFFFFFEFFFF;
#elif defined(__aarch64__)
    lpSystemInfo->u.s.wProcessorArchitecture = 12; /* PROCESSOR_ARCHITECTURE_ARM64 */
    lpSystemInfo->lpMaximumApplicationAddress = (void *)0xFFFFFFFEFFFF;
#endif
    lpSystemInfo->dwPageSize = (DWORD)sysconf(_SC_PAGESIZE);
    lpSystemInfo->lpMinimumApplicationAddress = (void *)0x10000;
    lpSystemInfo->dwAllocationGranularity = 0x10000;
    sched_getaffinity(0, sizeof cpus, &cpus);
    lpSystemInfo->dwNumberOfProcessors = (DWORD)CPU_COUNT(&cpus);
    for (int i = 0; i < (int)sizeof(uintptr_t) * 8; i++)
        if (CPU_ISSET(i, &cpus))
            lpSystemInfo->dwActiveProcessorMask |= (uintptr_t)1 << i;
}

void *LoadLibraryW(const WCHAR *lpLibFileName)
{
    char name[PATH_MAX];
    void *module;
    to_utf8(lpLibFileName, name, sizeof name);
    module = dlopen(name, RTLD_NOW);
    if (!module)
        errno = ERROR_MOD_NOT_FOUND;
    return module;
}

/* Finds a module that is already loaded and, as on Windows, adds no reference to it. */
void *GetModuleHandleW(const WCHAR *lpModuleName)
{
    char name[PATH_MAX];
    void *module;
    if (lpModuleName)
        to_utf8(lpModuleName, name, sizeof name);
    module = dlopen(lpModuleName ? name : NULL, RTLD_LAZY | RTLD_NOLOAD);
    if (module)
        dlclose(module);
    else
        errno = ERROR_MOD_NOT_FOUND;
    return module;
}

void *GetProcAddress(void *hModule, const char *lpProcName)
{
    void *proc = dlsym(hModule, lpProcName);
    if (!proc)
        errno = ERROR_PROC_NOT_FOUND;
    return proc;
}

BOOL FreeLibrary(void *hLibModule)
{
    if (dlclose(hLibModule) != 0) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    return 1;
}

/* Splits lpFileName into a folder and a pattern, at the last \ or /, and finds the first match. */
void *FindFirstFileW(const WCHAR *lpFileName, WIN32_FIND_DATAW *lpFindFileData)
{
    char path[PATH_MAX], *slash;
    SEARCH *f = calloc(1, sizeof *f);
    to_utf8(lpFileName, path, sizeof path);
    for (char *c = path; *c; c++)
        if (*c == '\\')
            *c = '/';
    slash = strrchr(path, '/');
    if (slash) {
        *slash = 0;
        snprintf(f->folder, sizeof f->folder, "%s", slash == path ? "/" : path);
    } else
        strcpy(f->folder, ".");
    snprintf(f->pattern, sizeof f->pattern, "%s", slash ? slash + 1 : path);
    f->dir = opendir(f->folder);
    if (!f->dir) {
        free(f);
        errno = ERROR_PATH_NOT_FOUND;
        return INVALID_HANDLE_VALUE;
    }
    if (!next(f, lpFindFileData)) {
        closedir(f->dir);
        free(f);
        errno = ERROR_FILE_NOT_FOUND;
        return INVALID_HANDLE_VALUE;
    }
    return f;
}

BOOL FindNextFileW(void *hFindFile, WIN32_FIND_DATAW *lpFindFileData)
{
    if (!hFindFile || hFindFile == INVALID_HANDLE_VALUE) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    if (!next(hFindFile, lpFindFileData)) {
        errno = ERROR_NO_MORE_FILES;
        return 0;
    }
    return 1;
}

BOOL FindClose(void *hFindFile)
{
    if (!hFindFile || hFindFile == INVALID_HANDLE_VALUE) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    closedir(((SEARCH *)hFindFile)->dir);
    free(hFindFile);
    return 1;
}

/* On Linux the handle of a SafeFileHandle is a file descriptor. */
BOOL CloseHandle(void *hObject)
{
    if (close((int)(intptr_t)hObject) != 0) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    return 1;
}
