/*
 * Persists attack chain records in one SQLite table and reads them back either as AttackChainItem
 * objects or as a DataTable. AddAttackChain, GetAllAttackChains, GetAttackChainsTable and
 * RemoveItem each open their own connection through Storage.GetConnection and dispose it before
 * returning, so no connection is shared between calls; the instance holds only the database path
 * given to the constructor. The column-name constants build both the CreateTable statement and
 * every query, which keeps the schema and the SQL in step. Each of these methods catches
 * SQLiteException and returns a neutral result (false, an empty list, an empty DataTable, or
 * nothing), while other exception types still reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using System.Globalization;

namespace VallaVo
{
    /// <summary>
    /// Class that represents the attack chain storage
    /// </summary>
    internal partial class AttackChainStorage
    {
        /// <summary>
        /// Database file path, passed to Storage.GetConnection on every call below.
        /// </summary>
        private readonly string dbName;
        /// <summary>
        /// Table and column names are spliced into SQL text with string.Format, so they must stay
        /// plain identifiers; the values in these methods go through command parameters instead.
        /// </summary>
        private const string tableName = "AttackChain";
        private const string colTimeStamp = "TimeStamp";
        private const string colAction = "Action";
        private const string colPID = "PID";
        private const string colProcPath = "ProcessPath";
        private const string colCmd = "CommandLine";

        /// <summary>
        /// Formats to "CREATE TABLE IF NOT EXISTS [AttackChain]([Id] INTEGER PRIMARY KEY
        /// AUTOINCREMENT, [TimeStamp] DATETIME, [Action] TEXT, ...)"; IF NOT EXISTS lets it run
        /// against an existing database without error, and Id is assigned by SQLite because the
        /// insert below never sets it. NVARCHAR(16) gets TEXT affinity in SQLite, so PID is stored
        /// and read back as a string.
        /// </summary>
        internal static readonly string CreateTable = string.Format(CultureInfo.InvariantCulture,
                                                                    "CREATE TABLE IF NOT EXISTS [{0}](" +
                                                                    "[Id] INTEGER PRIMARY KEY AUTOINCREMENT, " +
                                                                    "[{1}] DATETIME, " +
                                                                    "[{2}] TEXT, " +
                                                                    "[{3}] NVARCHAR(16), " +
                                                                    "[{4}] TEXT, " +
                                                                    "[{5}] TEXT)",
                                                                   tableName,
                                                                   colTimeStamp,
                                                                   colAction,
                                                                   colPID,
                                                                   colProcPath,
                                                                   colCmd);

        /// <summary>
        ///  Takes a database file path to store/retrieve AttackChainItem objects
        /// </summary>
        /// <param name="filePath">File path to sqlite database</param>
        internal AttackChainStorage(string filePath)
        {
            dbName = filePath;
        }

        /// <summary>
        /// Takes an AttackChainItem object and adds it to the DB 
        /// </summary>
        /// <param name="item">AttackChainItem to store in DB</param> 
        /// <returns>Returns if the AttackChainItem was successfully added to the DB</returns>
        internal bool AddAttackChain(AttackChainItem item)
        {
            try
            {
                // An item that DoesAttackChainExist reports as present counts as success without
                // inserting, so adding the same item again does not write another row.
                if (DoesAttackChainExist(item))
                {
                    return true;
                }
                using (var conn = Storage.GetConnection(dbName))
                using (var cmd = new SQLiteCommand(conn))
                {
                    // Produces "INSERT INTO AttackChain([TimeStamp], [Action], [PID],
                    // [ProcessPath], [CommandLine]) VALUES(@TimeStamp, @Action, @PID,
                    // @ProcessPath, @CommandLine)".
                    cmd.CommandText = string.Format(CultureInfo.InvariantCulture,
                                                    "INSERT INTO {0}([{1}], [{2}], [{3}], [{4}], [{5}]) " +
                                                    "VALUES(@{1}, @{2}, @{3}, @{4}, @{5})", 
                                                    tableName,
                                                    colTimeStamp,
                                                    colAction, 
                                                    colPID,
                                                    colProcPath,
                                                    colCmd);

                    // Each parameter name is "@" plus the column constant, which must match the
                    // placeholders in the command text above.
                    Storage.SetDateTimeTypeCommandParameters(cmd, "@" + colTimeStamp, item.TimeStamp);
                    Storage.SetStringTypeCommandParameters(cmd, "@" + colAction, item.Action);
                    Storage.SetStringTypeCommandParameters(cmd, "@" + colPID, item.PID);
                    Storage.SetStringTypeCommandParameters(cmd, "@" + colProcPath, item.ProcessPath);
                    Storage.SetStringTypeCommandParameters(cmd, "@" + colCmd, item.CommandLine);

                    // Success means exactly one row was affected by the insert.
                    return (cmd.ExecuteNonQuery() == 1);
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns all AttackChainItem that are stored on the DB 
        /// </summary> 
        /// <returns>Returns a list of AttackChainItem. If there are no item, an empty list is returned.</returns>
        internal List <AttackChainItem> GetAllAttackChains()
        {
            try
            {
                List<AttackChainItem> items = new List<AttackChainItem>();

                using (var conn = Storage.GetConnection(dbName))
                using (var cmd = new SQLiteCommand(conn))
                {
                    // SELECT * also returns Id, which is not read; columns are found by name with
                    // GetOrdinal, so their order in the table does not matter.
                    cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0}", tableName);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        { 
                            // A NULL timestamp falls back to the local time of this read, not of
                            // the insert, so such a row shows a different time on each call.
                            DateTime ts = DateTime.Now;                            
                            if (!reader.IsDBNull(reader.GetOrdinal(colTimeStamp)))
                            {
                                ts = Convert.ToDateTime(reader.GetDateTime(reader.GetOrdinal(colTimeStamp)), System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
                            }

                            // NULL text columns become empty strings, so items built here never
                            // hold null in these fields.
                            string action = string.Empty;
                            if (!reader.IsDBNull(reader.GetOrdinal(colAction)))
                            {
                                action = reader.GetString(reader.GetOrdinal(colAction));
                            }

                            string pid = string.Empty;
                            if (!reader.IsDBNull(reader.GetOrdinal(colPID)))
                            {
                                pid = reader.GetString(reader.GetOrdinal(colPID));
                            }

                            string processPath = string.Empty;
                            if (!reader.IsDBNull(reader.GetOrdinal(colProcPath)))
                            {
                                processPath = reader.GetString(reader.GetOrdinal(colProcPath));
                            }

                            string commandLine = string.Empty;
                            if (!reader.IsDBNull(reader.GetOrdinal(colCmd)))
                            {
                                commandLine = reader.GetString(reader.GetOrdinal(colCmd));
                            }

                            items.Add(new AttackChainItem(ts, action, pid, processPath, commandLine));
                        }
                    }
                }

                return items;
            }
            catch (SQLiteException)
            {
                // Rows already read before the failure are discarded, and the caller cannot tell
                // an error from an empty table.
                return new List<AttackChainItem>();
            }
        }

        /// <summary>
        /// Takes the whole AttackChainItem table and returns it as a DataTable
        /// </summary>
        /// <returns>Returns the DataTable that represents the whole AttackChainItem table</returns>
        internal DataTable GetAttackChainsTable()
        {
            try
            {
                using (DataTable dataTable = new DataTable())
                {
                    // Columns are declared before Fill so that TimeStamp is typed as DateTime and
                    // the rest as string; Fill matches result columns to these by name and, under
                    // the default MissingSchemaAction.Add, appends Id as an extra column.
                    dataTable.Columns.Add(colTimeStamp, typeof(System.DateTime));
                    dataTable.Columns.Add(colAction);
                    dataTable.Columns.Add(colPID);
                    dataTable.Columns.Add(colProcPath);
                    dataTable.Columns.Add(colCmd);

                    using (var conn = Storage.GetConnection(dbName))
                    using (var cmd = new SQLiteCommand(conn))
                    {
                        cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0}", tableName);

                        using (SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(cmd))
                        {
                            dataAdapter.Fill(dataTable);
                        }
                    }

                    return dataTable;
                }
            }
            catch (SQLiteException)
            {
                // This fallback table has no columns, unlike the one built above.
                return new DataTable();
            }
        }

        /// <summary>
        /// Takes an AttackChainItem and removes it from the DB if it exists.
        /// </summary>
        /// <param name="item">AttackChainItem to be removed from the DB</param>
        internal void RemoveItem(AttackChainItem item)
        {
            try
            {
                using (var conn = Storage.GetConnection(dbName))
                using (var cmd = new SQLiteCommand(conn))
                {
                    // Rows are matched on ProcessPath alone, so every row sharing the item's
                    // process path is deleted whatever its timestamp, action or command line; two
                    // rows for the same path are both removed, and no row matching is not an
                    // error.
                    cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "DELETE FROM {0} WHERE {1}=@{1}", tableName, colProcPath);
                    Storage.SetStringTypeCommandParameters(cmd, "@" + colProcPath, item.ProcessPath);

                    cmd.ExecuteNonQuery();
                }
            }
            catch (SQLiteException)
            {
                // SQLite errors are swallowed, so the caller gets no signal whether anything was
                // removed.
                return;
            }
        }
    }
}
