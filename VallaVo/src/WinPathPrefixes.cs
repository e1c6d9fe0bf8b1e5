namespace VallaVo
{
    /// <summary>
    /// Path prefixes and patterns that WinPath normalises.
    /// </summary>
    internal static class WinPathPrefixes
    {
        internal const string path_nt = @"\??\";
        internal const string path_nt_unc = @"\\?\";
        internal const string path_drive = @"\\.\";
        internal const string path_nt_network = @"\DEVICE\MUP\";
        internal const string path_unc = @"\\";
        internal const string path_multiple_slashes = @"^[\\/]{2,}";
    }
}
