using System.Data.SQLite;

namespace DatabaseManagerSQLite
{
    /// <summary>
    /// Creates database files and runs scripts against them.
    /// </summary>
    public interface IDDLManager
    {
        /// <summary>
        /// Create a database
        /// </summary>
        /// <param name="databasePath">Name of the database to create.</param>
        /// <param name="forceOverwrite">If the database already exists, it overwrites it.</param>
        void CreateDatabase(string databasePath, bool forceOverwrite);
        /// <summary>
        /// Executes the statement(s) contained in the script file.
        /// </summary>
        /// <param name="targetDatabase"></param>
        /// <param name="scriptFileFullName"></param>
        void ExecuteScript(IConnectionSettings targetDatabase, string scriptFileFullName);
    }
}
