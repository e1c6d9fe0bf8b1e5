using System;

namespace Features.Structures
{
    /// <summary>
    /// The load configuration directory (security cookie, SEH and Control Flow Guard tables).
    /// </summary>
    public class IMAGE_LOAD_CONFIG_DIRECTORY
    {
        public uint Size { get; }
        public ulong SecurityCookie { get; }
        public ulong SEHandlerTable { get; }
        public ulong SEHandlerCount { get; }
        public ulong GuardCFCheckFunctionPointer { get; }
        public ulong Reserved2 { get; }
        public ulong GuardCFFunctionTable { get; }
        public ulong GuardCFFunctionCount { get; }
        public uint GuardFlags { get; }

        public IMAGE_LOAD_CONFIG_DIRECTORY(byte[] buff, uint offset, bool is64Bit)
        {
            int o = (int)offset, width = is64Bit ? 8 : 4, first = is64Bit ? 88 : 60;
            Func<int, ulong> read = i => is64Bit ? BitConverter.ToUInt64(buff, o + first + i * width) : BitConverter.ToUInt32(buff, o + first + i * width);
            Size = BitConverter.ToUInt32(buff, o);
            SecurityCookie = read(0);
            SEHandlerTable = read(1);
            SEHandlerCount = read(2);
            GuardCFCheckFunctionPointer = read(3);
            Reserved2 = read(4);
            GuardCFFunctionTable = read(5);
            GuardCFFunctionCount = read(6);
            GuardFlags = BitConverter.ToUInt32(buff, o + first + 7 * width);
        }
    }
}
