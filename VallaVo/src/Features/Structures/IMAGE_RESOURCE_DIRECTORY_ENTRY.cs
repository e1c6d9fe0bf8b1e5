using System;

namespace Features.Structures
{
    /// <summary>
    /// An entry of a resource directory: a subdirectory, or a leaf with its data entry.
    /// </summary>
    public class IMAGE_RESOURCE_DIRECTORY_ENTRY
    {
        public bool IsIdEntry { get; }
        public uint ID { get; }
        public IMAGE_RESOURCE_DIRECTORY ResourceDirectory { get; }
        public IMAGE_RESOURCE_DATA_ENTRY ResourceDataEntry { get; }

        public IMAGE_RESOURCE_DIRECTORY_ENTRY(byte[] buff, uint offset, uint resourceBase, int depth)
        {
            uint name = BitConverter.ToUInt32(buff, (int)offset);
            uint data = BitConverter.ToUInt32(buff, (int)offset + 4);
            IsIdEntry = (name & 0x80000000) == 0;
            ID = name & 0xFFFF;
            if ((data & 0x80000000) != 0)
            {
                // The tree has three levels (type, name, language); deeper means a malformed loop.
                if (depth < 3)
                    ResourceDirectory = new IMAGE_RESOURCE_DIRECTORY(buff, resourceBase + (data & 0x7FFFFFFF), resourceBase, depth + 1);
            }
            else
            {
                ResourceDataEntry = new IMAGE_RESOURCE_DATA_ENTRY(buff, resourceBase + data);
            }
        }
    }
}
