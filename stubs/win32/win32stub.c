/*
 * A stand-in for the parts of Windows' user32 and kernel32 that FenroRix calls, and for the mail
 * client behind MAPI32.DLL, on machines without Windows. The Makefile builds this one library
 * and links it under the DLL names of the program's DllImports (user32.dll, KERNEL32.DLL,
 * MAPI32.DLL), so Mono finds it on LD_LIBRARY_PATH.
 *
 * user32: window properties are kept in a file that every process of the user on this X display
 *   sees ($TMPDIR or /tmp, win32stub-props-<uid><display>), one line per property:
 *   "<hwnd> <pid> <value> <name>". Entries of processes that have ended are ignored (and dropped
 *   on the next write). EnumChildWindows of the desktop enumerates the windows of that store.
 * kernel32: GetPrivateProfileStringW reads INI files (UTF-8, or UTF-16 with a byte order mark);
 *   sections and keys match in any case, and so do file names, as on Windows.
 * MAPI32: MAPILogon, MAPISendMail, MAPILogoff. Mail profiles are the keys under the profile
 *   locations of Mono's registry (HKCU). Each mail goes into its own folder in the outbox
 *   ($MAPI_OUTBOX, default $HOME/MapiOutbox): mail.txt (To, Subject, Profile when sent in a
 *   session, Dialog, Attachment lines, a blank line, the body) and a copy of each attachment.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef uint16_t WCHAR; /* CharSet.Unicode strings reach us as UTF-16 */
typedef uint32_t ULONG;
typedef uintptr_t ULONG_PTR;
typedef int BOOL;

/* ---- text helpers ---- */

/* UTF-16 to a malloc'd UTF-8 string. */
static char *to_utf8(const WCHAR *s)
{
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *p++ = c;
        else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return out;
}

/* UTF-8 bytes to UTF-16 (a byte that is not valid UTF-8 is taken as Latin-1). Returns the count. */
static size_t from_utf8(const unsigned char *s, size_t n, WCHAR *out)
{
    size_t o = 0;
    for (size_t i = 0; i < n;) {
        unsigned char b = s[i];
        int len = b < 0x80 ? 1 : (b & 0xE0) == 0xC0 ? 2 : (b & 0xF0) == 0xE0 ? 3 : (b & 0xF8) == 0xF0 ? 4 : 0;
        uint32_t c = len == 1 ? b : len == 2 ? b & 0x1F : len == 3 ? b & 0x0F : b & 0x07;
        for (int k = 1; k < len; k++) {
            if (i + k >= n || (s[i + k] & 0xC0) != 0x80) { len = 0; break; }
            c = c << 6 | (s[i + k] & 0x3F);
        }
        if (len == 0) { c = b; len = 1; }
        if (c >= 0x10000) { c -= 0x10000; out[o++] = 0xD800 + (c >> 10); out[o++] = 0xDC00 + (c & 0x3FF); }
        else out[o++] = c;
        i += len;
    }
    return o;
}

static WCHAR wlower(WCHAR c) { return c >= 'A' && c <= 'Z' ? c + 32 : c; }

/* Compares n UTF-16 units of a with the NUL-terminated b, in any case. */
static int wmatch(const WCHAR *a, size_t n, const WCHAR *b)
{
    for (size_t i = 0; i < n; i++, b++)
        if (!*b || wlower(a[i]) != wlower(*b)) return 0;
    return *b == 0;
}

static int is_space(WCHAR c) { return c == ' ' || c == '\t' || c == '\r'; }

/* ---- files ---- */

