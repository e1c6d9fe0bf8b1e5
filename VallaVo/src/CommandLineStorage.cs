/*
 * Stores command-line records in a SQLite table, one row per command line, Action, process path
 * and parent process path. Each row also holds an integer DalrilinLLMResult and three derived
 * columns filled from CommandLineDeduper.Normalize: canonical text, bucket key and canonical hash.
 * The replace, update, action-change and delete methods match rows by canonical hash when
 * Normalize yields one and by exact command-line text otherwise, so different raw lines sharing a
 * hash count as one record. Each instance method opens its own connection through
 * Storage.GetConnection and turns SQLiteException into a false, empty or zero result.
 * UpdateDatabaseFiles adds the derived columns to older tables, and
 * BackfillCommandLineDerivedFields fills them for existing rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;

namespace VallaVo
{
	/// <summary>
	/// SQLite persistence for command lines.
	/// </summary>
	internal class CommandLineStorage
	{
		/// <summary>
		/// Path of the database file passed to Storage.GetConnection by every instance method; the
		/// constructor only stores it, so nothing is opened or checked until the first call.
		/// </summary>
		private readonly string dataBasePath;

		/// <summary>
		/// Table and column names are joined into SQL text, not bound as parameters.
		/// GetAllCommandLines, the Action lookups in UpdateCommandLine and the backfill query also
		/// spell column names as literals, so renaming a constant here does not rename them there.
		/// </summary>
		private const string tableName = "CommandLine";
		private const string commandLineColumn = "CommandLine";
		private const string actionColumn = "Action";
		private const string processPathColumn = "ProcessPath";
		private const string parentProcessPathColumn = "ParentProcessPath";
		private const string dalrilinLLMResultColumn = "DalrilinLLMResult";
		/// <summary>
		/// The next three columns hold what CommandLineDeduper.Normalize returns for the command
		/// line (Canonical, BucketKey and CanonicalHash), and the hash is the match key most
		/// methods prefer.
		/// </summary>
		private const string normalizedCommandLineColumn = "NormalizedCommandLine";
		private const string bucketKeyColumn = "BucketKey";
		private const string canonicalHashColumn = "CanonicalHash";

		internal CommandLineStorage(string filePath)
		{
			dataBasePath = filePath;
		}

		/// <summary>
		/// Rewrites the row described by oldCmd with every column of newCmd and recomputes the
		/// three derived columns from newCmd's command line. Returns true only when exactly one row
		/// changed. When several rows match, all of them are updated yet the result is false, and
		/// no match also gives false. newCmd's fields are not checked for blank values, so an empty
		/// new command line is written as the empty string.
		/// </summary>
		internal bool ReplaceCommandLine(CommandLineItem oldCmd, CommandLineItem newCmd)
		{
			bool success = false;
			try
			{
				if (oldCmd == null || newCmd == null)
					return false;

				// The old command line and Action must be non-blank because they identify the row;
				// null items have already returned false above.
				if (oldCmd is null || string.IsNullOrWhiteSpace(oldCmd.CommandLine) || string.IsNullOrWhiteSpace(oldCmd.Action))
				{
					return false;
				}

				// Null paths become empty strings. A stored NULL ProcessPath or ParentProcessPath
				// never equals '' in SQL, so such rows cannot be matched here.
				string oldAction = oldCmd.Action ?? string.Empty;
				string oldProcessPath = oldCmd.ProcessPath ?? string.Empty;
				string oldParentProcessPath = oldCmd.ParentProcessPath ?? string.Empty;
				string oldCommandLine = oldCmd.CommandLine ?? string.Empty;

				string newAction = newCmd.Action ?? string.Empty;
				string newProcessPath = newCmd.ProcessPath ?? string.Empty;
				string newParentProcessPath = newCmd.ParentProcessPath ?? string.Empty;
				string newCommandLine = newCmd.CommandLine ?? string.Empty;

				// Normalize runs on both lines: the old result picks the WHERE key and the new
				// result fills the derived columns.
				var normOld = CommandLineDeduper.Normalize(oldCommandLine);
				var normNew = CommandLineDeduper.Normalize(newCommandLine);

				using (var con = Storage.GetConnection(dataBasePath))
				{
					using (var cmd = new SQLiteCommand(con))
					{
						cmd.Parameters.Clear();

						// Find rows in the same canonical equivalence class (when available),
						// otherwise fall back to prior exact key matching.
						string matchClause;
						if (!string.IsNullOrEmpty(normOld.CanonicalHash))
						{
							// For example, if two stored raw lines normalize to the same hash,
							// both rows qualify once Action and both paths also match, which is
							// why the row count is checked below.
							matchClause = canonicalHashColumn + "=@oldCanonicalHash";
							Storage.SetStringTypeCommandParameters(cmd, "@oldCanonicalHash", normOld.CanonicalHash);
						}
						else
						{
							// Without a hash the old line is compared under SQLite's default
							// binary '=', so any spacing or case difference from the stored text
							// misses the row.
							matchClause = commandLineColumn + "=@oldCommandLine";
							Storage.SetStringTypeCommandParameters(cmd, "@oldCommandLine", oldCommandLine);
						}

						// Parameters are added after CommandText; binding is by name, and the
						// match-key parameter was already added in the branch above.
						cmd.CommandText = @"Update " + tableName + " set "
							+ commandLineColumn + "=@newCommandLine, "
							+ actionColumn + "=@newAction, "
							+ processPathColumn + "=@newProcessPath, "
							+ parentProcessPathColumn + "=@newParentProcessPath, "
							+ dalrilinLLMResultColumn + "=@dalrilinLLMResult, "
							+ normalizedCommandLineColumn + "=@newNormalized, "
							+ bucketKeyColumn + "=@newBucketKey, "
							+ canonicalHashColumn + "=@newCanonicalHash "
							+ "where " + matchClause
							+ " and " + actionColumn + "=@oldAction"
							+ " and " + processPathColumn + "=@oldProcessPath"
							+ " and " + parentProcessPathColumn + "=@oldParentProcessPath;";

						Storage.SetStringTypeCommandParameters(cmd, "@newCommandLine", newCommandLine);
						Storage.SetStringTypeCommandParameters(cmd, "@newAction", newAction);
						Storage.SetStringTypeCommandParameters(cmd, "@newProcessPath", newProcessPath);
						Storage.SetStringTypeCommandParameters(cmd, "@newParentProcessPath", newParentProcessPath);
						Storage.SetIntTypeCommandParameters(cmd, "@dalrilinLLMResult", newCmd.DalrilinLLMResult);
						// Null derived values are stored as empty strings, not NULL; the backfill
						// filter treats an empty and a NULL hash alike.
						Storage.SetStringTypeCommandParameters(cmd, "@newNormalized", normNew.Canonical ?? string.Empty);
						Storage.SetStringTypeCommandParameters(cmd, "@newBucketKey", normNew.BucketKey ?? string.Empty);
						Storage.SetStringTypeCommandParameters(cmd, "@newCanonicalHash", normNew.CanonicalHash ?? string.Empty);
						Storage.SetStringTypeCommandParameters(cmd, "@oldAction", oldAction);
						Storage.SetStringTypeCommandParameters(cmd, "@oldProcessPath", oldProcessPath);
						Storage.SetStringTypeCommandParameters(cmd, "@oldParentProcessPath", oldParentProcessPath);

						int result = cmd.ExecuteNonQuery();
						// The count covers every updated row: 2 matched rows gives false even
						// though both now hold newCmd's values.
						success = result == 1;
					}
				}
			}
			catch (SQLiteException)
			{
				// A SQLite error, including a unique-index collision on the new values, is
				// reported as false rather than thrown.
				success = false;
			}
			return success;
		}

		/// <summary>
		/// Stores item's DalrilinLLMResult and derived columns by trying four steps in order. First
		/// an update matched by canonical hash, then an update matched by exact command line, then
		/// moving an existing row with another Action to item's Action and retrying, and finally an
		/// insert. Each update step returns true on exactly one changed row, returns false on
		/// several, and falls through on none. Action is part of every update match, so a row is
		/// only found under the requested Action.
		/// </summary>
		internal bool UpdateCommandLine(CommandLineItem item)
		{
			try
			{
				// Only the command line is required; a null Action or path is stored and matched
				// as the empty string.
				if (item is null || string.IsNullOrWhiteSpace(item.CommandLine))
					return false;

				string commandLine = item.CommandLine ?? string.Empty;
				string action = item.Action ?? string.Empty;
				string processPath = item.ProcessPath ?? string.Empty;
				string parentProcessPath = item.ParentProcessPath ?? string.Empty;
				var norm = CommandLineDeduper.Normalize(commandLine);
				string normalized = norm.Canonical ?? string.Empty;
				string bucketKey = norm.BucketKey ?? string.Empty;
				string canonicalHash = norm.CanonicalHash ?? string.Empty;
				bool success = false;

				using (var con = Storage.GetConnection(dataBasePath))
				{
					// In the hash step CommandLine is rewritten to item's text, so a row stored
					// under an equivalent spelling takes on the new raw line.
					if (!string.IsNullOrEmpty(canonicalHash))
					{
						using (var cmd = new SQLiteCommand(con))
						{
							cmd.CommandText = @"Update " + tableName + " set "
								+ commandLineColumn + "=@commandLine, "
								+ processPathColumn + "=@processPath, "
								+ dalrilinLLMResultColumn + "=@dalrilinLLMResult, "
								+ normalizedCommandLineColumn + "=@normalized, "
								+ bucketKeyColumn + "=@bucketKey, "
								+ canonicalHashColumn + "=@canonicalHash "
								+ "where " + canonicalHashColumn + "=@matchCanonicalHash"
								+ " and " + actionColumn + "=@action"
								+ " and " + processPathColumn + "=@matchProcessPath"
								+ " and " + parentProcessPathColumn + "=@parentProcessPath;";

							Storage.SetStringTypeCommandParameters(cmd, "@commandLine", commandLine);
							Storage.SetStringTypeCommandParameters(cmd, "@processPath", processPath);
							Storage.SetIntTypeCommandParameters(cmd, "@dalrilinLLMResult", item.DalrilinLLMResult);
							Storage.SetStringTypeCommandParameters(cmd, "@normalized", normalized);
							Storage.SetStringTypeCommandParameters(cmd, "@bucketKey", bucketKey);
							Storage.SetStringTypeCommandParameters(cmd, "@canonicalHash", canonicalHash);
							Storage.SetStringTypeCommandParameters(cmd, "@matchCanonicalHash", canonicalHash);
							Storage.SetStringTypeCommandParameters(cmd, "@action", action);
							Storage.SetStringTypeCommandParameters(cmd, "@matchProcessPath", processPath);
							Storage.SetStringTypeCommandParameters(cmd, "@parentProcessPath", parentProcessPath);

							// rows is 0 when nothing matched, and only then does control leave
							// this block and reach the exact-text step.
							int rows = cmd.ExecuteNonQuery();
							if (rows == 1)
							{
								return true;
							}
							else if (rows > 1)
							{
								// Extra rows are duplicates in the DB; an arbitrary row must not count as success.
								return false;
							}
						}
					}

					// Fallback for rows created before canonical indexing existed.
					using (var cmd = new SQLiteCommand(con))
					{
						// This step also runs when Normalize gave no hash, and then it writes an
						// empty CanonicalHash; CommandLine is not set because it is the match key.
						cmd.CommandText = @"Update " + tableName + " set "
							+ processPathColumn + "=@processPath, "
							+ dalrilinLLMResultColumn + "=@dalrilinLLMResult, "
							+ normalizedCommandLineColumn + "=@normalized, "
							+ bucketKeyColumn + "=@bucketKey, "
							+ canonicalHashColumn + "=@canonicalHash "
							+ "where " + commandLineColumn + "=@commandLine"
							+ " and " + actionColumn + "=@action"
							+ " and " + processPathColumn + "=@matchProcessPath"
							+ " and " + parentProcessPathColumn + "=@parentProcessPath;";

						Storage.SetStringTypeCommandParameters(cmd, "@processPath", processPath);
						Storage.SetIntTypeCommandParameters(cmd, "@dalrilinLLMResult", item.DalrilinLLMResult);
						Storage.SetStringTypeCommandParameters(cmd, "@normalized", normalized);
						Storage.SetStringTypeCommandParameters(cmd, "@bucketKey", bucketKey);
						Storage.SetStringTypeCommandParameters(cmd, "@canonicalHash", canonicalHash);
						Storage.SetStringTypeCommandParameters(cmd, "@commandLine", commandLine);
						Storage.SetStringTypeCommandParameters(cmd, "@action", action);
						Storage.SetStringTypeCommandParameters(cmd, "@matchProcessPath", processPath);
						Storage.SetStringTypeCommandParameters(cmd, "@parentProcessPath", parentProcessPath);

						int rows = cmd.ExecuteNonQuery();
						// Same outcome rules as the hash step: one row is success, several is
						// failure, none continues below.
						if (rows == 1)
						{
							return true;
						}
						else if (rows > 1)
						{
							return false;
						}
					}
					// If no row matched the requested Action, look up the Action stored for the same
					// command line and process pair, move that row over to the requested Action and store this item on it.
					string stored = null;
					// The lookup uses the same key choice as the updates, the hash when present
					// and exact text otherwise. With limit 1 and several other Actions stored, the
					// query does not fix which one is returned.
					if (!string.IsNullOrEmpty(canonicalHash))
					{
						using (var cmd = new SQLiteCommand(con))
						{
							cmd.CommandText = @"Select Action from " + tableName
								+ " where " + canonicalHashColumn + "=@canonicalHash"
								+ " and " + processPathColumn + "=@processPath"
								+ " and " + parentProcessPathColumn + "=@parentProcessPath"
								+ " limit 1;";
							Storage.SetStringTypeCommandParameters(cmd, "@canonicalHash", canonicalHash);
							Storage.SetStringTypeCommandParameters(cmd, "@processPath", processPath);
							Storage.SetStringTypeCommandParameters(cmd, "@parentProcessPath", parentProcessPath);
							object scalar = cmd.ExecuteScalar();
							// No matching row leaves stored null, which leads to the insert
							// branch.
							if (scalar != null && scalar != DBNull.Value)
							{
								stored = Convert.ToString(scalar);
							}
						}
					}
					else
					{
						using (var cmd = new SQLiteCommand(con))
						{
							cmd.CommandText = @"Select Action from " + tableName
								+ " where " + commandLineColumn + "=@commandLine"
								+ " and " + processPathColumn + "=@processPath"
								+ " and " + parentProcessPathColumn + "=@parentProcessPath"
								+ " limit 1;";
							Storage.SetStringTypeCommandParameters(cmd, "@commandLine", commandLine);
							Storage.SetStringTypeCommandParameters(cmd, "@processPath", processPath);
							Storage.SetStringTypeCommandParameters(cmd, "@parentProcessPath", parentProcessPath);
							object scalar = cmd.ExecuteScalar();
							if (scalar != null && scalar != DBNull.Value)
							{
								stored = Convert.ToString(scalar);
							}
						}
					}
					// The ordinal comparison matches SQLite's default binary '='; a stored Action
					// equal to action leads to the insert branch, the same as finding no row.
					if (stored != null && !string.Equals(stored, action, StringComparison.Ordinal))
					{
						// UpdateAction moves one row from the stored Action to action, and the
						// recursive UpdateCommandLine then expects to find it in the hash or
						// exact-text step; && skips the retry when the move fails. The nested
						// calls open their own connections while con is still open. The trailing
						// empty strings are derived fields that UpdateAction ignores, because it
						// recomputes the hash itself.
						success = UpdateAction(new CommandLineItem(commandLine, stored, processPath, parentProcessPath, item.DalrilinLLMResult, string.Empty, string.Empty, string.Empty), action)
							&& UpdateCommandLine(item);
					}
					else
					{
						// Fallback: no rows matched, so the command line is new. Insert it so
						// DalrilinLLMResult is always persisted.
						using (var cmd = new SQLiteCommand(con))
						{
							// Tables built from CreateTable have a unique index on normalized
							// text, Action and both paths. Inserting a line whose normalized form
							// already exists under this Action and these paths therefore throws
							// SQLiteException, and the method returns false.
							cmd.CommandText = @"Insert into " + tableName + " ("
								+ commandLineColumn + ", " + actionColumn + ", " + processPathColumn + ", " + parentProcessPathColumn + ", "
								+ dalrilinLLMResultColumn + ", " + normalizedCommandLineColumn + ", " + bucketKeyColumn + ", " + canonicalHashColumn + ") "
								+ "values (@commandLine, @action, @processPath, @parentProcessPath, @dalrilinLLMResult, @normalized, @bucketKey, @canonicalHash);";
							Storage.SetStringTypeCommandParameters(cmd, "@commandLine", commandLine);
							Storage.SetStringTypeCommandParameters(cmd, "@action", action);
							Storage.SetStringTypeCommandParameters(cmd, "@processPath", processPath);
							Storage.SetStringTypeCommandParameters(cmd, "@parentProcessPath", parentProcessPath);
							Storage.SetIntTypeCommandParameters(cmd, "@dalrilinLLMResult", item.DalrilinLLMResult);
							Storage.SetStringTypeCommandParameters(cmd, "@normalized", normalized);
							Storage.SetStringTypeCommandParameters(cmd, "@bucketKey", bucketKey);
							Storage.SetStringTypeCommandParameters(cmd, "@canonicalHash", canonicalHash);

							success = cmd.ExecuteNonQuery() == 1;
						}
					}
				}

				return success;
			}
			catch (SQLiteException)
			{
				return false;
			}
		}

		/// <summary>
		/// Changes the Action of the row identified by item's command line, current Action and both
		/// paths to newAction, with null becoming empty. With a canonical hash only one row
		/// changes, picked by rowid through limit 1; without one, every exact-text match changes.
		/// Returns true when at least one row changed.
		/// </summary>
		internal bool UpdateAction(CommandLineItem item, string newAction)
		{
			try
			{
				if (item is null || string.IsNullOrWhiteSpace(item.CommandLine))
					return false;

				string commandLine = item.CommandLine ?? string.Empty;
				string action = item.Action ?? string.Empty;
				string processPath = item.ProcessPath ?? string.Empty;
				string parentProcessPath = item.ParentProcessPath ?? string.Empty;
				string mergedAction = newAction ?? string.Empty;
				// normalized holds the canonical hash, not the canonical text; item's own derived
				// fields are not used.
				string normalized = CommandLineDeduper.Normalize(commandLine).CanonicalHash ?? string.Empty;
				bool modified = false;

				using (var con = Storage.GetConnection(dataBasePath))
				{
					using (var cmd = new SQLiteCommand(con))
					{
						cmd.Parameters.Clear();
						if (!string.IsNullOrEmpty(normalized))
						{
							// The rowid subquery limits the change to a single row. If the moved
							// row would collide with an existing one in the unique index, SQLite
							// throws and the result is false.
							cmd.CommandText = @"Update " + tableName + " set "
								+ actionColumn + "=@newAction "
								+ "where rowid=(select rowid from " + tableName
								+ " where " + canonicalHashColumn + "=@canonicalHash"
								+ " and " + actionColumn + "=@action"
								+ " and " + processPathColumn + "=@processPath"
								+ " and " + parentProcessPathColumn + "=@parentProcessPath"
								+ " limit 1);";
							Storage.SetStringTypeCommandParameters(cmd, "@canonicalHash", normalized);
						}
						else
						{
							// The exact-text branch has no limit, so duplicate rows all move to
							// newAction together.
							cmd.CommandText = @"Update " + tableName + " set "
								+ actionColumn + "=@newAction "
								+ "where " + commandLineColumn + "=@commandLine"
								+ " and " + actionColumn + "=@action"
								+ " and " + processPathColumn + "=@processPath"
								+ " and " + parentProcessPathColumn + "=@parentProcessPath;";
							Storage.SetStringTypeCommandParameters(cmd, "@commandLine", commandLine);
						}

						Storage.SetStringTypeCommandParameters(cmd, "@newAction", mergedAction);
						Storage.SetStringTypeCommandParameters(cmd, "@action", action);
						Storage.SetStringTypeCommandParameters(cmd, "@processPath", processPath);
						Storage.SetStringTypeCommandParameters(cmd, "@parentProcessPath", parentProcessPath);

						// Any positive count is success; for example, 3 duplicates moved in the
						// exact-text branch returns true.
						modified = cmd.ExecuteNonQuery() > 0;
					}
				}
				return modified;
			}
			catch (SQLiteException)
			{
				return false;
			}
		}

		/// <summary>
		/// Loads every row, newest first by rowid, into a BindingList. NULL text becomes the empty
		/// string and a NULL DalrilinLLMResult becomes 0. A SQLite error yields an empty list, so
		/// callers cannot tell it apart from an empty table.
		/// </summary>
		internal BindingList<CommandLineItem> GetAllCommandLines()
		{
			try
			{
				BindingList<CommandLineItem> commandLines = new BindingList<CommandLineItem>();
				using (var con = Storage.GetConnection(dataBasePath))
				{
					using (var cmd = new SQLiteCommand(con))
					{
						cmd.CommandText = @"Select CommandLine, Action, ProcessPath, ParentProcessPath, DalrilinLLMResult, NormalizedCommandLine, BucketKey, CanonicalHash from " + tableName + " order by rowid desc;";
						using (SQLiteDataReader reader = cmd.ExecuteReader())
						{
							// Ordinals are resolved once before the loop, and these names must
							// match the literal column list in the query above.
							int commandLineOrdinal = reader.GetOrdinal(commandLineColumn);
							int actionOrdinal = reader.GetOrdinal(actionColumn);
							int processPathOrdinal = reader.GetOrdinal(processPathColumn);
							int parentProcessPathOrdinal = reader.GetOrdinal(parentProcessPathColumn);
							int dalrilinLLMResultOrdinal = reader.GetOrdinal(dalrilinLLMResultColumn);
							int normalizedOrdinal = reader.GetOrdinal(normalizedCommandLineColumn);
							int bucketKeyOrdinal = reader.GetOrdinal(bucketKeyColumn);
							int canonicalHashOrdinal = reader.GetOrdinal(canonicalHashColumn);

							while (reader.Read())
							{
								string line = reader.IsDBNull(commandLineOrdinal) ? string.Empty : reader.GetString(commandLineOrdinal);
								string actionValue = reader.IsDBNull(actionOrdinal) ? string.Empty : reader.GetString(actionOrdinal);
								string processValue = reader.IsDBNull(processPathOrdinal) ? string.Empty : reader.GetString(processPathOrdinal);
								string parentValue = reader.IsDBNull(parentProcessPathOrdinal) ? string.Empty : reader.GetString(parentProcessPathOrdinal);
								int dalrilinResult = reader.IsDBNull(dalrilinLLMResultOrdinal) ? 0 : reader.GetInt32(dalrilinLLMResultOrdinal);
								string normalizedValue = reader.IsDBNull(normalizedOrdinal) ? string.Empty : reader.GetString(normalizedOrdinal);
								string bucketKeyValue = reader.IsDBNull(bucketKeyOrdinal) ? string.Empty : reader.GetString(bucketKeyOrdinal);
								string canonicalHashValue = reader.IsDBNull(canonicalHashOrdinal) ? string.Empty : reader.GetString(canonicalHashOrdinal);
								CommandLineItem row = new CommandLineItem(line, actionValue, processValue, parentValue, dalrilinResult, normalizedValue, bucketKeyValue, canonicalHashValue);
								commandLines.Add(row);
							}
						}
					}
				}
				return commandLines;
			}
			catch (SQLiteException)
			{
				return new BindingList<CommandLineItem>();
			}
		}

		/// <summary>
		/// Returns the NormalizedCommandLine values, not the raw lines, of rows whose Action is
		/// exactly 'Allow', newest first; 4096 is only the initial capacity, not a limit.
		/// </summary>
		internal System.Collections.Generic.List<string> GetAllowCommandLinesOnly()
		{
			try
			{
				var result = new System.Collections.Generic.List<string>(4096);
				using (var con = Storage.GetConnection(dataBasePath))
				using (var cmd = new SQLiteCommand(con))
				{
					// 'Allow' is compared case-sensitively under SQLite's default collation.
					// SQLite trim strips spaces only, so the IsNullOrWhiteSpace check below also
					// drops values made of tabs or newlines.
					cmd.CommandText = @"Select " + normalizedCommandLineColumn + @" from " + tableName + @" where " + actionColumn + @"='Allow' and " + normalizedCommandLineColumn + @" is not null and length(trim(" + normalizedCommandLineColumn + @")) > 0 order by rowid desc;";
					using (SQLiteDataReader reader = cmd.ExecuteReader())
					{
						int o = reader.GetOrdinal(normalizedCommandLineColumn);
						while (reader.Read())
						{
							if (!reader.IsDBNull(o))
							{
								string s = reader.GetString(o);
								if (!string.IsNullOrWhiteSpace(s))
									result.Add(s);
							}
						}
					}
				}
				return result;
			}
			catch (SQLiteException)
			{
				return new System.Collections.Generic.List<string>();
			}
		}

		/// <summary>
		/// Builds a five-column DataTable, newest row first. Columns added by name only are
		/// string-typed, so DalrilinLLMResult ends up as text such as "0". Select * also returns
		/// the derived columns, which are not copied.
		/// </summary>
		internal DataTable GetAllCommandLinesTable()
		{
			try
			{
				using (DataTable commandLines = new DataTable())
				{
					commandLines.Columns.Add(processPathColumn);
					commandLines.Columns.Add(parentProcessPathColumn);
					commandLines.Columns.Add(dalrilinLLMResultColumn);
					commandLines.Columns.Add(actionColumn);
					commandLines.Columns.Add(commandLineColumn);
					using (var con = Storage.GetConnection(dataBasePath))
					using (var cmd = new SQLiteCommand(con))
					{
						cmd.CommandText = string.Format(CultureInfo.InvariantCulture, @"Select * from {0} order by {0}.rowid desc;", tableName);
						using (SQLiteDataReader reader = cmd.ExecuteReader())
						{
							while (reader.Read())
							{
								DataRow dataRow = commandLines.NewRow();
								// Ordinals are looked up again for each row even though the
								// reader's columns do not change between rows.
								int commandLineOrdinal = reader.GetOrdinal(commandLineColumn);
								int actionOrdinal = reader.GetOrdinal(actionColumn);
								int processPathOrdinal = reader.GetOrdinal(processPathColumn);
								int parentOrdinal = reader.GetOrdinal(parentProcessPathColumn);
								int dalrilinLLMResultOrdinal = reader.GetOrdinal(dalrilinLLMResultColumn);
								// Action and CommandLine are read without a NULL check, relying on
								// the CreateTable schema declaring them not null.
								dataRow[actionColumn] = reader.GetString(actionOrdinal);
								dataRow[commandLineColumn] = reader.GetString(commandLineOrdinal);
								if (!reader.IsDBNull(processPathOrdinal))
								{
									dataRow[processPathColumn] = reader.GetString(processPathOrdinal);
								}
								else
								{
									dataRow[processPathColumn] = string.Empty;
								}
								if (!reader.IsDBNull(parentOrdinal))
								{
									dataRow[parentProcessPathColumn] = reader.GetString(parentOrdinal);
								}
								else
								{
									dataRow[parentProcessPathColumn] = string.Empty;
								}
								if (!reader.IsDBNull(dalrilinLLMResultOrdinal))
								{
									dataRow[dalrilinLLMResultColumn] = reader.GetInt32(dalrilinLLMResultOrdinal);
								}
								else
								{
									dataRow[dalrilinLLMResultColumn] = 0;
								}

								commandLines.Rows.Add(dataRow);
							}
						}
					}
					return commandLines;
				}
			}
			catch (SQLiteException)
			{
				return new DataTable();
			}
		}

		/// <summary>
		/// Deletes every row that matches item's command line (by canonical hash when Normalize
		/// yields one, else exact text), Action and both paths. Rows under another Action stay.
		/// Errors and zero matches are silent, and callers get no result.
		/// </summary>
		internal void RemoveItem(CommandLineItem item)
		{
			try
			{
				if (item == null || string.IsNullOrWhiteSpace(item.CommandLine))
					return;
				string action = item.Action ?? string.Empty;
				string processPath = item.ProcessPath ?? string.Empty;
				string parentProcessPath = item.ParentProcessPath ?? string.Empty;
				var norm = CommandLineDeduper.Normalize(item.CommandLine);
				using (var con = Storage.GetConnection(dataBasePath))
				{
					using (var cmd = new SQLiteCommand(con))
					{
						cmd.Parameters.Clear();
						// With a hash, rows with other raw spellings that share it are deleted
						// too.
						if (!string.IsNullOrEmpty(norm.CanonicalHash))
						{
							cmd.CommandText = @"Delete from " + tableName + " where " + canonicalHashColumn + "=@canonicalHash"
								+ " and " + processPathColumn + "=@processPath"
								+ " and " + parentProcessPathColumn + "=@parentProcessPath"
								+ " and " + actionColumn + "=@action;";
							Storage.SetStringTypeCommandParameters(cmd, "@canonicalHash", norm.CanonicalHash);
						}
						else
						{
							cmd.CommandText = @"Delete from " + tableName + " where " + commandLineColumn + "=@commandLine"
								+ " and " + processPathColumn + "=@processPath"
								+ " and " + parentProcessPathColumn + "=@parentProcessPath"
								+ " and " + actionColumn + "=@action;";
							Storage.SetStringTypeCommandParameters(cmd, "@commandLine", item.CommandLine);
						}
						Storage.SetStringTypeCommandParameters(cmd, "@processPath", processPath);
						Storage.SetStringTypeCommandParameters(cmd, "@parentProcessPath", parentProcessPath);
						Storage.SetStringTypeCommandParameters(cmd, "@action", action);

						cmd.ExecuteNonQuery();
					}
				}
			}
			catch (SQLiteException)
			{
			}
		}

		/// <summary>
		/// Replaces the template database with empty schema when the row count exceeds maxRows.
		/// </summary>
		internal static bool ResetCommandLineDatabaseIfTooLarge(string filePath, int maxRows)
		{
			try
			{
				// A blank path returns false. A missing file returns true without creating
				// anything, since no rows can exceed the limit.
				if (string.IsNullOrWhiteSpace(filePath))
					return false;
				int rowCount;
				if (!File.Exists(filePath))
				{
					return true;
				}
				else
				{
					using (var c = Storage.GetConnection(filePath))
					using (var cmd = new SQLiteCommand(@"select count(*) from " + tableName, c))
					{
						object scalar = cmd.ExecuteScalar();
						rowCount = scalar != null && scalar != DBNull.Value ? Convert.ToInt32(scalar) : 0;
					}
				}
				// The limit is inclusive: with maxRows 1000, 1000 rows keep the file and 1001 rows
				// replace it.
				if (rowCount <= maxRows)
					return true;

				// The collect, wait-for-finalizers, collect sequence lets finalizers of unreleased
				// SQLite objects close their file handles, so File.Delete does not meet a file
				// still held open by them.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
				File.Delete(filePath);

				// All rows are lost, not trimmed, and the result is whatever
				// Storage.InitializeCommandLineFileSchema reports. Any exception, including IO
				// errors from the delete, gives false.
				return Storage.InitializeCommandLineFileSchema(filePath);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Fills in <see cref="normalizedCommandLineColumn" /> / <see cref="bucketKeyColumn" /> /
		/// <see cref="canonicalHashColumn" /> for rows that predate the dedup columns or whose
		/// <see cref="normalizedCommandLineColumn" /> still equals the raw command line.
		/// Returns the number of updated rows.
		/// </summary>
		internal int BackfillCommandLineDerivedFields(int batchSize = 200)
		{
			// Works in passes on one connection. Each pass selects up to batchSize rows that need
			// derived fields and updates them in one transaction. A pass with no usable rows ends
			// the loop, so each pass relies on its updates taking rows out of the filter.
			// batchSize 0 ends at once because limit 0 returns nothing; in SQLite a negative limit
			// means no limit.
			int updated = 0;
			try
			{
				using (var con = Storage.GetConnection(dataBasePath))
				{
					while (true)
					{
						var rows = new System.Collections.Generic.List<(string original, string process, string parent, string action)>();
						using (var cmd = new SQLiteCommand(con))
						{
							// Rows need backfill when NormalizedCommandLine is null, or when it is
							// non-empty, still equal to the raw CommandLine and without a canonical hash.
							cmd.CommandText = @"Select CommandLine, ProcessPath, ParentProcessPath, Action from " + tableName
								+ @" where (" + normalizedCommandLineColumn + @" is null)"
								+ @" or (trim(" + normalizedCommandLineColumn + @") != ''"
								+ @" and trim(" + normalizedCommandLineColumn + @") = trim(CommandLine)"
								+ @" and ifnull(" + canonicalHashColumn + @", '') = '')"
								+ @" limit " + batchSize.ToString(System.Globalization.CultureInfo.InvariantCulture) + @";";
							using (SQLiteDataReader reader = cmd.ExecuteReader())
							{
								int processOrdinal = reader.GetOrdinal(processPathColumn);
								int parentOrdinal = reader.GetOrdinal(parentProcessPathColumn);
								int actionOrdinal = reader.GetOrdinal(actionColumn);
								while (reader.Read())
								{
									// Ordinal 0 is CommandLine by its position in the select list.
									// Blank command lines are skipped here and left to the delete
									// in CleanupCommandLines.
									string cl = reader.IsDBNull(0) ? string.Empty : reader.GetString(0);
									string pp = reader.IsDBNull(processOrdinal) ? string.Empty : reader.GetString(processOrdinal);
									string par = reader.IsDBNull(parentOrdinal) ? string.Empty : reader.GetString(parentOrdinal);
									string act = reader.IsDBNull(actionOrdinal) ? string.Empty : reader.GetString(actionOrdinal);
									if (!string.IsNullOrWhiteSpace(cl))
									{
										rows.Add((cl, pp, par, act));
									}
								}
							}
						}
						if (rows.Count == 0)
						{
							break;
						}
						// There is one transaction per batch. If an update throws, the using
						// disposes the transaction uncommitted and rolls that batch back, while
						// earlier batches stay committed.
						using (var tran = con.BeginTransaction())
						{
							foreach (var (original, process, parent, action) in rows)
							{
								var n = CommandLineDeduper.Normalize(original);
								using (var up = new SQLiteCommand(con))
								{
									up.Transaction = tran;
									// ifnull on the paths and Action matches the empty strings the
									// reader produced for NULLs. The match is on exact
									// CommandLine, so every row with that text and key gets the
									// same values, and updated counts each of them.
									up.CommandText = @"Update " + tableName + @" set "
										+ normalizedCommandLineColumn + "=@normalizedForBucket, "
										+ bucketKeyColumn + "=@bucketKey, "
										+ canonicalHashColumn + "=@canonicalHash "
										+ "where " + commandLineColumn + "=@commandLine"
										+ " and ifnull(" + processPathColumn + ", '')=@processPath"
										+ " and ifnull(" + parentProcessPathColumn + ", '')=@parentProcessPath"
										+ " and ifnull(" + actionColumn + ", '')=@action;";
									Storage.SetStringTypeCommandParameters(up, "@normalizedForBucket", n.Canonical ?? string.Empty);
									Storage.SetStringTypeCommandParameters(up, "@bucketKey", n.BucketKey ?? string.Empty);
									Storage.SetStringTypeCommandParameters(up, "@canonicalHash", n.CanonicalHash ?? string.Empty);
									Storage.SetStringTypeCommandParameters(up, "@commandLine", original);
									Storage.SetStringTypeCommandParameters(up, "@processPath", process ?? string.Empty);
									Storage.SetStringTypeCommandParameters(up, "@parentProcessPath", parent ?? string.Empty);
									Storage.SetStringTypeCommandParameters(up, "@action", action ?? string.Empty);
									updated += up.ExecuteNonQuery();
								}
							}
							tran.Commit();
						}
					}
				}
			}
			catch (SQLiteException)
			{
			}
			// Returns the rows counted before any SQLite error; an error ends the loop silently.
			return updated;
		}

		/// <summary>
		/// Fills the dedup columns of rows that lack them and removes rows without a command line.
		/// </summary>
		internal void CleanupCommandLines()
		{
			// The backfill runs first and swallows its own errors, so the delete still runs if it
			// fails.
			BackfillCommandLineDerivedFields();
			try
			{
				using (var con = Storage.GetConnection(dataBasePath))
				using (var cmd = new SQLiteCommand(@"Delete from " + tableName + @" where trim(ifnull(" + commandLineColumn + @", '')) = '';", con))
				{
					// The condition removes NULL, empty and space-only command lines; SQLite trim
					// strips spaces only, so a tab-only line stays.
					cmd.ExecuteNonQuery();
				}
			}
			catch (SQLiteException)
			{
			}
		}

		/// <summary>
		/// Deletes all rows but keeps the table, its indexes and the file; errors are ignored.
		/// </summary>
		internal void ClearAll()
		{
			try
			{
				using (var con = Storage.GetConnection(dataBasePath))
				using (var cmd = new SQLiteCommand(@"Delete from " + tableName + @";", con))
				{
					cmd.ExecuteNonQuery();
				}
			}
			catch (SQLiteException)
			{
			}
		}

		/// <summary>
		/// Brings an older table up to the current schema by adding each missing column from
		/// DalrilinLLMResult onward, then creating the canonical-hash and bucket indexes if absent.
		/// The unique index from CreateTable is not created here. All statements run in order
		/// inside one try, so a failure stops the remaining steps.
		/// </summary>
		internal void UpdateDatabaseFiles()
		{
			try
			{
				using (var con = Storage.GetConnection(dataBasePath))
				{
					using (var cmd = new SQLiteCommand(con))
					{
						// Column metadata is read once before any alter, and the filters check
						// COLUMN_NAME only, without a table name.
						DataTable colMeta = con.GetSchema("Columns");
						if (colMeta.Select(@"COLUMN_NAME='" + dalrilinLLMResultColumn + @"'").Length == 0)
						{
							cmd.CommandText = @"alter table " + tableName + @" add column " + dalrilinLLMResultColumn + @" integer;";
							cmd.ExecuteNonQuery();
						}
						if (colMeta.Select(@"COLUMN_NAME='" + normalizedCommandLineColumn + @"'").Length == 0)
						{
							cmd.CommandText = @"alter table " + tableName + @" add column " + normalizedCommandLineColumn + @" text;";
							cmd.ExecuteNonQuery();
						}
						if (colMeta.Select(@"COLUMN_NAME='" + bucketKeyColumn + @"'").Length == 0)
						{
							cmd.CommandText = @"alter table " + tableName + @" add column " + bucketKeyColumn + @" text;";
							cmd.ExecuteNonQuery();
						}
						if (colMeta.Select(@"COLUMN_NAME='" + canonicalHashColumn + @"'").Length == 0)
						{
							cmd.CommandText = @"alter table " + tableName + @" add column " + canonicalHashColumn + @" text;";
							cmd.ExecuteNonQuery();
						}
						// "if not exists" lets these index statements run again without error when
						// the indexes already exist.
						cmd.CommandText = @"create index if not exists " + tableName + @"_canonical on " + tableName + " (" + canonicalHashColumn + ");";
						cmd.ExecuteNonQuery();
						cmd.CommandText = @"create index if not exists " + tableName + @"_bucket on " + tableName + " (" + bucketKeyColumn + ");";
						cmd.ExecuteNonQuery();
					}
				}
			}
			catch (SQLiteException)
			{
			}
		}

		/// <summary>
		/// Format slots: {0} table, {1} unique index name, {3} Action, {4} ProcessPath, {5}
		/// NormalizedCommandLine, {6} ParentProcessPath, {7} BucketKey, {8} CanonicalHash. The
		/// unique index covers normalized text rather than raw CommandLine, so two spellings with
		/// equal normalized text, Action and paths cannot both be stored. SQLite treats NULLs as
		/// distinct in unique indexes, so rows with NULL normalized text never collide.
		/// </summary>
		internal static readonly string CreateTable = string.Format(CultureInfo.InvariantCulture,
			@"Create table if not exists {0} (
				"
				+ commandLineColumn
				+ @" text not null,
				"
				+ actionColumn
				+ @" text not null,
				"
				+ processPathColumn
				+ @" text,
				"
				+ parentProcessPathColumn
				+ @" text,
				"
				+ dalrilinLLMResultColumn
				+ @" integer,
				"
				+ normalizedCommandLineColumn
				+ @" text,
				"
				+ bucketKeyColumn
				+ @" text,
				"
				+ canonicalHashColumn
				+ @" text
			);
			create unique index if not exists {1} on {0} ({5}, {3}, {4}, {6});
			create index if not exists {0}_canonical on {0} ({8});
			create index if not exists {0}_bucket on {0} ({7});",
			tableName,
			tableName + "_unique",
			commandLineColumn,
			actionColumn,
			processPathColumn,
			normalizedCommandLineColumn,
			parentProcessPathColumn,
			bucketKeyColumn,
			canonicalHashColumn);
	}
}
