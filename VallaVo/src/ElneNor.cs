/*
 * Reads one PE file from disk, copies values from its headers, data directories, first eleven
 * section headers, overlay, imports, exports, resources, delay-import, TLS, load-config and
 * version-info records into private fields, and turns them into a list of report lines. The
 * constructor runs ExtractValues once. ExtractValues fills the fields from the parsed PeFile and
 * then calls ResultFormat, which reads the fields back in a fixed order to build AnalysisResult.
 * ReturnLines hands out a copy of that list only when extraction succeeded and produced lines.
 * Helpers compute byte entropy, an import score against a weighted name table, and an
 * edit-distance filter that thins near-duplicate strings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Features;
using Features.Constants;
using Features.Structures;

namespace VallaVo
{
    /// <summary>
    /// Holds every extracted value as a private field for the object's lifetime. ExtractValues
    /// writes the fields and ResultFormat reads them, so a value meant for the report must be set
    /// in the first and printed in the second. Implements IDisposable to release the wait handle,
    /// the parsed image and the collected string lists.
    /// </summary>
    internal class ElneNor : IDisposable
    {
        /// <summary>
        /// The path is handed to the PE parser, to FileVersionInfo and, for managed images, to
        /// GetDotNetImports. The hash and size are echoed into the report, and the size must also
        /// be positive or extraction stops before any parsing.
        /// </summary>
        string FilePath;
        string FileHash;
        long FileSize;
        int UserSkillLevel = 1;
        /// <summary>
        /// Controls string extraction: zero or below skips ExtractStrings and ends the report after
        /// the export block, 1 appends up to 100 sampled strings, and 2 appends up to 500.
        /// </summary>
        int AnalysisType = 1;
        int VerdictType = 1;
        /// <summary>
        /// Set by Dispose(bool) so that later Dispose calls return at once.
        /// </summary>
        bool Disposed;
        /// <summary>
        /// True only when ExtractValues returned true and the report list is non-empty. The
        /// constructor clears the list otherwise, so callers can test this flag instead of
        /// inspecting the lines.
        /// </summary>
        internal bool ExtractionSuccessful { get; private set; }

        /// <summary>
        /// Keeps the parsed image after construction. The using block in ExtractValues disposes it
        /// when extraction ends, so all reads of the image happen inside that block.
        /// </summary>
        PeFile PeImage;

        /// <summary>
        /// Bitness and eight DLL-characteristic flags; ConvertDLLCharacteristics decodes the flags
        /// from the optional header's DllCharacteristics value.
        /// </summary>
        bool Img_Is_32bit;
        bool Img_Is_64bit;
        bool Img_IsDynamicBase;
        bool Img_IsForceIntegrity;
        bool Img_IsNxCompat;
        bool Img_IsNoIsolation;
        bool Img_IsNoSeh;
        bool Img_IsNoBind;
        bool Img_IsWdmDriver;
        bool Img_IsTerminalServerAware;
        /// <summary>
        /// Directory-presence flags copied from the parser's HasValid* properties.
        /// </summary>
        bool Img_HasImport;
        bool Img_HasExports;
        bool Img_HasResources;
        bool Img_HasSig;
        /// <summary>
        /// Counts sub-records that failed to read or compute (debug, overlay, delay import, TLS,
        /// load config, entropy, hashes, range helpers). A count above zero never stops extraction;
        /// each failing step stores a fallback value instead.
        /// </summary>
        int exceptionErrorCount;
        /// <summary>
        /// DOS header fields copied one to one through the range helpers; Img_DOS_AddressPE holds
        /// e_lfanew, the file offset where the PE signature begins.
        /// </summary>
        ushort Img_DOS_BytesOnLastPage;
        ushort Img_DOS_PagesInFile;
        ushort Img_DOS_RelocationsCount;
        ushort Img_DOS_HeaderParagraphs;
        ushort Img_DOS_MinExtraParagraphs;
        ushort Img_DOS_MaxExtraParagraphs;
        ushort Img_DOS_InitialPrefixSS;
        ushort Img_DOS_InitialFilePtrSP;
        ushort Img_DOS_Checksum;
        ushort Img_DOS_InitialPrefixIP;
        ushort Img_DOS_InitialCodeSeg;
        ushort Img_DOS_OffsetToRelocTable;
        ushort Img_DOS_OverlayNumber;
        ushort Img_DOS_OemIdentifier;
        ushort Img_DOS_OemInformation;
        uint Img_DOS_AddressPE;
        /// <summary>
        /// Defaults to "No" and is replaced by the text Utility.ResolveTargetMachine returns. The
        /// report builds its machine text from the numeric Img_PE_FH_Machine through
        /// ConvertMachineTypeToString.
        /// </summary>
        string Img_PE_FH_MachineName = "No";
        ushort Img_PE_FH_Machine;
        ushort Img_PE_FH_SectionCount;
        uint Img_PE_FH_TimeDateStamp;
        uint Img_PE_FH_SymbolTablePtr;
        uint Img_PE_FH_SymCount;
        ushort Img_PE_FH_OptHeaderSize;
        ushort Img_PE_FH_Chars;
        /// <summary>
        /// One flag per file-header characteristic. They are filled by position from a
        /// comma-separated text form of the resolved characteristics, not by masking bits, so their
        /// meaning depends on the order that text uses.
        /// </summary>
        bool Img_PE_Character_IMAGE_FILE_RELOCS_STRIPPED;
        bool Img_PE_Character_IMAGE_FILE_EXECUTABLE_IMAGE;
        bool Img_PE_Character_IMAGE_FILE_LINE_NUMS_STRIPPED;
        bool Img_PE_Character_IMAGE_FILE_LOCAL_SYMS_STRIPPED;
        bool Img_PE_Character_IMAGE_FILE_AGGRESSIVE_WS_TRIM;
        bool Img_PE_Character_IMAGE_FILE_LARGE_ADDRESS_AWARE;
        bool Img_PE_Character_IMAGE_FILE_BYTES_REVERSED_LO;
        bool Img_PE_Character_IMAGE_FILE_32BIT_MACHINE;
        bool Img_PE_Character_IMAGE_FILE_DEBUG_STRIPPED;
        bool Img_PE_Character_IMAGE_FILE_REMOVABLE_RUN_FROM_SWAP;
        bool Img_PE_Character_IMAGE_FILE_NET_RUN_FROM_SWAP;
        bool Img_PE_Character_IMAGE_FILE_SYSTEM;
        bool Img_PE_Character_IMAGE_FILE_DLL;
        /// <summary>
        /// Debug directory values. All five become uint.MaxValue together when reading any of them
        /// throws, so a failed read can be told apart from an absent directory, which leaves them
        /// zero.
        /// </summary>
        uint Img_DEBUG_TimeDateStamp;
        uint Img_DEBUG_Format;
        uint Img_DEBUG_SizeOfData;
        uint Img_DEBUG_AddressOfRawData;
        uint Img_DEBUG_PointerToRawData;
        /// <summary>
        /// Eleven fixed slots, one per leading section header in array order. Size is VirtualSize,
        /// Address is VirtualAddress, Size2 is SizeOfRawData and Address2 is PhysicalAddress, plus
        /// the raw characteristics and the byte entropy of the raw data rounded to two places.
        /// Slots past the file's section count keep their default of zero.
        /// </summary>
        uint Img_PE_OPT_VirtualAddress_First_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_First_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_First_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_First_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_First_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_First_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Second_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Second_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Second_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Second_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Second_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Second_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Third_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Third_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Third_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Third_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Third_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Third_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Entropy;
        uint Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Size;
        uint Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Address;
        uint Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Size2;
        uint Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Address2;
        uint Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Characteristics;
        float Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Entropy;
        /// <summary>
        /// The overlay is the data after the end of the last header's raw data: its start offset,
        /// the byte count from there to the end of the buffer, and its entropy. The entropy stays 0
        /// when no bytes remain and becomes 10 when computing it throws, outside the 0 to 8 range
        /// real byte entropy can take.
        /// </summary>
        uint Img_PE_Overlay_Offset;
        ulong Img_PE_Overlay_Size;
        float Img_PE_Overlay_Entropy;
        /// <summary>
        /// Strings found in raw section data. They are filled only when AnalysisType is positive
        /// and then sampled into the report through TakeRandomElements.
        /// </summary>
        List<string> ExtractedStrings = new List<string>();
        /// <summary>
        /// The sixteen standard data-directory entries, read by index from DataDirectory. Entries
        /// at or beyond the header's NumberOfRvaAndSizes keep their default of zero.
        /// </summary>
        uint Img_PE_OPT_DataDirectory_Export_RVA;
        uint Img_PE_OPT_DataDirectory_Export_Size;
        uint Img_PE_OPT_DataDirectory_Import_RVA;
        uint Img_PE_OPT_DataDirectory_Import_Size;
        uint Img_PE_OPT_DataDirectory_Resource_RVA;
        uint Img_PE_OPT_DataDirectory_Resource_Size;
        uint Img_PE_OPT_DataDirectory_Exception_RVA;
        uint Img_PE_OPT_DataDirectory_Exception_Size;
        uint Img_PE_OPT_DataDirectory_Security_RVA;
        uint Img_PE_OPT_DataDirectory_Security_Size;
        uint Img_PE_OPT_DataDirectory_BaseRelocationTable_RVA;
        uint Img_PE_OPT_DataDirectory_BaseRelocationTable_Size;
        uint Img_PE_OPT_DataDirectory_Debug_RVA;
        uint Img_PE_OPT_DataDirectory_Debug_Size;
        uint Img_PE_OPT_DataDirectory_Architecture_RVA;
        uint Img_PE_OPT_DataDirectory_Architecture_Size;
        uint Img_PE_OPT_DataDirectory_GlobalPtr_RVA;
        uint Img_PE_OPT_DataDirectory_GlobalPtr_Size;
        uint Img_PE_OPT_DataDirectory_TLSTable_RVA;
        uint Img_PE_OPT_DataDirectory_TLSTable_Size;
        uint Img_PE_OPT_DataDirectory_LoadConfigTable_RVA;
        uint Img_PE_OPT_DataDirectory_LoadConfigTable_Size;
        uint Img_PE_OPT_DataDirectory_BoundImport_RVA;
        uint Img_PE_OPT_DataDirectory_BoundImport_Size;
        uint Img_PE_OPT_DataDirectory_IAT_RVA;
        uint Img_PE_OPT_DataDirectory_IAT_Size;
        uint Img_PE_OPT_DataDirectory_DelayImportDescriptor_RVA;
        uint Img_PE_OPT_DataDirectory_DelayImportDescriptor_Size;
        uint Img_PE_OPT_DataDirectory_CLRRuntimeHeader_RVA;
        uint Img_PE_OPT_DataDirectory_CLRRuntimeHeader_Size;
        uint Img_PE_OPT_DataDirectory_Reserved_RVA;
        uint Img_PE_OPT_DataDirectory_Reserved_Size;
        /// <summary>
        /// Optional-header scalars. ImageBase and the stack sizes are ulong so that both the 32-bit
        /// and 64-bit header layouts fit, and Magic later selects the PE32 or PE+ label in the
        /// report.
        /// </summary>
        ushort Img_PE_OPT_Magic;
        byte Img_PE_OPT_MajorLinkerVersion;
        byte Img_PE_OPT_MinorLinkerVersion;
        uint Img_PE_OPT_SizeOfInitializedData;
        uint Img_PE_OPT_SizeOfUninitializedData;
        uint Img_PE_OPT_AddressOfEntryPoint;
        uint Img_PE_OPT_BaseOfData;
        ulong Img_PE_OPT_ImageBase;
        ushort Img_PE_OPT_MajorOSVersion;
        ushort Img_PE_OPT_MinorOSVersion;
        ushort Img_PE_OPT_MajorImageVersion;
        ushort Img_PE_OPT_MinorImageVersion;
        uint Img_PE_OPT_SizeOfImage;
        uint Img_PE_OPT_SizeOfHeaders;
        uint Img_PE_OPT_CheckSum;
        ushort Img_PE_OPT_Subsystem;
        ushort Img_PE_OPT_DllCharacteristics;
        ulong Img_PE_OPT_SizeOfStackReserve;
        ulong Img_PE_OPT_SizeOfStackCommit;
        uint Img_PE_OPT_NumberOfRvaAndSizes;
        /// <summary>
        /// Size and address pairs read through the optional header's named table properties; these
        /// are the directory values the report prints.
        /// </summary>
        uint Img_PE_OPT_ExportTable_Size;
        uint Img_PE_OPT_ExportTable_VirtualAddress;
        uint Img_PE_OPT_ImportTable_Size;
        uint Img_PE_OPT_ImportTable_VirtualAddress;
        uint Img_PE_OPT_ResourceTable_Size;
        uint Img_PE_OPT_ResourceTable_VirtualAddress;
        uint Img_PE_OPT_ExceptionTable_Size;
        uint Img_PE_OPT_ExceptionTable_VirtualAddress;
        uint Img_PE_OPT_CertificateTable_Size;
        uint Img_PE_OPT_CertificateTable_VirtualAddress;
        uint Img_PE_OPT_BaseRelocationTable_Size;
        uint Img_PE_OPT_BaseRelocationTable_VirtualAddress;
        uint Img_PE_OPT_Debug_Size;
        uint Img_PE_OPT_Debug_VirtualAddress;
        uint Img_PE_OPT_TLSTable_Size;
        uint Img_PE_OPT_TLSTable_VirtualAddress;
        uint Img_PE_OPT_LoadConfigTable_Size;
        uint Img_PE_OPT_LoadConfigTable_VirtualAddress;
        uint Img_PE_OPT_BoundImport_Size;
        uint Img_PE_OPT_BoundImport_VirtualAddress;
        uint Img_PE_OPT_IAT_Size;
        uint Img_PE_OPT_IAT_VirtualAddress;
        uint Img_PE_OPT_DelayImportDescriptor_Size;
        uint Img_PE_OPT_DelayImportDescriptor_VirtualAddress;
        uint Img_PE_OPT_CLRRuntimeHeader_Size;
        uint Img_PE_OPT_CLRRuntimeHeader_VirtualAddress;
        uint Img_PE_OPT_Reserved_Size;
        uint Img_PE_OPT_Reserved_VirtualAddress;
        /// <summary>
        /// Number of imported functions with a non-null name, counting repeated names each time.
        /// </summary>
        int Img_PE_ImpHash_Count;
        /// <summary>
        /// Imported names that pass Utilities.IsLikelyHumanReadable, appended to the report in
        /// import order after the fixed value lines.
        /// </summary>
        List<string> ReadableStringsList = new List<string>();
        /// <summary>
        /// Import hash text from the parser. ResultFormat replaces an empty value with a colon so
        /// the line never ends bare.
        /// </summary>
        string ImphashString = string.Empty;
        /// <summary>
        /// Matched import weight as a percentage of the whole known-import table's weight, printed
        /// with two decimals.
        /// </summary>
        double Img_PE_ImpHash_Percent;
        long Img_PE_ImpHash_Total_Count;
        /// <summary>
        /// Counts every non-null export name, while ExportedFunctions keeps only the readable ones,
        /// so the two numbers can differ.
        /// </summary>
        int Img_PE_ExpHash_Count;
        List<string> ExportedFunctions = new List<string>();
        /// <summary>
        /// Ends as "Empty", "No", "Yes", "DLL", the extra label checkRscType can return, or null,
        /// which prints as an empty value. It is set after the resource walk, and later rules in
        /// ExtractValues override earlier ones.
        /// </summary>
        string ResourceInfo = string.Empty;
        /// <summary>
        /// First delay-import descriptor as exposed by the parser. All six fields become
        /// uint.MaxValue together when any read throws.
        /// </summary>
        uint Img_DelayImport_Attributes;
        uint Img_DelayImport_Name;
        uint Img_DelayImport_ModuleHandle;
        uint Img_DelayImport_IAT;
        uint Img_DelayImport_INT;
        uint Img_DelayImport_BoundIAT;
        /// <summary>
        /// TLS directory addresses, kept as ulong so 64-bit images fit. All four become
        /// ulong.MaxValue when reading throws.
        /// </summary>
        ulong Img_TLS_StartAddressOfRawData;
        ulong Img_TLS_EndAddressOfRawData;
        ulong Img_TLS_AddressOfIndex;
        ulong Img_TLS_AddressOfCallBacks;
        /// <summary>
        /// Load-config fields. Each becomes its type's maximum value when any read throws.
        /// </summary>
        uint Img_LoadConfig_Size;
        ulong Img_LoadConfig_SecurityCookie;
        ulong Img_LoadConfig_SEHandlerTable;
        ulong Img_LoadConfig_SEHandlerCount;
        ulong Img_LoadConfig_GuardCFCheckFunctionPointer;
        ulong Img_LoadConfig_Reserved2;
        ulong Img_LoadConfig_GuardCFFunctionTable;
        ulong Img_LoadConfig_GuardCFFunctionCount;
        uint Img_LoadConfig_GuardFlags;

        /// <summary>
        /// Version-info strings default to "No" so an absent field still prints a value. Each field
        /// that is present replaces its default and raises VersionInfoCount.
        /// </summary>
        string Img_PE_FileDescription = "No";
        string Img_PE_FileVersion = "No";
        string Img_PE_ProductName = "No";
        string Img_PE_ProductVersion = "No";
        string Img_PE_LegalCopyright = "No";
        string Img_PE_Language = "No";
        string Img_PE_OriginalFilename = "No";

        /// <summary>
        /// Number of version-info fields found, from 0 to 7.
        /// </summary>
        int VersionInfoCount = 0;
        /// <summary>
        /// Starts unsignaled and is set on every exit from ExtractValues, success or failure;
        /// Dispose closes it.
        /// </summary>
        ManualResetEvent mre = new ManualResetEvent(false);
        /// <summary>
        /// Report lines. ResultFormat assigns a new list, and the constructor clears it when
        /// extraction did not succeed.
        /// </summary>
        List<string> AnalysisResult = new List<string>();

        /// <summary>
        /// Stores the arguments and runs the whole extraction synchronously, so construction blocks
        /// until the file is parsed and the report is built. Any failure, including an exception
        /// escaping ExtractValues, leaves ExtractionSuccessful false and AnalysisResult empty, so a
        /// failed object never exposes partial output.
        /// </summary>
        internal ElneNor(string _FilePath, string _FileHash, long _FileSize, int _UserSkillLevel, int _AnalysisType, int _VerdictType)
        {
            try
            {
                FilePath = _FilePath;
                FileHash = _FileHash;
                FileSize = _FileSize;
                UserSkillLevel = _UserSkillLevel;
                AnalysisType = _AnalysisType;
                VerdictType = _VerdictType;

                // The && short-circuits, so the line count is checked only after ExtractValues
                // returns true. ResultFormat always adds its fixed lines, so a true result already
                // implies a non-empty list.
                ExtractionSuccessful = this.ExtractValues() && AnalysisResult.Count > 0;

                if (!ExtractionSuccessful)
                {
                    AnalysisResult.Clear();
                }
            }
            catch (Exception)
            {
                ExtractionSuccessful = false;
                AnalysisResult.Clear();
            }
        }

        /// <summary>
        /// Returns a new list copied from AnalysisResult, so callers can change it without touching
        /// this object's report. After a failed extraction it returns an empty list rather than
        /// null.
        /// </summary>
        internal List<string> ReturnLines()
        {
            if (!ExtractionSuccessful)
            {
                return new List<string>();
            }

            return new List<string>(AnalysisResult);
        }

        /// <summary>
        /// ExtractValues reads every value inside a single try. The local catches around the debug,
        /// overlay, delay-import, TLS and load-config reads keep one bad record from stopping the
        /// run. Any other exception, such as one from the parser, Convert.ToBoolean or
        /// FileVersionInfo, returns false. On success it calls ResultFormat before returning, so
        /// the report reflects the fields set in this same call.
        /// </summary>
        [System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        private bool ExtractValues()
        {
            // Extract the PE information and build the result list.
            try
            {
                // A missing file or a non-positive declared size stops the run before parsing. The
                // event is still set here, as on every other exit.
                if (!File.Exists(FilePath) || FileSize <= 0)
                {
                    mre.Set();
                    return false;
                }

                PeImage = new PeFile(FilePath);
                // The using block disposes the image when it ends, so every read of pe, including
                // the raw buffer used for entropy and strings, must stay inside it.
                using (var pe = PeImage)
                {
                    Img_Is_32bit = pe.Is32Bit;
                    Img_Is_64bit = pe.Is64Bit;
                    // DllCharacteristics is decoded into the Img_Is* flags here; the same value is
                    // stored again as a number with the other optional-header fields.
                    ConvertDLLCharacteristics((int)pe.ImageNtHeaders.OptionalHeader.DllCharacteristics);

                    Img_HasImport = pe.HasValidImportDir;
                    Img_HasExports = pe.HasValidExportDir;
                    Img_HasResources = pe.HasValidResourceDir;
                    Img_HasSig = pe.HasValidSecurityDir;

                    // DOS Header parsing
                    var dosHeader = pe.ImageDosHeader;
                    // Each DOS field goes through a range helper, which passes the value through
                    // when it is at most its type's maximum and otherwise counts an error and
                    // stores that maximum.
                    Img_DOS_BytesOnLastPage = ToUInt16(dosHeader.e_cblp);
                    Img_DOS_PagesInFile = ToUInt16(dosHeader.e_cp);
                    Img_DOS_RelocationsCount = ToUInt16(dosHeader.e_crlc);
                    Img_DOS_HeaderParagraphs = ToUInt16(dosHeader.e_cparhdr);
                    Img_DOS_MinExtraParagraphs = ToUInt16(dosHeader.e_minalloc);
                    Img_DOS_MaxExtraParagraphs = ToUInt16(dosHeader.e_maxalloc);
                    Img_DOS_InitialPrefixSS = ToUInt16(dosHeader.e_ss);
                    Img_DOS_InitialFilePtrSP = ToUInt16(dosHeader.e_sp);
                    Img_DOS_Checksum = ToUInt16(dosHeader.e_csum);
                    Img_DOS_InitialPrefixIP = ToUInt16(dosHeader.e_ip);
                    Img_DOS_InitialCodeSeg = ToUInt16(dosHeader.e_cs);
                    Img_DOS_OffsetToRelocTable = ToUInt16(dosHeader.e_lfarlc);
                    Img_DOS_OverlayNumber = ToUInt16(dosHeader.e_ovno);
                    Img_DOS_OemIdentifier = ToUInt16(dosHeader.e_oemid);
                    Img_DOS_OemInformation = ToUInt16(dosHeader.e_oeminfo);
                    Img_DOS_AddressPE = ToUInt32(dosHeader.e_lfanew);

                    // File Header parsing
                    var fileHeader = pe.ImageNtHeaders.FileHeader;
                    // The resolver's text is kept as the machine name, while the raw value is
                    // stored separately for the report's own conversion.
                    Img_PE_FH_MachineName = Utility.ResolveTargetMachine(fileHeader.Machine);
                    Img_PE_FH_Machine = fileHeader.Machine;
                    Img_PE_FH_SectionCount = ToUInt16(fileHeader.NumberOfSections);
                    Img_PE_FH_TimeDateStamp = ToUInt32(fileHeader.TimeDateStamp);
                    Img_PE_FH_SymbolTablePtr = ToUInt32(fileHeader.PointerToSymbolTable);
                    Img_PE_FH_SymCount = ToUInt32(fileHeader.NumberOfSymbols);
                    Img_PE_FH_OptHeaderSize = ToUInt16(fileHeader.SizeOfOptionalHeader);
                    Img_PE_FH_Chars = ToUInt16(fileHeader.Characteristics);

                    // The resolver's result is turned into text and split on commas. Each piece is
                    // parsed with Convert.ToBoolean, which accepts only True or False text,
                    // ignoring case and surrounding whitespace, so any other piece throws and
                    // fails the whole extraction. The length checks leave flags false when fewer
                    // pieces exist, and pieces past the thirteenth are ignored.
                    var chars = Utility.ResolveFileCharacteristics(fileHeader.Characteristics).ToString();
                    if (chars != null)
                    {
                        var parts = chars.Split(',');
                        if (parts.Length > 0) Img_PE_Character_IMAGE_FILE_RELOCS_STRIPPED = Convert.ToBoolean(parts[0]);
                        if (parts.Length > 1) Img_PE_Character_IMAGE_FILE_EXECUTABLE_IMAGE = Convert.ToBoolean(parts[1]);
                        if (parts.Length > 2) Img_PE_Character_IMAGE_FILE_LINE_NUMS_STRIPPED = Convert.ToBoolean(parts[2]);
                        if (parts.Length > 3) Img_PE_Character_IMAGE_FILE_LOCAL_SYMS_STRIPPED = Convert.ToBoolean(parts[3]);
                        if (parts.Length > 4) Img_PE_Character_IMAGE_FILE_AGGRESSIVE_WS_TRIM = Convert.ToBoolean(parts[4]);
                        if (parts.Length > 5) Img_PE_Character_IMAGE_FILE_LARGE_ADDRESS_AWARE = Convert.ToBoolean(parts[5]);
                        if (parts.Length > 6) Img_PE_Character_IMAGE_FILE_BYTES_REVERSED_LO = Convert.ToBoolean(parts[6]);
                        if (parts.Length > 7) Img_PE_Character_IMAGE_FILE_32BIT_MACHINE = Convert.ToBoolean(parts[7]);
                        if (parts.Length > 8) Img_PE_Character_IMAGE_FILE_DEBUG_STRIPPED = Convert.ToBoolean(parts[8]);
                        if (parts.Length > 9) Img_PE_Character_IMAGE_FILE_REMOVABLE_RUN_FROM_SWAP = Convert.ToBoolean(parts[9]);
                        if (parts.Length > 10) Img_PE_Character_IMAGE_FILE_NET_RUN_FROM_SWAP = Convert.ToBoolean(parts[10]);
                        if (parts.Length > 11) Img_PE_Character_IMAGE_FILE_SYSTEM = Convert.ToBoolean(parts[11]);
                        if (parts.Length > 12) Img_PE_Character_IMAGE_FILE_DLL = Convert.ToBoolean(parts[12]);
                    }

                    // Debug Directory parsing
                    var debugDir = pe.ImageDebugDirectory;
                    // A null directory leaves all debug fields zero. A throwing read sets all five
                    // to uint.MaxValue together rather than keeping a partial set.
                    if (debugDir != null)
                    {
                        try
                        {
                            Img_DEBUG_TimeDateStamp = ToUInt32(debugDir.TimeDateStamp);
                            Img_DEBUG_Format = ToUInt32(debugDir.Type);
                            Img_DEBUG_SizeOfData = ToUInt32(debugDir.SizeOfData);
                            Img_DEBUG_AddressOfRawData = ToUInt32(debugDir.AddressOfRawData);
                            Img_DEBUG_PointerToRawData = ToUInt32(debugDir.PointerToRawData);
                        }
                        catch (Exception)
                        {
                            Img_DEBUG_TimeDateStamp = uint.MaxValue;
                            Img_DEBUG_Format = uint.MaxValue;
                            Img_DEBUG_SizeOfData = uint.MaxValue;
                            Img_DEBUG_AddressOfRawData = uint.MaxValue;
                            Img_DEBUG_PointerToRawData = uint.MaxValue;
                            exceptionErrorCount++;
                        }
                    }

                    // Section headers and entropy
                    if (fileHeader.NumberOfSections > 0)
                    {
                        // Slots are filled only when the file header declares at least one
                        // section, and the loop then walks the parsed header array by its own
                        // length. SectionCounter is the 1-based slot number and moves in step with
                        // i, so slot n holds header n-1.
                        int SectionCounter = 1;
                        var sections = pe.ImageSectionHeaders;
                        for (int i = 0; i < sections.Length; i++)
                        {
                            var header = sections[i];
                            if (SectionCounter == 1)
                            {
                                Img_PE_OPT_VirtualAddress_First_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_First_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_First_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_First_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_First_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                // Entropy covers SizeOfRawData bytes from PointerToRawData,
                                // clipped by CalculateEntropy to the buffer end. A pointer at or
                                // past the end, or a zero raw size, gives 0 and counts an error.
                                // Rounding to two places matches the "0.00" format the report
                                // uses.
                                Img_PE_OPT_VirtualAddress_First_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 2)
                            {
                                Img_PE_OPT_VirtualAddress_Second_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Second_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Second_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Second_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Second_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Second_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 3)
                            {
                                Img_PE_OPT_VirtualAddress_Third_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Third_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Third_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Third_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Third_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Third_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 4)
                            {
                                Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 5)
                            {
                                Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 6)
                            {
                                Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 7)
                            {
                                Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 8)
                            {
                                Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 9)
                            {
                                Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 10)
                            {
                                Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }
                            else if (SectionCounter == 11)
                            {
                                Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Size = ToUInt32(header.VirtualSize);
                                Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Address = ToUInt32(header.VirtualAddress);
                                Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Size2 = ToUInt32(header.SizeOfRawData);
                                Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Address2 = ToUInt32(header.PhysicalAddress);
                                Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Characteristics = ToUInt32(header.Characteristics);
                                Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, header.PointerToRawData, header.SizeOfRawData), 2);
                            }

                            // The loop stops after the eleventh header because there are only
                            // eleven slots. Later headers still feed the overlay offset and string
                            // extraction, which read the header array on their own.
                            if (SectionCounter == 11)
                            {
                                break;
                            }

                            SectionCounter++;
                        }

                        // The overlay starts right after the last header in array order, which is
                        // not necessarily the one with the highest raw offset. Example: a
                        // 10000-byte buffer whose last header has PointerToRawData 1024 and
                        // SizeOfRawData 8000 gives offset 9024 and an overlay of 976 bytes. Last
                        // throws on an empty header array, and the outer catch then fails the
                        // whole extraction.
                        var lastSection = pe.ImageSectionHeaders.Last<IMAGE_SECTION_HEADER>();
                        try
                        {
                            Img_PE_Overlay_Offset = lastSection.PointerToRawData + lastSection.SizeOfRawData;
                        }
                        catch (Exception)
                        {
                            Img_PE_Overlay_Offset = uint.MaxValue;
                            exceptionErrorCount++;
                        }

                        try
                        {
                            Img_PE_Overlay_Size = (ulong)pe.Buff.Length - Img_PE_Overlay_Offset;
                        }
                        catch (Exception)
                        {
                            Img_PE_Overlay_Size = ulong.MaxValue;
                            exceptionErrorCount++;
                        }

                        // Entropy is computed only when bytes remain after the offset. Passing
                        // uint.MaxValue as the size tells CalculateEntropy to take everything up
                        // to the end of the buffer.
                        if (Img_PE_Overlay_Size > 0x0)
                        {
                            try
                            {
                                Img_PE_Overlay_Entropy = (float)Math.Round(CalculateEntropy(pe.Buff, Img_PE_Overlay_Offset, uint.MaxValue), 2);
                            }
                            catch (Exception)
                            {
                                Img_PE_Overlay_Entropy = 10;
                                exceptionErrorCount++;
                            }
                        }
                    }

                    // Strings from the section data
                    if (AnalysisType > 0)
                    {
                        // Strings are gathered only for positive analysis types; otherwise
                        // ExtractedStrings keeps its empty initial list.
                        ExtractedStrings = ExtractStrings(pe);
                    }

                    var optHeader = pe.ImageNtHeaders.OptionalHeader;

                    // The header may declare any number of directory entries. Capping at 16 keeps
                    // the index inside the sixteen cases of the switch, and a header that declares
                    // fewer leaves the rest at zero. Example: NumberOfRvaAndSizes of 10 fills the
                    // entries from export through TLS, indices 0 to 9, only.
                    uint DirectoryCount = Math.Min(16u, pe.ImageNtHeaders.OptionalHeader.NumberOfRvaAndSizes);
                    for (int index = 0; index < DirectoryCount; index++)
                    {
                        switch (index)
                        {
                            case 0:
                                Img_PE_OPT_DataDirectory_Export_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_Export_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 1:
                                Img_PE_OPT_DataDirectory_Import_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_Import_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 2:
                                Img_PE_OPT_DataDirectory_Resource_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_Resource_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 3:
                                Img_PE_OPT_DataDirectory_Exception_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_Exception_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 4:
                                Img_PE_OPT_DataDirectory_Security_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_Security_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 5:
                                Img_PE_OPT_DataDirectory_BaseRelocationTable_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_BaseRelocationTable_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 6:
                                Img_PE_OPT_DataDirectory_Debug_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_Debug_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 7:
                                Img_PE_OPT_DataDirectory_Architecture_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_Architecture_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 8:
                                Img_PE_OPT_DataDirectory_GlobalPtr_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_GlobalPtr_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 9:
                                Img_PE_OPT_DataDirectory_TLSTable_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_TLSTable_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 10:
                                Img_PE_OPT_DataDirectory_LoadConfigTable_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_LoadConfigTable_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 11:
                                Img_PE_OPT_DataDirectory_BoundImport_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_BoundImport_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 12:
                                Img_PE_OPT_DataDirectory_IAT_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_IAT_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 13:
                                Img_PE_OPT_DataDirectory_DelayImportDescriptor_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_DelayImportDescriptor_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 14:
                                Img_PE_OPT_DataDirectory_CLRRuntimeHeader_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_CLRRuntimeHeader_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                            case 15:
                                Img_PE_OPT_DataDirectory_Reserved_RVA = ToUInt32(optHeader.DataDirectory[index].VirtualAddress);
                                Img_PE_OPT_DataDirectory_Reserved_Size = ToUInt32(optHeader.DataDirectory[index].Size);
                                break;
                        }
                    }

                    // Scalars are copied straight from the optional header. The linker versions
                    // are single bytes and are assigned without a range helper.
                    Img_PE_OPT_Magic = ToUInt16(optHeader.Magic);
                    Img_PE_OPT_MajorLinkerVersion = optHeader.MajorLinkerVersion;
                    Img_PE_OPT_MinorLinkerVersion = optHeader.MinorLinkerVersion;
                    Img_PE_OPT_SizeOfInitializedData = ToUInt32(optHeader.SizeOfInitializedData);
                    Img_PE_OPT_SizeOfUninitializedData = ToUInt32(optHeader.SizeOfUninitializedData);
                    Img_PE_OPT_AddressOfEntryPoint = ToUInt32(optHeader.AddressOfEntryPoint);
                    Img_PE_OPT_BaseOfData = ToUInt32(optHeader.BaseOfData);
                    Img_PE_OPT_ImageBase = ToUInt64(optHeader.ImageBase);
                    Img_PE_OPT_MajorOSVersion = ToUInt16(optHeader.MajorOperatingSystemVersion);
                    Img_PE_OPT_MinorOSVersion = ToUInt16(optHeader.MinorOperatingSystemVersion);
                    Img_PE_OPT_MajorImageVersion = ToUInt16(optHeader.MajorImageVersion);
                    Img_PE_OPT_MinorImageVersion = ToUInt16(optHeader.MinorImageVersion);
                    Img_PE_OPT_SizeOfImage = ToUInt32(optHeader.SizeOfImage);
                    Img_PE_OPT_SizeOfHeaders = ToUInt32(optHeader.SizeOfHeaders);
                    Img_PE_OPT_CheckSum = ToUInt32(optHeader.CheckSum);
                    Img_PE_OPT_Subsystem = ToUInt16(optHeader.Subsystem);
                    Img_PE_OPT_DllCharacteristics = ToUInt16(optHeader.DllCharacteristics);
                    Img_PE_OPT_SizeOfStackReserve = ToUInt64(optHeader.SizeOfStackReserve);
                    Img_PE_OPT_SizeOfStackCommit = ToUInt64(optHeader.SizeOfStackCommit);
                    Img_PE_OPT_NumberOfRvaAndSizes = ToUInt32(optHeader.NumberOfRvaAndSizes);
                    // The named tables are read here without the NumberOfRvaAndSizes cap used in
                    // the index loop; these are the directory values the report prints.
                    Img_PE_OPT_ExportTable_Size = ToUInt32(optHeader.ExportTable.Size);
                    Img_PE_OPT_ExportTable_VirtualAddress = ToUInt32(optHeader.ExportTable.VirtualAddress);
                    Img_PE_OPT_ImportTable_Size = ToUInt32(optHeader.ImportTable.Size);
                    Img_PE_OPT_ImportTable_VirtualAddress = ToUInt32(optHeader.ImportTable.VirtualAddress);
                    Img_PE_OPT_ResourceTable_Size = ToUInt32(optHeader.ResourceTable.Size);
                    Img_PE_OPT_ResourceTable_VirtualAddress = ToUInt32(optHeader.ResourceTable.VirtualAddress);
                    Img_PE_OPT_ExceptionTable_Size = ToUInt32(optHeader.ExceptionTable.Size);
                    Img_PE_OPT_ExceptionTable_VirtualAddress = ToUInt32(optHeader.ExceptionTable.VirtualAddress);
                    Img_PE_OPT_CertificateTable_Size = ToUInt32(optHeader.CertificateTable.Size);
                    Img_PE_OPT_CertificateTable_VirtualAddress = ToUInt32(optHeader.CertificateTable.VirtualAddress);
                    Img_PE_OPT_BaseRelocationTable_Size = ToUInt32(optHeader.BaseRelocationTable.Size);
                    Img_PE_OPT_BaseRelocationTable_VirtualAddress = ToUInt32(optHeader.BaseRelocationTable.VirtualAddress);
                    Img_PE_OPT_Debug_Size = ToUInt32(optHeader.Debug.Size);
                    Img_PE_OPT_Debug_VirtualAddress = ToUInt32(optHeader.Debug.VirtualAddress);
                    Img_PE_OPT_TLSTable_Size = ToUInt32(optHeader.TLSTable.Size);
                    Img_PE_OPT_TLSTable_VirtualAddress = ToUInt32(optHeader.TLSTable.VirtualAddress);
                    Img_PE_OPT_LoadConfigTable_Size = ToUInt32(optHeader.LoadConfigTable.Size);
                    Img_PE_OPT_LoadConfigTable_VirtualAddress = ToUInt32(optHeader.LoadConfigTable.VirtualAddress);
                    Img_PE_OPT_BoundImport_Size = ToUInt32(optHeader.BoundImport.Size);
                    Img_PE_OPT_BoundImport_VirtualAddress = ToUInt32(optHeader.BoundImport.VirtualAddress);
                    Img_PE_OPT_IAT_Size = ToUInt32(optHeader.IAT.Size);
                    Img_PE_OPT_IAT_VirtualAddress = ToUInt32(optHeader.IAT.VirtualAddress);
                    Img_PE_OPT_DelayImportDescriptor_Size = ToUInt32(optHeader.DelayImportDescriptor.Size);
                    Img_PE_OPT_DelayImportDescriptor_VirtualAddress = ToUInt32(optHeader.DelayImportDescriptor.VirtualAddress);
                    Img_PE_OPT_CLRRuntimeHeader_Size = ToUInt32(optHeader.CLRRuntimeHeader.Size);
                    Img_PE_OPT_CLRRuntimeHeader_VirtualAddress = ToUInt32(optHeader.CLRRuntimeHeader.VirtualAddress);
                    Img_PE_OPT_Reserved_Size = ToUInt32(optHeader.Reserved.Size);
                    Img_PE_OPT_Reserved_VirtualAddress = ToUInt32(optHeader.Reserved.VirtualAddress);

                    // Import analysis
                    if (pe.ImportedFunctions != null)
                    {
                        // Import scoring runs only when the parser returns an import list.
                        // Otherwise the count, percentage and readable list stay zero or empty,
                        // and the empty hash later prints as a colon. The weight table compares
                        // names ignoring case but needs whole-name matches, so a suffixed name
                        // such as CreateFileA does not hit CreateFile. A duplicate key, even one
                        // that differs only in case, would make the initializer throw and fail the
                        // extraction. The 72 weights sum to 5415.
                        ImphashString = pe.ImpHash;

                        // Add common malicious import score
                        var knownImports = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase)
                        {
                            { "OpenProcess", 90 },
                            { "CreateRemoteThread", 95 },
                            { "VirtualAllocEx", 98 },
                            { "WriteProcessMemory", 85 },
                            { "GetProcAddress", 100 },
                            { "LoadLibraryA", 80 },
                            { "LoadLibraryW", 90 },
                            { "LoadLibraryExA", 90 },
                            { "LoadLibraryExW", 98 },
                            { "SetWindowsHookEx", 88 },
                            { "URLDownloadToFile", 80 },
                            { "URLDownloadToCacheFile", 80 },
                            { "InternetConnect", 96 },
                            { "HttpOpenRequest", 40 },
                            { "HttpSendRequest", 70 },
                            { "WinExec", 70 },
                            { "ShellExecute", 60 },
                            { "LdrLoadDll", 60 },
                            { "NtCreateThreadEx", 90 },
                            { "ZwCreateThreadEx", 75 },
                            { "CreateFile", 60 },
                            { "OpenFile", 60 },
                            { "ReadFile", 95 },
                            { "WriteFile", 95 },
                            { "CopyFile", 85 },
                            { "MoveFile", 85 },
                            { "DeleteFile", 85 },
                            { "CreateDirectory", 95 },
                            { "RemoveDirectory", 95 },
                            { "CreateProcess", 90 },
                            { "TerminateProcess", 90 },
                            { "Fork", 60 },
                            { "ExecuteFile", 60 },
                            { "GetWindowsDirectory", 80 },
                            { "GetSystemDirectory", 50 },
                            { "GetTempPath", 65 },
                            { "GetEnvironmentVariable", 65 },
                            { "SetEnvironmentVariable", 75 },
                            { "GetCurrentProcess", 75 },
                            { "GetCurrentThread", 70 },
                            { "SleepEx", 70 },
                            { "Sleep", 70 },
                            { "QueryServiceStatus", 70 },
                            { "OpenSCManager", 70 },
                            { "ControlService", 80 },
                            { "GetComputerName", 85 },
                            { "GetUserName", 70 },
                            { "GetVolumeInformation", 70 },
                            { "CreateFileMapping", 60 },
                            { "MapViewOfFile", 60 },
                            { "UnmapViewOfFile", 65 },
                            { "RegCreateKeyEx", 65 },
                            { "RegOpenKeyEx", 65 },
                            { "RegSetValueEx", 65 },
                            { "RegQueryValueEx", 65 },
                            { "RegDeleteKeyEx", 65 },
                            { "RegFlushKey", 65 },
                            { "RegCloseKey", 65 },
                            { "RegLoadKey", 79 },
                            { "RegUnLoadKey", 88 },
                            { "RegGetKeySecurity", 88 },
                            { "RegSetKeySecurity", 70 },
                            { "WriteMemory", 70 },
                            { "WriteMemoryEx", 60 },
                            { "ReadMemory", 60 },
                            { "ReadMemoryEx", 90 },
                            { "memmove", 90 },
                            { "memcpy", 60 },
                            { "memset", 60 },
                            { "SetCurrentDirectory", 60 },
                            { "SetDllDirectory", 60 },
                            { "GetDriveNames", 85 }
                        };

                        // The denominator is the sum of every weight, so the percentage measures
                        // matched weight against the whole table, not against the file's own
                        // import count. Example: importing only GetProcAddress (100) and Sleep
                        // (70) gives 170 / 5415 × 100 ≈ 3.14%. A name that appears several times
                        // in the list adds its weight each time.
                        var totalImportScore = knownImports.Values.Sum();
                        long matchedImportScore = 0;

                        foreach (var import in pe.ImportedFunctions)
                        {
                            var name = import?.Name;
                            // Null entries and entries without a name are skipped completely and
                            // do not count toward Img_PE_ImpHash_Count.
                            if (name == null)
                            {
                                continue;
                            }

                            Img_PE_ImpHash_Count++;

                            // Readability decides only whether the name is listed in the report;
                            // the score below uses every named import.
                            if (Utilities.IsLikelyHumanReadable(name))
                            {
                                ReadableStringsList.Add(name);
                            }

                            long score;
                            if (knownImports.TryGetValue(name, out score))
                            {
                                matchedImportScore += score;
                            }
                        }

                        // Guards the division; with the fixed table above the total is always
                        // positive.
                        if (totalImportScore > 0)
                        {
                            Img_PE_ImpHash_Percent = ((double)matchedImportScore / (double)totalImportScore) * 100.0;
                        }
                    }

                    // Export analysis
                    if (pe.ExportedFunctions != null)
                    {
                        // Exports are counted the same way as imports, but only readable names are
                        // kept for the report's export block.
                        foreach (var export in pe.ExportedFunctions)
                        {
                            var name = export?.Name;
                            if (name == null)
                            {
                                continue;
                            }

                            Img_PE_ExpHash_Count++;

                            if (Utilities.IsLikelyHumanReadable(name))
                            {
                                ExportedFunctions.Add(name);
                            }
                        }
                    }

                    // ExtractResources sets a first value. A null resource directory then forces
                    // "No", replacing the "Empty" that ExtractResources returns in that case, and
                    // a path ending in .dll, compared after lowering, forces "DLL". The last rule
                    // that matches wins, so a DLL always reports "DLL" whatever its resources
                    // hold.
                    var resourceDirectory = pe.ImageResourceDirectory;

                    ResourceInfo = ExtractResources(pe);
                    if (resourceDirectory == null)
                    {
                        ResourceInfo = "No";
                    }

                    if (FilePath.ToLower().EndsWith(".dll"))
                    {
                        ResourceInfo = "DLL";
                    }

                    // Delay import descriptor
                    var imports = pe.ImageDelayImportDescriptor;
                    // A present descriptor is copied field by field. All six fields become
                    // uint.MaxValue together when any read throws.
                    if (imports != null)
                    {
                        try
                        {
                            Img_DelayImport_Attributes = ToUInt32(imports.grAttr);
                            Img_DelayImport_Name = ToUInt32(imports.szName);
                            Img_DelayImport_ModuleHandle = ToUInt32(imports.phmod);
                            Img_DelayImport_IAT = ToUInt32(imports.pIAT);
                            Img_DelayImport_INT = ToUInt32(imports.pINT);
                            Img_DelayImport_BoundIAT = ToUInt32(imports.pBoundIAT);
                        }
                        catch (Exception)
                        {
                            Img_DelayImport_Attributes = uint.MaxValue;
                            Img_DelayImport_Name = uint.MaxValue;
                            Img_DelayImport_ModuleHandle = uint.MaxValue;
                            Img_DelayImport_IAT = uint.MaxValue;
                            Img_DelayImport_INT = uint.MaxValue;
                            Img_DelayImport_BoundIAT = uint.MaxValue;
                            exceptionErrorCount += 1;
                        }
                    }

                    // A present TLS directory is copied into ulong fields. The callback address is
                    // stored as a number, and no callbacks are followed.
                    var tlsRawData = pe.ImageTlsDirectory;
                    if (tlsRawData != null)
                    {
                        try
                        {
                            Img_TLS_StartAddressOfRawData = ToUInt64(tlsRawData.StartAddressOfRawData);
                            Img_TLS_EndAddressOfRawData = ToUInt64(tlsRawData.EndAddressOfRawData);
                            Img_TLS_AddressOfIndex = ToUInt64(tlsRawData.AddressOfIndex);
                            Img_TLS_AddressOfCallBacks = ToUInt64(tlsRawData.AddressOfCallBacks);
                        }
                        catch (Exception)
                        {
                            Img_TLS_StartAddressOfRawData = ulong.MaxValue;
                            Img_TLS_EndAddressOfRawData = ulong.MaxValue;
                            Img_TLS_AddressOfIndex = ulong.MaxValue;
                            Img_TLS_AddressOfCallBacks = ulong.MaxValue;
                            exceptionErrorCount += 1;
                        }
                    }

                    // A present load-config directory is copied into the fields. On any exception
                    // every field becomes its type's maximum together, and the error count rises
                    // once.
                    var snapshot = pe.ImageLoadConfigDirectory;
                    if (snapshot != null)
                    {
                        try
                        {
                            Img_LoadConfig_Size = ToUInt32(snapshot.Size);
                            Img_LoadConfig_SecurityCookie = ToUInt64(snapshot.SecurityCookie);
                            Img_LoadConfig_SEHandlerTable = ToUInt64(snapshot.SEHandlerTable);
                            Img_LoadConfig_SEHandlerCount = ToUInt64(snapshot.SEHandlerCount);
                            Img_LoadConfig_GuardCFCheckFunctionPointer = ToUInt64(snapshot.GuardCFCheckFunctionPointer);
                            Img_LoadConfig_Reserved2 = ToUInt64(snapshot.Reserved2);
                            Img_LoadConfig_GuardCFFunctionTable = ToUInt64(snapshot.GuardCFFunctionTable);
                            Img_LoadConfig_GuardCFFunctionCount = ToUInt64(snapshot.GuardCFFunctionCount);
                            Img_LoadConfig_GuardFlags = ToUInt32(snapshot.GuardFlags);
                        }
                        catch (Exception)
                        {
                            Img_LoadConfig_Size = uint.MaxValue;
                            Img_LoadConfig_SecurityCookie = ulong.MaxValue;
                            Img_LoadConfig_SEHandlerTable = ulong.MaxValue;
                            Img_LoadConfig_SEHandlerCount = ulong.MaxValue;
                            Img_LoadConfig_GuardCFCheckFunctionPointer = ulong.MaxValue;
                            Img_LoadConfig_Reserved2 = ulong.MaxValue;
                            Img_LoadConfig_GuardCFFunctionTable = ulong.MaxValue;
                            Img_LoadConfig_GuardCFFunctionCount = ulong.MaxValue;
                            Img_LoadConfig_GuardFlags = uint.MaxValue;
                            exceptionErrorCount += 1;
                        }
                    }

                    // Version info extraction
                    var versionInfo = FileVersionInfo.GetVersionInfo(FilePath);
                    // FileVersionInfo opens the file again by path, so a file removed after
                    // parsing makes it throw and fails the extraction. Each non-null property
                    // replaces its "No" default and adds one to VersionInfoCount.
                    if (versionInfo.FileDescription != null)
                    {
                        Img_PE_FileDescription = versionInfo.FileDescription;
                        VersionInfoCount++;
                    }

                    if (versionInfo.FileVersion != null)
                    {
                        Img_PE_FileVersion = versionInfo.FileVersion;
                        VersionInfoCount++;
                    }

                    if (versionInfo.ProductName != null)
                    {
                        Img_PE_ProductName = versionInfo.ProductName;
                        VersionInfoCount++;
                    }

                    if (versionInfo.ProductVersion != null)
                    {
                        Img_PE_ProductVersion = versionInfo.ProductVersion;
                        VersionInfoCount++;
                    }

                    if (versionInfo.LegalCopyright != null)
                    {
                        Img_PE_LegalCopyright = versionInfo.LegalCopyright;
                        VersionInfoCount++;
                    }

                    if (versionInfo.Language != null)
                    {
                        Img_PE_Language = versionInfo.Language;
                        VersionInfoCount++;
                    }

                    if (versionInfo.OriginalFilename != null)
                    {
                        Img_PE_OriginalFilename = versionInfo.OriginalFilename;
                        VersionInfoCount++;
                    }

                    // The report is built while the image is still open, after every field above
                    // has been set.
                    ResultFormat();

                    mre.Set();
                }

                return true;
            }
            catch (Exception)
            {
                mre.Set();
                return false;
            }
        }

        /// <summary>
        /// Turns the fields into a fixed sequence of lines: a header block, a long run of value
        /// lines in a set order, the readable import names plus managed imports for images with a
        /// CLI header, the export block, and, for positive analysis types, a sample of extracted
        /// strings. Lines carry no keys beyond their literal prefixes, so inserting, removing or
        /// reordering one shifts the position of every later line.
        /// </summary>
        private void ResultFormat()
        {
            // Build the report lines.
            var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            // Removes the user profile path wherever it occurs, case-sensitively, so a file under
            // the profile prints relative to it: C:\Users\name\Downloads\a.exe becomes
            // \Downloads\a.exe.
            var trimmedPath = FilePath.Replace(userProfile, "");

            if (string.IsNullOrEmpty(ImphashString))
            {
                ImphashString = ":";
            }

            AnalysisResult = new List<string>();
            // Numbers use patterns such as "0.00" and "0x{0:x}" (lowercase hex without padding),
            // but the current culture still chooses the decimal separator. Magic 0x10B prints as
            // PE32 and 0x20B as PE+, and any other value gives an empty label. The timestamp is
            // converted from Unix seconds by ConvertHexTimeToReadableString.
            AnalysisResult.AddRange(new List<string>
            {
                "# :\n",
                "",
                " :" + trimmedPath,
                " :" + Path.GetExtension(FilePath).ToLower(),
                " Md5:" + FileHash,
                " " + FileSize.ToString() + " bytes",
                "",
                " ",
                "",
                " " + ConvertMachineTypeToString(Img_PE_FH_Machine) + string.Format("(0x{0:x})", Img_PE_FH_Machine),
                " " + (Img_PE_OPT_Magic == 0x10B ? ("PE32 (32 bit)") : (Img_PE_OPT_Magic == 0x20B ? ("PE+ (64 bit)") : (""))),
                " " + Img_PE_ImpHash_Percent.ToString("0.00") + "%",
                " " + Img_PE_Overlay_Entropy.ToString("0.00"),
                " " + string.Format("0x{0:x}", Img_PE_OPT_IAT_VirtualAddress),
                " " + ImphashString,
                " " + Img_PE_ImpHash_Count.ToString(),
                " " + Img_PE_OPT_VirtualAddress_First_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Second_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Third_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Entropy.ToString("0.00"),
                " " + Img_PE_Overlay_Size.ToString(),
                " " + Img_PE_ImpHash_Total_Count.ToString(),
                " " + Img_DEBUG_SizeOfData.ToString(),
                " " + Img_IsDynamicBase.ToString(),
                " " + Img_IsNxCompat.ToString(),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_First_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Second_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Third_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Characteristics),
                " " + string.Format("0x{0:x}", Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Characteristics),
                " " + Img_PE_OPT_Debug_Size.ToString(),
                " " + string.Format("0x{0:x}", Img_DEBUG_Format),
                " " + string.Format("0x{0:x}", Img_PE_OPT_AddressOfEntryPoint),
                " " + string.Format("0x{0:x}", Img_PE_OPT_DllCharacteristics),
                " " + Img_PE_OPT_ImportTable_Size.ToString(),
                " " + ResourceInfo,
                " " + string.Format("0x{0:x}", Img_PE_OPT_Debug_VirtualAddress),
                " " + Img_PE_OPT_CertificateTable_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_First_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_First_Raw_Section_Size2.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Second_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Second_Raw_Section_Size2.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Third_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Third_Raw_Section_Size2.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Fourth_Raw_Section_Size2.ToString(),
                " " + string.Format("0x{0:x}", Img_PE_OPT_ImportTable_VirtualAddress),
                " " + Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Fifth_Raw_Section_Size2.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Sixth_Raw_Section_Size2.ToString(),
                " " + Img_HasSig.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Seventh_Raw_Section_Size2.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Eighth_Raw_Section_Size2.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Ninth_Raw_Section_Size2.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Tenth_Raw_Section_Size2.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Size.ToString(),
                " " + Img_PE_OPT_VirtualAddress_Eleventh_Raw_Section_Size2.ToString(),
                " " + Img_PE_OPT_ResourceTable_Size.ToString(),
                " " + ConvertHexTimeToReadableString(Img_PE_FH_TimeDateStamp),
                " " + FileSize.ToString(),
                " " + Img_PE_OPT_TLSTable_Size.ToString(),
                " " + Img_LoadConfig_Size.ToString(),
                " " + Img_PE_FH_SectionCount.ToString(),
                " " + Img_PE_OPT_ExceptionTable_Size.ToString(),
                " " + Img_PE_OPT_BaseRelocationTable_Size.ToString(),
                " " + Img_PE_OPT_ExportTable_Size.ToString(),
                " " + Img_PE_ExpHash_Count.ToString(),
                " " + string.Format("0x{0:x}", Img_PE_OPT_ResourceTable_VirtualAddress),
                " " + string.Format("0x{0:x}", Img_PE_OPT_ExportTable_VirtualAddress),
                " " + string.Format("0x{0:x}", Img_PE_OPT_TLSTable_VirtualAddress),
                " " + string.Format("0x{0:x}", Img_PE_FH_Chars),
                " " + Img_PE_Character_IMAGE_FILE_SYSTEM.ToString(),
                " " + Img_PE_OPT_SizeOfImage.ToString(),
                " " + string.Format("0x{0:x}", Img_LoadConfig_GuardFlags),
                " " + Img_PE_OPT_SizeOfHeaders.ToString(),
                " " + VersionInfoCount.ToString(),
                " C:" + Img_PE_FileDescription,
                " " + Img_PE_OriginalFilename,
                " " + Img_PE_ProductName,
                " " + Img_PE_LegalCopyright,
                " " + Img_PE_Language,
                " " + Img_PE_OPT_CLRRuntimeHeader_Size.ToString(),
                " " + string.Format("0x{0:x}", Img_PE_OPT_CheckSum),
                " " + ConvertSubsystemToString(Img_PE_OPT_Subsystem),
                " " + string.Format("0x{0:x}", Img_PE_OPT_ImageBase),
                " " + Img_PE_OPT_MajorImageVersion.ToString(),
                " " + Img_PE_OPT_MinorImageVersion.ToString(),
                " " + Img_PE_OPT_MajorLinkerVersion.ToString(),
                " " + Img_PE_OPT_MinorLinkerVersion.ToString(),
                "",
                " ",
                ""
            });

            // Marks where the import block starts, so an empty block can be detected once both
            // import sources have been appended.
            int headerCount = AnalysisResult.Count;

            if (ReadableStringsList.Count > 0)
            {
                foreach (string readableItem in ReadableStringsList)
                {
                    AnalysisResult.Add(readableItem);
                }
            }
            // 0x48 is 72, the size of the CLI header that managed images point to through this
            // directory. Only then are the names from GetDotNetImports, which is given the file
            // path, appended after the native ones.
            if (Img_PE_OPT_CLRRuntimeHeader_Size == 0x48)
            {
                foreach (string item in GetDotNetImports.GetImports(FilePath))
                {
                    AnalysisResult.Add(item);
                }
            }

            // A single-space line stands in when neither import source added anything, so the
            // block is never empty.
            if (AnalysisResult.Count == headerCount)
            {
                AnalysisResult.Add(" ");
            }

            AnalysisResult.Add("");
            AnalysisResult.Add(" ");
            AnalysisResult.Add("");

            // Keywords of exports worth highlighting
            string[] InterestingExportKeywords =
            {
                "Plugin", "Init", "Command", "Config", "PluginInfo", "Initialize", "DllInstall", "Start", "Receive", "Execute",
                "Request", "EnableDLL", "Transport", "Callback", "Trigger", "GetIRQL", "GetLineCount", "GetLineWindow", "GetVault",
                "ReflectiveLoader", "Port", "Gate", "Payload", "StartW", "CommandLineToArgv", "HttpExtensionProc", "GetExtensionVersion",
                "Access"
            };

            // The heading count is ExportedFunctions.Count, the readable exports, which can be
            // lower than Img_PE_ExpHash_Count.
            if (ExportedFunctions.Count > 0)
            {
                AnalysisResult.Add(string.Format("## ({0})", ExportedFunctions.Count));
                AnalysisResult.Add("");

                // At most the first 500 readable exports are listed, each cut to 180 characters by
                // SanitizeExportName. Blank results are dropped, so fewer than 500 lines can
                // appear.
                foreach (var exp in ExportedFunctions.Take(500))
                {
                    var formatted = SanitizeExportName(exp);
                    if (!string.IsNullOrWhiteSpace(formatted))
                    {
                        AnalysisResult.Add(formatted);
                    }
                }

                // Above 500 exports, notice lines give the limit and the number left over, Count -
                // 500, for example 120 for 620 exports. The leftovers are then searched for
                // keywords.
                if (ExportedFunctions.Count > 500)
                {
                    AnalysisResult.Add("");
                    AnalysisResult.Add(string.Format(" {0}", 500));
                    AnalysisResult.Add(string.Format(" ... {0} ", ExportedFunctions.Count - 500));
                    AnalysisResult.Add("```");

                    // Works on the exports after the first 500 only. It drops blanks, keeps names
                    // containing any keyword ignoring case (MyInitRoutine matches Init), sanitizes
                    // them, removes case-insensitive duplicates keeping the first, and stops at
                    // 100.
                    var malwareFriendly = ExportedFunctions
                        .Skip(500)
                        .Where(e => !string.IsNullOrWhiteSpace(e))
                        .Where(e => InterestingExportKeywords.Any(k => e.IndexOf(k, StringComparison.OrdinalIgnoreCase) >= 0))
                        .Select(e => SanitizeExportName(e))
                        .Where(e => !string.IsNullOrWhiteSpace(e))
                        .Distinct(StringComparer.OrdinalIgnoreCase)
                        .Take(100)
                        .ToList();

                    if (malwareFriendly.Count > 0)
                    {
                        AnalysisResult.Add("");
                        AnalysisResult.Add("### Highlighted exports");
                        AnalysisResult.Add(string.Format("## ({0})", malwareFriendly.Count));
                        foreach (var exp in malwareFriendly)
                        {
                            AnalysisResult.Add(exp);
                        }
                    }
                }
            }
            else
            {
                // A single-space line marks an empty export block.
                AnalysisResult.Add(" ");
            }

            AnalysisResult.Add("");

            // Non-positive analysis types end the report here, without the fenced string sample.
            if (AnalysisType <= 0)
            {
                return;
            }

            // Positive types open a fenced block and append a sample. Type 1 keeps up to 100 and
            // type 2 up to 500 extracted strings, each at edit distance 5 or more from every
            // string already kept; other positive types add only the surrounding lines.
            AnalysisResult.Add("```");
            AnalysisResult.Add("");

            // Sample of extracted strings
            if (AnalysisType == 1)
            {
                AnalysisResult.AddRange(TakeRandomElements(ExtractedStrings, 100, 5));
            }

            if (AnalysisType == 2)
            {
                AnalysisResult.AddRange(TakeRandomElements(ExtractedStrings, 500, 5));
            }

            AnalysisResult.Add("");
        }

        /// <summary>
        /// Returns the value itself when it is non-null and DBNull.Value otherwise, so a null can
        /// be passed where a DBNull is expected.
        /// </summary>
        internal static object ToDBNull(object value)
        {
            if (null != value)
                return value;
            return DBNull.Value;
        }

        /*********************************HASH CALCULATION *********************************/
        private string CalculateMd5Hash(byte[] Data, uint Offset, uint Length)
        {

            // Hashes Length bytes of Data starting at Offset and writes each hash byte as two
            // lowercase hex digits, giving 32 characters. A range outside the array, or a length
            // whose int cast is negative, makes ComputeHash throw; the catch counts an error and
            // returns "Unknown".
            string hashResult;
            try
            {
                StringBuilder resultStringBuilder = new StringBuilder();
                MD5Cng nativeMD5Provider = new MD5Cng();
                byte[] hashBytes = nativeMD5Provider.ComputeHash(Data, (int)Offset, (int)Length);

                for (int bytePos = 0; bytePos < hashBytes.Length; bytePos++)
                {
                    byte currentByte = hashBytes[bytePos];
                    resultStringBuilder.Append(currentByte.ToString("x2"));
                }

                hashResult = resultStringBuilder.ToString();
            }
            catch (Exception)
            {
                exceptionErrorCount++;
                hashResult = "Unknown";
            }

            return hashResult;
        }

        /// <summary>
        /// Works like the uint overload, except that the length is a ulong cast to int and the
        /// digits are uppercase, so the two overloads give different text for the same bytes.
        /// </summary>
        private string CalculateMd5Hash(byte[] Data, uint Offset, ulong Length)
        {

            string hashResult;
            try
            {
                StringBuilder resultStringBuilder = new StringBuilder();
                MD5Cng nativeMD5Provider = new MD5Cng();
                byte[] hashBytes = nativeMD5Provider.ComputeHash(Data, (int)Offset, (int)Length);

                for (int bytePos = 0; bytePos < hashBytes.Length; bytePos++)
                {
                    byte currentByte = hashBytes[bytePos];
                    resultStringBuilder.Append(currentByte.ToString("X2"));
                }

                hashResult = resultStringBuilder.ToString();
            }
            catch (Exception)
            {
                exceptionErrorCount++;
                hashResult = "Unknown";
            }
            return hashResult;
        }

        /// <summary>
        /// Casts the number to DataDirectoryIndex and returns the member name; a value with no
        /// matching member comes back as its decimal digits, as Enum.ToString does.
        /// </summary>
        private string ResolveResourceType(int ResourceType)
        {
            return ((DataDirectoryIndex)ResourceType).ToString();
        }

        /// <summary>
        /// Matches only ASCII letters and digits. The * quantifier lets an empty string match as
        /// well, and a null argument makes IsMatch throw, which the catch turns into false.
        /// </summary>
        internal static bool isAlphaNumeric(string strToCheck)
        {
            try
            {
                Regex regexItem = new Regex("^[a-zA-Z0-9]*$");
                return regexItem.IsMatch(strToCheck);
            }
            catch (Exception)
            {
                return false;
            }

        }
        /*********************************END OF (HASH) CALCULATION *********************************/

        private float CalculateEntropy(byte[] Data, uint Offset = 0, uint Size = 4294967295)
        {
            // Checks and clips the range before ComputeEntropy runs. Null or empty data, or an
            // offset at or past the end, returns 0 and counts an error. Size uint.MaxValue means
            // up to the end; any other size is clipped to the bytes left. Example: with 1000 bytes
            // and offset 900, size 200 yields 100 bytes, and size uint.MaxValue yields the same
            // 100.
            if (Data == null || (uint)Data.Length == 0)
            {
                exceptionErrorCount++;
                return 0f;
            }

            if ((long)Offset >= Data.Length)
            {
                exceptionErrorCount++;
                return 0f;
            }

            // Computed in long so the subtraction cannot wrap; the offset check above keeps the
            // result positive.
            uint SectionLength = (uint)((long)Data.Length - (long)Offset);
            uint ActualLength = Size == uint.MaxValue ? SectionLength : Math.Min(Size, SectionLength);

            // A zero Size, such as a section with no raw data, also returns 0 and counts an error.
            if (ActualLength == 0)
            {
                exceptionErrorCount++;
                return 0f;
            }

            return ComputeEntropy(Data, Offset, ActualLength);
        }

        /// <summary>
        /// Shannon entropy in bits per byte: counts how often each byte value occurs, then sums
        /// -p·log2 p over the values that appear. The result runs from 0, one value repeated, to 8,
        /// all 256 values equally often. Example: the four bytes 00 01 02 03 give p = 0.25 each,
        /// and 4 × 0.5 = 2.0. The caller must pass a range that lies inside Data.
        /// </summary>
        private float ComputeEntropy(byte[] Data, uint Offset, uint ActualLength)
        {
            int Length = (int)ActualLength;
            long[] ByteCounters = new long[256];

            int Counter = 0;
            for (; Counter < Length; Counter++)
            {
                // uint plus int is computed as long, so the index reaches past int range without
                // wrapping; the caller's clipping keeps it inside the array.
                byte Value = Data[Offset + Counter];
                ByteCounters[Value]++;
            }

            double Entropy = 0;

            for (int Counter1 = 0; Counter1 < 256; Counter1++)
            {
                if (ByteCounters[Counter1] != 0)
                {
                    // Values that never occur are skipped because log of zero is undefined;
                    // dividing by Length gives each value's share of the range.
                    double P = ((double)ByteCounters[Counter1]) / Length;
                    Entropy = Entropy - (P * Math.Log(P, 2));
                }
            }

            return (float)Entropy;
        }

        /// <summary>
        /// Selection is deterministic and follows input order. An item is kept only when its edit
        /// distance to every item already kept is at least minimumCharacters, and the walk stops
        /// once requiredElementsCount items are kept. Example with a minimum of 5: GetFileSize is
        /// kept, GetFileSizeEx (distance 2) is skipped, and CreateMutexW is kept.
        /// </summary>
        private List<string> TakeRandomElements(List<string> inputCollection, int requiredElementsCount, int minimumCharacters = 5)
        {
            List<string> ElementCollection = new List<string>();
            foreach (string item in inputCollection)
            {
                if (ElementCollection.Count >= requiredElementsCount)
                {
                    break;
                }

                // Each candidate is compared with every kept item, so the cost grows with the
                // number kept times the product of the string lengths.
                if (!ElementCollection.Any(existing => LevenshteinDistance(existing, item) < minimumCharacters))
                {
                    ElementCollection.Add(item);
                }
            }

            return ElementCollection;
        }

        /// <summary>
        /// Dynamic-programming edit distance: matrix[i, j] is the fewest single-character
        /// insertions, deletions or substitutions that turn the first i characters of left into the
        /// first j of right. Example: kitten to sitting is 3, two substitutions and one insertion.
        /// </summary>
        private int LevenshteinDistance(string left, string right)
        {
            // Equal strings, two nulls included, cost 0. When one side is null or empty, the
            // distance is the other side's length, with null counted as 0.
            if (left == right) return 0;
            if (string.IsNullOrEmpty(left)) return right?.Length ?? 0;
            if (string.IsNullOrEmpty(right)) return left.Length;

            int[,] matrix = new int[left.Length + 1, right.Length + 1];

            // The first column and row hold the cost of building a prefix from nothing: i
            // deletions or j insertions.
            for (int i = 0; i <= left.Length; i++)
                matrix[i, 0] = i;
            for (int j = 0; j <= right.Length; j++)
                matrix[0, j] = j;

            for (int i = 1; i <= left.Length; i++)
            {
                for (int j = 1; j <= right.Length; j++)
                {
                    // Takes the cheapest of deletion, insertion or substitution, where
                    // substitution is free when the two characters match.
                    int cost = left[i - 1] == right[j - 1] ? 0 : 1;
                    matrix[i, j] = Math.Min(
                        Math.Min(matrix[i - 1, j] + 1, matrix[i, j - 1] + 1),
                        matrix[i - 1, j - 1] + cost);
                }
            }

            return matrix[left.Length, right.Length];
        }

        /// <summary>
        /// Tests single DllCharacteristics bits defined by the PE format: 0x40 dynamic base, 0x80
        /// force integrity, 0x100 NX compatible, 0x200 no isolation, 0x400 no SEH, 0x800 no bind,
        /// 0x2000 WDM driver, 0x8000 terminal-server aware. Example: 0x8160 sets dynamic base, NX
        /// and terminal-server aware, and its 0x20 bit has no field and is ignored.
        /// </summary>
        private void ConvertDLLCharacteristics(int Characteristics)
        {
            try
            {
                Img_IsDynamicBase = (Characteristics & 0x40) != 0;
                Img_IsForceIntegrity = (Characteristics & 0x80) != 0;
                Img_IsNxCompat = (Characteristics & 0x100) != 0;
                Img_IsNoIsolation = (Characteristics & 0x200) != 0;
                Img_IsNoSeh = (Characteristics & 0x400) != 0;
                Img_IsNoBind = (Characteristics & 0x800) != 0;
                Img_IsWdmDriver = (Characteristics & 0x2000) != 0;
                Img_IsTerminalServerAware = (Characteristics & 0x8000) != 0;
            }
            catch (Exception)
            {
                // noop
            }
        }

        /// <summary>
        /// Returns "Empty" when there is no resource directory. Otherwise it scans the top-level
        /// entries for the first ID entry that Utility resolves to "VersionInfo" and returns
        /// checkRscType's verdict for it, or "No" when no such entry exists. The &amp; does not
        /// short-circuit, so the resolver also runs for named entries.
        /// </summary>
        private string ExtractResources(PeFile pe)
        {
            var resourceDirectory = pe.ImageResourceDirectory;
            if (resourceDirectory == null)
            {
                return "Empty";
            }

            var directoryEntries = resourceDirectory.DirectoryEntries;

            for (int i = 0; i < directoryEntries.Length; i++)
            {
                var item = directoryEntries[i];
                if (item.IsIdEntry & Utility.ResolveResourceId(item.ID).Equals("VersionInfo"))
                {
                    return checkRscType(item, pe);
                }
            }

            return "No";
        }

        /// <summary>
        /// Walks the subtree below a resource entry depth first. A nested directory's verdict is
        /// stored and the walk goes on, while the first data entry met at this level decides and
        /// returns at once. Its bytes are copied from the raw buffer and decoded as UTF-8. A
        /// missing mapping, a copy that throws, or text without an uppercase Z gives "Empty";
        /// otherwise the result is "Yes" unless a counting check replaces it. A level with no data
        /// entry returns the last nested verdict, or null when there is none.
        /// </summary>
        private string checkRscType(IMAGE_RESOURCE_DIRECTORY_ENTRY directoryEntries, PeFile pe)
        {
            string result = null;

            if (directoryEntries.ResourceDirectory.DirectoryEntries != null)
            {
                // Walk the nested directory
                IMAGE_RESOURCE_DIRECTORY_ENTRY[] entries = directoryEntries.ResourceDirectory.DirectoryEntries;
                for (int i = 0; i < entries.Length; i++)
                {
                    var item = entries[i];
                    // The recursive result is kept without returning, so a later nested directory
                    // or a data entry at this level can still replace it.
                    if (item.ResourceDirectory != null)
                    {
                        result = checkRscType(item, pe);
                        continue;
                    }

                    if (null == item.ResourceDataEntry)
                    {
                        continue;
                    }

                    string resultString;
                    try
                    {
                        var rvaFileMapping = Utility.SafeRVAtoFileMapping(item.ResourceDataEntry.OffsetToData, pe.ImageSectionHeaders);
                        if (!rvaFileMapping.HasValue)
                        {
                            return "Empty";
                        }

                        // Size1 - 1 + 1 equals Size1 for sizes of 1 and up. A Size1 of 0 wraps to
                        // ulong.MaxValue, casts to -1 in an unchecked context and yields a
                        // zero-length buffer, which decodes to an empty string and ends as
                        // "Empty". A size reaching past the buffer makes Array.Copy throw, which
                        // is also caught as "Empty".
                        byte[] even_Buffer = new byte[(int)(item.ResourceDataEntry.Size1 - 1ul) + 1];
                        Array.Copy(pe.Buff, (int)rvaFileMapping.Value, even_Buffer, 0, even_Buffer.Length);
                        resultString = Encoding.UTF8.GetString(even_Buffer);
                    }
                    catch (Exception)
                    {
                        return "Empty";
                    }

                    if (!resultString.Contains("Z"))
                    {
                        return "Empty";
                    }

                    result = "Yes";
                    char oneChar = '1';
                    // Counts non-overlapping occurrences from how much the text shrinks when they
                    // are removed, divided by the pattern length. Example: removing "1" from
                    // "a1b11" shrinks it from 5 to 2 characters, so (5 - 2) / 1 = 3.
                    int oneCharCount = (resultString.Length - resultString.Replace(oneChar.ToString(), string.Empty).Length) / oneChar.ToString().Length;
                    string subString = "0.444999879596";
                    int subStringCount = (resultString.Length - resultString.Replace(subString, string.Empty).Length) / subString.Length;
                    string subString2 = "444998";
                    int subStringCount2 = (resultString.Length - resultString.Replace(subString2, string.Empty).Length) / subString2.Length;
                    // The two checks run in this order, so when both hold the later one wins and
                    // the result is "No".
                    if (subStringCount2 > subStringCount)
                    {
                        result = "0,5 WiX";
                    }
                    if (oneCharCount > subStringCount)
                    {
                        result = "No";
                    }

                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies each section's raw bytes out of the buffer and passes them to the ASCII helper
        /// and then to the Unicode helper. One result list and one set are shared across all
        /// sections and both encodings, so anything the set records carries over between them.
        /// Sections with no raw size or a zero file pointer are skipped, and a null buffer or
        /// header array gives an empty list.
        /// </summary>
        private static List<string> ExtractStrings(PeFile pe)
        {
            if (pe?.Buff == null || pe.ImageSectionHeaders == null)
            {
                return new List<string>();
            }

            var exports = new List<string>();
            var seen = new HashSet<string>();
            var sectionHeader = pe.ImageSectionHeaders;

            for (int i = 0; i < sectionHeader.Length; i++)
            {
                var section = sectionHeader[i];
                if (section.SizeOfRawData == 0 || section.PointerToRawData == 0)
                {
                    continue;
                }

                // A truncated file holds only part of its last section.
                long length = Math.Min((long)section.SizeOfRawData, pe.Buff.LongLength - (long)section.PointerToRawData);
                // A raw pointer past the end of the buffer makes the difference negative, so that
                // section is skipped rather than copied.
                if (length <= 0)
                {
                    continue;
                }

                var bytes = new byte[length];
                Array.Copy(pe.Buff, (long)section.PointerToRawData, bytes, 0, length);

                Utilities.ExtractAsciiStrings(bytes, exports, seen);
                Utilities.ExtractUnicodeStrings(bytes, exports, seen);
            }

            return exports;
        }

        /// <summary>
        /// Treats the value as seconds since 1970-01-01 UTC and formats day-month-year with a
        /// 24-hour clock, so 0 prints 01-01-1970 00:00. Every uint value falls inside the range
        /// FromUnixTimeSeconds accepts.
        /// </summary>
        private string ConvertHexTimeToReadableString(uint hexTime)
        {
            try
            {
                var dateTimeOffset = DateTimeOffset.FromUnixTimeSeconds(hexTime);
                return dateTimeOffset.ToString("dd-MM-yyyy HH:mm");
            }
            catch
            {
                return "No";
            }
        }

        /// <summary>
        /// Range helper: passes the argument through when it is at most the type's maximum;
        /// otherwise it counts an error and returns that maximum. The five helpers that follow use
        /// the same pattern for their own types.
        /// </summary>
        private short ToInt16(short value)
        {
            if (value <= short.MaxValue)
            {
                return value;
            }

            exceptionErrorCount++;
            return short.MaxValue;
        }

        private ushort ToUInt16(ushort value)
        {
            if (value <= ushort.MaxValue)
            {
                return value;
            }

            exceptionErrorCount++;
            return ushort.MaxValue;
        }

        private int ToInt32(int value)
        {
            if (value <= int.MaxValue)
            {
                return value;
            }

            exceptionErrorCount++;
            return int.MaxValue;
        }

        private uint ToUInt32(uint value)
        {
            if (value <= uint.MaxValue)
            {
                return value;
            }

            exceptionErrorCount++;
            return uint.MaxValue;
        }

        private long ToInt64(long value)
        {
            if (value <= long.MaxValue)
            {
                return value;
            }

            exceptionErrorCount++;
            return long.MaxValue;
        }

        private ulong ToUInt64(ulong value)
        {
            if (value <= ulong.MaxValue)
            {
                return value;
            }

            exceptionErrorCount++;
            return ulong.MaxValue;
        }

        /// <summary>
        /// Names five machine values from FileHeaderMachine; any value without a case prints as
        /// "No".
        /// </summary>
        private static string ConvertMachineTypeToString(ushort machineType)
        {
            switch ((FileHeaderMachine)machineType)
            {
                case FileHeaderMachine.I386:
                    return "I386";
                case FileHeaderMachine.Arm:
                    return "Arm";
                case FileHeaderMachine.ArmNt:
                    return "ArmNt";
                case FileHeaderMachine.Amd64:
                    return "Amd64";
                case FileHeaderMachine.Arm64:
                    return "Arm64";
                default:
                    return "No";
            }
        }

        /// <summary>
        /// Maps PE subsystem numbers to labels; numbers with no case, such as 4, 6, 8 or 15, print
        /// as "No".
        /// </summary>
        private string ConvertSubsystemToString(ushort subsystem)
        {
            switch (subsystem)
            {
                case 0:
                    return "Unknown";
                case 1:
                    return "Native";
                case 2:
                    return "Windows GUI";
                case 3:
                    return "Windows CUI";
                case 5:
                    return "OS/2 CUI";
                case 7:
                    return "POSIX CUI";
                case 9:
                    return "Windows CE GUI";
                case 10:
                    return "EFI Application";
                case 11:
                    return "EFI Boot Service Driver";
                case 12:
                    return "EFI Runtime Driver";
                case 13:
                    return "EFI ROM";
                case 14:
                    return "Xbox";
                case 16:
                    return "Windows Boot Application";
                default:
                    return "No";
            }
        }

        /// <summary>
        /// Public entry point that runs the managed cleanup in Dispose(bool) with disposing set to
        /// true.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Returns at once after the first call because of Disposed. With disposing true it closes
        /// the wait handle, disposes the parsed image if one is still referenced and drops the
        /// reference, and clears the three string lists. AnalysisResult is not cleared.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                mre?.Close();

                if (PeImage != null)
                {
                    PeImage.Dispose();
                    PeImage = null;
                }

                ExtractedStrings?.Clear();
                ReadableStringsList?.Clear();
                ExportedFunctions?.Clear();
            }

            Disposed = true;
        }

        /// <summary>
        /// Null or blank input becomes an empty string, which the callers then drop. Input longer
        /// than 180 characters is cut to its first 180 plus "...", so a 200-character name comes
        /// back 183 characters long.
        /// </summary>
        internal static string SanitizeExportName(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            if (value.Length > 180)
            {
                return value.Substring(0, 180) + "...";
            }

            return value;
        }
    }
}
