namespace DatabaseManagerSQLite
{
    /// <summary>This interface defines the functionality exposed to create a connection settings object.</summary>
    public interface IConnectionSettings
    {
        /// <summary>UserName</summary>
        string UserName { get; set; }
        /// <summary>Password</summary>
        string Password { get; set; }
        /// <summary>Database Path</summary>
        string DatabasePath { get; set; }
        /// <summary>Server Name</summary>
        string ServerName { get; set; }
        /// <summary>Pooling</summary>
        bool? Pooling { get; set; }
        /// <summary>Database Server Type</summary>
        DatabaseServerType DatabaseServerType { get; set; }
        /// <summary>Role</summary>
        string Role { get; set; }
    }
}
