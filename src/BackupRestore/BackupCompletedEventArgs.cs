using System;

namespace DatabaseManagerSQLite.BackupRestore
{
    /// <summary>
    /// BackupCompletedEventArgs class
    /// </summary>
    public sealed class BackupCompletedEventArgs : EventArgs
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="backupFileFullName"></param>
        internal BackupCompletedEventArgs(string backupFileFullName)
        {
            // The path handed to Backup is passed here, not the temporary .db path.
            _backupFileFullName = backupFileFullName;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Read-only after construction, so handlers see the same value that was raised.
        /// </summary>
        readonly string _backupFileFullName;
        /// <summary>
        /// Backup file full name.
        /// </summary>
        public string BackupFileFullName
        {
            get { return _backupFileFullName; }
        }
        #endregion
    }
}
