namespace DatabaseManagerSQLite.BackupRestore
{
    /// <summary>IBackupRestoreFactory interface</summary>
    public interface IBackupRestoreFactory
    {
        /// <summary>
        ///  Creates backup manager instance
        /// </summary>
        /// <returns></returns>
        IBackupManager CreateBackupManager();

        /// <summary>
        /// Creates the restore manager instance
        /// </summary>
        /// <returns></returns>
        IRestoreManager CreateRestoreManager();
    }
}
