namespace Features.Structures
{
    /// <summary>
    /// The first delay-load import descriptor.
    /// </summary>
    public class IMAGE_DELAY_IMPORT_DESCRIPTOR
    {
        public uint grAttr { get; }
        public uint szName { get; }
        public uint phmod { get; }
        public uint pIAT { get; }
        public uint pINT { get; }
        public uint pBoundIAT { get; }

        /// <summary>
        /// Values are kept as stored, with no conversion to file offsets. The two fields at offsets
        /// 24 and 28 of the 32-byte descriptor are not read.
        /// </summary>
        public IMAGE_DELAY_IMPORT_DESCRIPTOR(byte[] buff, uint offset)
        {
            grAttr = System.BitConverter.ToUInt32(buff, (int)offset + 0);
            szName = System.BitConverter.ToUInt32(buff, (int)offset + 4);
            phmod = System.BitConverter.ToUInt32(buff, (int)offset + 8);
            pIAT = System.BitConverter.ToUInt32(buff, (int)offset + 12);
            pINT = System.BitConverter.ToUInt32(buff, (int)offset + 16);
            pBoundIAT = System.BitConverter.ToUInt32(buff, (int)offset + 20);
        }
    }
}
