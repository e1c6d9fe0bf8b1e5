namespace Features.Constants
{
    /// <summary>The entries of the optional header's data directory.</summary>
    public enum DataDirectoryIndex
    {
        /// <summary>
        /// The values are the slot positions in the optional header's DataDirectory array. PeFile
        /// passes them as plain numbers.
        /// </summary>
        Export = 0,
        Import = 1,
        Resource = 2,
        Exception = 3,
        Security = 4,
        BaseReloc = 5,
        Debug = 6,
        Architecture = 7,
        GlobalPtr = 8,
        TLS = 9,
        LoadConfig = 10,
        BoundImport = 11,
        IAT = 12,
        DelayImport = 13,
        CLRRuntimeHeader = 14,
        Reserved = 15,
    }
}
