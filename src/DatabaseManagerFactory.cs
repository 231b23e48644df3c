using System;

namespace DatabaseManagerSQLite
{
    /// <summary>
    /// Singleton factory finally than can access to DML and DDL manager
    /// </summary>
    public class DatabaseManagerFactory
    {
        /// <summary>
        /// Lazy of T makes the single instance thread-safe and creates it on first use.
        /// </summary>
        private static readonly Lazy<DatabaseManagerFactory> _instance = new Lazy<DatabaseManagerFactory>(() => new DatabaseManagerFactory());

        public static DatabaseManagerFactory Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Controls the singleton instantiation.
        /// </summary>
        private DatabaseManagerFactory()
        { }

        /// <summary>
        /// Create IDDLManager instance
        /// </summary>
        /// <returns></returns>
        public IDDLManager CreateDDLManager()
        {
            // A new DDLManager on every call; none is cached.
            return new DDLManager();
        }

        /// <summary>
        /// Create IDMLManager instance
        /// </summary>
        /// <param name="connectionSettings"></param>
        /// <returns></returns>
        public IDMLManager CreateDMLManager(IConnectionSettings connectionSettings)
        {
            // Each call opens its own connection in the DMLManager constructor. This differs from
            // the shared instance in DMLManagerProxy.
            return new DMLManager(connectionSettings);
        }

        /// <summary>
        /// Create IConnectionSettings instance
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="databasePath"></param>
        /// <returns></returns>
        public IConnectionSettings CreateConnectionSettings(string username, string password, string databasePath)
        {
            // Only the user name, password and path are set. The other properties keep their
            // defaults.
            return new ConnectionSettings(username, password, databasePath);
        }
    }
}
