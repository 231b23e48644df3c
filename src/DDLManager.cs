using System;
using System.Data.SQLite;
using System.IO;
using System.Threading;

namespace DatabaseManagerSQLite
{
    /// <summary>DDLManager class</summary>
    internal class DDLManager : IDDLManager
    {
        /// <summary>
        /// Starts signalled. Set is called after each create, but nothing here waits on it.
        /// </summary>
        private readonly AutoResetEvent _autoResetEvent = new AutoResetEvent(true);

        /// <summary>
        /// Create a database.
        /// </summary>
        /// <param name="databaseToCreate">Name of the database to create.</param>
        /// <param name="forceOverwrite">If the database already exists, it overwrites it.</param>
        public void CreateDatabase(string databaseToCreate, bool forceOverwrite)
        {
            // A null path does nothing and gives no error.
            if (databaseToCreate == null)
            {
                return;
            }
            try
            {
                if (File.Exists(databaseToCreate))
                {
                    if (forceOverwrite)
                    {
                        // The old file is deleted first, then an empty file is created in its
                        // place.
                        File.Delete(databaseToCreate);
                        SQLiteConnection.CreateFile(databaseToCreate);
                    }
                    else
                    {
                        throw new DatabaseAlreadyExistException();
                    }
                }
                else
                {
                    SQLiteConnection.CreateFile(databaseToCreate);
                }
            }
            finally
            {
                // Runs even when the exception is thrown, so the event is set on every path after
                // the null check.
                _autoResetEvent.Set();
            }
        }

        /// <summary>
        /// Executes the statement(s) contained in the script file.
        /// </summary>
        /// <param name="targetDatabase">The target database.</param>
        /// <param name="scriptFileFullName">Full name of the script file.</param>
        public void ExecuteScript(IConnectionSettings targetDatabase, string scriptFileFullName)
        {
            try
            {
                // The whole file goes to SQLite as one command text, so it can hold several
                // statements separated by semicolons.
                string SqlScript = File.ReadAllText(scriptFileFullName);
                using (SQLiteConnection targetConnection = new SQLiteConnection())
                {
                    targetConnection.ConnectionString = ConnectionString.Instance.BuildConnectionString(targetDatabase);
                    targetConnection.Open();
                    SQLiteCommand cmd = new SQLiteCommand(SqlScript, targetConnection);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                // Errors are written to the console and then passed on to the caller.
                Console.WriteLine("Error");
                throw;
            }
        }
    }
}
