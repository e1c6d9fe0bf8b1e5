namespace VallaVo.Properties
{
    /// <summary>
    /// The program's resources: the SQL texts of the event-viewer store.
    /// </summary>
    internal static class Resources
    {
        internal const string CreateTable = "Create Table If Not Exists {0} ({1} datetime, {2} integer, {3} integer, {4} text, {5} text, {6} text, {7} text, {8} text, {9} text)";
        internal const string SELECTALLFROMWHEREEventIDProcessPathParentProcessPath = "Select * From {0} Where {1} = @EventID And {2} = @ProcessPath And {3} = @ParentProcessPath";
        internal const string INSERTINTOEventViewerLoggedStatusEventIDUserComputerFormatDescriptionProcessPathParentProcessPathCorrelationIDVALUESloggedstatuseventIDUsercomputerformatDescriptprocessPathparentProcessPathcorrelationID =
            "Insert Into {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}) Values (@Logged, @Status, @EventID, @User, @Computer, @FormatDescription, @ProcessPath, @ParentProcessPath, @CorrelationID)";
        internal const string SELECTASFROMOrderByColumnASC = "Select * From {0} Order By Logged Asc";
        internal const string DELETEFROMWHEREColumnLoggedISandEventIDIS = "Delete From {0} Where {1} = @Logged And {2} = @EventID";
    }
}
