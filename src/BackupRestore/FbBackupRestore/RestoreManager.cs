/*
 * Restores a database by copying the file at the connection's DatabasePath to a .db file placed
 * beside the given target path, and returns that new path. Adding and removing handlers goes
 * through locks, and raising an event runs the handlers while the same lock is held. A handler
 * added or removed from another thread therefore waits until raising ends. ErrorOccurred is raised
 * only for null arguments. Failures during the copy are written to the console and end in an empty
 * return.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace DatabaseManagerSQLite.BackupRestore.FbBackupRestore
{
    /// <summary>RestoreManager class</summary>
    internal sealed class RestoreManager : IRestoreManager
    {
        readonly object _restoreCompletedLock = new object();
        readonly object _errorOccurredLock = new object();
        private event EventHandler<RestoreCompletedEventArgs> _restoreCompleted;
        public event EventHandler<RestoreCompletedEventArgs> RestoreCompleted
        {
            add
            {
                lock (_restoreCompletedLock)
                {
                    _restoreCompleted += value;
                }
            }

            remove
            {
                lock (_restoreCompletedLock)
                {
                    _restoreCompleted -= value;
                }
            }
        }

        private void RaiseRestoreCompletedEvent(RestoreCompletedEventArgs eventArgs)
        {
            lock (_restoreCompletedLock)
            {
                if (_restoreCompleted != null)
                {
                    _restoreCompleted(this, eventArgs);
                }
            }
        }

        private event EventHandler<ErrorOccurredEventArgs> _errorOccurred;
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
        /// Callers tell success from failure by the return value: a path on success, string.Empty
        /// otherwise.
        /// </summary>
        public string Restore(string completeFilePath, IConnectionSettings connectionSettings)
        {
            if (connectionSettings == null || completeFilePath == null)
            {
                RaiseErrorOccurredEvent(new ErrorOccurredEventArgs("Restore operation can not be completed"));
                return string.Empty;
            }
            try
            {
                // For "C:\b\cams.bak" the target is "C:\b\cams.db". A bare "cams.bak" gives
                // "cams.db", relative to the current directory.
                string tempPath = Path.Combine(Path.GetDirectoryName(completeFilePath), Path.GetFileNameWithoutExtension(completeFilePath) + ".db");
                Console.WriteLine(connectionSettings.DatabasePath + "  " + tempPath);
                // An existing file at tempPath is overwritten. A missing source file throws, and
                // the catch below handles it.
                File.Copy(connectionSettings.DatabasePath, tempPath, true);
                return tempPath;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return string.Empty;
            }
        }
    }
}