/* The path of an existing file or folder whose names match path's in any case (malloc'd), or NULL. */
static char *find_path(const char *path)
{
    if (access(path, F_OK) == 0) return strdup(path);
    char *rest = strdup(path), *save = NULL;
    /* A relative path becomes "." and "/" before each part: at most two more bytes, and the NUL. */
    char *found = malloc(strlen(path) + 3);
    strcpy(found, path[0] == '/' ? "" : ".");
    for (char *part = strtok_r(rest, "/", &save); part; part = strtok_r(NULL, "/", &save)) {
        DIR *dir = opendir(found[0] ? found : "/");
        struct dirent *e = NULL;
        while (dir && (e = readdir(dir)) && strcasecmp(e->d_name, part) != 0) {}
        if (e) { strcat(found, "/"); strcat(found, e->d_name); }
        if (dir) closedir(dir);
        if (!e) { free(found); found = NULL; break; }
    }
    free(rest);
    return found;
}

/* ---- kernel32 ---- */

/* Reads an INI file as UTF-16 (malloc'd, *len units), or NULL when it cannot be read. */
static WCHAR *read_ini(const WCHAR *file, size_t *len)
{
    char *name = to_utf8(file), *path = find_path(name);
    FILE *f = path ? fopen(path, "rb") : NULL;
    free(name);
    free(path);
    if (!f) return NULL;
    size_t cap = 4096, n = 0, r;
    unsigned char *bytes = malloc(cap);
    while ((r = fread(bytes + n, 1, cap - n, f)) > 0)
        if ((n += r) == cap) bytes = realloc(bytes, cap *= 2);
    fclose(f);
    WCHAR *text = malloc((n + 1) * sizeof(WCHAR));
    if (n >= 2 && bytes[0] == 0xFF && bytes[1] == 0xFE) {
        *len = (n - 2) / 2;
        for (size_t i = 0; i < *len; i++) text[i] = bytes[2 + 2 * i] | bytes[3 + 2 * i] << 8;
    } else {
        size_t skip = n >= 3 && memcmp(bytes, "\xEF\xBB\xBF", 3) == 0 ? 3 : 0;
        *len = from_utf8(bytes + skip, n - skip, text);
    }
    free(bytes);
    return text;
}

/*
 * The value of key in section, or default when either is missing (trailing blanks of the default
 * are dropped, values lose one pair of enclosing quotes). Returns the characters written, not
 * counting the final NUL.
 */
ULONG GetPrivateProfileStringW(const WCHAR *section, const WCHAR *key, const WCHAR *def,
                               WCHAR *out, ULONG size, const WCHAR *file)
{
    if (!out || size == 0) return 0;
    size_t len = 0;
    WCHAR *text = file ? read_ini(file, &len) : NULL;
    int in_section = 0;
    const WCHAR *value = NULL;
    size_t value_len = 0;
    for (size_t i = 0; text && i < len && !value;) {
        size_t start = i, end;
        while (i < len && text[i] != '\n') i++;
        end = i++;
        while (start < end && is_space(text[start])) start++;
        while (end > start && is_space(text[end - 1])) end--;
        if (start < end && text[start] == '[') {
            size_t close = start;
            while (close < end && text[close] != ']') close++;
            in_section = wmatch(text + start + 1, close - start - 1, section);
            continue;
        }
        if (!in_section || start == end || text[start] == ';') continue;
        size_t eq = start;
        while (eq < end && text[eq] != '=') eq++;
        size_t key_end = eq;
        while (key_end > start && is_space(text[key_end - 1])) key_end--;
        if (eq == end || !wmatch(text + start, key_end - start, key)) continue;
        value = text + eq + 1;
        while (value < text + end && is_space(*value)) value++;
        value_len = text + end - value;
        if (value_len >= 2 && (value[0] == '"' || value[0] == '\'') && value[value_len - 1] == value[0]) {
            value++;
            value_len -= 2;
        }
    }
    if (!value) {
        value = def;
        value_len = 0;
        while (def && def[value_len]) value_len++;
        while (value_len > 0 && def[value_len - 1] == ' ') value_len--;
    }
    if (value_len > size - 1) value_len = size - 1;
    if (value_len) memmove(out, value, value_len * sizeof(WCHAR));
    out[value_len] = 0;
    free(text);
    return value_len;
}

