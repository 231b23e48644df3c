/*
 * Runs the library's jobs in order on one folder: it creates a fresh SQLite database, runs a
 * script on it, writes and reads rows through a DML manager and the shared proxy, then backs up a
 * byte payload and restores it into a new file whose content it prints. Each step needs what an
 * earlier one made, such as the tables from the script.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Text;
using DatabaseManagerSQLite;
using DatabaseManagerSQLite.BackupRestore.FbBackupRestore;

// Runs each job of the library once against a database in the folder given as the first argument.
string folder = Directory.CreateDirectory(args[0]).FullName;
string databasePath = Path.Combine(folder, "cameras.sqlite");
var factory = DatabaseManagerFactory.Instance;
var settings = factory.CreateConnectionSettings("operator", null, databasePath);

// True replaces a file left by an earlier run; with false an existing file makes the call throw,
// as the tests show.
factory.CreateDDLManager().CreateDatabase(databasePath, true);
Console.WriteLine("1. CreateDatabase: " + databasePath + " exists = " + File.Exists(databasePath));

// The script is read from the output folder and must create the CAMERA table that the next block
// writes to.
factory.CreateDDLManager().ExecuteScript(settings, Path.Combine(AppContext.BaseDirectory, "cameras.sql"));
Console.WriteLine("2. ExecuteScript: cameras.sql run");

using (var dmlManager = factory.CreateDMLManager(settings))
{
    var insert = new SQLiteCommand("INSERT INTO CAMERA (ID, NAME) VALUES (@id, @name)");
    insert.Parameters.AddWithValue("@id", 3);
    insert.Parameters.AddWithValue("@name", "Side");
    Console.WriteLine("3. ExecuteNonQuery: " + dmlManager.ExecuteNonQuery(insert) + " row inserted");
    Console.WriteLine("   ExecuteScalar: " + dmlManager.ExecuteScalar(new SQLiteCommand("SELECT COUNT(*) FROM CAMERA")) + " rows");
    using (var reader = dmlManager.ExecuteReader(new SQLiteCommand("SELECT ID, NAME FROM CAMERA ORDER BY ID")))
    {
        while (reader.Read())
        {
            Console.WriteLine("   ExecuteReader: " + reader.GetInt64(0) + " " + reader.GetString(1));
        }
    }
    var dataSet = dmlManager.FillDataSet(new SQLiteCommand("SELECT ID, NAME FROM CAMERA"));
    Console.WriteLine("   FillDataSet: " + dataSet.Tables[0].Rows.Count + " rows");
}

DMLManagerProxy.InitializeDMLManager(settings);
// The program itself inserts only ID 3, so the row with ID 1 has to come from the script.
Console.WriteLine("4. DMLManagerProxy: " + DMLManagerProxy.Instance.ExecuteScalar(new SQLiteCommand("SELECT NAME FROM CAMERA WHERE ID = 1")));

string backupPath = Path.Combine(folder, "camera.bak");
var backupManager = BackupRestoreFactory.Instance.CreateBackupManager();
backupManager.BackupCompleted += (sender, e) => Console.WriteLine("5. Backup completed: " + e.BackupFileFullName);
backupManager.ErrorOccurred += (sender, e) => Console.WriteLine("5. Backup error: " + e.ErrorMessage);
backupManager.Backup(settings, backupPath, Encoding.UTF8.GetBytes("camera settings"));

var backupSettings = factory.CreateConnectionSettings("operator", null, backupPath);
// Restore reads the backup named by backupSettings and returns the restored file's path, which the
// tests expect beside the target with a .db extension.
string restoredPath = BackupRestoreFactory.Instance.CreateRestoreManager().Restore(Path.Combine(folder, "restored.bak"), backupSettings);
using (var restored = factory.CreateDMLManager(factory.CreateConnectionSettings("operator", null, restoredPath)))
{
    var bytes = (byte[])restored.ExecuteScalar(new SQLiteCommand("SELECT SERIALIZED_CAMERA FROM CAMERAS"));
    Console.WriteLine("6. Restore: " + restoredPath + " holds \"" + Encoding.UTF8.GetString(bytes) + "\"");
}
