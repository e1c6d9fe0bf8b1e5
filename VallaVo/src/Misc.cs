namespace VallaVo
{
    internal static class Misc
    {
        internal const string TEXT_EMPTY = "";
        /// <summary>Shortcuts may be browsed for as well; they are resolved to their target.</summary>
        internal const string TEXT_EXTENSION = ".lnk";
        /// <summary>The path box's placeholder, as the designer sets it.</summary>
        internal const string DRAG_FILE_PLACEHOLDER_TEXT = "please select a drive or a file for analysis...";
        /// <summary>The installer's arguments for an update.</summary>
        internal const string TEXT_ARG_UPDATE = "/SILENT";

        internal static string GetAtString(AtStringConstants.Table table, int index) => table.GetValue(index);
    }

    internal static class AtStringConstants
    {
        /// <summary>A table of the program's hidden strings, read through the string runtime.</summary>
        internal sealed class Table
        {
            internal string GetValue(int index) => cz.bhv(string.Empty, index);
        }

        internal static readonly Table HardcodedString = new Table();
    }
}
