namespace VallaVo
{
    /// <summary>
    /// Counters of the system-event scan, reset before each scheduled scan.
    /// </summary>
    internal static class SystemEventHelpers
    {
        internal static int _00penHashErrors;
        internal static string _00penHashErrorString = string.Empty;
        internal static object ApplicationJSONEvents;
    }
}
