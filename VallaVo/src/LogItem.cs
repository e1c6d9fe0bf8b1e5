namespace VallaVo
{
    /// <summary>
    /// One analysed file as the drop-analysis log keeps it.
    /// </summary>
    internal class LogItem
    {
        internal string Time { get; set; }
        internal int Trust { get; set; }
        internal string Process { get; set; }
        internal string PatientZeroVerdict { get; set; }
        internal string AppProcess { get; set; }
        internal object Reasons { get; set; }
        internal int TotalTokens { get; set; }
        internal string ModelSum { get; set; }
    }
}
