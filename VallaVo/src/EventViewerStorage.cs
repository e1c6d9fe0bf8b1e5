/*
 * Holds event records as fixed data-contract objects and keeps them in an SQLite table through
 * EventViewerStorage, which asks Storage.GetConnection for a fresh connection on every call and
 * keeps none open. Each SQL statement is built by filling a resource template with the table and
 * column names. Values travel as named parameters, which Storage helpers set under those same
 * column names. AddEvent first runs the DoesEventExists lookup and inserts only when that finds no
 * row. Reads come back as a BindingList of items or as a DataTable, and removal matches on logged
 * time and event id; each method that touches the database catches SQLiteException and turns it
 * into false, null or nothing.
 */
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.Globalization;
using System.Runtime.Serialization;
using System.Data;
using VallaVo.Properties;

namespace VallaVo
{
    /// <summary>
    /// THis is the backend storage holder for Event Viewer files
    /// </summary>
    [DataContract]
    class EventViewerItem : IDisposable
    {
        #region ---Fields---
        /// <summary>
        /// Set once by Dispose(bool) so that later Dispose calls return early; this class reads it
        /// nowhere else, and the item holds no resources that need releasing.
        /// </summary>
        private bool _disposed;
        #endregion

        #region ---Properties---
        /// <summary>
        /// Each property has a private setter and is marked DataMember, so values stay fixed after
        /// construction, while DataContractSerializer can still write them when it deserializes an
        /// item.
        /// </summary>
        [DataMember]
        internal DateTime Logged { get; private set; }

        [DataMember]
        internal int Status { get; private set; }

        [DataMember]
        internal int EventID { get; private set; }

        [DataMember]
        internal string User { get; private set; }

        [DataMember]
        internal string Computer { get; private set; }

        [DataMember]
        internal string FormatDescription { get; private set; }

        [DataMember]
        internal string ProcessPath { get; private set; }

        [DataMember]
        internal string ParentProcessPath { get; private set; }

        [DataMember]
        internal string CorrelationID { get; private set; }
        #endregion

        #region ---Constructors/Destructors---
        /// <summary>
        /// Instantiates an <see cref="EventViewerItem"/> class.
        /// </summary>
        /// <param name="_Logged">The logged date and time</param>
        /// <param name="_Status">The message status</param>
        /// <param name="_EventID">The event's id</param>
        /// <param name="_User">The user that triggered the event</param>
        /// <param name="_Computer">The computer that triggered the event</param>
        /// <param name="_FormatDescription">The event's description</param>
        /// <param name="_ProcessPath">The process's path</param>
        /// <param name="_ParentProcessPath">The parent process's path</param>
        /// <param name="_CorrelationID">The event correlation id</param>
        internal EventViewerItem(DateTime _Logged, int _Status, int _EventID, string _User, string _Computer, string _FormatDescription, string _ProcessPath,
            string _ParentProcessPath, string _CorrelationID)
        {
            // Logged, Status and EventID are value types and are copied as given, with no range
            // checks, so zero or negative ids are accepted.
            Logged = _Logged;
            Status = _Status;
            EventID = _EventID;
            // Each string argument is normalized so that null becomes string.Empty, so a
            // constructed item never hands a null string to the parameter binding in AddEvent or
            // DoesEventExists.
            User = _User ?? string.Empty;
            Computer = _Computer ?? string.Empty;
            FormatDescription = _FormatDescription ?? string.Empty;
            ProcessPath = _ProcessPath ?? string.Empty;
            ParentProcessPath = _ParentProcessPath ?? string.Empty;
            CorrelationID = _CorrelationID ?? string.Empty;
        }
        #endregion

