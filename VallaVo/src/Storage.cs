/*
 * Gives the stores their SQLite connections and parameter binding. GetConnection opens a file and
 * can run a CREATE TABLE statement on it. The Initialize…FileSchema methods call it only for that
 * effect. The Set…TypeCommandParameters wrappers each add one typed, named parameter to a command.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace VallaVo
{
    /// <summary>
    /// Opens the local SQLite files, creates their tables and binds command parameters.
    /// </summary>
    internal static class Storage
    {
        internal const string SqlDateTime = "datetime";
        internal const string SqlPrimaryKey = "primary key";
        internal const string SqlInteger = "integer";
        internal const string SqlLongInteger = "bigint";

        /// <summary>
        /// Returns an open connection to the file, created when missing; runs createTableSql first when given.
        /// </summary>
        internal static SQLiteConnection GetConnection(string dbFilePath, string createTableSql = null)
        {
            // Pooling=False makes each Dispose really close the file, and Enlist=False keeps the
            // connection out of any ambient System.Transactions transaction. Open creates the file
            // when it does not exist.
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + dbFilePath + ";Version=3;Pooling=False;Enlist=False;");
            connection.Open();
            // The caller owns the returned connection and must dispose it.
            if (createTableSql != null)
            {
                using (SQLiteCommand command = new SQLiteCommand(createTableSql, connection))
                    command.ExecuteNonQuery();
            }
            return connection;
        }

        internal static bool InitializeWhitelistFileSchema(string path) => InitializeFileSchema(path, WhitelistStorage.CreateTable);
        internal static bool InitializeCommandLineFileSchema(string path) => InitializeFileSchema(path, CommandLineStorage.CreateTable);
        internal static bool InitializeSignersFileSchema(string path) => InitializeFileSchema(path, SignersStorage.CreateTable);
        internal static bool InitializeQuarantineFileSchema(string path) => InitializeFileSchema(path, QuarantineStorage.CreateTable);

        private static bool InitializeFileSchema(string path, string createTable)
        {
            try
            {
                // Opens the connection only to run createTable and then disposes it at once. Only
                // a SQLiteException maps to false; other exceptions propagate.
                using (GetConnection(path, createTable))
                    return true;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        internal static void SetStringTypeCommandParameters(SQLiteCommand command, string name, string value) => SetParameter(command, name, DbType.String, value);
        internal static void SetIntTypeCommandParameters(SQLiteCommand command, string name, int value) => SetParameter(command, name, DbType.Int32, value);
        internal static void SetInt64TypeCommandParameters(SQLiteCommand command, string name, long value) => SetParameter(command, name, DbType.Int64, value);
        internal static void SetDoubleTypeCommandParameters(SQLiteCommand command, string name, double value) => SetParameter(command, name, DbType.Double, value);
        internal static void SetDateTimeTypeCommandParameters(SQLiteCommand command, string name, DateTime value) => SetParameter(command, name, DbType.DateTime, value);

        private static void SetParameter(SQLiteCommand command, string name, DbType type, object value)
        {
            // A null string becomes DBNull.Value and is stored as SQL NULL. The boxed value types
            // are never null.
            command.Parameters.Add(new SQLiteParameter(name, type) { Value = value ?? DBNull.Value });
        }
    }
}
