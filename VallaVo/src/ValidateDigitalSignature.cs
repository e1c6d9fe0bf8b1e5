/*
 * Asks Windows, through WinVerifyTrust, whether a file carries a valid embedded Authenticode
 * signature, with no UI shown. IsTrusted copies the path into an unmanaged WINTRUST_FILE_INFO and
 * points a WINTRUST_DATA at it. It reports true only when the call returns 0. The unmanaged block
 * is released whether the call succeeds or throws.
 */
using System;
using System.Runtime.InteropServices;

namespace VallaVo
{
    /// <summary>
    /// Checks a file's embedded Authenticode signature with WinVerifyTrust.
    /// </summary>
    internal static class ValidateDigitalSignature
    {
        /// <summary>
        /// Action ID passed to WinVerifyTrust to select the generic Authenticode verification
        /// policy.
        /// </summary>
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        /// <summary>
        /// The Unicode charset makes pcwszFilePath marshal as a wide-character string, which the
        /// native field expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Sequential layout keeps the native field order, and cbStruct tells the API how large a
        /// structure it was given.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
        }

        /// <summary>
        /// LPStruct makes the Guid travel as a pointer to a GUID, as the native signature needs.
        /// </summary>
        [DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WINTRUST_DATA pWVTData);

        internal static bool IsTrusted(string fileName)
        {
            // cbStruct takes the marshalled size of the structure, not its managed size.
            var fileInfo = new WINTRUST_FILE_INFO { cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)), pcwszFilePath = fileName };
            IntPtr pFile = Marshal.AllocHGlobal(Marshal.SizeOf(fileInfo));
            try
            {
                // Passing false skips freeing an old structure, because the block was just
                // allocated and holds none.
                Marshal.StructureToPtr(fileInfo, pFile, false);
                var data = new WINTRUST_DATA
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                    dwUIChoice = 2,      // WTD_UI_NONE
                    dwUnionChoice = 1,   // WTD_CHOICE_FILE
                    pFile = pFile,
                };
                // A window handle of -1 asks for no interactive user. Revocation checks and the
                // state action stay 0. Any nonzero return, whether an error or a trust failure,
                // gives false.
                return WinVerifyTrust(new IntPtr(-1), WINTRUST_ACTION_GENERIC_VERIFY_V2, ref data) == 0;
            }
            finally
            {
                // This frees the unmanaged copy of the path that StructureToPtr made. It reads
                // that pointer from the block, so it must run before FreeHGlobal.
                Marshal.DestroyStructure(pFile, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(pFile);
            }
        }
    }
}