        #region ---Methods---
        // Dispose() calls Dispose(true)
        /// <summary>
        /// implements the <see cref="IDisposable"/> interface
        /// </summary>
        public void Dispose()
        {
            // Only Dispose(true) is ever called here, since the class has no finalizer, so the
            // disposing flag carries no distinction in this class.
            Dispose(true);
        }

        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;
        }
        #endregion
    }

    /// <summary>
    /// Wraps one storage file path and opens a new connection per call, so its methods share no
    /// state besides that path. The queries assume the EventViewer table laid out by CreateTable.
    /// </summary>
    class EventViewerStorage
    {
        #region ---Fields---
        private readonly string eventViewerStoragePath;

        #region ---Consts---
        /// <summary>
        /// Filled with the table name and then the nine column names in the same order as the
        /// EventViewerItem constructor arguments. The constants it uses are declared below this
        /// field, but being const they are substituted at compile time, so they already hold their
        /// values when this static initializer runs.
        /// </summary>
        internal static readonly string CreateTable =
            string.Format(CultureInfo.InvariantCulture, Resources.CreateTable, TableName, ColumnLogged, ColumnStatus,
                ColumnEventID, ColumnUser, ColumnComputer, ColumnFormatDescription, ColumnProcessPath,
                ColumnParentProcessPath, ColumnCorrelationID);

        /// <summary>
        /// These names serve as SQL column names, as parameter names in the Storage.Set calls, and
        /// as DataTable column names in GetAllEventsTable, so a rename changes all three uses and
        /// must stay in step with the resource templates.
        /// </summary>
        private const string TableName = "EventViewer";
        private const string ColumnLogged = "Logged";
        private const string ColumnStatus = "Status";
        private const string ColumnEventID = "EventID";
        private const string ColumnUser = "User";
        private const string ColumnComputer = "Computer";
        private const string ColumnFormatDescription = "FormatDescription";
        private const string ColumnProcessPath = "ProcessPath";
        private const string ColumnParentProcessPath = "ParentProcessPath";
        private const string ColumnCorrelationID = "CorrelationID";
        #endregion
        #endregion

        #region ---Constructors/Destructors---
        /// <summary>
        /// Instantiates an <see cref="EventViewerStorage"/> class
        /// </summary>
        /// <param name="filePath">The path to the storage file</param>
        internal EventViewerStorage(string filePath)
        {
            // The path is stored as given and handed to Storage.GetConnection on every call;
            // nothing here checks it.
            eventViewerStoragePath = filePath;
        }
        #endregion

        #region ---Methods---
        /// <summary>
        /// Checks if the provided event exists on the storage file
        /// </summary>
        /// <param name="item">The event viewer item</param>
        /// <returns>true if it exists, false otherwise</returns>
        internal bool DoesEventExists(EventViewerItem item)
        {
            try
            {
                using (var conn = Storage.GetConnection(eventViewerStoragePath))
                {
                    using (var command = new SQLiteCommand(conn))
                    {
                        // The lookup binds only event id, process path and parent process path, so
                        // logged time, user, status and the other fields play no part in deciding
                        // whether an event already exists.
                        command.CommandText = string.Format(CultureInfo.InvariantCulture,
                            Resources.SELECTALLFROMWHEREEventIDProcessPathParentProcessPath, TableName, ColumnEventID,
                            ColumnProcessPath, ColumnParentProcessPath);
                        Storage.SetIntTypeCommandParameters(command, ColumnEventID, item.EventID);
                        Storage.SetStringTypeCommandParameters(command, ColumnProcessPath, item.ProcessPath);
                        Storage.SetStringTypeCommandParameters(command, ColumnParentProcessPath,
                            item.ParentProcessPath);
                        using (var dataReader = command.ExecuteReader())
                        {
                            // Read returns true as soon as one row matches, so existence is known
                            // without reading any column of that row.
                            return dataReader.Read();
                        }
                    }
                }
            }
            catch (SQLiteException)
            {
                // A database error is reported as false, the same as not found, which lets
                // AddEvent go on and attempt the insert.
                return false;
            }
        }

        /// <summary>
        /// Adds an Event Viewer item to the storage
        /// </summary>
        /// <param name="item">The item to be added</param>
        /// <returns>true if it was successfully added, false otherwise</returns>
        internal bool AddEvent(EventViewerItem item)
        {
            try
            {
                // The duplicate check runs on its own connection before the insert opens another
                // one; when a matching event is found the method returns false without writing
                // anything.
                if (DoesEventExists(item)) return false;
                using (var conn = Storage.GetConnection(eventViewerStoragePath))
                {
                    using (var command = new SQLiteCommand(conn))
                    {
                        command.CommandText = string.Format(CultureInfo.InvariantCulture,
                            Resources.INSERTINTOEventViewerLoggedStatusEventIDUserComputerFormatDescriptionProcessPathParentProcessPathCorrelationIDVALUESloggedstatuseventIDUsercomputerformatDescriptprocessPathparentProcessPathcorrelationID,
                            TableName, ColumnLogged, ColumnStatus, ColumnEventID, ColumnUser, ColumnComputer,
                            ColumnFormatDescription, ColumnProcessPath, ColumnParentProcessPath, ColumnCorrelationID);
                        // All nine fields are bound by column name, with Logged passed as a
                        // DateTime parameter, matching the table name plus nine column names the
                        // template was formatted with.
                        Storage.SetDateTimeTypeCommandParameters(command, ColumnLogged, item.Logged);
                        Storage.SetIntTypeCommandParameters(command, ColumnStatus, item.Status);
                        Storage.SetIntTypeCommandParameters(command, ColumnEventID, item.EventID);
                        Storage.SetStringTypeCommandParameters(command, ColumnUser, item.User);
                        Storage.SetStringTypeCommandParameters(command, ColumnComputer, item.Computer);
                        Storage.SetStringTypeCommandParameters(command, ColumnFormatDescription,
                            item.FormatDescription);
                        Storage.SetStringTypeCommandParameters(command, ColumnProcessPath, item.ProcessPath);
                        Storage.SetStringTypeCommandParameters(command, ColumnParentProcessPath,
                            item.ParentProcessPath);
                        Storage.SetStringTypeCommandParameters(command, ColumnCorrelationID, item.CorrelationID);
                        // Success means exactly one affected row; a count of zero or more than one
                        // yields false.
                        return command.ExecuteNonQuery() == 1;
                    }
                }
            }
            catch (SQLiteException)
            {
                // An insert failure also yields false, so false by itself does not separate a
                // duplicate from a database error.
                return false;
            }
        }

        /// <summary>
        /// Returns all items from the storage file
        /// </summary>
        /// <returns>A binding list of all items in the storage file</returns>
        internal BindingList<EventViewerItem> GetAllEvents()
        {
            try
            {
                // The list is filled in the order rows come back from the template query, which is
                // formatted with the table name only.
                var eventViewerList = new BindingList<EventViewerItem>();
                using (var conn = Storage.GetConnection(eventViewerStoragePath))
                {
                    using (var command = new SQLiteCommand(conn))
                    {
                        command.CommandText = string.Format(CultureInfo.InvariantCulture,
                            Resources.SELECTASFROMOrderByColumnASC, TableName);
                        using (var dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                // A NULL Logged value falls back to the current local time instead
                                // of failing, so such a row shows the time it was read.
                                var logged = DateTime.Now;
                                if (!dataReader.IsDBNull(dataReader.GetOrdinal(ColumnLogged)))
                                {
                                    // GetDateTime already yields a DateTime, and
                                    // Convert.ToDateTime with the invariant format provider
                                    // returns that same value.
                                    logged = Convert.ToDateTime(dataReader.GetDateTime(dataReader.GetOrdinal(ColumnLogged)), CultureInfo.InvariantCulture.DateTimeFormat);
                                }
                                // Each remaining column uses the same pattern: NULL maps to 0 for
                                // the integer columns and to string.Empty for text, which matches
                                // the defaults the item constructor applies to null strings.
                                var status = 0;
                                if (!dataReader.IsDBNull(dataReader.GetOrdinal(ColumnStatus)))
                                {
                                    status = dataReader.GetInt32(dataReader.GetOrdinal(ColumnStatus));
                                }

                                var eventID = 0;
                                if (!dataReader.IsDBNull(dataReader.GetOrdinal(ColumnEventID)))
                                {
                                    // Read with GetInt32, so the stored event id is taken as a
                                    // 32-bit integer, the same type AddEvent bound it as.
                                    eventID = dataReader.GetInt32(dataReader.GetOrdinal(ColumnEventID));
                                }
                                var user = string.Empty;
                                if (!dataReader.IsDBNull(dataReader.GetOrdinal(ColumnUser)))
                                {
                                    user = dataReader.GetString(dataReader.GetOrdinal(ColumnUser));
                                }

                                var computer = string.Empty;
                                if (!dataReader.IsDBNull(dataReader.GetOrdinal(ColumnComputer)))
                                {
                                    computer = dataReader.GetString(dataReader.GetOrdinal(ColumnComputer));
                                }

                                var formatDescription = string.Empty;
                                if (!dataReader.IsDBNull(dataReader.GetOrdinal(ColumnFormatDescription)))
                                {
                                    formatDescription = dataReader.GetString(dataReader.GetOrdinal(ColumnFormatDescription));
                                }

                                var processPath = string.Empty;
                                if (!dataReader.IsDBNull(dataReader.GetOrdinal(ColumnProcessPath)))
                                {
                                    processPath = dataReader.GetString(dataReader.GetOrdinal(ColumnProcessPath));
                                }

                                var parentProcessPath = string.Empty;
                                if (!dataReader.IsDBNull(dataReader.GetOrdinal(ColumnParentProcessPath)))
                                {
                                    parentProcessPath = dataReader.GetString(dataReader.GetOrdinal(ColumnParentProcessPath));
                                }

                                var correlationID = string.Empty;
                                if (!dataReader.IsDBNull(dataReader.GetOrdinal(ColumnCorrelationID)))
                                {
                                    correlationID = dataReader.GetString(dataReader.GetOrdinal(ColumnCorrelationID));
                                }

                                // Items are rebuilt through the constructor, so the null-to-empty
                                // rule applies again even when a value came back as NULL.
                                eventViewerList.Add(new EventViewerItem(logged, status, eventID, user, computer, formatDescription, processPath, parentProcessPath, correlationID));
                            }
                        }
                    }

                    // An empty table gives an empty list, while a database error gives null, so
                    // callers have to tell these two outcomes apart.
                    return eventViewerList;
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets all events in a <see cref="DataTable"/> format
        /// </summary>
        /// <returns>A <see cref="DataTable"/> of all events</returns>
        internal DataTable GetAllEventsTable()
        {
            try
            {
                // Columns are added by name without a type, so each one defaults to string, and
                // Fill matches result columns to them by name and adds any columns it does not
                // find.
                using (var workingTable = new DataTable())
                {
                    workingTable.Columns.Add(ColumnLogged);
                    workingTable.Columns.Add(ColumnStatus);
                    workingTable.Columns.Add(ColumnEventID);
                    workingTable.Columns.Add(ColumnUser);
                    workingTable.Columns.Add(ColumnComputer);
                    workingTable.Columns.Add(ColumnFormatDescription);
                    workingTable.Columns.Add(ColumnProcessPath);
                    workingTable.Columns.Add(ColumnParentProcessPath);
                    workingTable.Columns.Add(ColumnCorrelationID);
                    using (var conn = Storage.GetConnection(eventViewerStoragePath))
                    {
                        using (var command = new SQLiteCommand(conn))
                        {
                            // Uses the same query template as GetAllEvents, so the table rows come
                            // in the same order as the BindingList items.
                            command.CommandText = string.Format(CultureInfo.InvariantCulture,
                                Resources.SELECTASFROMOrderByColumnASC, TableName);
                            using (var dataAdapter = new SQLiteDataAdapter(command))
                            {
                                dataAdapter.Fill(workingTable);
                            }
                        }

                        return workingTable;
                    }
                }
            }
            catch (SQLiteException)
            {
                // A database error yields null, the same as in GetAllEvents.
                return null;
            }
        }

        /// <summary>
        /// Removes a specific item from the storage file
        /// </summary>
        /// <param name="item">The item to remove</param>
        internal void RemoveItem(EventViewerItem item)
        {
            try
            {
                using (var conn = Storage.GetConnection(eventViewerStoragePath))
                {
                    using (var command = new SQLiteCommand(conn))
                    {
                        // Only logged time and event id are bound for the match. Logged goes
                        // through the same SetDateTimeTypeCommandParameters helper AddEvent used
                        // to store it, so both sides pass it through one conversion.
                        command.CommandText = string.Format(CultureInfo.InvariantCulture,
                            Resources.DELETEFROMWHEREColumnLoggedISandEventIDIS, TableName, ColumnLogged, ColumnEventID);
                        Storage.SetDateTimeTypeCommandParameters(command, ColumnLogged, item.Logged);
                        Storage.SetIntTypeCommandParameters(command, ColumnEventID, item.EventID);
                        // The affected-row count is discarded and SQLite errors are swallowed
                        // below, so callers get no sign of whether any row was removed.
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (SQLiteException)
            {
            }
        }
        #endregion
    }
}
