using System;
using System.Data;
using System.Data.Common;

namespace DatabaseManagerSQLite
{
    /// <summary>This interface defines the interaction with the database using DML.</summary>
    public interface IDMLManager : IDisposable
    {
        /// <summary>Executes the insert, update and delete commands.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>Number of affected rows.</returns>
        int ExecuteNonQuery(DbCommand command);

        /// <summary>Executes the select command with a single row result</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>A object that ONE row returned from the select to the database.</returns>
        object ExecuteScalar(DbCommand command);

        /// <summary>Executes the select command too many rows.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>A SQLDataReader object for too many rows.</returns>
        DbDataReader ExecuteReader(DbCommand command);

        /// <summary>Fills a dataset with a complete select.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>A Dataset object with the requested rows.</returns>
        DataSet FillDataSet(DbCommand command);

        /// <summary>Clears the connection pool.</summary>
        void ClearPool();
    }
}
