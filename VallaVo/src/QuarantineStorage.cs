/*
 * Stores quarantine log entries as rows of a SQLite table in a database file whose path is fixed
 * when the object is built, and reads, deletes and upgrades those rows. The column-name constants
 * feed the CREATE TABLE text, the INSERT, the DELETE and the schema check, so renaming one
 * constant renames the column in all of them. Each method gets its own connection from
 * Storage.GetConnection, runs a single command and disposes both when it returns. Only
 * SQLiteException is caught, and failure shows up as false, an empty DataTable or nothing at all.
 * The CreateTable text is never run inside this class, and every other method assumes the table
 * already exists.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;

namespace VallaVo
{
    /// <summary>
    /// Represents an interface for storing and retrieving `QuarantineLog` table information from a
    /// SQLite database.
    /// </summary>
    internal class QuarantineStorage
    {
        #region Constants
        /// <summary>
        /// The name of the `QuarantineLog` table.
        /// </summary>
        private const string TableName = "QuarantineLog";

        /// <summary>
        /// The name of the `TimeStamp` column of the `QuarantineLog` table.
        /// </summary>
        private const string TimeStampColumnName = "TimeStamp";

        /// <summary>
        /// The name of the `User` column of the `QuarantineLog` table.
        /// </summary>
        private const string UserColumnName = "User";

        /// <summary>
        /// The name of the `Action` column of the `QuarantineLog` table.
        /// </summary>
        private const string ActionColumnName = "Action";

        /// <summary>
        /// The name of the `FileType` column of the `QuarantineLog` table.
        /// </summary>
        private const string FileTypeColumnName = "FileType";

        /// <summary>
        /// The name of the `ProcessName` column of the `QuarantineLog` table.
        /// </summary>
        private const string ProcessNameColumnName = "ProcessName";

        /// <summary>
        /// The name of the `ProcessPath` column of the `QuarantineLog` table.
        /// </summary>
        private const string ProcessPathColumnName = "ProcessPath";

        /// <summary>
        /// The name of the `ProcessHash` column of the `QuarantineLog` table.
        /// </summary>
        private const string ProcessHashColumnName = "ProcessHash";

        /// <summary>
        /// The name of the `ProcessPublisher` column of the `QuarantineLog` table.
        /// </summary>
        private const string ProcessPublisherColumnName = "ProcessPublisher";

        /// <summary>
        /// The name of the `CommandLine` column of the `QuarantineLog` table.
        /// </summary>
        private const string CommandLineColumnName = "CommandLine";

        /// <summary>
        /// The name of the `FileSize` column of the `QuarantineLog` table.
        /// </summary>
        private const string FileSizeColumnName = "FileSize";

        /// <summary>
        /// The name of the `ParentProcessName` column of the `QuarantineLog` table.
        /// </summary>
        private const string ParentProcessNameColumnName = "ParentProcessName";

        /// <summary>
        /// The name of the `ParentProcessPath` column of the `QuarantineLog` table.
        /// </summary>
        private const string ParentProcessPathColumnName = "ParentProcessPath";

        /// <summary>
        /// The name of the `UserManuallyAllowed` column of the `QuarantineLog` table.
        /// </summary>
        private const string UserManuallyAllowedColumnName = "UserManuallyAllowed";

        /// <summary>
        /// The name of the `UserFalsePositive` column of the `QuarantineLog` table.
        /// </summary>
        private const string FalsePositiveColumnName = "UserFalsePositive";

        /// <summary>
        /// The name of the `ScanResult` column of the `QuarantineLog` table.
        /// </summary>
        private const string ScanResultColumnName = "ScanResult";

        /// <summary>
        /// The name of the `ElneNorComposite` column of the `QuarantineLog` table.
        /// </summary>
        private const string ElneNorCompositeColumnName = "ElneNorComposite";

        /// <summary>
        /// The name of the `WhitelistCloudResult` column of the `QuarantineLog` table.
        /// </summary>
        private const string WhitelistCloudResultColumnName = "WhitelistCloudResult";

        /// <summary>
        /// The name of the `DalrilinLLMResult` column of the `QuarantineLog` table.
        /// </summary>
        private const string DalrilinLLMResultColumnName = "DalrilinLLMResult";

        /// <summary>
        /// The name of the `FirewallStatus` column of the `QuarantineLog` table.
        /// </summary>
        private const string FirewallStatusColumnName = "FirewallStatus";

        /// <summary>
        /// The name of the `ApplicationName` column of the `QuarantineLog` table.
        /// </summary>
        private const string ApplicationNameColumnName = "ApplicationName";

        /// <summary>
        /// The name of the `WebApp` column of the `QuarantineLog` table.
        /// </summary>
        private const string WebAppColumnName = "WebApp";

        /// <summary>
        /// The name of the `UserWebApp` column of the `QuarantineLog` table.
        /// </summary>
        private const string UserWebAppColumnName = "UserWebApp";

        /// <summary>
        /// The name of the `VulnerableApp` column of the `QuarantineLog` table.
        /// </summary>
        private const string VulnerableAppColumnName = "VulnerableApp";

        /// <summary>
        /// The name of the `UserVulnerableApp` column of the `QuarantineLog` table.
        /// </summary>
        private const string UserVulnerableAppColumnName = "UserVulnerableApp";
        #endregion

        #region Fields
        /// <summary>
        /// The absolute filesystem path of the database file.
        /// </summary>
        private readonly string databaseFilePath;
        #endregion

        /// <summary>
        /// Stores the path only; no connection is opened and the file is not checked until a method
        /// runs, so a bad path shows up later as a caught SQLiteException or as an error from
        /// Storage.GetConnection. CreateTable, which follows, defines 25 placeholders, {0} for the
        /// table and {1} to {24} for columns; any column added there must also be added to the
        /// INSERT text and its parameter list below, in the same order.
        /// </summary>
        internal QuarantineStorage(string filePath) => this.databaseFilePath = filePath;

        #region Methods (public)

        /// <summary>
        /// The SQL query text for creating the table.
        /// </summary>
        internal static readonly string CreateTable = string.Format(CultureInfo.InvariantCulture,
                "CREATE TABLE IF NOT EXISTS {0} ("                                               +
                "{1} datetime NOT NULL, "                                                        +
                "{2} text NOT NULL, "                                                            +
                "{3} text NOT NULL, "                                                            +
                "{4} integer NOT NULL, "                                                         +
                "{5} text, "                                                                     +
                "{6} text NOT NULL, "                                                            +
                "{7} text NOT NULL, "                                                            +
                "{8} text, "                                                                     +
                "{9} text, "                                                                     +
                "{10} integer NOT NULL, "                                                        +
                "{11} text, "                                                                    +
                "{12} text, "                                                                    +
                "{13} integer NOT NULL, "                                                        +
                "{14} integer NOT NULL, "                                                        +
                "{15} integer NOT NULL, "                                                        +
                "{16} real NOT NULL, "                                                           +
                "{17} integer NOT NULL, "                                                        +
                "{18} integer NOT NULL, "                                                        +
                "{19} integer NOT NULL, "                                                        +
                "{20} text, "                                                                    +
                "{21} integer NOT NULL, "                                                        +
                "{22} integer NOT NULL, "                                                        +
                "{23} integer NOT NULL, "                                                        +
                "{24} integer NOT NULL "                                                         +
                ") ",
                TableName,           // {0}
                TimeStampColumnName, // {1}
                UserColumnName,      // {2}
                ActionColumnName,    // {3}
                FileTypeColumnName,  // {4}
                ProcessNameColumnName, // {5}

                ProcessPathColumnName, // {6}
                ProcessHashColumnName, // {7}
                ProcessPublisherColumnName, // {8}
                CommandLineColumnName, // {9}
                FileSizeColumnName, // {10}

                ParentProcessNameColumnName, // {11}
                ParentProcessPathColumnName, // {12}
                UserManuallyAllowedColumnName, // {13}
                FalsePositiveColumnName, // {14}
                ScanResultColumnName, // {15}

                ElneNorCompositeColumnName, // {16}
                WhitelistCloudResultColumnName, // {17}
                DalrilinLLMResultColumnName, // {18}
                FirewallStatusColumnName, // {19}
                ApplicationNameColumnName, // {20}

                WebAppColumnName, // {21}
                UserWebAppColumnName, // {22}
                VulnerableAppColumnName, // {23}
                UserVulnerableAppColumnName // {24}
                );

        /// <summary>
        /// Inserts one row built from every one of the 24 columns of the item and reports whether
        /// exactly one row was written. A null item throws NullReferenceException when its first
        /// property is read, and that exception is not caught here.
        /// </summary>
        internal bool AddQuarantineLog(ProcessItem item)
        {
            // Starts as false so that any path that does not reach the insert reports failure.
            var returnValue = false;
            try
            {
                // The using declarations dispose the command and the connection when the try block
                // ends, whether it returns normally or throws.
                using var connection = Storage.GetConnection(this.databaseFilePath);
                using var command = new SQLiteCommand(connection);
                // The column list and the VALUES list must stay in the same order and have the
                // same length: the 24 placeholders {1} to {24} pair up by position with the 24
                // named parameters, from @p for TimeStamp to @uva for UserVulnerableApp.
                command.CommandText = string.Format(CultureInfo.InvariantCulture,
                        "INSERT INTO {0} ("          +
                        "{1}, "                      +
                        "{2}, "                      +
                        "{3}, "                      +
                        "{4}, "                      +
                        "{5}, "                      +
                        "{6}, "                      +
                        "{7}, "                      +
                        "{8}, "                      +
                        "{9}, "                      +
                        "{10}, "                     +
                        "{11}, "                     +
                        "{12}, "                     +
                        "{13}, "                     +
                        "{14}, "                     +
                        "{15}, "                     +
                        "{16}, "                     +
                        "{17}, "                     +
                        "{18}, "                     +
                        "{19}, "                     +
                        "{20}, "                     +
                        "{21}, "                     +
                        "{22}, "                     +
                        "{23}, "                     +
                        "{24} "                      +
                        ") VALUES (@p, @u, @a, @f, @pn, @pp, @ph, @pu, @cl, @fs, @ppn, @ppp, @uma, @fp, @sr, @vac, @wc, @sllmr, @fws, @an, @wa, @uwa, @va, @uva)",
                    TableName,                 // {0}
                    TimeStampColumnName,       // {1}
                    UserColumnName,            // {2}
                    ActionColumnName,          // {3}
                    FileTypeColumnName,        // {4}
                    ProcessNameColumnName,     // {5}
                    ProcessPathColumnName,     // {6}
                    ProcessHashColumnName,     // {7}
                    ProcessPublisherColumnName, // {8}
                    CommandLineColumnName,     // {9}
                    FileSizeColumnName,        // {10}
                    ParentProcessNameColumnName, // {11}
                    ParentProcessPathColumnName, // {12}
                    UserManuallyAllowedColumnName, // {13}
                    FalsePositiveColumnName,   // {14}
                    ScanResultColumnName,      // {15}
                    ElneNorCompositeColumnName, // {16}
                    WhitelistCloudResultColumnName, // {17}
                    DalrilinLLMResultColumnName, // {18}
                    FirewallStatusColumnName,  // {19}
                    ApplicationNameColumnName, // {20}
                    WebAppColumnName,          // {21}
                    UserWebAppColumnName,      // {22}
                    VulnerableAppColumnName,   // {23}
                    UserVulnerableAppColumnName // {24}
                );
                
                // The setter chosen for each parameter matches the declared column type: datetime
                // for TimeStamp, text for the strings, integer for the flags and results, a 64-bit
                // integer for FileSize and a double for the real column ElneNorComposite.
                Storage.SetDateTimeTypeCommandParameters(command, "@p", item.TimeStamp);
                Storage.SetStringTypeCommandParameters(command, "@u", item.User);
                Storage.SetStringTypeCommandParameters(command, "@a", item.Action);
                Storage.SetIntTypeCommandParameters(command, "@f", item.FileType);
                // ProcessName is one of the nullable text columns, together with ProcessPublisher,
                // CommandLine, ParentProcessName, ParentProcessPath and ApplicationName;
                // ProcessPath, ProcessHash, User and Action are declared NOT NULL, so a missing
                // value in those has to be rejected by SQLite.
                Storage.SetStringTypeCommandParameters(command, "@pn", item.ProcessName);
                Storage.SetStringTypeCommandParameters(command, "@pp", item.ProcessPath);
                Storage.SetStringTypeCommandParameters(command, "@ph", item.ProcessHash);
                Storage.SetStringTypeCommandParameters(command, "@pu", item.ProcessPublisher);
                Storage.SetStringTypeCommandParameters(command, "@cl", item.CommandLine);
                // FileSize is bound through the Int64 setter, so files larger than the int range
                // of 2,147,483,647 bytes are not truncated here.
                Storage.SetInt64TypeCommandParameters(command, "@fs", item.FileSize);
                Storage.SetStringTypeCommandParameters(command, "@ppn", item.ParentProcessName);
                Storage.SetStringTypeCommandParameters(command, "@ppp", item.ParentProcessPath);
                Storage.SetIntTypeCommandParameters(command, "@uma", item.UserManuallyAllowed);
                Storage.SetIntTypeCommandParameters(command, "@fp", item.UserFalsePositive);
                Storage.SetIntTypeCommandParameters(command, "@sr", item.ScanResult);
                // Bound as @vac, not under a name derived from the column; the name only has to
                // match the token used in the VALUES list above.
                Storage.SetDoubleTypeCommandParameters(command, "@vac", item.ElneNorComposite);
                Storage.SetIntTypeCommandParameters(command, "@wc", item.WhitelistCloudResult);
                Storage.SetIntTypeCommandParameters(command, "@sllmr", item.DalrilinLLMResult);
                Storage.SetIntTypeCommandParameters(command, "@fws", item.FirewallStatus);
                Storage.SetStringTypeCommandParameters(command, "@an", item.ApplicationName);
                Storage.SetIntTypeCommandParameters(command, "@wa", item.WebApp);
                Storage.SetIntTypeCommandParameters(command, "@uwa", item.UserWebApp);
                Storage.SetIntTypeCommandParameters(command, "@va", item.VulnerableApp);
                Storage.SetIntTypeCommandParameters(command, "@uva", item.UserVulnerableApp);

                // A single-row INSERT affects one row on success, so the comparison yields true; a
                // NOT NULL violation or a missing table raises SQLiteException and never reaches
                // the comparison.
                returnValue = command.ExecuteNonQuery() == 1;
            }
            catch (SQLiteException)
            {
                // Constraint failures, a locked or missing file and a missing table all end up
                // here and are reported the same way as false.
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Returns every row of the table, newest TimeStamp first, as a DataTable; if a SQLite
        /// error occurs, an empty table with no columns is returned instead.
        /// </summary>
        internal DataTable GetQuarantineLogTable()
        {
            try
            {
                // The twelve columns added by hand fix the type of those columns before filling.
                // TimeStamp is typed DateTime and the rest take the DataColumn default of string.
                // Result columns that are not declared here, such as ScanResult, are added by Fill
                // when it reads the query results.
                using var dataTable = new DataTable();
                // The literal column names must equal the database column names, because Fill
                // matches result columns to existing DataTable columns by name, not by position.
                dataTable.Columns.Add("TimeStamp", typeof(DateTime));
                dataTable.Columns.Add("User");
                dataTable.Columns.Add("Action");
                dataTable.Columns.Add("FileType");
                dataTable.Columns.Add("ProcessName");
                dataTable.Columns.Add("ProcessPath");
                dataTable.Columns.Add("CommandLine");
                dataTable.Columns.Add("FileSize");
                dataTable.Columns.Add("ParentProcessName");
                dataTable.Columns.Add("ProcessHash");
                dataTable.Columns.Add("ProcessPublisher");
                dataTable.Columns.Add("ParentProcessPath");

                using var connection = Storage.GetConnection(this.databaseFilePath);
                using var command = new SQLiteCommand(connection);
                // SELECT * returns the columns in table order, while the DataTable has its own
                // order, so the position of a column in the result says nothing about its position
                // in the table.
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} ORDER BY TimeStamp DESC", TableName);
                using var dataAdapter = new SQLiteDataAdapter(command);
                // Fill opens and closes the connection on its own if it is not already open. An
                // empty log leaves the table with its predeclared columns and zero rows.
                dataAdapter.Fill(dataTable);
                return dataTable;
            }
            catch (SQLiteException)
            {
                // Unlike an empty log, this table has no columns at all, so callers that index
                // columns by name must be ready for that.
                return new DataTable();
            }
        }

        /// <summary>
        /// Deletes every row whose ProcessPath and ProcessHash both equal the item's values.
        /// Duplicate entries for the same file are all removed at once, and a match on only one of
        /// the two columns is kept.
        /// </summary>
        internal void RemoveItem(ProcessItem item)
        {
            try
            {
                using var connection = Storage.GetConnection(this.databaseFilePath);
                using var command = new SQLiteCommand(connection);
                // Both values are bound as parameters rather than put into the SQL text, so quotes
                // or other special characters in a path cannot change the statement.
                command.CommandText = string.Format(CultureInfo.InvariantCulture,
                    "DELETE FROM {0} WHERE {1} = @p AND {2} = @h",
                    TableName,                 // {0}
                    ProcessPathColumnName,     // {1}
                    ProcessHashColumnName      // {2}
                );
                Storage.SetStringTypeCommandParameters(command, "@p", item.ProcessPath);
                Storage.SetStringTypeCommandParameters(command, "@h", item.ProcessHash);
                // The number of affected rows is discarded, so removing an entry that does not
                // exist cannot be told apart from a successful removal.
                command.ExecuteNonQuery();
            }
            catch (SQLiteException)
            {
            }
        }

        /// <summary>
        /// Deletes every row but keeps the table and its schema, so AddQuarantineLog keeps working
        /// afterwards without running CreateTable again.
        /// </summary>
        internal void ClearAll()
        {
            try
            {
                using var connection = Storage.GetConnection(this.databaseFilePath);
                // The table name comes from a constant, so joining it into the SQL text does not
                // take in any outside input.
                using var command = new SQLiteCommand("DELETE FROM " + TableName, connection);
                // Any SQLiteException, for example from a missing table, is swallowed by the catch
                // below, and the caller gets no signal of it.
                command.ExecuteNonQuery();
            }
            catch (SQLiteException)
            {
            }
        }

        /// <summary>
        /// Upgrades an existing database file whose QuarantineLog table has no UserWebApp column by
        /// adding that column. None of the other columns is checked.
        /// </summary>
        internal void UpdateDatabaseFiles()
        {
            try
            {
                // The command is created before the check but only given text and run when the
                // column is missing; otherwise it is just disposed.
                using var connection = Storage.GetConnection(this.databaseFilePath);
                using var command = new SQLiteCommand(connection);
                // GetSchema("COLUMNS") returns one row per column of every table, and the filter
                // keeps the single row for this table and column. Zero matches means the column is
                // missing. Once the column exists, later calls do nothing, so running the method
                // repeatedly is harmless. The table and column names are written out literally
                // here, so they do not follow changes to the constants.
                if (connection.GetSchema("COLUMNS").Select("TABLE_NAME = 'QuarantineLog' AND COLUMN_NAME = 'UserWebApp'").Length == 0)
                {
                    // SQLite rejects ADD COLUMN with NOT NULL unless a non-null default is given,
                    // and DEFAULT 0 also fills the new column with 0 in every existing row.
                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "ALTER TABLE QuarantineLog ADD COLUMN UserWebApp integer NOT NULL DEFAULT 0");
                    command.ExecuteNonQuery();
                }
            }
            catch (SQLiteException)
            {
            }
        }
        #endregion
    }
}