/* ---- user32 ---- */

#define DESKTOP_WINDOW ((void *)0x10010) /* this library's own handle for the desktop */

void *GetDesktopWindow(void) { return DESKTOP_WINDOW; }

/* The property store, opened and locked (LOCK_EX or LOCK_SH). */
static FILE *open_store(int lock)
{
    const char *tmp = getenv("TMPDIR"), *display = getenv("DISPLAY");
    char path[4096];
    snprintf(path, sizeof path, "%s/win32stub-props-%u%s", tmp && *tmp ? tmp : "/tmp",
             (unsigned)getuid(), display ? display : "");
    int fd = open(path, O_RDWR | O_CREAT, 0600);
    if (fd < 0) return NULL;
    flock(fd, lock);
    return fdopen(fd, "r+");
}

static int alive(long pid) { return kill(pid, 0) == 0 || errno == EPERM; }

struct prop { unsigned long hwnd; long pid; long value; char name[1024]; };

static int read_prop(FILE *f, struct prop *p)
{
    char line[1200];
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\n")] = 0;
        int at = 0;
        if (sscanf(line, "%lx %ld %ld %n", &p->hwnd, &p->pid, &p->value, &at) == 3 && at > 0) {
            snprintf(p->name, sizeof p->name, "%s", line + at);
            return 1;
        }
    }
    return 0;
}

/* Property names match in any case, as atom names do. */
intptr_t GetPropW(void *hwnd, const WCHAR *name)
{
    FILE *f = open_store(LOCK_SH);
    if (!f) return 0;
    char *wanted = to_utf8(name);
    struct prop p;
    intptr_t value = 0;
    while (!value && read_prop(f, &p))
        if (p.hwnd == (unsigned long)hwnd && strcasecmp(p.name, wanted) == 0 && alive(p.pid))
            value = p.value;
    free(wanted);
    fclose(f);
    return value;
}

BOOL SetPropW(void *hwnd, const WCHAR *name, intptr_t data)
{
    FILE *f = open_store(LOCK_EX);
    if (!f) return 0;
    char *added = to_utf8(name);
    char *kept = NULL;
    size_t kept_len = 0;
    FILE *keep = open_memstream(&kept, &kept_len);
    struct prop p;
    while (read_prop(f, &p))
        if (alive(p.pid) && !(p.hwnd == (unsigned long)hwnd && strcasecmp(p.name, added) == 0))
            fprintf(keep, "%lx %ld %ld %s\n", p.hwnd, p.pid, p.value, p.name);
    fprintf(keep, "%lx %ld %ld %s\n", (unsigned long)hwnd, (long)getpid(), (long)data, added);
    fclose(keep);
    rewind(f);
    int ok = fwrite(kept, 1, kept_len, f) == kept_len && fflush(f) == 0
             && ftruncate(fileno(f), kept_len) == 0;
    free(kept);
    free(added);
    fclose(f);
    return ok;
}

typedef int (*WNDENUMPROC)(void *hwnd, intptr_t lparam);

/* The desktop's children are the windows of the store; other windows have none known here. */
BOOL EnumChildWindows(void *parent, WNDENUMPROC proc, intptr_t lparam)
{
    if (parent != DESKTOP_WINDOW) return 0;
    FILE *f = open_store(LOCK_SH);
    if (!f) return 0;
    unsigned long *windows = NULL;
    size_t count = 0;
    struct prop p;
    while (read_prop(f, &p)) {
        size_t i = 0;
        while (i < count && windows[i] != p.hwnd) i++;
        if (i == count && alive(p.pid)) {
            windows = realloc(windows, (count + 1) * sizeof *windows);
            windows[count++] = p.hwnd;
        }
    }
    fclose(f);
    /* The lock is released first: the callback reads properties itself. */
    for (size_t i = 0; i < count && proc((void *)windows[i], lparam); i++) {}
    free(windows);
    return 1;
}

