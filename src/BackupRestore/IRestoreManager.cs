/*
 * Declares the restore contract, which turns a path and settings into a path string.
 */
namespace DatabaseManagerSQLite.BackupRestore
{
    /// <summary>IRestoreManager interface</summary>
    public interface IRestoreManager
    {
        string Restore(string completeFilePath, IConnectionSettings connectionSettings);
    }
}
