using System;

namespace DatabaseManagerSQLite.BackupRestore
{
    /// <summary> Backup manager interface</summary>
    public interface IBackupManager
    {
        /// <summary> BackupCompleted event</summary>
        event EventHandler<BackupCompletedEventArgs> BackupCompleted;

        /// <summary> ErrorOccurred event</summary>
        event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;

        /// <summary>
        /// Backup method.
        /// </summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="completeFilePath">Destination backup file."</param>
        /// <param name="serializedData">The serialized data</param>
        void Backup(IConnectionSettings connectionSettings, string completeFilePath, byte[] serializedData);
    }
}
