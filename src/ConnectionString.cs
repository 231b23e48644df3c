using System;
using System.Globalization;

namespace DatabaseManagerSQLite
{
    /// <summary>
    /// Singleton that turns connection settings into a SQLite connection string.
    /// </summary>
    internal class ConnectionString
    {
        private static readonly Lazy<ConnectionString> _instance = new Lazy<ConnectionString>(() => new ConnectionString());

        public static ConnectionString Instance
        {
            get { return _instance.Value; }
        }

        private ConnectionString()
        {
        }

        /// <summary>
        /// Build connection string
        /// </summary>
        /// <param name="connectionSettings"></param>
        /// <returns></returns>
        public string BuildConnectionString(IConnectionSettings connectionSettings)
        {
            // Null settings give an empty string rather than an exception.
            string connectionString = string.Empty;
            if (connectionSettings != null)
            {
                // The Password key is written only for a non-empty password, as SQLite takes any
                // Password key as a request to encrypt the database.
                string password = string.IsNullOrEmpty(connectionSettings.Password) ? string.Empty : string.Format("Password={0};", connectionSettings.Password);
                string settings = string.Format("Data Source={0};Version=3; Username={1};{2}", connectionSettings.DatabasePath, connectionSettings.UserName, password);
                // A null Pooling formats as nothing, giving "Pooling=;" in the string. The current
                // culture affects how the value is formatted.
                connectionString = string.Format(CultureInfo.CurrentCulture, "{0}Pooling={1}; UseUTF16Encoding=True;", settings, connectionSettings.Pooling);
            }
            return connectionString;
        }
    }
}
