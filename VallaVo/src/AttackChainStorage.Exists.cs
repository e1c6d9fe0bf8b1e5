using System.Data.SQLite;
using System.Globalization;

namespace VallaVo
{
    internal partial class AttackChainStorage
    {
        /// <summary>
        /// Tells whether the same process of the chain (PID, path and command line) is already stored.
        /// </summary>
        internal bool DoesAttackChainExist(AttackChainItem item)
        {
            try
            {
                using (var conn = Storage.GetConnection(dbName))
                using (var cmd = new SQLiteCommand(conn))
                {
                    cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT COUNT(*) FROM {0} WHERE {1}=@{1} AND {2}=@{2} AND {3}=@{3}", tableName, colPID, colProcPath, colCmd);
                    Storage.SetStringTypeCommandParameters(cmd, "@" + colPID, item.PID);
                    Storage.SetStringTypeCommandParameters(cmd, "@" + colProcPath, item.ProcessPath);
                    Storage.SetStringTypeCommandParameters(cmd, "@" + colCmd, item.CommandLine);
                    return (long)cmd.ExecuteScalar() > 0;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
    }
}
