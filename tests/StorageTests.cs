using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace VallaVo.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// Each store gets its own fresh folder. The schema initializer must report success.
        /// </summary>
        private static string NewFile(Func<string, bool> initialize, string name)
        {
            string path = Path.Combine(TestFiles.NewFolder(), name);
            Assert.True(initialize(path));
            return path;
        }

        /// <summary>
        /// Defaults: parent explorer.exe, result 0, and cmd.exe unless another process is given.
        /// </summary>
        private static CommandLineItem Line(string commandLine, string action, string process = @"c:\windows\system32\cmd.exe") =>
            new CommandLineItem(commandLine, action, process, @"c:\windows\explorer.exe", 0, "", "", "");

        [Fact]
        public void Schemas_CreateTheTablesTheStoresUse()
        {
            foreach (var (init, table) in new (Func<string, bool>, string)[] {
                (Storage.InitializeWhitelistFileSchema, "Whitelist"), (Storage.InitializeCommandLineFileSchema, "CommandLine"),
                (Storage.InitializeSignersFileSchema, "Signers"), (Storage.InitializeQuarantineFileSchema, "QuarantineLog") })
            {
                string path = NewFile(init, table + ".db");
                using (var con = Storage.GetConnection(path))
                using (var cmd = new SQLiteCommand("select count(*) from sqlite_master where type='table' and name=@n", con))
                {
                    cmd.Parameters.AddWithValue("@n", table);
                    // SQLite returns count(*) as a 64-bit integer, hence 1L.
                    Assert.Equal(1L, cmd.ExecuteScalar());
                }
            }
            // A folder path cannot be opened as a database, so initialization returns false
            // instead of throwing.
            Assert.False(Storage.InitializeWhitelistFileSchema(TestFiles.NewFolder()));
        }

        [Fact]
        public void Whitelist_AddsFindsByPathHashAndParentAndClears()
        {
            var store = new WhitelistStorage(NewFile(Storage.InitializeWhitelistFileSchema, "w.db"));
            var item = TestFiles.Item(@"c:\tools\a.exe", "abc", @"c:\tools\a.exe /q", size: 42);

            Assert.False(store.DoesProcessExists(item));
            Assert.True(store.AddProcess(item));
            Assert.True(store.DoesProcessExists(item));
            // A different parent, or a different hash, is not a match.
            Assert.False(store.DoesProcessExists(TestFiles.Item(@"c:\tools\a.exe", "abc", @"c:\tools\a.exe /q", @"c:\tools\other.exe")));
            Assert.False(store.DoesProcessExists(TestFiles.Item(@"c:\tools\a.exe", "other", @"c:\tools\a.exe /q")));
            // The parent lookup needs both the path and the size to match, and answers 1 or 0.
            Assert.Equal(1, store.IsParentProcessInCurrentWhiteList(@"c:\tools\a.exe", 42));
            Assert.Equal(0, store.IsParentProcessInCurrentWhiteList(@"c:\tools\a.exe", 43));

            store.RemoveProcessByParent(item);
            Assert.False(store.DoesProcessExists(item));
            store.AddProcess(item);
            store.ClearAll();
            Assert.False(store.DoesProcessExists(item));
        }

        [Fact]
        public void CommandLines_LearnsNewLinesUpdatesActionsAndClears()
        {
            var store = new CommandLineStorage(NewFile(Storage.InitializeCommandLineFileSchema, "c.db"));

            Assert.True(store.UpdateCommandLine(Line("cmd.exe /c echo one", "Allow")));
            Assert.True(store.UpdateCommandLine(Line("cmd.exe /c echo two", "Allow")));
            Assert.Equal(2, store.GetAllCommandLines().Count);
            Assert.Contains("cmd.exe /c echo one", store.GetAllowCommandLinesOnly());

            // The same line again updates its row; another action moves the row over.
            Assert.True(store.UpdateCommandLine(Line("CMD.exe  /c echo one", "Allow")));
            // The same line with action Block and result 7 moves the row to Block. The count stays
            // at 2, and only "echo two" is still allowed.
            Assert.True(store.UpdateCommandLine(new CommandLineItem("cmd.exe /c echo one", "Block", @"c:\windows\system32\cmd.exe", @"c:\windows\explorer.exe", 7, "", "", "")));
            var all = store.GetAllCommandLines();
            Assert.Equal(2, all.Count);
            Assert.Equal(7, all.Single(i => i.Action == "Block").DalrilinLLMResult);
            Assert.Equal(new[] { "cmd.exe /c echo two" }, store.GetAllowCommandLinesOnly());
            // A line of only whitespace is refused.
            Assert.False(store.UpdateCommandLine(Line(" ", "Allow")));

            store.RemoveItem(all.Single(i => i.Action == "Block"));
            Assert.Single(store.GetAllCommandLines());
            store.ClearAll();
            Assert.Empty(store.GetAllCommandLines());
        }

        [Fact]
        public void CommandLines_CleanupBackfillsOldRowsAndEnds()
        {
            string path = NewFile(Storage.InitializeCommandLineFileSchema, "c.db");
            using (var con = Storage.GetConnection(path))
            using (var cmd = new SQLiteCommand("insert into CommandLine (CommandLine, Action, ProcessPath, ParentProcessPath, NormalizedCommandLine) values " +
                "('cmd.exe /c dir', 'Allow', 'p', 'q', 'cmd.exe /c dir'), ('cmd.exe /c ver', 'Allow', 'p', 'q', null), ('cmd.exe /c vol', 'Allow', null, 'q', null), ('  ', 'Allow', 'p', 'q', null)", con))
                cmd.ExecuteNonQuery();
            var store = new CommandLineStorage(path);

            // Runs on a task with a 20-second limit, so a cleanup that never ends fails the test
            // instead of hanging it.
            Assert.True(Task.Run(() => store.CleanupCommandLines()).Wait(TimeSpan.FromSeconds(20)));
            var all = store.GetAllCommandLines();
            Assert.Equal(3, all.Count);
            // Every row left carries the canonical hash that normalizing its line gives.
            Assert.All(all, i => Assert.Equal(CommandLineDeduper.Normalize(i.CommandLine).CanonicalHash, i.CanonicalHash));
        }

        [Fact]
        public void CommandLines_ResetsTooLargeFilesOnly()
        {
            string path = NewFile(Storage.InitializeCommandLineFileSchema, "c.db");
            var store = new CommandLineStorage(path);
            for (int i = 0; i < 3; i++)
                store.UpdateCommandLine(Line("cmd.exe /c echo " + i, "Allow"));

            // With three rows, a limit of 5 keeps them and a limit of 2 empties the store.
            CommandLineStorage.ResetCommandLineDatabaseIfTooLarge(path, 5);
            Assert.Equal(3, store.GetAllCommandLines().Count);
            CommandLineStorage.ResetCommandLineDatabaseIfTooLarge(path, 2);
            Assert.Empty(store.GetAllCommandLines());
        }

        [Fact]
        public void Quarantine_LogsListsRemovesAndClears()
        {
            var store = new QuarantineStorage(NewFile(Storage.InitializeQuarantineFileSchema, "q.db"));
            var item = TestFiles.Item(@"c:\tools\bad.exe", "feed", @"c:\tools\bad.exe");

            Assert.True(store.AddQuarantineLog(item));
            Assert.True(store.AddQuarantineLog(TestFiles.Item(@"c:\tools\worse.exe", "beef", @"c:\tools\worse.exe")));
            var table = store.GetQuarantineLogTable();
            Assert.Equal(2, table.Rows.Count);
            Assert.Contains(table.Rows.Cast<System.Data.DataRow>(), r => (string)r["ProcessPath"] == @"c:\tools\bad.exe");

            store.RemoveItem(item);
            Assert.Equal(1, store.GetQuarantineLogTable().Rows.Count);
            store.ClearAll();
            Assert.Equal(0, store.GetQuarantineLogTable().Rows.Count);
        }

        [Fact]
        public void AttackChain_AddsOnceListsAndRemoves()
        {
            string path = Path.Combine(TestFiles.NewFolder(), "a.db");
            // The connection's creation callback makes the table. It is disposed straight away,
            // and the store opens its own.
            Storage.GetConnection(path, AttackChainStorage.CreateTable).Dispose();
            var store = new AttackChainStorage(path);
            var item = new AttackChainItem(DateTime.Now, "Blocked", "12", @"c:\tools\a.exe", "a.exe /x");

            Assert.False(store.DoesAttackChainExist(item));
            Assert.True(store.AddAttackChain(item));
            // Adding an existing chain still returns true but stores no second copy.
            Assert.True(store.AddAttackChain(item));
            Assert.Single(store.GetAllAttackChains());
            store.RemoveItem(item);
            Assert.Empty(store.GetAllAttackChains());
        }

        [Fact]
        public void EventViewer_AddsOncePerEventListsAndRemoves()
        {
            string path = Path.Combine(TestFiles.NewFolder(), "e.db");
            Storage.GetConnection(path, EventViewerStorage.CreateTable).Dispose();
            var store = new EventViewerStorage(path);
            var logged = new DateTime(2026, 1, 2, 3, 4, 5);
            var item = new EventViewerItem(logged, 1, 100, "user", "pc", "text", @"c:\a.exe", @"c:\b.exe", "x");

            Assert.True(store.AddEvent(item));
            // The same event again returns false and is not stored twice.
            Assert.False(store.AddEvent(item));
            // The last field may be null.
            Assert.True(store.AddEvent(new EventViewerItem(logged.AddDays(-1), 1, 101, "user", "pc", "text", @"c:\a.exe", @"c:\b.exe", null)));
            var all = store.GetAllEvents();
            // The event logged a day earlier, ID 101, is listed before ID 100.
            Assert.Equal(new[] { 101, 100 }, all.Select(e => e.EventID));
            Assert.Equal(2, store.GetAllEventsTable().Rows.Count);

            store.RemoveItem(item);
            Assert.Single(store.GetAllEvents());
        }
    }
}
