namespace DatabaseManagerSQLite
{
    /// <summary>DatabaseServerType type enum</summary>
    public enum DatabaseServerType
    {
        /// <summary>None</summary>
        None,
        /// <summary>Normal</summary>
        Normal,
        /// <summary>Embedded</summary>
        Embedded
    }
}
