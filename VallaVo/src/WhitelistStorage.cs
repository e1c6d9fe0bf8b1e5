/*
 * Keeps a SQLite table of whitelisted process records at the file path given to the constructor,
 * and answers lookups against it. Each method opens its own connection through
 * Storage.GetConnection, binds named parameters through the Storage setter helpers, and disposes
 * everything before returning. AddProcess first calls DoesProcessExists, so a record with the same
 * path, hash, parent path and command-line process is stored only once. Every method catches
 * SQLiteException and turns it into false, 0 or a silent no-op, so callers cannot tell a database
 * error from a negative answer.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace VallaVo
{
    class WhitelistStorage
    {
        /// <summary>
        /// Database file path handed to Storage.GetConnection on every call; it is set once by the
        /// constructor and never changes.
        /// </summary>
        readonly string dbPath;

        //#############################################################
        #region Table Column Names
        //#############################################################

        private const string TableName="Whitelist";
        /// <summary>
        /// Primary key of the table per CreateTable; AddProcess fills it with DateTime.Now, so each
        /// row is keyed by its insert time.
        /// </summary>
        private const string DateTimeColumn="TimeStamp";
        private const string UserColumn="User";
        private const string ActionColumn="Action";
        private const string FileTypeColumn="FileType";
        private const string ProcessNameColumn="ProcessName";
        private const string ProcessPathColumn="ProcessPath";
        private const string ProcessHashColumn="ProcessHash";
        private const string ProcessPublisherColumn="ProcessPublisher";
        private const string CommandLineColumn="CommandLine";
        private const string FileSizeColumn="FileSize";
        private const string ParentProcessNameColumn="ParentProcessName";
        private const string ParentProcessPathColumn="ParentProcessPath";
        private const string UserManuallyAllowedColumn="UserManuallyAllowed";
        private const string UserFalsePositiveColumn="UserFalsePositive";
        private const string ScanResultColumn="ScanResult";
        private const string ElneNorCompositeColumn="ElneNorComposite";
        private const string WhitelistCloudResultColumn="WhitelistCloudResult";
        private const string DalrilinLLMResultColumn="DalrilinLLMResult";
        private const string FirewallStatusColumn="FirewallStatus";
        private const string ApplicationNameColumn="ApplicationName";
        private const string WebAppColumn="WebApp";
        private const string UserWebAppColumn="UserWebApp";
        private const string VulnerableAppColumn="VulnerableApp";
        private const string UserVulnerableAppColumn="UserVulnerableApp";

        /// <summary>
        /// Schema text built once from the column constants: placeholder {0} is the table and {1}
        /// through {24} follow the argument order, so {4} is FileType with Storage.SqlInteger and
        /// {10} is FileSize with Storage.SqlLongInteger. Columns with no type after them take
        /// whatever value is stored, under SQLite's dynamic typing. Reordering the argument list
        /// silently changes which column gets which type.
        /// </summary>
        internal static readonly string CreateTable=
            string.Format(CultureInfo.InvariantCulture, "Create Table If Not Exists {0} "+
            "( {1} "+Storage.SqlDateTime+" "+Storage.SqlPrimaryKey+", {2}, {3}, {4} "+Storage.SqlInteger+", {5}, {6}, {7}, {8}, {9}, {10} "+Storage.SqlLongInteger+", {11}, {12}, "+
            "{13} "+Storage.SqlInteger+", {14} "+Storage.SqlInteger+", {15} "+Storage.SqlInteger+", {16}, {17} "+Storage.SqlInteger+", {18} "+Storage.SqlInteger+", {19} "+Storage.SqlInteger+", {20}, "+
            "{21} "+Storage.SqlInteger+", {22} "+Storage.SqlInteger+", {23} "+Storage.SqlInteger+", {24} "+Storage.SqlInteger+")",
            TableName,                      DateTimeColumn,             UserColumn,             ActionColumn,           FileTypeColumn,         ProcessNameColumn,
            ProcessPathColumn,              ProcessHashColumn,          ProcessPublisherColumn, CommandLineColumn,      FileSizeColumn,         ParentProcessNameColumn,
            ParentProcessPathColumn,        UserManuallyAllowedColumn,  UserFalsePositiveColumn, ScanResultColumn,      ElneNorCompositeColumn, WhitelistCloudResultColumn,
            DalrilinLLMResultColumn,          FirewallStatusColumn,       ApplicationNameColumn,  WebAppColumn,           UserWebAppColumn,       VulnerableAppColumn,
            UserVulnerableAppColumn);

        #endregion Table Column Names


        //#############################################################
        #region Constructor
        //#############################################################

        internal WhitelistStorage(string filePath)
        {
            // Only the path is kept; no connection is opened until a method runs.
            dbPath = filePath;
        }

        #endregion Constructor

        //#############################################################
        #region Functions
        //#############################################################

        internal bool DoesProcessExists(ProcessItem item)
        {
            // Holds the command line of the row being read; NULL is turned into an empty string.
            var exs = string.Empty;
            var returnResult=false;

            try
            {
                using (var conn=Storage.GetConnection(dbPath))
                {
                    using (var cmd=new SQLiteCommand(conn))
                    {
                        // Several rows can share path, hash and parent path and differ only in
                        // command line, so all of them are read and checked in turn.
                        cmd.CommandText=
                            string.Format(CultureInfo.InvariantCulture,
                            "Select {0} From {1} Where {2}=:{2} And {3}=:{3} And {4}=:{4}",
                            CommandLineColumn, TableName, ProcessPathColumn, ProcessHashColumn, ParentProcessPathColumn);

                        // The ":Name" placeholders use the column names, so each parameter must be
                        // bound under the same column name for the query to match.
                        Storage.SetStringTypeCommandParameters(cmd, ProcessPathColumn, item.ProcessPath);
                        Storage.SetStringTypeCommandParameters(cmd, ProcessHashColumn, item.ProcessHash);
                        Storage.SetStringTypeCommandParameters(cmd, ParentProcessPathColumn, item.ParentProcessPath);

                        using (var reader=cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                exs = reader.IsDBNull(reader.GetOrdinal(CommandLineColumn))
                                        ? string.Empty
                                        : reader.GetString(reader.GetOrdinal(CommandLineColumn));

                                // Rows with an empty or NULL command line are skipped and can
                                // never produce a match.
                                if (!string.IsNullOrEmpty(exs))
                                {
                                    // The stored text is cast to WinCmd, and only the Process
                                    // parts are compared as strings. Two command lines that share
                                    // that part count as the same record, even if the rest
                                    // differs.
                                    if (((WinCmd)exs).Process.ToString()==item.CommandLine.Process.ToString())
                                    {
                                        returnResult=true;
                                        // Returning here disposes the reader, command and
                                        // connection through the enclosing using blocks.
                                        return returnResult;
                                    }
                                }
                            }
                            // Reached when no row, or no matching command line, was found.
                            returnResult=false;
                        }
                    }
                }
            }
            catch (SQLiteException)
            {
                // A database error reads as "not present", so AddProcess goes on to attempt an
                // insert.
                returnResult=false;
            }
            return returnResult;
        }

        internal bool DoesSignerExist(string signer)
        {
            try
            {
                using (var connection=Storage.GetConnection(dbPath))
                {
                    using (var command=new SQLiteCommand(connection))
                    {
                        command.CommandText=
                            string.Format(CultureInfo.InvariantCulture,
                            "Select COUNT (*) From {0} Where {1}=:{1}", 
                            TableName, ProcessPublisherColumn);

                        Storage.SetStringTypeCommandParameters(command, ProcessPublisherColumn, signer);
                        // COUNT(*) comes back as a number, and Convert.ToBoolean maps any nonzero
                        // count to true. For example, 3 matching rows give true and 0 gives false.
                        return Convert.ToBoolean(command.ExecuteScalar());
                    }
                }
            }
            catch (SQLiteException)
            {
                // An error is reported the same as an unknown signer.
                return false;
            }
        }

        /// <summary>
        /// Returns a three-state code: 0 when the path is empty, no row matches path and size,
        /// ScanResult is NULL, or the query fails. It returns 2 when the stored ScanResult is 1 and
        /// 1 for any other value, so ScanResult 1 gives 2 and ScanResult 0 or 5 gives 1.
        /// </summary>
        internal int IsParentProcessInCurrentWhiteList(string processPath, long fileSize)
        {
            // The initial 1 is overwritten on every path before the method returns.
            var result=1;

            // A null or empty path returns 0 without opening the database.
            if (string.IsNullOrEmpty(processPath))
                return 0;

            try
            {
                using (var connection=Storage.GetConnection(dbPath))
                {
                    using (var command=new SQLiteCommand(connection))
                    {
                        command.CommandText=
                            string.Format(CultureInfo.InvariantCulture,
                            "Select {0} From "+TableName+" Where {1}=:{1} And {2}=:{2}",
                            ScanResultColumn, ProcessPathColumn, FileSizeColumn);

                        Storage.SetStringTypeCommandParameters(command, ProcessPathColumn, processPath);
                        Storage.SetInt64TypeCommandParameters(command, FileSizeColumn, fileSize);
                        // ExecuteScalar yields only the first column of the first row, so when
                        // several rows match path and size, only the first one decides. It yields
                        // null when there are no rows and DBNull.Value when ScanResult is NULL.
                        var obj=command.ExecuteScalar();

                        if (obj==null||obj==DBNull.Value)
                        {
                            result=0;
                            return result;
                        }

                        result=
                            Convert.ToInt32(obj)==1
                            ? 2
                            : 1;
                    }
                }
            }
            catch (SQLiteException)
            {
                result=0;
            }
            return result;
        }

        internal bool AddProcess(ProcessItem item)
        {
            var result=false;
            try
            {
                // DoesProcessExists uses its own connection, opened and closed before the insert
                // connection below.
                if (DoesProcessExists(item))
                {
                    result=true;
                    // An existing record counts as success, and nothing is inserted or updated.
                    return result;
                }

                using (var conn=Storage.GetConnection(dbPath))
                {
                    using (var cmd=new SQLiteCommand(conn))
                    {
                        // Column list and values list both use {1} through {24}, so the parameter
                        // bound for each column name lands in that column.
                        cmd.CommandText=
                            string.Format(CultureInfo.InvariantCulture,
                            "Insert Into {0}({1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20},{21},{22},{23},{24})"+
                            "Values (:{1},:{2},:{3},:{4},:{5},:{6},:{7},:{8},:{9},:{10},:{11},:{12},:{13},:{14},:{15},:{16},:{17},:{18},:{19},:{20},:{21},:{22},:{23},:{24})",
                            TableName,
                            DateTimeColumn, UserColumn, ActionColumn, FileTypeColumn, ProcessNameColumn,
                            ProcessPathColumn, ProcessHashColumn, ProcessPublisherColumn, CommandLineColumn, FileSizeColumn,
                            ParentProcessNameColumn, ParentProcessPathColumn, UserManuallyAllowedColumn, UserFalsePositiveColumn, ScanResultColumn,
                            ElneNorCompositeColumn, WhitelistCloudResultColumn, DalrilinLLMResultColumn, FirewallStatusColumn, ApplicationNameColumn, WebAppColumn,
                            UserWebAppColumn, VulnerableAppColumn, UserVulnerableAppColumn);

                        // The local current time becomes the primary key. If an insert reuses a
                        // key already in the table, SQLite raises an error, which ends in the
                        // catch below and returns false.
                        Storage.SetDateTimeTypeCommandParameters(cmd, DateTimeColumn, DateTime.Now);
                        Storage.SetStringTypeCommandParameters(cmd, UserColumn, item.User);
                        Storage.SetStringTypeCommandParameters(cmd, ActionColumn, item.Action);
                        Storage.SetIntTypeCommandParameters(cmd, FileTypeColumn, item.FileType);
                        Storage.SetStringTypeCommandParameters(cmd, ProcessNameColumn, item.ProcessName);
                        Storage.SetStringTypeCommandParameters(cmd, ProcessPathColumn, item.ProcessPath);
                        Storage.SetStringTypeCommandParameters(cmd, ProcessHashColumn, item.ProcessHash);
                        Storage.SetStringTypeCommandParameters(cmd, ProcessPublisherColumn, item.ProcessPublisher);
                        // CommandLine is passed whole here, while DoesProcessExists later compares
                        // only its Process part.
                        Storage.SetStringTypeCommandParameters(cmd, CommandLineColumn, item.CommandLine);
                        Storage.SetInt64TypeCommandParameters(cmd, FileSizeColumn, item.FileSize);
                        Storage.SetStringTypeCommandParameters(cmd, ParentProcessNameColumn, item.ParentProcessName);
                        Storage.SetStringTypeCommandParameters(cmd, ParentProcessPathColumn, item.ParentProcessPath);
                        Storage.SetIntTypeCommandParameters(cmd, UserManuallyAllowedColumn, item.UserManuallyAllowed);
                        Storage.SetIntTypeCommandParameters(cmd, UserFalsePositiveColumn, item.UserFalsePositive);
                        Storage.SetIntTypeCommandParameters(cmd, ScanResultColumn, item.ScanResult);
                        // ElneNorComposite is the only value bound as a double.
                        Storage.SetDoubleTypeCommandParameters(cmd, ElneNorCompositeColumn, item.ElneNorComposite);
                        Storage.SetIntTypeCommandParameters(cmd, WhitelistCloudResultColumn, item.WhitelistCloudResult);
                        Storage.SetIntTypeCommandParameters(cmd, DalrilinLLMResultColumn, item.DalrilinLLMResult);
                        Storage.SetIntTypeCommandParameters(cmd, FirewallStatusColumn, item.FirewallStatus);
                        Storage.SetStringTypeCommandParameters(cmd, ApplicationNameColumn, item.ApplicationName);
                        Storage.SetIntTypeCommandParameters(cmd, WebAppColumn, item.WebApp);
                        Storage.SetIntTypeCommandParameters(cmd, UserWebAppColumn, item.UserWebApp);
                        Storage.SetIntTypeCommandParameters(cmd, VulnerableAppColumn, item.VulnerableApp);
                        Storage.SetIntTypeCommandParameters(cmd, UserVulnerableAppColumn, item.UserVulnerableApp);

                        // ExecuteNonQuery reports rows affected, so success means exactly one row
                        // was written.
                        result=cmd.ExecuteNonQuery()==1;
                    }
                }
                // Returned inside the try, after the using blocks have disposed the command and
                // connection.
                return result;
            }
            catch (SQLiteException)
            {
                result=false;
            }
            return result;
        }

        /// <summary>
        /// Deletes every row that matches path, hash and parent path, whatever its command line. It
        /// can therefore remove more rows than DoesProcessExists would treat as matching.
        /// </summary>
        internal void RemoveProcessByParent(ProcessItem item)
        {
            try
            {
                using (var conn=Storage.GetConnection(dbPath))
                {
                    using (var cmd=new SQLiteCommand(conn))
                    {
                        // Uses the same three key columns and named parameters as the lookup in
                        // DoesProcessExists.
                        cmd.CommandText=
                            string.Format(CultureInfo.InvariantCulture,
                            "Delete From {0} Where {1}=:{1} And {2}=:{2} And {3}=:{3}",
                            TableName, ProcessPathColumn, ProcessHashColumn, ParentProcessPathColumn);

                        Storage.SetStringTypeCommandParameters(cmd, ProcessPathColumn, item.ProcessPath);
                        Storage.SetStringTypeCommandParameters(cmd, ProcessHashColumn, item.ProcessHash);
                        Storage.SetStringTypeCommandParameters(cmd, ParentProcessPathColumn, item.ParentProcessPath);
                        // The affected-row count is discarded, so removing nothing looks the same
                        // as removing rows.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SQLiteException)
            {
            }
        }

        /// <summary>
        /// Empties the table but leaves its structure in place; any database error is swallowed,
        /// and the caller gets no signal.
        /// </summary>
        internal void ClearAll()
        {
            try
            {
                using (var conn=Storage.GetConnection(dbPath))
                {
                    // The table name is a constant, so the statement text is fixed and needs no
                    // parameters.
                    using (var cmd=new SQLiteCommand("Delete From "+TableName, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SQLiteException)
            {
            }
        }

        #endregion Functions
    }
}
