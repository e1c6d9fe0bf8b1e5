namespace Features.Structures
{
    /// <summary>
    /// The MS-DOS header at the start of the file.
    /// </summary>
    public class IMAGE_DOS_HEADER
    {
        public ushort e_cblp { get; }
        public ushort e_cp { get; }
        public ushort e_crlc { get; }
        public ushort e_cparhdr { get; }
        public ushort e_minalloc { get; }
        public ushort e_maxalloc { get; }
        public ushort e_ss { get; }
        public ushort e_sp { get; }
        public ushort e_csum { get; }
        public ushort e_ip { get; }
        public ushort e_cs { get; }
        public ushort e_lfarlc { get; }
        public ushort e_ovno { get; }
        public ushort e_oemid { get; }
        public ushort e_oeminfo { get; }
        public uint e_lfanew { get; }

        public IMAGE_DOS_HEADER(byte[] buff, uint offset)
        {
            e_cblp = System.BitConverter.ToUInt16(buff, (int)offset + 2);
            e_cp = System.BitConverter.ToUInt16(buff, (int)offset + 4);
            e_crlc = System.BitConverter.ToUInt16(buff, (int)offset + 6);
            e_cparhdr = System.BitConverter.ToUInt16(buff, (int)offset + 8);
            e_minalloc = System.BitConverter.ToUInt16(buff, (int)offset + 10);
            e_maxalloc = System.BitConverter.ToUInt16(buff, (int)offset + 12);
            e_ss = System.BitConverter.ToUInt16(buff, (int)offset + 14);
            e_sp = System.BitConverter.ToUInt16(buff, (int)offset + 16);
            e_csum = System.BitConverter.ToUInt16(buff, (int)offset + 18);
            e_ip = System.BitConverter.ToUInt16(buff, (int)offset + 20);
            e_cs = System.BitConverter.ToUInt16(buff, (int)offset + 22);
            e_lfarlc = System.BitConverter.ToUInt16(buff, (int)offset + 24);
            e_ovno = System.BitConverter.ToUInt16(buff, (int)offset + 26);
            e_oemid = System.BitConverter.ToUInt16(buff, (int)offset + 36);
            e_oeminfo = System.BitConverter.ToUInt16(buff, (int)offset + 38);
            e_lfanew = System.BitConverter.ToUInt32(buff, (int)offset + 60);
        }
    }
}
