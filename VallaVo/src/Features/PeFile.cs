using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Features.Structures;

namespace Features
{
    /// <summary>
    /// A PE image read from a file: its headers, sections and the directories the analysis reads.
    /// </summary>
    public class PeFile : IDisposable
    {
        public byte[] Buff { get; private set; }
        public IMAGE_DOS_HEADER ImageDosHeader { get; }
        public IMAGE_NT_HEADERS ImageNtHeaders { get; }
        public IMAGE_SECTION_HEADER[] ImageSectionHeaders { get; }
        public IMAGE_DEBUG_DIRECTORY ImageDebugDirectory { get; }
        public IMAGE_RESOURCE_DIRECTORY ImageResourceDirectory { get; }
        public IMAGE_DELAY_IMPORT_DESCRIPTOR ImageDelayImportDescriptor { get; }
        public IMAGE_TLS_DIRECTORY ImageTlsDirectory { get; }
        public IMAGE_LOAD_CONFIG_DIRECTORY ImageLoadConfigDirectory { get; }
        public ImportFunction[] ImportedFunctions { get; }
        public ExportFunction[] ExportedFunctions { get; }

        /// <summary>
        /// 0x10b is the PE32 magic and 0x20b the PE32+ magic. Any other value makes both properties
        /// false.
        /// </summary>
        public bool Is32Bit => ImageNtHeaders.OptionalHeader.Magic == 0x10b;
        public bool Is64Bit => ImageNtHeaders.OptionalHeader.Magic == 0x20b;
        public bool HasValidImportDir => Offset(1) != null;
        public bool HasValidExportDir => Offset(0) != null;
        public bool HasValidResourceDir => Offset(2) != null;
        /// <summary>
        /// The security directory holds a file offset, not an RVA, so it is tested directly instead
        /// of going through Offset.
        /// </summary>
        public bool HasValidSecurityDir => Directory(4).VirtualAddress != 0 && Directory(4).Size != 0;

        public PeFile(string path)
        {
            Buff = File.ReadAllBytes(path);
            ImageDosHeader = new IMAGE_DOS_HEADER(Buff, 0);
            ImageNtHeaders = new IMAGE_NT_HEADERS(Buff, ImageDosHeader.e_lfanew);
            var fileHeader = ImageNtHeaders.FileHeader;
            // The 24 is the 4-byte PE signature plus the 20-byte file header, and the section
            // table follows the optional header. For example, e_lfanew 0x80 with a 0xF0-byte
            // optional header gives 0x80 + 24 + 0xF0 = 0x188.
            uint sectionTable = ImageDosHeader.e_lfanew + 24 + fileHeader.SizeOfOptionalHeader;
            // Each section header is 40 bytes.
            ImageSectionHeaders = Enumerable.Range(0, fileHeader.NumberOfSections).Select(i => new IMAGE_SECTION_HEADER(Buff, sectionTable + 40 * (uint)i)).ToArray();

            // A directory that is empty or maps into no section leaves its property null.
            uint? offset;
            if ((offset = Offset(6)) != null)
                ImageDebugDirectory = new IMAGE_DEBUG_DIRECTORY(Buff, offset.Value);
            if ((offset = Offset(2)) != null)
                ImageResourceDirectory = new IMAGE_RESOURCE_DIRECTORY(Buff, offset.Value, offset.Value, 1);
            if ((offset = Offset(13)) != null)
                ImageDelayImportDescriptor = new IMAGE_DELAY_IMPORT_DESCRIPTOR(Buff, offset.Value);
            // The TLS and load-config layouts differ between PE32 and PE32+, hence the Is64Bit
            // argument.
            if ((offset = Offset(9)) != null)
                ImageTlsDirectory = new IMAGE_TLS_DIRECTORY(Buff, offset.Value, Is64Bit);
            if ((offset = Offset(10)) != null)
                ImageLoadConfigDirectory = new IMAGE_LOAD_CONFIG_DIRECTORY(Buff, offset.Value, Is64Bit);
            // ToArray forces the lazy readers here, so a malformed table throws from the
            // constructor.
            if ((offset = Offset(1)) != null)
                ImportedFunctions = ReadImports(offset.Value).ToArray();
            if ((offset = Offset(0)) != null)
                ExportedFunctions = ReadExports(offset.Value).ToArray();
        }

