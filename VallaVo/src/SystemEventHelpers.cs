namespace VallaVo
{
    /// <summary>
    /// Counters of the system-event scan, reset before each scheduled scan.
    /// </summary>
    internal static class SystemEventHelpers
    {
        internal static int OpenHashErrors;
        internal static string OpenHashErrorString = string.Empty;
        internal static object ApplicationJSONEvents;
    }
}
