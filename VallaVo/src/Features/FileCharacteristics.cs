using System.Linq;

namespace Features
{
    /// <summary>
    /// The flags of the file header's Characteristics, in the order of their bits (the reserved 0x40 left out).
    /// </summary>
    public class FileCharacteristics
    {
        private static readonly ushort[] flags = { 0x1, 0x2, 0x4, 0x8, 0x10, 0x20, 0x80, 0x100, 0x200, 0x400, 0x800, 0x1000, 0x2000, 0x4000, 0x8000 };
        private readonly ushort characteristics;

        public FileCharacteristics(ushort characteristics)
        {
            this.characteristics = characteristics;
        }

        /// <summary>Each flag as True or False, comma-separated.</summary>
        public override string ToString() => string.Join(",", flags.Select(flag => ((characteristics & flag) != 0).ToString()));
    }
}
