/*
 * Stand-in for COM activation (ole32's CoCreateInstance) and for the native resource manager and
 * URL map server, neither of which exists on Linux. Mono loads it as libole32.so, so that the
 * library's interop classes run through it. It computes each answer from its input.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef uint16_t WCHAR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct { void **vtbl; int refs; GUID iid; } Object;

#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define E_INSUFFICIENT_BUFFER ((HRESULT)0x8007007A)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)

static const GUID IID_IUnknown = {0, 0, 0, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IResourceManager = {0x3DD6ABA7, 0xCD47, 0x4CD4, {0xB2, 0x08, 0x71, 0xA1, 0x67, 0xC3, 0xE4, 0x02}};
static const GUID IID_ISPSUrlMap = {0xB359917E, 0xEAA6, 0x46AC, {0xB7, 0x02, 0x00, 0xE7, 0xFC, 0xBC, 0x1D, 0x99}};
static const GUID CLSID_ResourceManager = {0x9B09DD2B, 0x97F9, 0x4CF3, {0x89, 0xED, 0x39, 0x8C, 0x9D, 0xAD, 0x62, 0x74}};
static const GUID CLSID_SPSUrlMap = {0xF6342EE4, 0x4B56, 0x407A, {0xA4, 0x49, 0xE3, 0xB7, 0x26, 0x6E, 0x36, 0xC8}};

static HRESULT QueryInterface(Object *o, const GUID *iid, void **ppv)
{
    *ppv = NULL;
    if (memcmp(iid, &IID_IUnknown, sizeof *iid) && memcmp(iid, &o->iid, sizeof *iid))
        return E_NOINTERFACE;
    o->refs++;
    *ppv = o;
    return 0;
}

static uint32_t AddRef(Object *o) { return ++o->refs; }

static uint32_t Release(Object *o)
{
    int refs = --o->refs;
    if (!refs)
        free(o);
    return refs;
}

static Object *New(void **vtbl, const GUID *iid)
{
    Object *o = malloc(sizeof *o);
    o->vtbl = vtbl;
    o->refs = 1;
    o->iid = *iid;
    return o;
}

static HRESULT Refresh(Object *o) { return 0; }

static void *session_vtbl[] = {QueryInterface, AddRef, Release};

static HRESULT CreateSession(Object *o, const WCHAR *app, int restype, int rights, const GUID *riid, int flags, Object **session)
{
    if (!app || !*app || restype < 1 || restype > 5 || rights < 1 || rights > 7 || (flags != 0 && flags != 1))
        return E_INVALIDARG;
    *session = New(session_vtbl, riid);
    return 0;
}

/* Two FNV-1a hashes of the name, from two offset bases, make up the 16 bytes of the ID. */
static HRESULT GetSiteID(Object *o, const WCHAR *app, GUID *id)
{
    uint64_t h[2] = {0xCBF29CE484222325u, 0x9E3779B97F4A7C15u};
    if (!app || !*app)
        return E_INVALIDARG;
    for (; *app; app++)
        for (int i = 0; i < 2; i++)
            h[i] = (h[i] ^ *app) * 0x100000001B3u;
    memcpy(id, h, sizeof *id);
    return 0;
}

static WCHAR Lower(WCHAR c) { return c >= 'A' && c <= 'Z' ? c + 32 : c; }

static int Same(const WCHAR *w, uint32_t n, const char *a)
{
    for (; n && *a && Lower(*w) == *a; w++, a++)
        n--;
    return !n && !*a;
}

/* Lower-cases the scheme and host and drops a default port; the rest stays as it is. */
static HRESULT GetCanonicalUrl(Object *o, const WCHAR *src, uint32_t cch, WCHAR *buf, uint32_t *pcch)
{
    uint32_t h = 0, e = 0, p, i, n = 0, needed;
    if (!src || !*src || !cch)
        return E_INVALIDARG;
    for (i = 0; i + 2 < cch && !h; i++)
        if (src[i] == ':' && src[i + 1] == '/' && src[i + 2] == '/')
            h = i + 3;
    if (h)
        for (e = h; e < cch && src[e] != '/' && src[e] != '?' && src[e] != '#'; e++);
    for (p = e; p > h && src[p - 1] != ':'; p--);
    if (!(p > h && ((Same(src, h - 3, "http") && Same(src + p, e - p, "80")) ||
                    (Same(src, h - 3, "https") && Same(src + p, e - p, "443")))))
        p = e + 1;
    needed = cch - (e - p + 1) + 1;
    if (*pcch < needed) {
        *pcch = needed;
        return E_INSUFFICIENT_BUFFER;
    }
    for (i = 0; i < cch; i++)
        if (i + 1 < p || i >= e)
            buf[n++] = i < e ? Lower(src[i]) : src[i];
    buf[n] = 0;
    *pcch = n;
    return 0;
}

static void *manager_vtbl[] = {QueryInterface, AddRef, Release, CreateSession, GetSiteID, Refresh};
static void *urlmap_vtbl[] = {QueryInterface, AddRef, Release, GetCanonicalUrl, Refresh};

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **ppv)
{
    Object *o;
    HRESULT hr;
    *ppv = NULL;
    if (!memcmp(clsid, &CLSID_ResourceManager, sizeof *clsid))
        o = New(manager_vtbl, &IID_IResourceManager);
    else if (!memcmp(clsid, &CLSID_SPSUrlMap, sizeof *clsid))
        o = New(urlmap_vtbl, &IID_ISPSUrlMap);
    else
        return REGDB_E_CLASSNOTREG;
    hr = QueryInterface(o, iid, ppv);
    Release(o);
    return hr;
}
