namespace Features.Structures
{
    /// <summary>
    /// One entry of the section table.
    /// </summary>
    public class IMAGE_SECTION_HEADER
    {
        public uint VirtualSize { get; }
        public uint PhysicalAddress { get; }
        public uint VirtualAddress { get; }
        public uint SizeOfRawData { get; }
        public uint PointerToRawData { get; }
        public uint Characteristics { get; }

        public IMAGE_SECTION_HEADER(byte[] buff, uint offset)
        {
            VirtualSize = System.BitConverter.ToUInt32(buff, (int)offset + 8);
            PhysicalAddress = System.BitConverter.ToUInt32(buff, (int)offset + 8);
            VirtualAddress = System.BitConverter.ToUInt32(buff, (int)offset + 12);
            SizeOfRawData = System.BitConverter.ToUInt32(buff, (int)offset + 16);
            PointerToRawData = System.BitConverter.ToUInt32(buff, (int)offset + 20);
            Characteristics = System.BitConverter.ToUInt32(buff, (int)offset + 36);
        }
    }
}
