using System.Runtime.InteropServices;

namespace VallaVo
{
    /// <summary>
    /// The Windows shell's link object (CLSID_ShellLink), read through LnkParser's IShellLinkW and IPersistFile.
    /// </summary>
    [ComImport]
    [Guid("00021401-0000-0000-C000-000000000046")]
    internal class ShellLink
    {
    }
}
