namespace Features.Structures
{
    /// <summary>
    /// One entry of the optional header's data directory.
    /// </summary>
    public class IMAGE_DATA_DIRECTORY
    {
        public uint VirtualAddress { get; }
        public uint Size { get; }

        public IMAGE_DATA_DIRECTORY(byte[] buff, uint offset)
        {
            VirtualAddress = System.BitConverter.ToUInt32(buff, (int)offset + 0);
            Size = System.BitConverter.ToUInt32(buff, (int)offset + 4);
        }
    }
}
