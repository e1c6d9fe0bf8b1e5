/*
 * Holds the PE headers that follow the four-byte signature at the given offset.
 */
namespace Features.Structures
{
    /// <summary>
    /// The headers that follow the PE signature.
    /// </summary>
    public class IMAGE_NT_HEADERS
    {
        public IMAGE_FILE_HEADER FileHeader { get; }
        public IMAGE_OPTIONAL_HEADER OptionalHeader { get; }

        public IMAGE_NT_HEADERS(byte[] buff, uint offset)
        {
            FileHeader = new IMAGE_FILE_HEADER(buff, offset + 4);
            // The file header is 20 bytes long, so the optional header starts 4 + 20 = 24 bytes
            // after the signature.
            OptionalHeader = new IMAGE_OPTIONAL_HEADER(buff, offset + 24);
        }
    }
}
