// Stand-in for the obfuscator's string runtime (cz, ckq, tangibleStringBuilder) that ships with the
// real program. It decodes nothing: each call returns a visible placeholder built from its
// arguments, never "", so that Contains/StartsWith tests on the result never match everything, and
// with no braces, so that a hidden format string passes through string.Format unchanged.

internal static class cz
{
    internal static string bhv(int id) => "[" + id + "]";
    internal static string bhv(string text) => "[" + text + "]";
    internal static string bhv(string text, int key) => "[" + text + ":" + key + "]";
}

internal static class ckq
{
    internal static string aye(int id) => "[" + id + "]";
}

internal static class tangibleStringBuilder
{
    internal static string toDString(string encoded, int index) => "[~" + index + "]";
}
