/*
 * Stand-in for Windows' fusion.dll, the global assembly cache's API, for machines that lack it.
 * Mono loads it as libfusion.so for DllImport("fusion.dll"). It exports only what lorroLin's Utils
 * declares, and hands out COM objects with only the vtable slots that lorroLin's interfaces declare.
 *
 * The cache is a folder laid out as Mono's: <root>/<name>/<version>_<culture>_<token>/<name>.dll,
 * with an empty culture for a neutral one. The root is the environment setting FUSION_CACHE_ROOT,
 * else Mono's own cache. The install references of an assembly stand in the file references.txt
 * of its folder, one a line: scheme GUID, identifier and description, separated by tabs.
 */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

typedef int32_t HRESULT;
typedef uint16_t WCHAR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define S_OK 0
#define S_FALSE 1
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_POINTER ((HRESULT)0x80004003)
#define E_OUTOFMEMORY ((HRESULT)0x8007000E)
#define E_NOT_SUFFICIENT_BUFFER ((HRESULT)0x8007007A)
#define HRESULT_NO_MORE_ITEMS ((HRESULT)0x80070103)
#define FUSION_E_INVALID_NAME ((HRESULT)0x80131047)

#define ASM_DISPLAYF_VERSION 0x1
#define ASM_DISPLAYF_CULTURE 0x2
#define ASM_DISPLAYF_PUBLIC_KEY_TOKEN 0x4

static const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IAssemblyName = {0xCD193BC0, 0xB4BC, 0x11D2, {0x98, 0x33, 0x00, 0xC0, 0x4F, 0xC3, 0x1D, 0x2E}};
static const GUID IID_IAssemblyEnum = {0x21B8916C, 0xF28E, 0x11D2, {0xA4, 0x73, 0x00, 0xC0, 0x4F, 0x8E, 0xF4, 0x48}};
static const GUID IID_IInstallReferenceEnum = {0x56B1A988, 0x7C0C, 0x4AA2, {0x86, 0x39, 0xC3, 0xEB, 0x5A, 0x90, 0x22, 0x6F}};
static const GUID IID_IInstallReferenceItem = {0x582DAC66, 0xE678, 0x449F, {0xAB, 0xA6, 0x6F, 0xAA, 0xEC, 0x8A, 0x93, 0x94}};

/* Every object starts with its vtable, then what IUnknown needs. */
typedef struct Object {
    void **vtbl;
    int refs;
    const GUID *iid;
} Object;

static HRESULT QueryInterface(Object *self, const GUID *riid, void **ppv)
{
    if (memcmp(riid, &IID_IUnknown, sizeof(GUID)) != 0 && memcmp(riid, self->iid, sizeof(GUID)) != 0) {
        *ppv = NULL;
        return E_NOINTERFACE;
    }
    self->refs++;
    *ppv = self;
    return S_OK;
}

static uint32_t AddRef(Object *self) { return ++self->refs; }

/* Objects own no pointers beside the ones freed here: their lists are one block each. */
static uint32_t Release(Object *self)
{
    int refs = --self->refs;
    if (refs == 0)
        free(self);
    return refs;
}

static Object *NewObject(size_t size, void **vtbl, const GUID *iid)
{
    Object *o = calloc(1, size);
    if (o) {
        o->vtbl = vtbl;
        o->refs = 1;
        o->iid = iid;
    }
    return o;
}

static HRESULT NotImplemented(void) { return E_NOTIMPL; }

/* ---- strings ---- */

