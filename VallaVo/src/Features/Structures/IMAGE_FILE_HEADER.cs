namespace Features.Structures
{
    /// <summary>
    /// The COFF file header that follows the PE signature.
    /// </summary>
    public class IMAGE_FILE_HEADER
    {
        public ushort Machine { get; }
        public ushort NumberOfSections { get; }
        public uint TimeDateStamp { get; }
        public uint PointerToSymbolTable { get; }
        public uint NumberOfSymbols { get; }
        public ushort SizeOfOptionalHeader { get; }
        public ushort Characteristics { get; }

        public IMAGE_FILE_HEADER(byte[] buff, uint offset)
        {
            Machine = System.BitConverter.ToUInt16(buff, (int)offset + 0);
            NumberOfSections = System.BitConverter.ToUInt16(buff, (int)offset + 2);
            TimeDateStamp = System.BitConverter.ToUInt32(buff, (int)offset + 4);
            PointerToSymbolTable = System.BitConverter.ToUInt32(buff, (int)offset + 8);
            NumberOfSymbols = System.BitConverter.ToUInt32(buff, (int)offset + 12);
            SizeOfOptionalHeader = System.BitConverter.ToUInt16(buff, (int)offset + 16);
            Characteristics = System.BitConverter.ToUInt16(buff, (int)offset + 18);
        }
    }
}
