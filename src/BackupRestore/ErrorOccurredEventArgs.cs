/*
 * Carries the text of a failure to ErrorOccurred handlers of the backup and restore managers. The
 * message is fixed at construction and is read-only afterwards.
 */
using System;

namespace DatabaseManagerSQLite.BackupRestore
{
    /// <summary>
    /// ErrorOccurredEventArgs class
    /// </summary>
    public sealed class ErrorOccurredEventArgs : EventArgs
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="errorMessage"></param>
        internal ErrorOccurredEventArgs(string errorMessage)
        {
            // The constructor is internal, so only code in this assembly can create these
            // arguments.
            _errorMessage = errorMessage;
        }
        #endregion

        #region Public Properties
        readonly string _errorMessage;
        /// <summary>
        /// Error message.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
        }
        #endregion
    }
}
