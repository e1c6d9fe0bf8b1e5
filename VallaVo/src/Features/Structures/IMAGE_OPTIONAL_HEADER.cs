using System;

namespace Features.Structures
{
    /// <summary>
    /// The optional header of a PE32 or PE32+ image, with its data directory.
    /// </summary>
    public class IMAGE_OPTIONAL_HEADER
    {
        public ushort Magic { get; }
        public byte MajorLinkerVersion { get; }
        public byte MinorLinkerVersion { get; }
        public uint SizeOfInitializedData { get; }
        public uint SizeOfUninitializedData { get; }
        public uint AddressOfEntryPoint { get; }
        public uint BaseOfData { get; }
        public ulong ImageBase { get; }
        public ushort MajorOperatingSystemVersion { get; }
        public ushort MinorOperatingSystemVersion { get; }
        public ushort MajorImageVersion { get; }
        public ushort MinorImageVersion { get; }
        public uint SizeOfImage { get; }
        public uint SizeOfHeaders { get; }
        public uint CheckSum { get; }
        public ushort Subsystem { get; }
        public ushort DllCharacteristics { get; }
        public ulong SizeOfStackReserve { get; }
        public ulong SizeOfStackCommit { get; }
        public uint NumberOfRvaAndSizes { get; }
        public IMAGE_DATA_DIRECTORY[] DataDirectory { get; } = new IMAGE_DATA_DIRECTORY[16];

        public IMAGE_DATA_DIRECTORY ExportTable => DataDirectory[0];
        public IMAGE_DATA_DIRECTORY ImportTable => DataDirectory[1];
        public IMAGE_DATA_DIRECTORY ResourceTable => DataDirectory[2];
        public IMAGE_DATA_DIRECTORY ExceptionTable => DataDirectory[3];
        public IMAGE_DATA_DIRECTORY CertificateTable => DataDirectory[4];
        public IMAGE_DATA_DIRECTORY BaseRelocationTable => DataDirectory[5];
        public IMAGE_DATA_DIRECTORY Debug => DataDirectory[6];
        public IMAGE_DATA_DIRECTORY TLSTable => DataDirectory[9];
        public IMAGE_DATA_DIRECTORY LoadConfigTable => DataDirectory[10];
        public IMAGE_DATA_DIRECTORY BoundImport => DataDirectory[11];
        public IMAGE_DATA_DIRECTORY IAT => DataDirectory[12];
        public IMAGE_DATA_DIRECTORY DelayImportDescriptor => DataDirectory[13];
        public IMAGE_DATA_DIRECTORY CLRRuntimeHeader => DataDirectory[14];
        public IMAGE_DATA_DIRECTORY Reserved => DataDirectory[15];

        public IMAGE_OPTIONAL_HEADER(byte[] buff, uint offset)
        {
            int o = (int)offset;
            Magic = BitConverter.ToUInt16(buff, o);
            bool is64 = Magic == 0x20b;
            MajorLinkerVersion = buff[o + 2];
            MinorLinkerVersion = buff[o + 3];
            SizeOfInitializedData = BitConverter.ToUInt32(buff, o + 8);
            SizeOfUninitializedData = BitConverter.ToUInt32(buff, o + 12);
            AddressOfEntryPoint = BitConverter.ToUInt32(buff, o + 16);
            BaseOfData = is64 ? 0 : BitConverter.ToUInt32(buff, o + 24);
            ImageBase = is64 ? BitConverter.ToUInt64(buff, o + 24) : BitConverter.ToUInt32(buff, o + 28);
            MajorOperatingSystemVersion = BitConverter.ToUInt16(buff, o + 40);
            MinorOperatingSystemVersion = BitConverter.ToUInt16(buff, o + 42);
            MajorImageVersion = BitConverter.ToUInt16(buff, o + 44);
            MinorImageVersion = BitConverter.ToUInt16(buff, o + 46);
            SizeOfImage = BitConverter.ToUInt32(buff, o + 56);
            SizeOfHeaders = BitConverter.ToUInt32(buff, o + 60);
            CheckSum = BitConverter.ToUInt32(buff, o + 64);
            Subsystem = BitConverter.ToUInt16(buff, o + 68);
            DllCharacteristics = BitConverter.ToUInt16(buff, o + 70);
            SizeOfStackReserve = is64 ? BitConverter.ToUInt64(buff, o + 72) : BitConverter.ToUInt32(buff, o + 72);
            SizeOfStackCommit = is64 ? BitConverter.ToUInt64(buff, o + 80) : BitConverter.ToUInt32(buff, o + 76);
            NumberOfRvaAndSizes = BitConverter.ToUInt32(buff, o + (is64 ? 108 : 92));
            for (int i = 0; i < DataDirectory.Length; i++)
                DataDirectory[i] = new IMAGE_DATA_DIRECTORY(buff, (uint)(o + (is64 ? 112 : 96) + 8 * i));
        }
    }
}
