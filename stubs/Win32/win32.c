/*
 * Stand-in for the parts of Windows (user32, gdi32, wininet, kernel32, wintrust, crypt32) that the
 * program calls through P/Invoke and that Mono lacks on Linux. Mapped by the dllmap lines of
 * VallaVo's App.config. It exports only the functions the program declares. There are no other
 * windows, no alternate data streams, no Windows signatures or catalogs and no mouse to move
 * here, so those functions answer as Windows does when nothing is found. CreateRoundRectRgn
 * returns a libgdiplus region, which Mono's Region.FromHrgn clones.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef int32_t BOOL;
typedef uint16_t WCHAR;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { float x, y, width, height; } GpRectF;

extern int GdipCreateRegionRect(const GpRectF *rect, void **region);

/* user32 */
void *GetForegroundWindow(void) { return NULL; }
BOOL GetWindowRect(void *hwnd, RECT *rect) { memset(rect, 0, sizeof *rect); return 0; }
int GetClassName(void *hwnd, WCHAR *buffer, int max) { if (max > 0) buffer[0] = 0; return 0; }
void *FindWindow(const WCHAR *cls, const WCHAR *title) { return NULL; }
void *FindWindowEx(void *parent, void *after, const WCHAR *cls, const WCHAR *title) { return NULL; }
int GetWindowText(void *hwnd, WCHAR *buffer, int max) { if (max > 0) buffer[0] = 0; return 0; }
intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 0; }
BOOL SetCursorPos(int x, int y) { return 0; }
void mouse_event(uint32_t flags, int dx, int dy, uint32_t data, uintptr_t extra) { }

/* gdi32 */
void *CreateRoundRectRgn(int left, int top, int right, int bottom, int width, int height)
{
    GpRectF rect = { left, top, right - left, bottom - top };
    void *region = NULL;
    return GdipCreateRegionRect(&rect, &region) == 0 ? region : NULL;
}

/* wininet: the machine is offline */
BOOL InternetGetConnectedState(int32_t *flags, int reserved) { *flags = 0; return 0; }

/* kernel32 */
#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)
void *FindFirstStreamW(const WCHAR *name, void *level, void *data, int flags) { return INVALID_HANDLE_VALUE; }
BOOL FindNextStreamW(void *handle, void *data) { return 0; }
BOOL FindClose(void *handle) { return 1; }
void *CreateFile(const WCHAR *name, uint32_t access, uint32_t share, void *security, uint32_t disposition, uint32_t flags, void *templ) { return INVALID_HANDLE_VALUE; }
BOOL CloseHandle(void *handle) { return 1; }

BOOL DeleteFile(const WCHAR *name)
{
    char path[4096];
    size_t n = 0;
    for (; name[n] && n < sizeof path - 1; n++)
        path[n] = name[n] == '\\' ? '/' : (char)name[n];
    path[n] = 0;
    return unlink(path) == 0;
}

/* wintrust and crypt32: no Windows signature or catalog is found */
#define TRUST_E_NOSIGNATURE ((int32_t)0x800B0100)
int32_t WinVerifyTrust(void *hwnd, void *action, void *data) { return TRUST_E_NOSIGNATURE; }
void *WTHelperProvDataFromStateData(void *state) { return NULL; }
void *WTHelperGetProvSignerFromChain(void *data, uint32_t signer, BOOL counter, uint32_t index) { return NULL; }
void *WTHelperGetProvCertFromChain(void *signer, uint32_t index) { return NULL; }
BOOL CryptCATAdminAcquireContext(void **admin, void *subsystem, uint32_t flags) { *admin = NULL; return 0; }
BOOL CryptCATAdminReleaseContext(void *admin, uint32_t flags) { return 1; }
void *CryptCATAdminEnumCatalogFromHash(void *admin, void *hash, uint32_t size, uint32_t flags, void **prev) { return NULL; }
BOOL CryptCATCatalogInfoFromContext(void *info, void *catalog, uint32_t flags) { return 0; }
BOOL CryptCATAdminReleaseCatalogContext(void *admin, void *info, uint32_t flags) { return 1; }
BOOL CryptCATAdminCalcHashFromFileHandle(void *file, uint32_t *size, void *hash, uint32_t flags) { *size = 0; return 0; }
BOOL CertGetNameString(void *cert, uint32_t type, uint32_t flags, void *para, WCHAR *name, uint32_t size) { if (size) name[0] = 0; return 0; }
BOOL CertVerifyCertificateChainPolicy(void *oid, void *chain, int32_t *para, int32_t *status) { return 0; }
