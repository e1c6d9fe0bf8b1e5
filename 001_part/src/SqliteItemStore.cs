using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using VallaVo;

internal class SqliteItemStore
{
    internal static readonly string CreateTableSql = string.Format(System.Globalization.CultureInfo.InvariantCulture, "CREATE TABLE IF NOT EXISTS {0} (id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, {1} DATETIME NOT NULL, {2} TEXT NULL, {3} TEXT NULL, {4} INTEGER NULL, {5} TEXT NULL, {6} TEXT NULL, {7} TEXT NULL, {8} TEXT NULL, {9} TEXT NOT NULL, {10} INTEGER NULL, {11} TEXT NULL, {12} TEXT NULL, {13} INTEGER NULL, {14} INTEGER NULL, {15} INTEGER NULL, {16} NUMERIC NULL, {17} INTEGER NULL, {18} INTEGER NULL, {19} INTEGER NULL, {20} TEXT NULL, {21} INTEGER NULL, {22} INTEGER NULL, {23} INTEGER NULL, {24} INTEGER NULL);", "Server_Transactions", "date", "code", "message", "reason_code", "scheme", "type", "approval", "status", "ctn", "refund_status", "r_code", "s_code", "isSuccesfull", "ROW_INDEX", "INITA", "amount", "INITA_ID", "LAST_ID", "READ_ROW_COUNT", "PAGE_CONTENT", "PAGE_NUMBER", "ROW_TOTAL", "SCHEME_SIZE", "TOTAL_ROW_NUMBER");
    private readonly string Server_Transactions_Full_Path;
    internal SqliteItemStore(string tmp_File_Path)
    {
        Server_Transactions_Full_Path = tmp_File_Path;
    }
    internal bool Exists(ProcessItem tmp_Transaction)
    {
        string tmp_SQLite_ctn = null;
        bool tmp_isExist;
        try
        {
            using (SQLiteConnection tmp_DB_Connection = Storage.GetConnection(Server_Transactions_Full_Path, CreateTableSql))
            {
                using (SQLiteCommand tmp_Command = new SQLiteCommand(tmp_DB_Connection))
                {
                    tmp_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT {1} FROM {0} WHERE {2} = @type AND {3} = @approval AND {4} = @s_code;", "Server_Transactions", "ctn", "type", "approval", "s_code");
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@type", tmp_Transaction.ProcessPath);
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@approval", tmp_Transaction.ProcessHash);
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@s_code", tmp_Transaction.ParentProcessPath);
                    using (SQLiteDataReader tmp_Db_Data_Reader = tmp_Command.ExecuteReader())
                    {
                        while (tmp_Db_Data_Reader.Read())
                        {
                            tmp_SQLite_ctn = tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("ctn")) ? string.Empty : tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("ctn"));
                            if (!string.IsNullOrEmpty(tmp_SQLite_ctn))
                            {
                                if (((WinCmd)tmp_SQLite_ctn).Process.ToString() == tmp_Transaction.CommandLine.Process.ToString())
                                {
                                    return true;
                                }
                            }
                        }
                        tmp_isExist = false;
                    }
                }
            }
        }
        catch (SQLiteException)
        {
            tmp_isExist = false;
        }
        return tmp_isExist;
    }
    internal bool Insert(ProcessItem tmp_Transaction)
    {
        bool tmp_InsertStatus;
        try
        {
            if (Exists(tmp_Transaction))
            {
                tmp_InsertStatus = true;
            }
            else
            {
                using (SQLiteConnection tmp_DB_Connection = Storage.GetConnection(Server_Transactions_Full_Path, CreateTableSql))
                {
                    using (SQLiteCommand tmp_Db_Command = new SQLiteCommand(tmp_DB_Connection))
                    {
                        tmp_Db_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18}, {19}, {20}, {21}, {22}, {23}, {24}) VALUES (@date, @code, @message, @reason_code, @scheme, @type, @approval, @status, @ctn, @refund_status, @r_code, @s_code, @isSuccesfull, @ROW_INDEX, @INITA, @amount, @INITA_ID, @LAST_ID, @READ_ROW_COUNT, @PAGE_CONTENT, @PAGE_NUMBER, @ROW_TOTAL, @SCHEME_SIZE, @TOTAL_ROW_NUMBER);", "Server_Transactions", "date", "code", "message", "reason_code", "scheme", "type", "approval", "status", "ctn", "refund_status", "r_code", "s_code", "isSuccesfull", "ROW_INDEX", "INITA", "amount", "INITA_ID", "LAST_ID", "READ_ROW_COUNT", "PAGE_CONTENT", "PAGE_NUMBER", "ROW_TOTAL", "SCHEME_SIZE", "TOTAL_ROW_NUMBER");
                        Storage.SetDateTimeTypeCommandParameters(tmp_Db_Command, "@date", DateTime.Now);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@code", tmp_Transaction.User);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@message", tmp_Transaction.Action);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@reason_code", tmp_Transaction.FileType);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@scheme", tmp_Transaction.ProcessName);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@type", tmp_Transaction.ProcessPath);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@approval", tmp_Transaction.ProcessHash);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@status", tmp_Transaction.ProcessPublisher);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@ctn", (string)tmp_Transaction.CommandLine);
                        Storage.SetInt64TypeCommandParameters(tmp_Db_Command, "@refund_status", tmp_Transaction.FileSize);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@r_code", tmp_Transaction.ParentProcessName);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@s_code", tmp_Transaction.ParentProcessPath);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@isSuccesfull", tmp_Transaction.UserManuallyAllowed);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@ROW_INDEX", tmp_Transaction.UserFalsePositive);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@INITA", tmp_Transaction.ScanResult);
                        Storage.SetDoubleTypeCommandParameters(tmp_Db_Command, "@amount", tmp_Transaction.ElneNorComposite);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@INITA_ID", tmp_Transaction.WhitelistCloudResult);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@LAST_ID", tmp_Transaction.DalrilinLLMResult);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@READ_ROW_COUNT", tmp_Transaction.FirewallStatus);
                        Storage.SetStringTypeCommandParameters(tmp_Db_Command, "@PAGE_CONTENT", tmp_Transaction.ApplicationName);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@PAGE_NUMBER", tmp_Transaction.WebApp);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@ROW_TOTAL", tmp_Transaction.UserWebApp);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@SCHEME_SIZE", tmp_Transaction.VulnerableApp);
                        Storage.SetIntTypeCommandParameters(tmp_Db_Command, "@TOTAL_ROW_NUMBER", tmp_Transaction.UserVulnerableApp);
                        tmp_InsertStatus = tmp_Db_Command.ExecuteNonQuery() == 1;
                    }
                }
            }
        }
        catch (SQLiteException)
        {
            tmp_InsertStatus = false;
        }
        return tmp_InsertStatus;
    }
    internal List<ProcessItem> LoadAll()
    {
        string tmp_code;
        string tmp_message;
        int tmp_reasonCode;
        string tmp_scheme;
        string tmp_type;
        string tmp_approval;
        string tmp_status;
        string tmp_ctn;
        long tmp_refund_status;
        string tmp_r_code;
        string tmp_s_code;
        int tmp_isSuccesfull;
        int tmp_ROW_INDEX;
        int tmp_INITA;
        double tmp_amount;
        int tmp_INITA_ID;
        int tmp_LAST_ID;
        int tmp_READ_ROW_COUNT;
        string tmp_PAGE_CONTENT;
        int tmp_PAGE_NUMBER;
        int tmp_ROW_TOTAL;
        int tmp_SCHEME_SIZE;
        int tmp_TOTAL_ROW_NUMBER;
        try
        {
            List<ProcessItem> tmp_Transactions = new List<ProcessItem>();
            using (SQLiteConnection tmp_DB_Connection = Storage.GetConnection(Server_Transactions_Full_Path, CreateTableSql))
            {
                using (SQLiteCommand tmp_Command = new SQLiteCommand(tmp_DB_Connection))
                {
                    tmp_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} ORDER BY id DESC;", "Server_Transactions");
                    using (SQLiteDataReader tmp_Db_Data_Reader = tmp_Command.ExecuteReader())
                    {
                        while (tmp_Db_Data_Reader.Read())
                        {
                            DateTime tmp_tmp_date = DateTime.Now;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("date")))
                            {
                                tmp_tmp_date = Convert.ToDateTime(tmp_Db_Data_Reader.GetDateTime(tmp_Db_Data_Reader.GetOrdinal("date")), CultureInfo.InvariantCulture.DateTimeFormat);
                            }
                            tmp_code = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("code")))
                            {
                                tmp_code = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("code"));
                            }
                            tmp_message = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("message")))
                            {
                                tmp_message = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("message"));
                            }
                            tmp_reasonCode = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("reason_code")))
                            {
                                tmp_reasonCode = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("reason_code"));
                            }
                            tmp_scheme = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("scheme")))
                            {
                                tmp_scheme = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("scheme"));
                            }
                            tmp_type = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("type")))
                            {
                                tmp_type = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("type"));
                            }
                            tmp_approval = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("approval")))
                            {
                                tmp_approval = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("approval"));
                            }
                            tmp_status = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("status")))
                            {
                                tmp_status = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("status"));
                            }
                            tmp_ctn = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("ctn")))
                            {
                                tmp_ctn = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("ctn"));
                            }
                            tmp_refund_status = 0L;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("refund_status")))
                            {
                                tmp_refund_status = tmp_Db_Data_Reader.GetInt64(tmp_Db_Data_Reader.GetOrdinal("refund_status"));
                            }
                            tmp_r_code = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("r_code")))
                            {
                                tmp_r_code = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("r_code"));
                            }
                            tmp_s_code = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("s_code")))
                            {
                                tmp_s_code = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("s_code"));
                            }
                            tmp_isSuccesfull = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("isSuccesfull")))
                            {
                                tmp_isSuccesfull = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("isSuccesfull"));
                            }
                            tmp_ROW_INDEX = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("ROW_INDEX")))
                            {
                                tmp_ROW_INDEX = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("ROW_INDEX"));
                            }
                            tmp_INITA = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("INITA")))
                            {
                                tmp_INITA = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("INITA"));
                            }
                            tmp_amount = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("amount")))
                            {
                                tmp_amount = Convert.ToDouble(tmp_Db_Data_Reader.GetDouble(tmp_Db_Data_Reader.GetOrdinal("amount")), CultureInfo.InvariantCulture.NumberFormat);
                            }
                            tmp_INITA_ID = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("INITA_ID")))
                            {
                                tmp_INITA_ID = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("INITA_ID"));
                            }
                            tmp_LAST_ID = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("LAST_ID")))
                            {
                                tmp_LAST_ID = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("LAST_ID"));
                            }
                            tmp_READ_ROW_COUNT = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("READ_ROW_COUNT")))
                            {
                                tmp_READ_ROW_COUNT = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("READ_ROW_COUNT"));
                            }
                            tmp_PAGE_CONTENT = string.Empty;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("PAGE_CONTENT")))
                            {
                                tmp_PAGE_CONTENT = tmp_Db_Data_Reader.GetString(tmp_Db_Data_Reader.GetOrdinal("PAGE_CONTENT"));
                            }
                            tmp_PAGE_NUMBER = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("PAGE_NUMBER")))
                            {
                                tmp_PAGE_NUMBER = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("PAGE_NUMBER"));
                            }
                            tmp_ROW_TOTAL = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("ROW_TOTAL")))
                            {
                                tmp_ROW_TOTAL = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("ROW_TOTAL"));
                            }
                            tmp_SCHEME_SIZE = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("SCHEME_SIZE")))
                            {
                                tmp_SCHEME_SIZE = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("SCHEME_SIZE"));
                            }
                            tmp_TOTAL_ROW_NUMBER = 0;
                            if (!tmp_Db_Data_Reader.IsDBNull(tmp_Db_Data_Reader.GetOrdinal("TOTAL_ROW_NUMBER")))
                            {
                                tmp_TOTAL_ROW_NUMBER = tmp_Db_Data_Reader.GetInt32(tmp_Db_Data_Reader.GetOrdinal("TOTAL_ROW_NUMBER"));
                            }
                            tmp_Transactions.Add(new ProcessItem(tmp_tmp_date, tmp_code, tmp_message, tmp_reasonCode, 0u, tmp_scheme, tmp_type, tmp_approval, tmp_status, tmp_ctn, tmp_refund_status, 0u, tmp_r_code, tmp_s_code, tmp_isSuccesfull, tmp_ROW_INDEX, tmp_INITA, tmp_amount, tmp_INITA_ID, tmp_LAST_ID, tmp_READ_ROW_COUNT, tmp_PAGE_CONTENT, tmp_PAGE_NUMBER, tmp_ROW_TOTAL, tmp_SCHEME_SIZE, tmp_TOTAL_ROW_NUMBER));
                        }
                    }
                }
                return tmp_Transactions;
            }
        }
        catch (SQLiteException)
        {
            return new List<ProcessItem>();
        }
    }
    internal void Delete(ProcessItem tmp_Transaction)
    {
        try
        {
            using (SQLiteConnection tmp_DB_Connection = Storage.GetConnection(Server_Transactions_Full_Path, CreateTableSql))
            {
                using (SQLiteCommand tmp_Command = new SQLiteCommand(tmp_DB_Connection))
                {
                    // Only the rows whose ctn names the same program, as Exists matches them.
                    tmp_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT id, {1} FROM {0} WHERE {2} = @type AND {3} = @approval AND {4} = @s_code;", "Server_Transactions", "ctn", "type", "approval", "s_code");
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@type", tmp_Transaction.ProcessPath);
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@approval", tmp_Transaction.ProcessHash);
                    Storage.SetStringTypeCommandParameters(tmp_Command, "@s_code", tmp_Transaction.ParentProcessPath);
                    List<long> tmp_Ids = new List<long>();
                    using (SQLiteDataReader tmp_Db_Data_Reader = tmp_Command.ExecuteReader())
                    {
                        while (tmp_Db_Data_Reader.Read())
                        {
                            string tmp_SQLite_ctn = tmp_Db_Data_Reader.IsDBNull(1) ? string.Empty : tmp_Db_Data_Reader.GetString(1);
                            if (!string.IsNullOrEmpty(tmp_SQLite_ctn) && ((WinCmd)tmp_SQLite_ctn).Process.ToString() == tmp_Transaction.CommandLine.Process.ToString())
                            {
                                tmp_Ids.Add(tmp_Db_Data_Reader.GetInt64(0));
                            }
                        }
                    }
                    tmp_Command.CommandText = string.Format(CultureInfo.InvariantCulture, "DELETE FROM {0} WHERE id = @id;", "Server_Transactions");
                    foreach (long tmp_Id in tmp_Ids)
                    {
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
