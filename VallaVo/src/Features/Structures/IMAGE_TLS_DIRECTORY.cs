using System;

namespace Features.Structures
{
    /// <summary>
    /// The thread-local storage directory.
    /// </summary>
    public class IMAGE_TLS_DIRECTORY
    {
        public ulong StartAddressOfRawData { get; }
        public ulong EndAddressOfRawData { get; }
        public ulong AddressOfIndex { get; }
        public ulong AddressOfCallBacks { get; }

        public IMAGE_TLS_DIRECTORY(byte[] buff, uint offset, bool is64Bit)
        {
            int o = (int)offset, width = is64Bit ? 8 : 4;
            Func<int, ulong> read = i => is64Bit ? BitConverter.ToUInt64(buff, o + i * width) : BitConverter.ToUInt32(buff, o + i * width);
            StartAddressOfRawData = read(0);
            EndAddressOfRawData = read(1);
            AddressOfIndex = read(2);
            AddressOfCallBacks = read(3);
        }
    }
}