        /// <summary>Tells whether the file starts with an MS-DOS header that points at a PE signature.</summary>
        public static bool IsPEFile(string path)
        {
            try
            {
                return HasPESignature(File.ReadAllBytes(path));
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static bool HasPESignature(byte[] buff)
        {
            // The first 64 bytes are the DOS header, and e_lfanew is the uint at offset 60.
            if (buff.Length < 64 || buff[0] != 'M' || buff[1] != 'Z')
                return false;
            uint peOffset = BitConverter.ToUInt32(buff, 60);
            // 0x00004550 is "PE" followed by two zero bytes, read little-endian.
            return peOffset + 4 <= buff.Length && BitConverter.ToUInt32(buff, (int)peOffset) == 0x00004550;
        }

        /// <summary>
        /// The import hash as pefile computes it: the MD5 of "library.function" of every import, lower case,
        /// the library without a .dll, .ocx or .sys extension and ordinal imports as "ord" and the number.
        /// </summary>
        public string ImpHash
        {
            get
            {
                // No import directory gives null, not the hash of an empty list.
                if (ImportedFunctions == null)
                    return null;
                var names = ImportedFunctions.Select(import =>
                {
                    string library = import.DLL.ToLowerInvariant();
                    // Every extension is four characters, hence Length - 4. The checks run in
                    // order, so "x.sys.dll" loses both suffixes and becomes "x".
                    foreach (string extension in new[] { ".dll", ".ocx", ".sys" })
                        if (library.EndsWith(extension))
                            library = library.Substring(0, library.Length - 4);
                    // An import by ordinal 17 from a.dll becomes "a.ord17".
                    return library + "." + (import.Name ?? "ord" + import.Ordinal).ToLowerInvariant();
                });
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.ASCII.GetBytes(string.Join(",", names)))).Replace("-", "").ToLowerInvariant();
            }
        }

        private IMAGE_DATA_DIRECTORY Directory(int index) => ImageNtHeaders.OptionalHeader.DataDirectory[index];

        /// <summary>The file offset of a data directory, or null when it is empty or lies outside the sections.</summary>
        private uint? Offset(int index) =>
            index < ImageNtHeaders.OptionalHeader.NumberOfRvaAndSizes && Directory(index).VirtualAddress != 0 ? ToOffset(Directory(index).VirtualAddress) : null;

        private uint? ToOffset(uint rva) => Utility.SafeRVAtoFileMapping(rva, ImageSectionHeaders);

        private string AsciiAt(uint rva)
        {
            // Reads up to the next zero byte.
            int start = (int)ToOffset(rva).Value, end = Array.IndexOf(Buff, (byte)0, start);
            return Encoding.ASCII.GetString(Buff, start, end - start);
        }

        private IEnumerable<ImportFunction> ReadImports(uint offset)
        {
            // Descriptors are 20 bytes, and a zero Name field at offset 12 ends the list. Offset 0
            // is the lookup table; offset 16, the address table, is used when that is zero.
            for (uint descriptor = offset; BitConverter.ToUInt32(Buff, (int)descriptor + 12) != 0; descriptor += 20)
            {
                string dll = AsciiAt(BitConverter.ToUInt32(Buff, (int)descriptor + 12));
                uint thunks = BitConverter.ToUInt32(Buff, (int)descriptor);
                if (thunks == 0)
                    thunks = BitConverter.ToUInt32(Buff, (int)descriptor + 16);
                // Thunks are 8 bytes in PE32+ and 4 in PE32. A zero thunk ends one library's list.
                for (uint thunk = ToOffset(thunks).Value; ; thunk += Is64Bit ? 8u : 4u)
                {
                    ulong value = Is64Bit ? BitConverter.ToUInt64(Buff, (int)thunk) : BitConverter.ToUInt32(Buff, (int)thunk);
                    if (value == 0)
                        break;
                    // With the high bit set, the import is by ordinal, taken from the low 16 bits.
                    // Otherwise the value is the RVA of a hint/name entry, whose 2-byte hint is
                    // skipped.
                    bool byOrdinal = (value & (Is64Bit ? 0x8000000000000000 : 0x80000000)) != 0;
                    yield return byOrdinal ? new ImportFunction(null, dll, (ushort)value) : new ImportFunction(AsciiAt((uint)value + 2), dll, 0);
                }
            }
        }

        private IEnumerable<ExportFunction> ReadExports(uint offset)
        {
            // Offset 24 is NumberOfNames and 32 is AddressOfNames, so only named exports are
            // listed.
            uint count = BitConverter.ToUInt32(Buff, (int)offset + 24);
            // A name table that maps into no section gives 0, which stops the loop before any
            // read.
            uint names = ToOffset(BitConverter.ToUInt32(Buff, (int)offset + 32)) ?? 0;
            for (uint i = 0; i < count && names != 0; i++)
                yield return new ExportFunction(AsciiAt(BitConverter.ToUInt32(Buff, (int)(names + 4 * i))));
        }

        /// <summary>Nothing to release: the file is read whole when the image is made.</summary>
        public void Dispose()
        {
        }
    }
}
