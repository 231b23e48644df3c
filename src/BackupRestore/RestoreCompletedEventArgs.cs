/*
 * Carries the full name of a restored file to RestoreCompleted handlers. The internal constructor
 * sets the value once, and the property exposes it read-only.
 */
using System;

namespace DatabaseManagerSQLite.BackupRestore
{
    /// <summary>
    /// RestoreCompletedEventArgs class
    /// </summary>
    public sealed class RestoreCompletedEventArgs : EventArgs
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="restoredFileFullName"></param>
        internal RestoreCompletedEventArgs(string restoredFileFullName)
        {
            _restoredFileFullName = restoredFileFullName;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Readonly, so the name cannot change after the arguments reach the handlers.
        /// </summary>
        readonly string _restoredFileFullName;
        /// <summary>
        /// Restored file full name.
        /// </summary>
        public string RestoredFileFullName
        {
            get { return _restoredFileFullName; }
        }
        #endregion
    }
}