/* ---- MAPI32 (Simple MAPI) ---- */

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_LOGIN_FAILURE 3
#define MAPI_E_ATTACHMENT_NOT_FOUND 11
#define MAPI_E_ATTACHMENT_OPEN_FAILURE 12
#define MAPI_E_ATTACHMENT_WRITE_FAILURE 13
#define MAPI_LOGON_UI 0x1
#define MAPI_DIALOG 0x8

typedef struct {
    ULONG ulReserved, ulRecipClass;
    char *lpszName, *lpszAddress;
    ULONG ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    ULONG ulReserved, flFlags, nPosition;
    char *lpszPathName, *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    ULONG ulReserved;
    char *lpszSubject, *lpszNoteText, *lpszMessageType, *lpszDateReceived, *lpszConversationID;
    ULONG flFlags;
    MapiRecipDesc *lpOriginator;
    ULONG nRecipCount;
    MapiRecipDesc *lpRecips;
    ULONG nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

static pthread_mutex_t mapi_lock = PTHREAD_MUTEX_INITIALIZER;

static const char *profile_locations[] = {
    "Software/Microsoft/Office/16.0/Outlook/Profiles",
    "Software/Microsoft/Office/15.0/Outlook/Profiles",
    "Software/Microsoft/Windows NT/CurrentVersion/Windows Messaging Subsystem/Profiles",
};

/* Whether Mono's registry holds the profile (name NULL: any profile at all). */
static int profile_exists(const char *name)
{
    const char *home = getenv("HOME");
    for (size_t i = 0; i < sizeof profile_locations / sizeof *profile_locations; i++) {
        char key[4096];
        snprintf(key, sizeof key, "%s/.mono/registry/CurrentUser/%s%s%s", home ? home : "",
                 profile_locations[i], name ? "/" : "", name ? name : "");
        char *path = find_path(key);
        DIR *dir = path ? opendir(path) : NULL;
        struct dirent *e = NULL;
        while (dir && !name && (e = readdir(dir)) && ((e->d_type != DT_DIR && e->d_type != DT_UNKNOWN) || e->d_name[0] == '.')) {}
        int found = dir && (name || e);
        if (dir) closedir(dir);
        free(path);
        if (found) return 1;
    }
    return 0;
}

ULONG MAPILogon(ULONG_PTR ui, const char *profile, const char *password, ULONG flags,
                ULONG reserved, ULONG_PTR *session)
{
    (void)ui; (void)password; (void)reserved;
    int named = profile && *profile;
    /* Without a name it is the default profile; with the logon UI the user could create one. */
    if (named ? !profile_exists(profile) : !(flags & MAPI_LOGON_UI) && !profile_exists(NULL))
        return MAPI_E_LOGIN_FAILURE;
    /* The session handle is the logged-on profile's name, for MAPISendMail's Profile line. */
    *session = (ULONG_PTR)strdup(named ? profile : "(default)");
    return SUCCESS_SUCCESS;
}

ULONG MAPILogoff(ULONG_PTR session, ULONG_PTR ui, ULONG flags, ULONG reserved)
{
    (void)ui; (void)flags; (void)reserved;
    free((char *)session);
    return SUCCESS_SUCCESS;
}

static void make_folders(char *path)
{
    for (char *p = path + 1; *p; p++)
        if (*p == '/') { *p = 0; mkdir(path, 0755); *p = '/'; }
    mkdir(path, 0755);
}

static const char *base_name(const MapiFileDesc *file)
{
    if (file->lpszFileName && *file->lpszFileName) return file->lpszFileName;
    const char *slash = strrchr(file->lpszPathName, '/');
    return slash ? slash + 1 : file->lpszPathName;
}

static ULONG copy_file(const char *from, const char *to)
{
    FILE *in = fopen(from, "rb");
    if (!in) return MAPI_E_ATTACHMENT_OPEN_FAILURE;
    FILE *out = fopen(to, "wb");
    char buffer[65536];
    size_t n;
    int ok = out != NULL;
    while (ok && (n = fread(buffer, 1, sizeof buffer, in)) > 0) ok = fwrite(buffer, 1, n, out) == n;
    if (out && fclose(out) != 0) ok = 0;
    if (ferror(in)) ok = 0;
    fclose(in);
    return ok ? SUCCESS_SUCCESS : MAPI_E_ATTACHMENT_WRITE_FAILURE;
}

/* Without a session it logs on to the default profile for this mail alone. */
ULONG MAPISendMail(ULONG_PTR session, ULONG_PTR ui, const MapiMessage *msg, ULONG flags, ULONG reserved)
{
    (void)ui; (void)reserved;
    const char *profile = (const char *)session;
    if (!session && !(flags & MAPI_LOGON_UI) && !profile_exists(NULL)) return MAPI_E_LOGIN_FAILURE;
    ULONG result = SUCCESS_SUCCESS;
    struct stat st;
    for (ULONG i = 0; !result && i < msg->nFileCount; i++)
        if (!msg->lpFiles[i].lpszPathName || stat(msg->lpFiles[i].lpszPathName, &st) != 0 || !S_ISREG(st.st_mode))
            result = MAPI_E_ATTACHMENT_NOT_FOUND;
    if (result) return result;

    const char *outbox = getenv("MAPI_OUTBOX"), *home = getenv("HOME");
    char root[4096], folder[4200], path[4400], stamp[32];
    if (outbox && *outbox) snprintf(root, sizeof root, "%s", outbox);
    else snprintf(root, sizeof root, "%s/MapiOutbox", home ? home : "");
    make_folders(root);
    time_t now = time(NULL);
    strftime(stamp, sizeof stamp, "%Y%m%d-%H%M%S", localtime(&now));
    static unsigned serial;
    int made;
    do {
        pthread_mutex_lock(&mapi_lock);
        unsigned n = ++serial;
        pthread_mutex_unlock(&mapi_lock);
        snprintf(folder, sizeof folder, "%s/mail-%s-%ld-%u", root, stamp, (long)getpid(), n);
    } while ((made = mkdir(folder, 0755)) != 0 && errno == EEXIST);
    if (made != 0) return MAPI_E_FAILURE;

    for (ULONG i = 0; !result && i < msg->nFileCount; i++) {
        snprintf(path, sizeof path, "%s/%s", folder, base_name(&msg->lpFiles[i]));
        result = copy_file(msg->lpFiles[i].lpszPathName, path);
    }
    FILE *mail = NULL;
    if (!result) {
        snprintf(path, sizeof path, "%s/mail.txt", folder);
        mail = fopen(path, "w");
        if (!mail) result = MAPI_E_FAILURE;
    }
    if (mail) {
        for (ULONG i = 0; i < msg->nRecipCount; i++) {
            const MapiRecipDesc *r = &msg->lpRecips[i];
            /* The program gives the address with its type: "SMTP:someone@example.com". */
            const char *address = r->lpszAddress, *colon = strchr(address, ':');
            if (colon && !memchr(address, '@', colon - address)) address = colon + 1;
            fprintf(mail, "To: %s <%s>\n", r->lpszName, address);
        }
        fprintf(mail, "Subject: %s\n", msg->lpszSubject ? msg->lpszSubject : "");
        if (profile) fprintf(mail, "Profile: %s\n", profile);
        fprintf(mail, "Dialog: %s\n", flags & MAPI_DIALOG ? "yes" : "no");
        for (ULONG i = 0; i < msg->nFileCount; i++) fprintf(mail, "Attachment: %s\n", base_name(&msg->lpFiles[i]));
        fprintf(mail, "\n%s", msg->lpszNoteText ? msg->lpszNoteText : "");
        if (fclose(mail) != 0) result = MAPI_E_FAILURE;
    }
    return result;
}
