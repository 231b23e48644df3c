/*
 * Checks each job of the library through its public calls, one xUnit test per job. A field
 * initializer gives each test instance its own temporary folder, and Dispose deletes that folder.
 * The tests cover whether CreateDatabase keeps or replaces an existing file, script execution,
 * commands run through a DML manager, the static DMLManagerProxy, and the files and events of
 * backup and restore. The proxy test relies on static state that lasts for the whole test run.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Text;
using DatabaseManagerSQLite.BackupRestore.FbBackupRestore;
using Xunit;

namespace DatabaseManagerSQLite.Tests
{
    /// <summary>
    /// One test a job of the library, each in a temporary folder of its own.
    /// </summary>
    public sealed class JobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so no two tests share a folder or its files.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            // The recursive flag removes every database, script and backup file the test left
            // behind.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void CreateDatabaseMakesAFileAndKeepsOrReplacesAnExistingOne()
        {
            string path = Path.Combine(_folder, "a.sqlite");
            var factory = DatabaseManagerFactory.Instance;
            var settings = factory.CreateConnectionSettings("user", null, path);
            var ddlManager = factory.CreateDDLManager();
            // The file does not exist yet, so false is enough here.
            ddlManager.CreateDatabase(path, false);
            using (var dmlManager = factory.CreateDMLManager(settings))
            {
                dmlManager.ExecuteNonQuery(new SQLiteCommand("CREATE TABLE T (ID INTEGER)"));
                // With false and an existing file, the call is expected to throw and leave the
                // file as it is; the next assertion proves that table T survives.
                var exception = Assert.ThrowsAny<Exception>(() => ddlManager.CreateDatabase(path, false));
                Assert.Equal("Database already exists.", exception.Message);
                // sqlite_master holds one row per schema object, so 1 means exactly the table T.
                Assert.Equal(1L, dmlManager.ExecuteScalar(new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master")));
                // Null Pooling pools the connection, which would go on reading the old file.
                dmlManager.ClearPool();
            }
            // True replaces the file, so a new manager sees an empty schema and counts 0 rows.
            ddlManager.CreateDatabase(path, true);
            using (var dmlManager = factory.CreateDMLManager(settings))
            {
                Assert.Equal(0L, dmlManager.ExecuteScalar(new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master")));
            }
        }

        [Fact]
        public void ExecuteScriptRunsEveryStatementOfTheFile()
        {
            string path = Path.Combine(_folder, "a.sqlite");
            string script = Path.Combine(_folder, "a.sql");
            File.WriteAllText(script, "CREATE TABLE T (ID INTEGER, NAME TEXT); INSERT INTO T VALUES (1, 'a'); INSERT INTO T VALUES (2, 'b');");
            var factory = DatabaseManagerFactory.Instance;
            // An empty second argument is accepted just like the null used elsewhere.
            var settings = factory.CreateConnectionSettings("user", string.Empty, path);
            factory.CreateDDLManager().CreateDatabase(path, false);
            factory.CreateDDLManager().ExecuteScript(settings, script);
            using (var dmlManager = factory.CreateDMLManager(settings))
            {
                // GROUP_CONCAT over the ordered subquery yields "a,b" only if all three statements
                // of the script ran.
                Assert.Equal("a,b", dmlManager.ExecuteScalar(new SQLiteCommand("SELECT GROUP_CONCAT(NAME) FROM (SELECT NAME FROM T ORDER BY ID)")));
            }
            // The statement is not valid SQL, so ExecuteScript is expected to let the
            // SQLiteException through.
            File.WriteAllText(script, "CREATE TABL U (ID INTEGER);");
            Assert.Throws<SQLiteException>(() => factory.CreateDDLManager().ExecuteScript(settings, script));
        }

        [Fact]
        public void DMLManagerRunsCommandsOnItsConnection()
        {
            string path = Path.Combine(_folder, "a.sqlite");
            var factory = DatabaseManagerFactory.Instance;
            var settings = factory.CreateConnectionSettings("user", null, path);
            // Pooling is turned on here so that every call below also works on a pooled
            // connection.
            settings.Pooling = true;
            factory.CreateDDLManager().CreateDatabase(path, false);
            using (var dmlManager = factory.CreateDMLManager(settings))
            {
                dmlManager.ExecuteNonQuery(new SQLiteCommand("CREATE TABLE T (ID INTEGER, NAME TEXT)"));
                var insert = new SQLiteCommand("INSERT INTO T VALUES (@id, @name)");
                insert.Parameters.AddWithValue("@id", 2);
                insert.Parameters.AddWithValue("@name", "b");
                // ExecuteNonQuery returns the number of affected rows, which is 1 for a single
                // insert.
                Assert.Equal(1, dmlManager.ExecuteNonQuery(insert));
                // The same command is reused with new values; ID 1 is inserted after ID 2, so the
                // ordered read below checks ordering, not insertion order.
                insert.Parameters["@id"].Value = 1;
                insert.Parameters["@name"].Value = "a";
                dmlManager.ExecuteNonQuery(insert);
                Assert.Equal(2, dmlManager.ExecuteNonQuery(new SQLiteCommand("UPDATE T SET NAME = NAME || 'x'")));
                // SQLite returns COUNT(*) as a 64-bit integer, hence 2L rather than 2.
                Assert.Equal(2L, dmlManager.ExecuteScalar(new SQLiteCommand("SELECT COUNT(*) FROM T")));
                using (var reader = dmlManager.ExecuteReader(new SQLiteCommand("SELECT NAME FROM T ORDER BY ID")))
                {
                    Assert.True(reader.Read());
                    Assert.Equal("ax", reader.GetString(0));
                    Assert.True(reader.Read());
                    Assert.Equal("bx", reader.GetString(0));
                    Assert.False(reader.Read());
                }
                var select = new SQLiteCommand("SELECT ID FROM T");
                Assert.Equal(2, dmlManager.FillDataSet(select).Tables[0].Rows.Count);
                // After FillDataSet the command is expected to be detached from the manager's
                // connection.
                Assert.Null(select.Connection);
                Assert.Throws<ArgumentNullException>(() => dmlManager.FillDataSet(null));
            }
        }

        [Fact]
        public void DMLManagerProxyHoldsOneSharedManager()
        {
            string path = Path.Combine(_folder, "a.sqlite");
            var factory = DatabaseManagerFactory.Instance;
            var settings = factory.CreateConnectionSettings("user", null, path);
            factory.CreateDDLManager().CreateDatabase(path, false);
            // The proxy is static, so this holds only if no earlier test in the run initialized
            // it.
            Assert.False(DMLManagerProxy.IsDMLManagerInitialized);
            Assert.ThrowsAny<Exception>(() => DMLManagerProxy.Instance);
            DMLManagerProxy.InitializeDMLManager(settings);
            Assert.True(DMLManagerProxy.IsDMLManagerInitialized);
            Assert.Equal(3L, DMLManagerProxy.Instance.ExecuteScalar(new SQLiteCommand("SELECT 1 + 2")));
            Assert.Throws<ArgumentNullException>(() => DMLManagerProxy.Instance.FillDataSet(null));
            // A second initialization is rejected with this message, so the first manager stays in
            // place.
            var exception = Assert.ThrowsAny<Exception>(() => DMLManagerProxy.InitializeDMLManager(settings));
            Assert.Equal("DML Manager already initialized.", exception.Message);
        }

        [Fact]
        public void BackupWritesTheBytesAndReportsErrors()
        {
            string path = Path.Combine(_folder, "x.bak");
            var factory = DatabaseManagerFactory.Instance;
            // a.sqlite is never created in this test, yet the backups below succeed with these
            // settings.
            var settings = factory.CreateConnectionSettings("user", null, Path.Combine(_folder, "a.sqlite"));
            var backupManager = BackupRestoreFactory.Instance.CreateBackupManager();
            string completed = null;
            string error = null;
            backupManager.BackupCompleted += (sender, e) => completed = e.BackupFileFullName;
            backupManager.ErrorOccurred += (sender, e) => error = e.ErrorMessage;
            // The bytes end up in the SERIALIZED_CAMERA column of the CAMERAS table inside the
            // .bak file, and BackupCompleted reports that path.
            backupManager.Backup(settings, path, new byte[] { 1, 2, 3 });
            Assert.Equal(path, completed);
            Assert.Null(error);
            // A .bak target produces no file with a .db extension beside it.
            Assert.False(File.Exists(Path.Combine(_folder, "x.db")));
            using (var dmlManager = factory.CreateDMLManager(factory.CreateConnectionSettings("user", null, path)))
            {
                Assert.Equal(new byte[] { 1, 2, 3 }, dmlManager.ExecuteScalar(new SQLiteCommand("SELECT SERIALIZED_CAMERA FROM CAMERAS")));
            }
            // Backing up to an existing backup path again raises no error.
            backupManager.Backup(settings, path, new byte[] { 4 });
            Assert.Null(error);
            string dbPath = Path.Combine(_folder, "x.db");
            // A target with a .db extension is accepted too, and its table holds only the new byte
            // 5.
            backupManager.Backup(settings, dbPath, new byte[] { 5 });
            Assert.Equal(dbPath, completed);
            Assert.Null(error);
            using (var dmlManager = factory.CreateDMLManager(factory.CreateConnectionSettings("user", null, dbPath)))
            {
                Assert.Equal(new byte[] { 5 }, dmlManager.ExecuteScalar(new SQLiteCommand("SELECT SERIALIZED_CAMERA FROM CAMERAS")));
            }
            // Null settings do not throw; the failure arrives through ErrorOccurred with this
            // fixed message.
            backupManager.Backup(null, Path.Combine(_folder, "y.bak"), new byte[] { 4 });
            Assert.Equal("Backup operation can not be completed", error);
        }

        [Fact]
        public void RestoreCopiesTheBackupNextToTheTarget()
        {
            string backupPath = Path.Combine(_folder, "x.bak");
            string target = Path.Combine(_folder, "r.bak");
            var factory = DatabaseManagerFactory.Instance;
            // The backup is written to the same file these settings point at, so Restore reads
            // that file.
            var backupSettings = factory.CreateConnectionSettings("user", null, backupPath);
            BackupRestoreFactory.Instance.CreateBackupManager().Backup(backupSettings, backupPath, Encoding.UTF8.GetBytes("camera"));
            var restoreManager = BackupRestoreFactory.Instance.CreateRestoreManager();
            string restored = restoreManager.Restore(target, backupSettings);
            // Restore keeps the target's folder and name but gives the file a .db extension: r.bak
            // becomes r.db.
            Assert.Equal(Path.Combine(_folder, "r.db"), restored);
            using (var dmlManager = factory.CreateDMLManager(factory.CreateConnectionSettings("user", null, restored)))
            {
                Assert.Equal("camera", Encoding.UTF8.GetString((byte[])dmlManager.ExecuteScalar(new SQLiteCommand("SELECT SERIALIZED_CAMERA FROM CAMERAS"))));
            }
            // A null target, null settings or a missing backup file each make Restore return an
            // empty string instead of throwing.
            Assert.Equal(string.Empty, restoreManager.Restore(null, backupSettings));
            Assert.Equal(string.Empty, restoreManager.Restore(target, null));
            Assert.Equal(string.Empty, restoreManager.Restore(target, factory.CreateConnectionSettings("user", null, Path.Combine(_folder, "missing.bak"))));
        }
    }
}
