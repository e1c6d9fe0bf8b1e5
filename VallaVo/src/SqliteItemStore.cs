/*
 * Keeps ProcessItem records in the Server_Transactions table of one SQLite file, with each item
 * field stored in a fixed column whose name differs from the field's. Each method opens its own
 * connection through Storage.GetConnection and passes CreateTableSql, so the table is created on
 * first use and no call order is needed; the file path is the only state shared between calls.
 * Insert first asks Exists whether a row with the same path, hash, parent path and command-line
 * Process is stored, and Delete removes rows by the same test. LoadAll rebuilds the items newest
 * first. SQLite errors become false, an empty list or nothing.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using VallaVo;

internal class SqliteItemStore
{
    /// <summary>
    /// Declares an AUTOINCREMENT id plus 24 data columns. Only date and ctn (index {9}) are NOT
    /// NULL, and amount is the only NUMERIC column; every other column is nullable TEXT or INTEGER.
    /// Every connection in this class runs this statement first, and IF NOT EXISTS keeps any table
    /// that is already there.
    /// </summary>
    internal static readonly string CreateTableSql = string.Format(CultureInfo.InvariantCulture, "CREATE TABLE IF NOT EXISTS {0} (id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, {1} DATETIME NOT NULL, {2} TEXT NULL, {3} TEXT NULL, {4} INTEGER NULL, {5} TEXT NULL, {6} TEXT NULL, {7} TEXT NULL, {8} TEXT NULL, {9} TEXT NOT NULL, {10} INTEGER NULL, {11} TEXT NULL, {12} TEXT NULL, {13} INTEGER NULL, {14} INTEGER NULL, {15} INTEGER NULL, {16} NUMERIC NULL, {17} INTEGER NULL, {18} INTEGER NULL, {19} INTEGER NULL, {20} TEXT NULL, {21} INTEGER NULL, {22} INTEGER NULL, {23} INTEGER NULL, {24} INTEGER NULL);", "Server_Transactions", "date", "code", "message", "reason_code", "scheme", "type", "approval", "status", "ctn", "refund_status", "r_code", "s_code", "isSuccesfull", "ROW_INDEX", "INITA", "amount", "INITA_ID", "LAST_ID", "READ_ROW_COUNT", "PAGE_CONTENT", "PAGE_NUMBER", "ROW_TOTAL", "SCHEME_SIZE", "TOTAL_ROW_NUMBER");
    /// <summary>
    /// Set once in the constructor and used to open a fresh connection in every method.
    /// </summary>
    private readonly string Item_Store_Full_Path;
    internal SqliteItemStore(string tmp_File_Path)
    {
        Item_Store_Full_Path = tmp_File_Path;
    }
    /// <summary>
    /// Returns true when a stored row has the same ProcessPath (column type), ProcessHash
    /// (approval) and ParentProcessPath (s_code), and its ctn, cast to WinCmd, has a Process whose
    /// text equals that of the item's CommandLine. The first three tests run in SQL and the last
    /// runs in C# row by row, so rows whose ctn texts differ still match when their Process parts
    /// agree.
    /// </summary>
    internal bool Exists(ProcessItem tmp_Item)
    {
        string tmp_Stored_CommandLine = null;
        try
        {
            using (SQLiteConnection tmp_DB_Connection = Storage.GetConnection(Item_Store_Full_Path, CreateTableSql))
            {
                using (SQLiteCommand tmp_Command = new SQLiteCommand(tmp_DB_Connection))
                {
                    // Only ctn is fetched. The TEXT columns use SQLite's default binary
                    // comparison, so a stored C:\App.exe does not match c:\app.exe.
                    tmp_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT {1} FROM {0} WHERE {2} = @type AND {3} = @approval AND {4} = @s_code;", "Server_Transactions", "ctn", "type", "approval", "s_code");
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@type", tmp_Item.ProcessPath);
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@approval", tmp_Item.ProcessHash);
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@s_code", tmp_Item.ParentProcessPath);
                    using (SQLiteDataReader tmp_Db_Data_Reader = tmp_Command.ExecuteReader())
                    {
                        // Several rows can share path, hash and parent path; each one is tried
                        // until one passes the Process test.
                        while (tmp_Db_Data_Reader.Read())
                        {
                            // A NULL ctn is read as empty, and the check below skips it, so it
                            // never reaches the WinCmd cast.
                            tmp_Stored_CommandLine = tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("ctn")) ? string.Empty : tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("ctn"));
                            if (!string.IsNullOrEmpty(tmp_Stored_CommandLine))
                            {
                                // Both sides are compared as strings from Process.ToString(), not
                                // as objects.
                                if (((WinCmd)tmp_Stored_CommandLine).Process.ToString() == tmp_Item.CommandLine.Process.ToString())
                                {
                                    return true;
                                }
                            }
                        }
                        // Reached when no row matches in SQL or none passes the Process test, for
                        // example when the only matching row has an empty ctn.
                        return false;
                    }
                }
            }
        }
        catch (SQLiteException)
        {
            // Any SQLite failure, such as a locked or unreadable file, reads as not found, so
            // Insert goes on to its own INSERT.
            return false;
        }
    }
    /// <summary>
    /// Adds the item unless Exists finds it already stored. Returns true when the item was already
    /// there or when exactly one row was written. Returns false when the INSERT reports another
    /// count or throws a SQLiteException.
    /// </summary>
    internal bool Insert(ProcessItem tmp_Item)
    {
        try
        {
            // A duplicate counts as success, so inserting the same item twice leaves one row and
            // returns true both times.
            if (Exists(tmp_Item))
            {
                return true;
            }
            else
            {
                using (SQLiteConnection tmp_DB_Connection = Storage.GetConnection(Item_Store_Full_Path, CreateTableSql))
                {
                    using (SQLiteCommand tmp_Db_Command = new SQLiteCommand(tmp_DB_Connection))
                    {
                        // Writes every data column in CreateTableSql order and leaves id to
                        // AUTOINCREMENT. The columns hold item fields under other names: code is
                        // User, message is Action, reason_code is FileType, scheme is ProcessName,
                        // type is ProcessPath, approval is ProcessHash, status is
                        // ProcessPublisher, ctn is CommandLine, refund_status is FileSize, and
                        // r_code and s_code hold the parent's name and path. The remaining columns
                        // follow in the order of the Set calls below.
                        tmp_Db_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18}, {19}, {20}, {21}, {22}, {23}, {24}) VALUES (@date, @code, @message, @reason_code, @scheme, @type, @approval, @status, @ctn, @refund_status, @r_code, @s_code, @isSuccesfull, @ROW_INDEX, @INITA, @amount, @INITA_ID, @LAST_ID, @READ_ROW_COUNT, @PAGE_CONTENT, @PAGE_NUMBER, @ROW_TOTAL, @SCHEME_SIZE, @TOTAL_ROW_NUMBER);", "Server_Transactions", "date", "code", "message", "reason_code", "scheme", "type", "approval", "status", "ctn", "refund_status", "r_code", "s_code", "isSuccesfull", "ROW_INDEX", "INITA", "amount", "INITA_ID", "LAST_ID", "READ_ROW_COUNT", "PAGE_CONTENT", "PAGE_NUMBER", "ROW_TOTAL", "SCHEME_SIZE", "TOTAL_ROW_NUMBER");
                        // The time is taken from the local clock at insertion; no date from the
                        // item is stored.
                        Storage.SetDateTimeTypeCommandParameters(tmp_Db_Command, "@date", DateTime.Now);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@code", tmp_Item.User);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@message", tmp_Item.Action);
                        // FileType goes in as Int32, and LoadAll reads it back with GetInt32.
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@reason_code", tmp_Item.FileType);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@scheme", tmp_Item.ProcessName);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@type", tmp_Item.ProcessPath);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@approval", tmp_Item.ProcessHash);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@status", tmp_Item.ProcessPublisher);
                        // Exists and Delete later cast this text back to WinCmd. A null value here
                        // becomes SQL NULL, fails the NOT NULL constraint on ctn, and makes Insert
                        // return false through the catch.
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@ctn", tmp_Item.CommandLine);
                        // FileSize is bound as Int64, and LoadAll reads it back with GetInt64, so
                        // values above int range survive.
                        Storage.SetInt64TypeCommandParameters(tmp_Db_Command, "@refund_status", tmp_Item.FileSize);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@r_code", tmp_Item.ParentProcessName);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@s_code", tmp_Item.ParentProcessPath);
                        // From here on, each flag and result is bound as Int32; LoadAll reads
                        // these with GetInt32 and turns NULL into 0.
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@isSuccesfull", tmp_Item.UserManuallyAllowed);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@ROW_INDEX", tmp_Item.UserFalsePositive);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@INITA", tmp_Item.ScanResult);
                        // ElneNorComposite is bound as a double into amount, the only NUMERIC
                        // column, and is read back with GetDouble.
                        Storage.SetDoubleTypeCommandParameters(tmp_Db_Command, "@amount", tmp_Item.ElneNorComposite);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@INITA_ID", tmp_Item.WhitelistCloudResult);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@LAST_ID", tmp_Item.DalrilinLLMResult);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@READ_ROW_COUNT", tmp_Item.FirewallStatus);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@PAGE_CONTENT", tmp_Item.ApplicationName);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@PAGE_NUMBER", tmp_Item.WebApp);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@ROW_TOTAL", tmp_Item.UserWebApp);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@SCHEME_SIZE", tmp_Item.VulnerableApp);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@TOTAL_ROW_NUMBER", tmp_Item.UserVulnerableApp);
                        // Returns true only when SQLite reports exactly one affected row.
                        return tmp_Db_Command.ExecuteNonQuery() == 1;
                    }
                }
            }
        }
        catch (SQLiteException)
        {
            // Covers a failing open, CREATE TABLE or INSERT, including a NOT NULL violation on
            // ctn; exceptions of other types are not caught here.
            return false;
        }
    }
    /// <summary>
    /// Reads every row into a new ProcessItem, newest id first, and replaces NULL columns with
    /// empty strings or zeros. On a SQLiteException it returns an empty list, which drops any rows
    /// already read.
    /// </summary>
    internal List<ProcessItem> LoadAll()
    {
        // These variables are declared once and reassigned for each row. Each is reset before its
        // NULL check, so a NULL in one row never keeps the previous row's value.
        string tmp_User;
        string tmp_Action;
        int tmp_FileType;
        string tmp_ProcessName;
        string tmp_ProcessPath;
        string tmp_ProcessHash;
        string tmp_ProcessPublisher;
        string tmp_CommandLine;
        long tmp_FileSize;
        string tmp_ParentProcessName;
        string tmp_ParentProcessPath;
        int tmp_UserManuallyAllowed;
        int tmp_UserFalsePositive;
        int tmp_ScanResult;
        double tmp_ElneNorComposite;
        int tmp_WhitelistCloudResult;
        int tmp_DalrilinLLMResult;
        int tmp_FirewallStatus;
        string tmp_ApplicationName;
        int tmp_WebApp;
        int tmp_UserWebApp;
        int tmp_VulnerableApp;
        int tmp_UserVulnerableApp;
        try
        {
            // The list lives inside the try, so a failure partway through discards the partial
            // result.
            List<ProcessItem> tmp_Items = new List<ProcessItem>();
            using (SQLiteConnection tmp_DB_Connection = Storage.GetConnection(Item_Store_Full_Path, CreateTableSql))
            {
                using (SQLiteCommand tmp_Command = new SQLiteCommand(tmp_DB_Connection))
                {
                    // ORDER BY id DESC puts the last inserted row first: rows with ids 1, 2 and 3
                    // come back as 3, 2, 1.
                    tmp_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} ORDER BY id DESC;", "Server_Transactions");
                    using (SQLiteDataReader tmp_Db_Data_Reader = tmp_Command.ExecuteReader())
                    {
                        while (tmp_Db_Data_Reader.Read())
                        {
                            // Falls back to the time of loading when date is NULL.
                            DateTime tmp_Date = DateTime.Now;
                            // GetOrdinal looks each column up by name, so the column order of
                            // SELECT * does not matter.
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("date")))
                            {
                                tmp_Date = tmp_Db_Data_Reader.GetDateTime(tmp_Db_Data_Reader.GetOrdinal("date"));
                            }
                            // Text columns default to string.Empty, never null, so a NULL code
                            // gives a User of "".
                            tmp_User = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("code")))
                            {
                                tmp_User = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("code"));
                            }
                            tmp_Action = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("message")))
                            {
                                tmp_Action = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("message"));
                            }
                            // Number columns default to 0, so a NULL reason_code gives a FileType
                            // of 0.
                            tmp_FileType = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("reason_code")))
                            {
                                tmp_FileType = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("reason_code"));
                            }
                            tmp_ProcessName = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("scheme")))
                            {
                                tmp_ProcessName = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("scheme"));
                            }
                            tmp_ProcessPath = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("type")))
                            {
                                tmp_ProcessPath = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("type"));
                            }
                            tmp_ProcessHash = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("approval")))
                            {
                                tmp_ProcessHash = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("approval"));
                            }
                            tmp_ProcessPublisher = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("status")))
                            {
                                tmp_ProcessPublisher = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("status"));
                            }
                            tmp_CommandLine = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("ctn")))
                            {
                                tmp_CommandLine = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("ctn"));
                            }
                            // Read as Int64, matching the Int64 binding in Insert.
                            tmp_FileSize = 0L;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("refund_status")))
                            {
                                tmp_FileSize = tmp_Db_Data_Reader.GetInt64(tmp_Db_Data_Reader.GetOrdinal("refund_status"));
                            }
                            tmp_ParentProcessName = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("r_code")))
                            {
                                tmp_ParentProcessName = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("r_code"));
                            }
                            tmp_ParentProcessPath = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("s_code")))
                            {
                                tmp_ParentProcessPath = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("s_code"));
                            }
                            tmp_UserManuallyAllowed = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("isSuccesfull")))
                            {
                                tmp_UserManuallyAllowed = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("isSuccesfull"));
                            }
                            tmp_UserFalsePositive = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("ROW_INDEX")))
                            {
                                tmp_UserFalsePositive = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("ROW_INDEX"));
                            }
                            tmp_ScanResult = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("INITA")))
                            {
                                tmp_ScanResult = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("INITA"));
                            }
                            // A NULL amount gives an ElneNorComposite of 0.0.
                            tmp_ElneNorComposite = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("amount")))
                            {
                                tmp_ElneNorComposite = tmp_Db_Data_Reader.GetDouble(tmp_Db_Data_Reader.GetOrdinal("amount"));
                            }
                            tmp_WhitelistCloudResult = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("INITA_ID")))
                            {
                                tmp_WhitelistCloudResult = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("INITA_ID"));
                            }
                            tmp_DalrilinLLMResult = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("LAST_ID")))
                            {
                                tmp_DalrilinLLMResult = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("LAST_ID"));
                            }
                            tmp_FirewallStatus = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("READ_ROW_COUNT")))
                            {
                                tmp_FirewallStatus = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("READ_ROW_COUNT"));
                            }
                            tmp_ApplicationName = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("PAGE_CONTENT")))
                            {
                                tmp_ApplicationName = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("PAGE_CONTENT"));
                            }
                            tmp_WebApp = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("PAGE_NUMBER")))
                            {
                                tmp_WebApp = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("PAGE_NUMBER"));
                            }
                            tmp_UserWebApp = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("ROW_TOTAL")))
                            {
                                tmp_UserWebApp = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("ROW_TOTAL"));
                            }
                            tmp_VulnerableApp = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("SCHEME_SIZE")))
                            {
                                tmp_VulnerableApp = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("SCHEME_SIZE"));
                            }
                            tmp_UserVulnerableApp = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("TOTAL_ROW_NUMBER")))
                            {
                                tmp_UserVulnerableApp = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("TOTAL_ROW_NUMBER"));
                            }
                            // The two 0u arguments are not stored in the table, so every loaded
                            // item has 0 in those positions. The other values are passed in the
                            // order the columns were read.
                            tmp_Items.Add(new ProcessItem(tmp_Date, tmp_User, tmp_Action, tmp_FileType, 0u, tmp_ProcessName, tmp_ProcessPath, tmp_ProcessHash, tmp_ProcessPublisher, tmp_CommandLine, tmp_FileSize, 0u, tmp_ParentProcessName, tmp_ParentProcessPath, tmp_UserManuallyAllowed, tmp_UserFalsePositive, tmp_ScanResult, tmp_ElneNorComposite, tmp_WhitelistCloudResult, tmp_DalrilinLLMResult, tmp_FirewallStatus, tmp_ApplicationName, tmp_WebApp, tmp_UserWebApp, tmp_VulnerableApp, tmp_UserVulnerableApp));
                        }
                    }
                }
                // Returned only after the reader has read every row, in the id DESC order of the
                // query.
                return tmp_Items;
            }
        }
        catch (SQLiteException)
        {
            // A SQLite failure yields an empty list, never null, so a caller can loop over the
            // result without a null check.
            return new List<ProcessItem>();
        }
    }
    /// <summary>
    /// Removes every row that Exists would match for the item: the same type, approval and s_code,
    /// and a ctn whose WinCmd Process text equals the item's. Unlike Exists, it keeps going after
    /// the first match, so all duplicates are removed. SQLite errors are swallowed, and the number
    /// of rows deleted is not reported.
    /// </summary>
    internal void Delete(ProcessItem tmp_Item)
    {
        try
        {
            using (SQLiteConnection tmp_DB_Connection = Storage.GetConnection(Item_Store_Full_Path, CreateTableSql))
            {
                using (SQLiteCommand tmp_Command = new SQLiteCommand(tmp_DB_Connection))
                {
                    // Only the rows whose ctn names the same program, as Exists matches them.
                    tmp_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT id, {1} FROM {0} WHERE {2} = @type AND {3} = @approval AND {4} = @s_code;", "Server_Transactions", "ctn", "type", "approval", "s_code");
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@type", tmp_Item.ProcessPath);
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@approval", tmp_Item.ProcessHash);
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@s_code", tmp_Item.ParentProcessPath);
                    // Ids are collected while reading and deleted only after the reader is
                    // disposed, because the same command object, with new text, then runs the
                    // DELETE.
                    List<long> tmp_Ids = new List<long>();
                    using (SQLiteDataReader tmp_Db_Data_Reader = tmp_Command.ExecuteReader())
                    {
                        while (tmp_Db_Data_Reader.Read())
                        {
                            // Ordinals 0 and 1 follow the SELECT list: id, then ctn.
                            string tmp_Stored_CommandLine = tmp_Db_Data_Reader.IsDBNull(1) ? string.Empty : tmp_Db_Data_Reader.GetString(1);
                            if (!string.IsNullOrEmpty(tmp_Stored_CommandLine) && ((WinCmd)tmp_Stored_CommandLine).Process.ToString() == tmp_Item.CommandLine.Process.ToString())
                            {
                                tmp_Ids.Add(tmp_Db_Data_Reader.GetInt64(0));
                            }
                        }
                    }
                    // Each id is removed by its own statement, with no enclosing transaction. If
                    // one DELETE fails, the rows removed before it stay deleted and the exception
                    // is swallowed.
                    tmp_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "DELETE FROM {0} WHERE id = @id;", "Server_Transactions");
                    foreach (long tmp_Id in tmp_Ids)
                    {
                        // Clears the three SELECT parameters and, on later passes, the previous
                        // @id, so each DELETE carries exactly one @id.
                        tmp_Command.Parameters.Clear();
                        Storage.SetInt64TypeCommandParameters(tmp_Command, "@id", tmp_Id);
                        tmp_Command.ExecuteNonQuery();
                    }
                }
            }
        }
        catch (SQLiteException) { }
    }
}
