/*
 * Decides whether a file on disk is vouched for by a Windows security catalog rather than by a
 * signature embedded in the file, optionally also requiring a signer that chains to the Microsoft
 * root. HasValidCatalogSignature is the entry point. It rejects files that carry an embedded
 * certificate, hashes the file with the catalog-admin API, and consults a process-wide cache keyed
 * on lowercased path, size and hex hash. On a miss, the first VerifyCatalogMemberSignature
 * overload looks up a catalog listing that hash, and the second runs WinVerifyTrust in catalog
 * mode against it, passing the retained trust state to IsMicrosoftSigner when a Microsoft signer
 * is required. Native handles, pinned buffers and unmanaged strings are released in finally
 * blocks.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace VallaVo
{
    internal static class CatalogSignatureVerifier
    {
        /// <summary>
        /// These are the access, sharing and disposition values CalculateFileHash gives CreateFile.
        /// Sharing read access only means the open fails while another handle holds the file open
        /// for writing.
        /// </summary>
        private const uint GENERIC_READ = 0x80000000;
        private const uint FILE_SHARE_READ = 0x00000001;
        private const uint OPEN_EXISTING = 3;

        /// <summary>
        /// WinVerifyTrust settings: no UI, no revocation checks, and a catalog subject. The
        /// verify/close pair opens and later frees the retained state handle.
        /// </summary>
        private const uint WTD_UI_NONE = 2;
        private const uint WTD_REVOKE_NONE = 0;
        private const uint WTD_STATEACTION_VERIFY = 1;
        private const uint WTD_STATEACTION_CLOSE = 2;
        private const uint WTD_CHOICE_CATALOG = 2;
        /// <summary>
        /// Name and chain-policy selectors used by IsMicrosoftSigner and ChainsToMicrosoftRoot. The
        /// issuer flag makes CertGetNameString return the issuer's name instead of the subject's.
        /// </summary>
        private const uint CERT_NAME_SIMPLE_DISPLAY_TYPE = 4;
        private const uint CERT_NAME_ISSUER_FLAG = 0x00000001;
        private const int CERT_CHAIN_POLICY_MICROSOFT_ROOT = 7;

        /// <summary>
        /// Passed as the catalog subsystem to CryptCATAdminAcquireContext in the first lookup pass
        /// of VerifyCatalogMemberSignature.
        /// </summary>
        private static readonly Guid WINTRUST_ACTION_GENERIC_CERT_VERIFY =
            new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
        /// <summary>
        /// Action identifier given to WinVerifyTrust for the verify call; the close call in finally
        /// reuses it.
        /// </summary>
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 =
            new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        /// <summary>
        /// CreateFile returns this sentinel on failure; CalculateFileHash also treats a zero handle
        /// as invalid.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        /// <summary>
        /// Process-wide cache of verification outcomes. Each entry holds a separate result for the
        /// any-signer and Microsoft-signer modes, so one mode's answer is never returned for the
        /// other.
        /// </summary>
        private static readonly ConcurrentDictionary<CatalogSignatureCacheKey, CatalogSignatureCacheValue> _verificationCache =
            new ConcurrentDictionary<CatalogSignatureCacheKey, CatalogSignatureCacheValue>();

        /// <summary>
        /// Gives each thread one reusable 256-character name buffer, so concurrent
        /// IsMicrosoftSigner calls never share a StringBuilder.
        /// </summary>
        private static readonly ThreadLocal<StringBuilder> _certNameBuffer =
            new ThreadLocal<StringBuilder>(() => new StringBuilder(256));

        /// <summary>
        /// Identifies one version of a file. A change to the path, length or content hash gives a
        /// different key, so an edited file is verified again instead of answered from the cache.
        /// Comparison is ordinal, so callers must normalize the path first, as
        /// HasValidCatalogSignature does by lowercasing.
        /// </summary>
        private sealed class CatalogSignatureCacheKey : IEquatable<CatalogSignatureCacheKey>
        {
            private readonly string _path;
            private readonly long _size;
            private readonly string _hash;

            public string Path => _path;
            public long Size => _size;
            public string Hash => _hash;

            public CatalogSignatureCacheKey(string path, long size, string hash)
            {
                _path = path;
                _size = size;
                _hash = hash;
            }

            public bool Equals(CatalogSignatureCacheKey other)
            {
                if (other is null) return false;
                return string.Equals(Path, other.Path, StringComparison.Ordinal) &&
                       Size == other.Size &&
                       string.Equals(Hash, other.Hash, StringComparison.Ordinal);
            }

            public override bool Equals(object obj) => Equals(obj as CatalogSignatureCacheKey);

            /// <summary>
            /// Combines the three fields with the 17/31 multiply-add scheme inside unchecked, so
            /// overflow wraps instead of throwing. A null string contributes 0, consistent with
            /// Equals treating two null strings as equal.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    int hash = 17;
                    hash = hash * 31 + (Path != null ? Path.GetHashCode() : 0);
                    hash = hash * 31 + Size.GetHashCode();
                    hash = hash * 31 + (Hash != null ? Hash.GetHashCode() : 0);
                    return hash;
                }
            }
        }

        /// <summary>
        /// Immutable pair of cached outcomes, where null means that mode has not been verified yet
        /// for the key. The With methods return a new instance, so AddOrUpdate swaps values instead
        /// of mutating one another thread may be reading.
        /// </summary>
        private sealed class CatalogSignatureCacheValue
        {
            private readonly bool? _anyValid;
            private readonly bool? _microsoftValid;

            public bool? AnyValid => _anyValid;
            public bool? MicrosoftValid => _microsoftValid;

            public CatalogSignatureCacheValue(bool? anyValid, bool? microsoftValid)
            {
                _anyValid = anyValid;
                _microsoftValid = microsoftValid;
            }

            public CatalogSignatureCacheValue WithAnyValid(bool value)
            {
                return new CatalogSignatureCacheValue(value, MicrosoftValid);
            }

            public CatalogSignatureCacheValue WithMicrosoftValid(bool value)
            {
                return new CatalogSignatureCacheValue(AnyValid, value);
            }
        }

        /// <summary>
        /// Managed mirror of the native catalog-info struct. Field order and widths must match the
        /// native layout, because the struct is copied to unmanaged memory with StructureToPtr and
        /// referenced from WINTRUST_DATA.pInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_CATALOG_INFO
        {
            public uint cbStruct;
            public uint dwCatalogVersion;
            public IntPtr pcwszCatalogFilePath;
            public IntPtr pcwszMemberTag;
            public IntPtr pcwszMemberFilePath;
            public IntPtr hMemberFile;
            public IntPtr pbCalculatedFileHash;
            public uint cbCalculatedFileHash;
            public IntPtr pcCatalogContext;
            public IntPtr hCatAdmin;
        }

        /// <summary>
        /// Argument block for WinVerifyTrust. After a verify call, hWVTStateData holds the retained
        /// state that IsMicrosoftSigner reads and the close call frees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pInfo;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
        }

        /// <summary>
        /// Receives the catalog path; the 260-character inline buffer matches the native
        /// MAX_PATH-sized array.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CATALOG_INFO
        {
            public uint cbStruct;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string wszCatalogFile;
        }

        /// <summary>
        /// Read-only view of the provider data behind the state handle, from which only csSigners
        /// is used. The bool fields marshal as 4-byte Win32 BOOLs, which keeps the later offsets
        /// aligned with the native struct.
        /// </summary>
        private struct CRYPT_PROVIDER_DATA
        {
            public uint cbStruct;
            public IntPtr pWintrustData;
            public bool fOpenedFile;
            public IntPtr hWndParent;
            public IntPtr pgActionID;
            public IntPtr hProv;
            public uint dwError;
            public uint dwRegSecuritySettings;
            public uint dwRegPolicySettings;
            public IntPtr psPfns;
            public uint cdwTrustStepErrors;
            public IntPtr padwTrustErrors;
            public uint chStores;
            public IntPtr pahStores;
            public uint dwEncoding;
            public IntPtr hMsg;
            public uint csSigners;
            public IntPtr pasSigners;
            public uint csProvPrivData;
            public IntPtr pasProvPrivData;
            public uint dwSubjectChoice;
            public IntPtr pPDSip;
        }

        private struct CRYPT_PROVIDER_SGNR
        {
            public uint cbStruct;
            public System.Runtime.InteropServices.ComTypes.FILETIME sftVerifyAsOf;
            public uint csCertChain;
            public IntPtr pasCertChain;
            public uint dwSignerType;
            public IntPtr pChainContext;
            public uint dwError;
            public uint csCounterSigners;
            public IntPtr pasCounterSigners;
            public IntPtr pTrustListContext;
            public IntPtr psSigner;
        }

        /// <summary>
        /// Certificate entry returned by WTHelperGetProvCertFromChain; only pCert, the certificate
        /// context, is read.
        /// </summary>
        private struct CRYPT_PROVIDER_CERT
        {
            public uint cbStruct;
            public IntPtr pCert;
            public bool fCommercial;
            public bool fTrustedRoot;
            public bool fSelfSigned;
            public bool fOutdated;
            public uint dwRevokedReason;
            public uint dwConfidence;
            public uint dwError;
            public IntPtr pTrustListContext;
            public bool fTrustListSignerCert;
            public IntPtr pCtlContext;
            public uint dwCtlEntryIndex;
            public bool fIsCyclic;
        }

        /// <summary>
        /// Returns 0 on success and a nonzero status otherwise. The GUID is marshaled as a pointer
        /// to a copy of the struct.
        /// </summary>
        [DllImport("wintrust.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(
            IntPtr hwnd,
            [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID,
            ref WINTRUST_DATA pWVTData);

        /// <summary>
        /// These helpers walk the retained state: from state handle to provider data, from provider
        /// data to a signer by index, and from signer to a certificate by chain index.
        /// </summary>
        [DllImport("wintrust.dll", SetLastError = true)]
        private static extern IntPtr WTHelperProvDataFromStateData(IntPtr hStateData);

        [DllImport("wintrust.dll", SetLastError = true)]
        private static extern IntPtr WTHelperGetProvSignerFromChain(
            IntPtr pProvData,
            uint idxSigner,
            bool fCounterSigner,
            uint idxCounterSigner);

        [DllImport("wintrust.dll", SetLastError = true)]
        private static extern IntPtr WTHelperGetProvCertFromChain(IntPtr pProvSigner, uint idxCert);

        /// <summary>
        /// Writes the requested name into the caller's StringBuilder; cchNameString is that
        /// buffer's capacity in characters.
        /// </summary>
        [DllImport("crypt32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool CertGetNameString(
            IntPtr pCertContext,
            uint dwType,
            uint dwFlags,
            IntPtr pvTypePara,
            StringBuilder pszNameString,
            uint cchNameString);

        /// <summary>
        /// The policy parameter and status blocks are passed as int arrays that
        /// ChainsToMicrosoftRoot sizes to the native struct sizes.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError = true)]
        private static extern bool CertVerifyCertificateChainPolicy(
            IntPtr pszPolicyOID,
            IntPtr pChainContext,
            [In] int[] pPolicyPara,
            [In, Out] int[] pPolicyStatus);

        /// <summary>
        /// Every admin context acquired here is released in the finally block of the first
        /// VerifyCatalogMemberSignature overload, together with any catalog context it returned.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptCATAdminAcquireContext(
            out IntPtr phCatAdmin,
            IntPtr pgSubsystem,
            uint dwFlags);

        [DllImport("wintrust.dll", SetLastError = true)]
        private static extern bool CryptCATAdminReleaseContext(
            IntPtr hCatAdmin,
            uint dwFlags);

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CryptCATAdminEnumCatalogFromHash(
            IntPtr hCatAdmin,
            IntPtr pbHash,
            uint cbHash,
            uint dwFlags,
            ref IntPtr phPrevCatInfo);

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptCATCatalogInfoFromContext(
            IntPtr hCatInfo,
            out CATALOG_INFO pCatInfo,
            uint dwFlags);

        [DllImport("wintrust.dll", SetLastError = true)]
        private static extern bool CryptCATAdminReleaseCatalogContext(
            IntPtr hCatAdmin,
            IntPtr hCatInfo,
            uint dwFlags);

        /// <summary>
        /// CalculateFileHash calls this twice: first with a null buffer to learn the hash size,
        /// then with a pinned buffer to receive the hash.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptCATAdminCalcHashFromFileHandle(
            IntPtr hFile,
            ref uint pcbHash,
            IntPtr pbHash,
            uint dwFlags);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateFile(
            string lpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Returns true only when the file exists, has no embedded signature, and a catalog listing
        /// its hash verifies. Setting requireMicrosoftSigner also demands a Microsoft-rooted
        /// signer. Results are cached per mode: if only an any-signer result is cached for a key,
        /// the first Microsoft-mode request still runs a full verification.
        /// </summary>
        public static bool HasValidCatalogSignature(string filePath, bool requireMicrosoftSigner = false)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return false;

            // Files carrying an embedded certificate are rejected outright, so only catalog-backed
            // files can pass.
            if (HasEmbeddedCertificate(filePath))
                return false;

            FileInfo info = new FileInfo(filePath);
            long fileSize = info.Length;

            // Lowercasing lets differently cased spellings of one path share a cache entry, which
            // the ordinal key comparison would otherwise split.
            string normalizedPath = filePath.ToLowerInvariant();
            // This hash is both part of the cache key and the value looked up in catalogs. Null
            // means the file could not be opened or hashed.
            byte[] hashBytes = CalculateFileHash(filePath);

            if (hashBytes == null)
                return false;

            // Produces hex without separators; for example, bytes 0x1F, 0xA0 become "1F-A0" and
            // then "1FA0".
            string hash = BitConverter.ToString(hashBytes).Replace("-", "");
            CatalogSignatureCacheKey cacheKey = new CatalogSignatureCacheKey(normalizedPath, fileSize, hash);

            // A hit answers only when the requested mode's slot is set; otherwise control falls
            // through to verification. AddOrUpdate then stores the result in that mode's slot only
            // and keeps any result already cached for the other mode. Concurrent callers may
            // verify the same key at the same time.
            if (_verificationCache.TryGetValue(cacheKey, out CatalogSignatureCacheValue cachedValue))
            {
                if (requireMicrosoftSigner)
                {
                    if (cachedValue.MicrosoftValid.HasValue)
                        return cachedValue.MicrosoftValid.Value;
                }
                else
                {
                    if (cachedValue.AnyValid.HasValue)
                        return cachedValue.AnyValid.Value;
                }
            }

            // Perform verification
            bool result = VerifyCatalogMemberSignature(filePath, requireMicrosoftSigner, hashBytes);

            // Update cache
            _verificationCache.AddOrUpdate(
                cacheKey,
                key => requireMicrosoftSigner ? new CatalogSignatureCacheValue(null, result) : new CatalogSignatureCacheValue(result, null),
                (key, existing) => requireMicrosoftSigner ? existing.WithMicrosoftValid(result) : existing.WithAnyValid(result)
            );

            return result;
        }

        /// <summary>
        /// Finds a catalog that lists the file hash and verifies the file against it, in two
        /// passes: first with the subsystem GUID, then with a null subsystem pointer. A pass that
        /// cannot acquire a context, finds no catalog, or cannot read the catalog path moves on to
        /// the next pass. The first verification that passes returns true. Each pass tries only the
        /// first catalog the enumeration yields.
        /// </summary>
        private static bool VerifyCatalogMemberSignature(
            string filePath,
            bool requireMicrosoftSigner,
            byte[] fileHashBytes)
        {
            Guid[] policies = new Guid[]
            {
                WINTRUST_ACTION_GENERIC_CERT_VERIFY,
                Guid.Empty
            };

            for (int i = 0; i < policies.Length; i++)
            {
                Guid policyGuid = policies[i];

                IntPtr policyGuidPtr = IntPtr.Zero;
                IntPtr adminHandle = IntPtr.Zero;
                IntPtr catalogContext = IntPtr.Zero;
                // Reset at the start of each iteration so the finally block frees only what this
                // pass acquired; both continue and return run that block.
                GCHandle hashHandle = default(GCHandle);

                try
                {
                    // Guid.Empty marks the pass that hands the API a null subsystem pointer.
                    if (policyGuid != Guid.Empty)
                    {
                        policyGuidPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                        Marshal.StructureToPtr(policyGuid, policyGuidPtr, false);
                    }

                    bool acquired = CryptCATAdminAcquireContext(
                        out adminHandle,
                        policyGuidPtr,
                        0);

                    if (!acquired)
                        continue;

                    // A fresh copy is pinned so native code sees a stable address during the
                    // lookup; the same copy is then passed to the verifying overload.
                    byte[] hashCopy = (byte[])fileHashBytes.Clone();

                    hashHandle = GCHandle.Alloc(hashCopy, GCHandleType.Pinned);
                    // Zero asks the enumeration for the first matching catalog, and no later
                    // catalogs are requested.
                    IntPtr previousCatalog = IntPtr.Zero;

                    catalogContext = CryptCATAdminEnumCatalogFromHash(
                        adminHandle,
                        hashHandle.AddrOfPinnedObject(),
                        (uint)hashCopy.Length,
                        0,
                        ref previousCatalog);

                    // No catalog lists this hash under this context; the finally block still
                    // releases the context.
                    if (catalogContext == IntPtr.Zero)
                        continue;

                    CATALOG_INFO catalogInfo;
                    bool queryResult = CryptCATCatalogInfoFromContext(catalogContext, out catalogInfo, 0);

                    if (!queryResult || string.IsNullOrEmpty(catalogInfo.wszCatalogFile))
                        continue;

                    // The admin context is still open here, because it is released only in
                    // finally, after this nested verification returns.
                    if (VerifyCatalogMemberSignature(
                        catalogInfo.wszCatalogFile,
                        filePath,
                        hashCopy,
                        adminHandle,
                        requireMicrosoftSigner))
                    {
                        return true;
                    }
                }
                finally
                {
                    if (hashHandle.IsAllocated)
                        hashHandle.Free();

                    // The catalog context is released against the admin handle that produced it,
                    // so it is freed before that handle, as the order below does.
                    if (catalogContext != IntPtr.Zero)
                    {
                        CryptCATAdminReleaseCatalogContext(
                            adminHandle,
                            catalogContext,
                            0);
                        catalogContext = IntPtr.Zero;
                    }

                    if (adminHandle != IntPtr.Zero)
                    {
                        CryptCATAdminReleaseContext(adminHandle, 0);
                        adminHandle = IntPtr.Zero;
                    }

                    if (policyGuidPtr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(policyGuidPtr);
                        policyGuidPtr = IntPtr.Zero;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs WinVerifyTrust in catalog mode for one member of one catalog. The member tag is the
        /// uppercase hex of the hash, the same form HasValidCatalogSignature builds, and the
        /// precomputed hash is supplied in the struct. Any nonzero status gives false; otherwise
        /// the result is true, or the Microsoft-signer check when that is required.
        /// </summary>
        private static bool VerifyCatalogMemberSignature(
            string catalogPath,
            string memberFilePath,
            byte[] memberFileHashBytes,
            IntPtr catalogAdminHandle,
            bool requireMicrosoftSigner)
        {
            if (memberFileHashBytes == null)
                return false;

            // Cloned and pinned so the pointer stored in the catalog info stays valid until
            // finally unpins it.
            byte[] hashBytes = (byte[])memberFileHashBytes.Clone();

            GCHandle hashHandle = GCHandle.Alloc(hashBytes, GCHandleType.Pinned);
            IntPtr memberFilePathPtr = IntPtr.Zero;
            IntPtr catalogFilePathPtr = IntPtr.Zero;
            IntPtr memberTagPtr = IntPtr.Zero;
            IntPtr catalogInfoPtr = IntPtr.Zero;
            // Declared outside try so finally can see the state handle WinVerifyTrust wrote back
            // and close it.
            WINTRUST_DATA cataloguedData = default(WINTRUST_DATA);

            try
            {
                // Each string is copied into unmanaged memory as null-terminated UTF-16, because
                // the struct stores raw pointers; finally frees all of them.
                catalogFilePathPtr = Marshal.StringToHGlobalUni(catalogPath);
                memberTagPtr = Marshal.StringToHGlobalUni(
                    BitConverter.ToString(hashBytes).Replace("-", ""));

                memberFilePathPtr = Marshal.StringToHGlobalUni(memberFilePath);
                catalogInfoPtr = Marshal.AllocHGlobal(
                    Marshal.SizeOf(typeof(WINTRUST_CATALOG_INFO)));

                var memberCatalogInfo = new WINTRUST_CATALOG_INFO();
                memberCatalogInfo.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_CATALOG_INFO));
                memberCatalogInfo.pcwszCatalogFilePath = catalogFilePathPtr;
                memberCatalogInfo.pcwszMemberTag = memberTagPtr;
                memberCatalogInfo.pcwszMemberFilePath = memberFilePathPtr;
                memberCatalogInfo.pbCalculatedFileHash = hashHandle.AddrOfPinnedObject();
                memberCatalogInfo.cbCalculatedFileHash = (uint)hashBytes.Length;
                memberCatalogInfo.hCatAdmin = catalogAdminHandle;

                // Copied to unmanaged memory because WINTRUST_DATA refers to it only by pointer.
                Marshal.StructureToPtr(memberCatalogInfo, catalogInfoPtr, false);

                WINTRUST_DATA data = new WINTRUST_DATA();
                data.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));
                data.dwUIChoice = WTD_UI_NONE;
                data.fdwRevocationChecks = WTD_REVOKE_NONE;
                data.dwUnionChoice = WTD_CHOICE_CATALOG;
                data.pInfo = catalogInfoPtr;
                // VERIFY keeps the trust state open after the call so IsMicrosoftSigner can
                // inspect the signer; the CLOSE call in finally must match it.
                data.dwStateAction = WTD_STATEACTION_VERIFY;

                cataloguedData = data;

                // The state handle comes back through the ref argument. Finally closes any handle
                // written, whether or not verification passed.
                if (WinVerifyTrust(
                    IntPtr.Zero,
                    WINTRUST_ACTION_GENERIC_VERIFY_V2,
                    ref cataloguedData) != 0)
                {
                    return false;
                }

                if (!requireMicrosoftSigner)
                    return true;

                // This is evaluated before finally runs, so the state is still open while the
                // signer is read.
                return IsMicrosoftSigner(cataloguedData.hWVTStateData);
            }
            finally
            {
                if (hashHandle.IsAllocated)
                    hashHandle.Free();

                if (memberFilePathPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(memberFilePathPtr);

                if (catalogFilePathPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(catalogFilePathPtr);

                if (memberTagPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(memberTagPtr);

                if (catalogInfoPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(catalogInfoPtr);

                // Frees the retained trust state with a separate CLOSE call that reuses the same
                // action GUID. Without it, the provider state would stay allocated.
                if (cataloguedData.hWVTStateData != IntPtr.Zero)
                {
                    WINTRUST_DATA closeData = new WINTRUST_DATA();
                    closeData.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));
                    closeData.dwStateAction = WTD_STATEACTION_CLOSE;
                    closeData.hWVTStateData = cataloguedData.hWVTStateData;

                    WINTRUST_DATA closingData = closeData;
                    WinVerifyTrust(IntPtr.Zero, WINTRUST_ACTION_GENERIC_VERIFY_V2, ref closingData);
                }
            }
        }

        /// <summary>
        /// Takes the first signer's first certificate from the retained state. The certificate is
        /// accepted only if its chain passes the Microsoft root policy and its subject or issuer
        /// display name contains "Microsoft" in any case. Any missing piece or any exception yields
        /// false.
        /// </summary>
        private static bool IsMicrosoftSigner(IntPtr stateData)
        {
            if (stateData == IntPtr.Zero)
                return false;

            IntPtr provData = WTHelperProvDataFromStateData(stateData);

            if (provData == IntPtr.Zero)
                return false;

            try
            {
                CRYPT_PROVIDER_DATA providerData = Marshal.PtrToStructure<CRYPT_PROVIDER_DATA>(provData);

                // Zero signers leaves nothing to check.
                if (providerData.csSigners == 0)
                    return false;

                IntPtr signer = WTHelperGetProvSignerFromChain(provData, 0, false, 0);
                if (signer == IntPtr.Zero)
                    return false;

                // Index 0 of the signer's chain is the certificate whose names are tested below.
                IntPtr chainContext = WTHelperGetProvCertFromChain(signer, 0);
                if (chainContext == IntPtr.Zero)
                    return false;

                CRYPT_PROVIDER_CERT chainCert = Marshal.PtrToStructure<CRYPT_PROVIDER_CERT>(chainContext);
                if (chainCert.pCert == IntPtr.Zero)
                    return false;

                // The root check comes first, so a name match alone never succeeds.
                if (!ChainsToMicrosoftRoot(chainCert.pCert))
                    return false;

                // The per-thread buffer is reused, and Clear resets its length before each name is
                // written.
                StringBuilder subject = _certNameBuffer.Value;
                if (subject == null)
                {
                    subject = new StringBuilder(256);
                    _certNameBuffer.Value = subject;
                }
                subject.Clear();

                // A subject display name containing "microsoft" in any case passes here; otherwise
                // the issuer's name is tried next.
                if (CertGetNameString(
                    chainCert.pCert,
                    CERT_NAME_SIMPLE_DISPLAY_TYPE,
                    0,
                    IntPtr.Zero,
                    subject,
                    256) &&
                    subject.ToString().IndexOf("Microsoft", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }

                // Cleared again so the issuer name is not appended to the rejected subject name.
                subject.Clear();

                if (!CertGetNameString(
                    chainCert.pCert,
                    CERT_NAME_SIMPLE_DISPLAY_TYPE,
                    CERT_NAME_ISSUER_FLAG,
                    IntPtr.Zero,
                    subject,
                    256))
                {
                    return false;
                }

                return subject.ToString().IndexOf("Microsoft", StringComparison.OrdinalIgnoreCase) >= 0;
            }
            catch
            {
                // Marshaling or chain errors are reported as not Microsoft-signed instead of being
                // thrown to the caller.
                return false;
            }
        }

        /// <summary>
        /// Builds a chain for the certificate without revocation checks and applies the native
        /// Microsoft root policy to the built chain context. The bool returned by Build is ignored;
        /// the policy status decides the result.
        /// </summary>
        private static bool ChainsToMicrosoftRoot(IntPtr certContext)
        {
            using (X509Certificate2 certificate = new X509Certificate2(certContext))
            using (X509Chain chain = new X509Chain())
            {
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.Build(certificate);

                if (chain.ChainContext == IntPtr.Zero)
                    return false;

                // These int arrays stand in for the native policy para and status structs, sized
                // to their byte lengths. Para is two DWORDs plus a pointer: 16 bytes and 4 ints on
                // 64-bit, or 12 bytes and 3 ints on 32-bit. Status is four 4-byte fields plus a
                // pointer: 24 bytes and 6 ints on 64-bit. Element 0 carries that byte size to the
                // API.
                int[] policyPara = new int[(8 + IntPtr.Size) / 4];
                policyPara[0] = policyPara.Length * 4;

                int[] policyStatus = new int[(16 + IntPtr.Size) / 4];
                policyStatus[0] = policyStatus.Length * 4;

                if (!CertVerifyCertificateChainPolicy(
                    new IntPtr(CERT_CHAIN_POLICY_MICROSOFT_ROOT),
                    chain.ChainContext,
                    policyPara,
                    policyStatus))
                {
                    return false;
                }

                // Element 1 is the status dwError, and 0 means the chain satisfied the policy. The
                // call returning true only means the policy check ran.
                return policyStatus[1] == 0;
            }
        }

        /// <summary>
        /// Hashes the file with the catalog-admin API using a size query followed by a fill.
        /// Returns null when the file cannot be opened, when either call fails, or when the
        /// reported size is 0. After a successful open, the handle is closed on every path.
        /// </summary>
        private static byte[] CalculateFileHash(string filePath)
        {
            IntPtr handle = CreateFile(
                filePath,
                GENERIC_READ,
                FILE_SHARE_READ,
                IntPtr.Zero,
                OPEN_EXISTING,
                0,
                IntPtr.Zero);

            // CreateFile signals failure with INVALID_HANDLE_VALUE; zero is rejected as well.
            bool handleIsValid = handle != IntPtr.Zero && handle != INVALID_HANDLE_VALUE;

            if (!handleIsValid)
                return null;

            try
            {
                uint hashSize = 0;

                // With a null buffer, this call only reports the required size in hashSize.
                if (!CryptCATAdminCalcHashFromFileHandle(handle, ref hashSize, IntPtr.Zero, 0))
                    return null;

                if (hashSize == 0)
                    return null;

                byte[] hashBytes = new byte[hashSize];

                // Pinned so the native call can write into the managed array at a fixed address.
                GCHandle pinnedHash = GCHandle.Alloc(hashBytes, GCHandleType.Pinned);

                try
                {
                    // hashSize still holds the size reported by the first call, which matches the
                    // array length.
                    if (!CryptCATAdminCalcHashFromFileHandle(
                        handle,
                        ref hashSize,
                        pinnedHash.AddrOfPinnedObject(),
                        0))
                    {
                        return null;
                    }

                    return hashBytes;
                }
                finally
                {
                    if (pinnedHash.IsAllocated)
                        pinnedHash.Free();
                }
            }
            finally
            {
                if (handleIsValid)
                    CloseHandle(handle);
            }
        }

        /// <summary>
        /// Reports whether the file carries an embedded signing certificate by letting
        /// CreateFromSignedFile try to extract one. Any exception, including the one thrown when no
        /// certificate is found, maps to false.
        /// </summary>
        private static bool HasEmbeddedCertificate(string filePath)
        {
            try
            {
                X509Certificate.CreateFromSignedFile(filePath);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
