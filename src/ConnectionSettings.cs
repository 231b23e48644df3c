using DatabaseManagerSQLite;

namespace DatabaseManagerSQLite
{
    /// <summary>This class contains database connection parameters.</summary>
    internal sealed class ConnectionSettings : IConnectionSettings
    {
        /// <summary>Constructor.</summary>
        /// <param name="userName">Sets the user name to connect to the database.</param>
        /// <param name="password">Sets the password to connect to the database.</param>
        /// <param name="databasePath">Sets the database path to connect to the database.</param>
        public ConnectionSettings(string userName, string password, string databasePath)
        {
            // ServerName, Pooling, DatabaseServerType and Role are left at their defaults here.
            // Pooling is therefore null unless a caller sets it.
            UserName = userName;
            Password = password;
            DatabasePath = databasePath;
        }

        /// <summary>UserName.</summary>
        public string UserName { get; set; }
        /// <summary>Password</summary>
        public string Password { get; set; }

        /// <summary>Database Path.</summary>
        public string DatabasePath { get; set; }

        /// <summary>Server Name.</summary>
        public string ServerName { get; set; }

        /// <summary>Pooling.</summary>
        public bool? Pooling { get; set; }

        /// <summary>Database Server Type.</summary>
        public DatabaseServerType DatabaseServerType { get; set; }

        /// <summary>Role.</summary>
        public string Role { get; set; }
    }
}
