namespace Features.Structures
{
    /// <summary>
    /// A leaf of the resource tree: where its data lies.
    /// </summary>
    public class IMAGE_RESOURCE_DATA_ENTRY
    {
        public uint OffsetToData { get; }
        public uint Size1 { get; }

        public IMAGE_RESOURCE_DATA_ENTRY(byte[] buff, uint offset)
        {
            OffsetToData = System.BitConverter.ToUInt32(buff, (int)offset + 0);
            Size1 = System.BitConverter.ToUInt32(buff, (int)offset + 4);
        }
    }
}