static void ToUtf8(const WCHAR *s, char *out, size_t size)
{
    size_t n = 0;
    for (; s && *s && n + 4 < size; s++) {
        unsigned c = *s;
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | c >> 6); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else { out[n++] = (char)(0xE0 | c >> 12); out[n++] = (char)(0x80 | (c >> 6 & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[n] = 0;
}

/* Writes UTF-16 (characters of the basic plane) and returns its length without the terminator. */
static size_t ToUtf16(const char *s, WCHAR *out)
{
    size_t n = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p) {
        unsigned c = *p++;
        if (c >= 0xE0 && p[0] && p[1]) { c = (c & 0x0F) << 12 | (p[0] & 0x3F) << 6 | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0 && p[0]) { c = (c & 0x1F) << 6 | (p[0] & 0x3F); p++; }
        if (out) out[n] = (WCHAR)c;
        n++;
    }
    if (out) out[n] = 0;
    return n;
}

static char *Trim(char *s)
{
    while (*s == ' ' || *s == '\t') s++;
    size_t n = strlen(s);
    while (n > 0 && (s[n - 1] == ' ' || s[n - 1] == '\t' || s[n - 1] == '\r' || s[n - 1] == '\n')) s[--n] = 0;
    return s;
}

/* ---- names ---- */

/* An assembly's name: an empty field is one that the name does not give. */
typedef struct {
    char name[256], version[64], culture[64], token[64];
    char dir[2048]; /* the assembly's folder in the cache, for a name that the cache gave */
} Name;

static void Copy(char *dst, const char *src, size_t size)
{
    snprintf(dst, size, "%s", src);
}

static int ParseDisplayName(const char *text, Name *out)
{
    char buf[1024], *part, *save = NULL;
    memset(out, 0, sizeof(*out));
    Copy(buf, text, sizeof(buf));
    for (part = strtok_r(buf, ",", &save); part; part = strtok_r(NULL, ",", &save)) {
        part = Trim(part);
        char *eq = strchr(part, '=');
        if (!out->name[0]) {
            if (eq || !*part) return 0;
            Copy(out->name, part, sizeof(out->name));
            continue;
        }
        if (!eq) return 0;
        *eq = 0;
        char *key = Trim(part), *value = Trim(eq + 1);
        if (!*value) return 0;
        if (!strcasecmp(key, "Version")) Copy(out->version, value, sizeof(out->version));
        else if (!strcasecmp(key, "Culture")) Copy(out->culture, value, sizeof(out->culture));
        else if (!strcasecmp(key, "PublicKeyToken")) Copy(out->token, value, sizeof(out->token));
        else return 0;
    }
    return out->name[0] != 0;
}

static int Matches(const Name *filter, const Name *n)
{
    return !filter
        || (!strcasecmp(filter->name, n->name)
            && (!filter->version[0] || !strcmp(filter->version, n->version))
            && (!filter->culture[0] || !strcasecmp(filter->culture, n->culture))
            && (!filter->token[0] || !strcasecmp(filter->token, n->token)));
}

static const char *CacheRoot(void)
{
    const char *root = getenv("FUSION_CACHE_ROOT");
    return root && *root ? root : "/usr/lib/mono/gac";
}

static int CompareNames(const void *a, const void *b)
{
    const Name *x = a, *y = b;
    int c = strcasecmp(x->name, y->name);
    return c ? c : strcmp(x->version, y->version);
}

/* Lists the cache's assemblies that match the filter (all of them without one), sorted by name
 * and version. Returns the count, or -1 when memory runs out. */
static int ListAssemblies(const Name *filter, Name **list)
{
    int count = 0, capacity = 0;
    char path[1024], file[2400];
    struct dirent *e, *v;
    DIR *root = opendir(CacheRoot());
    *list = NULL;
    while (root && (e = readdir(root))) {
        if (e->d_name[0] == '.') continue;
        snprintf(path, sizeof(path), "%s/%s", CacheRoot(), e->d_name);
        DIR *versions = opendir(path);
        while (versions && (v = readdir(versions))) {
            Name n;
            char *first = strchr(v->d_name, '_'), *second = first ? strchr(first + 1, '_') : NULL;
            if (!second || strchr(second + 1, '_')) continue;
            memset(&n, 0, sizeof(n));
            Copy(n.name, e->d_name, sizeof(n.name));
            snprintf(n.version, sizeof(n.version), "%.*s", (int)(first - v->d_name), v->d_name);
            snprintf(n.culture, sizeof(n.culture), "%.*s", (int)(second - first - 1), first + 1);
            if (!n.culture[0]) Copy(n.culture, "neutral", sizeof(n.culture));
            Copy(n.token, second + 1, sizeof(n.token));
            snprintf(n.dir, sizeof(n.dir), "%s/%s", path, v->d_name);
            snprintf(file, sizeof(file), "%s/%s.dll", n.dir, n.name);
            if (access(file, F_OK) != 0 || !Matches(filter, &n)) continue;
            if (count == capacity) {
                Name *grown = realloc(*list, sizeof(Name) * (capacity = capacity * 2 + 8));
                if (!grown) { free(*list); closedir(versions); closedir(root); return -1; }
                *list = grown;
            }
            (*list)[count++] = n;
        }
        if (versions) closedir(versions);
    }
    if (root) closedir(root);
    if (count) qsort(*list, count, sizeof(Name), CompareNames);
    return count;
}

/* ---- IAssemblyName ---- */

typedef struct {
    Object base;
    Name name;
} AssemblyName;

static HRESULT GetDisplayName(AssemblyName *self, WCHAR *szDisplayName, uint32_t *pccDisplayName, uint32_t dwDisplayFlags)
{
    char text[1024];
    const Name *n = &self->name;
    if (!pccDisplayName) return E_POINTER;
    int len = snprintf(text, sizeof(text), "%s", n->name);
    if ((dwDisplayFlags & ASM_DISPLAYF_VERSION) && n->version[0])
        len += snprintf(text + len, sizeof(text) - len, ", Version=%s", n->version);
    if ((dwDisplayFlags & ASM_DISPLAYF_CULTURE) && n->culture[0])
        len += snprintf(text + len, sizeof(text) - len, ", Culture=%s", n->culture);
    if ((dwDisplayFlags & ASM_DISPLAYF_PUBLIC_KEY_TOKEN) && n->token[0])
        len += snprintf(text + len, sizeof(text) - len, ", PublicKeyToken=%s", n->token);
    uint32_t needed = (uint32_t)ToUtf16(text, NULL) + 1;
    if (!szDisplayName || *pccDisplayName < needed) {
        *pccDisplayName = needed;
        return E_NOT_SUFFICIENT_BUFFER;
    }
    ToUtf16(text, szDisplayName);
    *pccDisplayName = needed;
    return S_OK;
}

/* Slots of IAssemblyName up to GetDisplayName: SetProperty, GetProperty and Finalize are not called. */
static void *AssemblyNameVtbl[] = {
    QueryInterface, AddRef, Release, NotImplemented, NotImplemented, NotImplemented, GetDisplayName,
};

static AssemblyName *NewAssemblyName(const Name *n)
{
    AssemblyName *o = (AssemblyName *)NewObject(sizeof(AssemblyName), AssemblyNameVtbl, &IID_IAssemblyName);
    if (o) o->name = *n;
    return o;
}

HRESULT CreateAssemblyNameObject(AssemblyName **ppAssemblyNameObj, const WCHAR *szAssemblyName, uint32_t dwFlags, void *pvReserved)
{
    char text[1024];
    Name n;
    if (!ppAssemblyNameObj) return E_POINTER;
    *ppAssemblyNameObj = NULL;
    ToUtf8(szAssemblyName, text, sizeof(text));
    if (!ParseDisplayName(text, &n)) return FUSION_E_INVALID_NAME;
    return (*ppAssemblyNameObj = NewAssemblyName(&n)) ? S_OK : E_OUTOFMEMORY;
}

/* ---- IAssemblyEnum ---- */

typedef struct {
    Object base;
    int count, next;
    Name items[];
} AssemblyEnum;

static HRESULT GetNextAssembly(AssemblyEnum *self, void *pvReserved, AssemblyName **ppName, uint32_t dwFlags)
{
    if (!ppName) return E_POINTER;
    if (self->next >= self->count) {
        *ppName = NULL;
        return S_FALSE;
    }
    return (*ppName = NewAssemblyName(&self->items[self->next++])) ? S_OK : E_OUTOFMEMORY;
}

static void *AssemblyEnumVtbl[] = { QueryInterface, AddRef, Release, GetNextAssembly };

HRESULT CreateAssemblyEnum(AssemblyEnum **pEnum, void *pUnkReserved, AssemblyName *pName, uint32_t dwFlags, void *pvReserved)
{
    Name *list;
    if (!pEnum) return E_POINTER;
    *pEnum = NULL;
    int count = ListAssemblies(pName ? &pName->name : NULL, &list);
    if (count < 0) return E_OUTOFMEMORY;
    AssemblyEnum *o = (AssemblyEnum *)NewObject(sizeof(AssemblyEnum) + count * sizeof(Name), AssemblyEnumVtbl, &IID_IAssemblyEnum);
    if (o) {
        o->count = count;
        if (count) memcpy(o->items, list, count * sizeof(Name));
    }
    free(list);
    return (*pEnum = o) ? S_OK : E_OUTOFMEMORY;
}

/* ---- IInstallReferenceItem and IInstallReferenceEnum ---- */

/* FUSION_INSTALL_REFERENCE, the layout of lorroLin's InstallReference. */
typedef struct {
    uint32_t cbSize;
    uint32_t dwFlags;
    GUID guidScheme;
    const WCHAR *szIdentifier;
    const WCHAR *szNonCannonicalData;
} InstallReferenceData;

typedef struct {
    Object base;
    InstallReferenceData data;
    WCHAR text[]; /* the identifier, then the description */
} InstallReferenceItem;

static HRESULT GetReference(InstallReferenceItem *self, InstallReferenceData **ppRefData, uint32_t dwFlags, void *pvReserved)
{
    if (!ppRefData) return E_POINTER;
    *ppRefData = &self->data;
    return S_OK;
}

static void *InstallReferenceItemVtbl[] = { QueryInterface, AddRef, Release, GetReference };

/* One line of references.txt, as read. */
typedef struct {
    GUID scheme;
    char identifier[512], description[1024];
} Reference;

static int ParseGuid(const char *s, GUID *g)
{
    unsigned b[8];
    if (*s == '{') s++;
    if (sscanf(s, "%8x-%4hx-%4hx-%2x%2x-%2x%2x%2x%2x%2x%2x", &g->d1, &g->d2, &g->d3,
               &b[0], &b[1], &b[2], &b[3], &b[4], &b[5], &b[6], &b[7]) != 11)
        return 0;
    for (int i = 0; i < 8; i++) g->d4[i] = (uint8_t)b[i];
    return 1;
}

typedef struct {
    Object base;
    int count, next;
    Reference items[];
} InstallReferenceEnum;

static HRESULT GetNextInstallReferenceItem(InstallReferenceEnum *self, InstallReferenceItem **ppRefItem, uint32_t dwFlags, void *pvReserved)
{
    if (!ppRefItem) return E_POINTER;
    *ppRefItem = NULL;
    if (self->next >= self->count) return HRESULT_NO_MORE_ITEMS;
    const Reference *r = &self->items[self->next++];
    size_t idLength = ToUtf16(r->identifier, NULL) + 1, length = idLength + ToUtf16(r->description, NULL) + 1;
    InstallReferenceItem *o = (InstallReferenceItem *)NewObject(sizeof(InstallReferenceItem) + length * sizeof(WCHAR),
                                                                InstallReferenceItemVtbl, &IID_IInstallReferenceItem);
    if (!o) return E_OUTOFMEMORY;
    ToUtf16(r->identifier, o->text);
    ToUtf16(r->description, o->text + idLength);
    o->data.cbSize = sizeof(InstallReferenceData);
    o->data.guidScheme = r->scheme;
    o->data.szIdentifier = o->text;
    o->data.szNonCannonicalData = o->text + idLength;
    *ppRefItem = o;
    return S_OK;
}

static void *InstallReferenceEnumVtbl[] = { QueryInterface, AddRef, Release, GetNextInstallReferenceItem };

/* Reads the references of every assembly that the name matches. */
HRESULT CreateInstallReferenceEnum(InstallReferenceEnum **ppRefEnum, AssemblyName *pName, uint32_t dwFlags, void *pvReserved)
{
    Name *list;
    Reference *refs = NULL;
    int count = 0, capacity = 0;
    char path[2100], line[2048];
    if (!ppRefEnum || !pName) return E_POINTER;
    *ppRefEnum = NULL;
    int assemblies = ListAssemblies(&pName->name, &list);
    if (assemblies < 0) return E_OUTOFMEMORY;
    for (int i = 0; i < assemblies; i++) {
        snprintf(path, sizeof(path), "%s/references.txt", list[i].dir);
        FILE *f = fopen(path, "r");
        while (f && fgets(line, sizeof(line), f)) {
            Reference r;
            char *identifier = strchr(line, '\t'), *description = identifier ? strchr(identifier + 1, '\t') : NULL;
            if (!description) continue;
            *identifier++ = 0;
            *description++ = 0;
            if (!ParseGuid(Trim(line), &r.scheme)) continue;
            Copy(r.identifier, identifier, sizeof(r.identifier));
            Copy(r.description, Trim(description), sizeof(r.description));
            if (count == capacity) {
                Reference *grown = realloc(refs, sizeof(Reference) * (capacity = capacity * 2 + 4));
                if (!grown) break;
                refs = grown;
            }
            refs[count++] = r;
        }
        if (f) fclose(f);
    }
    free(list);
    InstallReferenceEnum *o = (InstallReferenceEnum *)NewObject(sizeof(InstallReferenceEnum) + count * sizeof(Reference),
                                                                InstallReferenceEnumVtbl, &IID_IInstallReferenceEnum);
    if (o) {
        o->count = count;
        if (count) memcpy(o->items, refs, count * sizeof(Reference));
    }
    free(refs);
    return (*ppRefEnum = o) ? S_OK : E_OUTOFMEMORY;
}
