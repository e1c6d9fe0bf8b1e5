/*
 * Holds the path of a signers file and builds the SQL statement that creates its Signers table.
 */
using System.Globalization;

namespace VallaVo
{
    /// <summary>
    /// The local file of trusted signers.
    /// </summary>
    class SignersStorage
    {
        readonly string dbPath;

        private const string TableName = "Signers";
        private const string DateTimeColumn = "TimeStamp";
        private const string SignerThumbprintColumn = "SignerThumbprint";
        private const string SignerNameColumn = "SignerName";

        /// <summary>
        /// Yields "Create Table If Not Exists Signers ( TimeStamp datetime, SignerThumbprint,
        /// SignerName)", so only TimeStamp has a declared type.
        /// </summary>
        internal static readonly string CreateTable = string.Format(CultureInfo.InvariantCulture, "Create Table If Not Exists {0} ( {1} " + Storage.SqlDateTime + ", {2}, {3})",
            TableName, DateTimeColumn, SignerThumbprintColumn, SignerNameColumn);

        internal SignersStorage(string path)
        {
            dbPath = path;
        }
    }
}
