using Features.Constants;
using Features.Structures;

namespace Features
{
    public static class Utility
    {
        public static string ResolveTargetMachine(ushort machine)
        {
            var name = (FileHeaderMachine)machine;
            return System.Enum.IsDefined(typeof(FileHeaderMachine), name) ? name.ToString() : "unknown";
        }

        public static FileCharacteristics ResolveFileCharacteristics(ushort characteristics) => new FileCharacteristics(characteristics);

        /// <summary>The name of a predefined resource type.</summary>
        public static string ResolveResourceId(uint id)
        {
            switch (id)
            {
                case 1: return "Cursor";
                case 2: return "Bitmap";
                case 3: return "Icon";
                case 4: return "Menu";
                case 5: return "Dialog";
                case 6: return "String";
                case 7: return "FontDirectory";
                case 8: return "Font";
                case 9: return "Accelerator";
                case 10: return "RcData";
                case 11: return "MessageTable";
                case 12: return "GroupCursor";
                case 14: return "GroupIcon";
                case 16: return "VersionInfo";
                case 24: return "Manifest";
                default: return "unknown";
            }
        }

        /// <summary>The file offset of a relative virtual address, or null when no section holds it.</summary>
        public static uint? SafeRVAtoFileMapping(uint rva, IMAGE_SECTION_HEADER[] sections)
        {
            foreach (var section in sections)
            {
                uint size = System.Math.Max(section.VirtualSize, section.SizeOfRawData);
                if (rva >= section.VirtualAddress && rva < section.VirtualAddress + size)
                    return rva - section.VirtualAddress + section.PointerToRawData;
            }
            return null;
        }
    }
}
