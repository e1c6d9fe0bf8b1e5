namespace Features.Structures
{
    /// <summary>
    /// The first entry of the debug directory.
    /// </summary>
    public class IMAGE_DEBUG_DIRECTORY
    {
        public uint TimeDateStamp { get; }
        public uint Type { get; }
        public uint SizeOfData { get; }
        public uint AddressOfRawData { get; }
        public uint PointerToRawData { get; }

        /// <summary>
        /// Offsets follow the 28-byte entry layout. Characteristics at 0 and the version words at 8
        /// are not read.
        /// </summary>
        public IMAGE_DEBUG_DIRECTORY(byte[] buff, uint offset)
        {
            TimeDateStamp = System.BitConverter.ToUInt32(buff, (int)offset + 4);
            Type = System.BitConverter.ToUInt32(buff, (int)offset + 12);
            SizeOfData = System.BitConverter.ToUInt32(buff, (int)offset + 16);
            AddressOfRawData = System.BitConverter.ToUInt32(buff, (int)offset + 20);
            PointerToRawData = System.BitConverter.ToUInt32(buff, (int)offset + 24);
        }
    }
}
