using System;

namespace Features.Structures
{
    /// <summary>
    /// A directory of the resource tree and its entries.
    /// </summary>
    public class IMAGE_RESOURCE_DIRECTORY
    {
        public IMAGE_RESOURCE_DIRECTORY_ENTRY[] DirectoryEntries { get; }

        /// <param name="resourceBase">File offset of the resource section, which the entries' offsets count from.</param>
        public IMAGE_RESOURCE_DIRECTORY(byte[] buff, uint offset, uint resourceBase, int depth)
        {
            int count = BitConverter.ToUInt16(buff, (int)offset + 12) + BitConverter.ToUInt16(buff, (int)offset + 14);
            DirectoryEntries = new IMAGE_RESOURCE_DIRECTORY_ENTRY[count];
            for (int i = 0; i < count; i++)
                DirectoryEntries[i] = new IMAGE_RESOURCE_DIRECTORY_ENTRY(buff, offset + 16 + 8 * (uint)i, resourceBase, depth);
        }
    }
}
