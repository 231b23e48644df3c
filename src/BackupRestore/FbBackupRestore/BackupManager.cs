using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace DatabaseManagerSQLite.BackupRestore.FbBackupRestore
{
    /// <summary>BackupManager class</summary>
    internal sealed class BackupManager : IBackupManager
    {
        /// <summary>
        /// One lock per event, so adding, removing and raising BackupCompleted never wait on
        /// ErrorOccurred.
        /// </summary>
        readonly object _backupCompletedLock = new object();
        readonly object _errorOccurredLock = new object();

        private event EventHandler<BackupCompletedEventArgs> _backupCompleted;
        /// <summary>
        /// The accessors take the same lock as RaiseBackupCompletedEvent, so a handler cannot be
        /// added or removed while the event is being raised.
        /// </summary>
        public event EventHandler<BackupCompletedEventArgs> BackupCompleted
        {
            add
            {
                lock (_backupCompletedLock)
                {
                    _backupCompleted += value;
                }
            }

            remove
            {
                lock (_backupCompletedLock)
                {
                    _backupCompleted -= value;
                }
            }
        }

        /// <summary>Raises the backup completed event.</summary>
        /// <param name="eventArgs">The event args.</param>
        private void RaiseBackupCompletedEvent(BackupCompletedEventArgs eventArgs)
        {
            // Handlers run inside the lock, so a handler that blocks holds up every subscribe or
            // unsubscribe on this event until it returns.
            lock (_backupCompletedLock)
            {
                if (_backupCompleted != null)
                {
                    _backupCompleted(this, eventArgs);
                }
            }
        }

        private event EventHandler<ErrorOccurredEventArgs> _errorOccurred;
        /// <summary>
        /// This wraps the backing delegate with locked accessors, as BackupCompleted does.
        /// </summary>
        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred
        {
            add
            {
                lock (_errorOccurredLock)
                {
                    _errorOccurred += value;
                }
            }

            remove
            {
                lock (_errorOccurredLock)
                {
                    _errorOccurred -= value;
                }
            }
        }

        /// <summary>Raises the error occurred event.</summary>
        /// <param name="eventArgs">The event args.</param>
        private void RaiseErrorOccurredEvent(ErrorOccurredEventArgs eventArgs)
        {
            lock (_errorOccurredLock)
            {
                if (_errorOccurred != null)
                {
                    _errorOccurred(this, eventArgs);
                }
            }
        }

        /// <summary>
        /// Backups the specified connection settings.
        /// </summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="completeFilePath">The complete file path.</param>
        /// <param name="serializedData">The serialized data.</param>
        public void Backup(IConnectionSettings connectionSettings, string completeFilePath, byte[] serializedData)
        {
            // Null input does not throw; it is reported through ErrorOccurred, and the caller gets
            // no other signal.
            if (connectionSettings == null || completeFilePath == null)
            {
                RaiseErrorOccurredEvent(new ErrorOccurredEventArgs("Backup operation can not be completed"));
                return;
            }
            try
            {
                // The database is built under the same name with a .db extension and copied
                // afterwards. For "C:\b\cams.bak" that is "C:\b\cams.db". If the target already
                // ends in .db, both paths are the same file and nothing is copied.
                string tempPath = Path.ChangeExtension(completeFilePath, ".db");

                // CreateFile makes an empty file and replaces any file already at tempPath.
                SQLiteConnection.CreateFile(tempPath);
                using (var connection = new SQLiteConnection(string.Format("Data Source={0};Version=3;", tempPath)))
                {
                    connection.Open();
                    // The file is always new, so the table is created without a check that it
                    // exists.
                    using (SQLiteCommand command = new SQLiteCommand("CREATE TABLE CAMERAS (ID  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,SERIALIZED_CAMERA  BLOB)", connection))
                    {
                        command.ExecuteNonQuery();

                        command.CommandText = "INSERT INTO CAMERAS (SERIALIZED_CAMERA) VALUES(@ParamsSerializedSettings)";
                        // A parameter carries the blob, so the bytes are never put into the SQL
                        // text. A null array is stored as a NULL value.
                        command.Parameters.Add(new SQLiteParameter("@ParamsSerializedSettings", DbType.Binary) { Value = serializedData });
                        command.ExecuteNonQuery();
                    }
                    // The connection is closed before File.Copy so the file is complete on disk
                    // when it is copied.
                    connection.Close();
                    connection.Dispose();
                }

                var eventArgs = new BackupCompletedEventArgs(completeFilePath);
                // A file already at completeFilePath is replaced.
                if (tempPath != completeFilePath)
                {
                    File.Copy(tempPath, completeFilePath, true);
                    File.Delete(tempPath);
                }
                // Completion is raised only after any copy and delete have both succeeded.
                RaiseBackupCompletedEvent(eventArgs);
            }
            catch (Exception)
            {
                // Any failure is turned into this fixed message, and the exception itself is not
                // passed to handlers.
                var eventArgs = new ErrorOccurredEventArgs("Backup operation can not be completed");
                RaiseErrorOccurredEvent(eventArgs);
            }
        }
    }
}
