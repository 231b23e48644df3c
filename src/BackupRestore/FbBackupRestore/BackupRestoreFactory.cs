/*
 * Hands out backup and restore managers through one shared factory. The private constructor and
 * lazy field make Instance the only way to reach it, and it is built on first access.
 */
using System;

namespace DatabaseManagerSQLite.BackupRestore.FbBackupRestore
{
    /// <summary>BackupRestoreFactory class</summary>
    public sealed class BackupRestoreFactory : IBackupRestoreFactory
    {
        /// <summary>
        /// Lazy in its default mode builds the factory once, even when several threads read
        /// Instance at the same time.
        /// </summary>
        private static readonly Lazy<BackupRestoreFactory> _factory = new Lazy<BackupRestoreFactory>(() => { return new BackupRestoreFactory(); });

        /// <summary>Constructor</summary>
        private BackupRestoreFactory()
        { }

        /// <summary>Instance</summary>
        public static IBackupRestoreFactory Instance
        {
            get { return _factory.Value; }
        }

        /// <summary>
        ///  Creates backup manager instance
        /// </summary>
        /// <returns></returns>
        public IBackupManager CreateBackupManager()
        {
            // Each call returns a new manager, so handlers added to one manager are not seen by
            // another.
            return new BackupManager();
        }

        /// <summary>
        /// Creates the restore manager instance
        /// </summary>
        /// <returns></returns>
        public IRestoreManager CreateRestoreManager()
        {
            return new RestoreManager();
        }
    }
}
