using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.Threading;

namespace DatabaseManagerSQLite
{
    /// <summary>DMLManager class.</summary>
    internal class DMLManager : IDMLManager
    {
        /// <summary>SQLite connection.</summary>
        private DbConnection _sqLiteConnection;
        /// <summary>
        /// Guards against running the dispose logic twice.
        /// </summary>
        private bool _isDisposed;
        private readonly AutoResetEvent _autoResetEvent = new AutoResetEvent(true);

        /// <summary>Constructor.</summary>
        /// <param name="connectionSettings">The connection parameters..</param>
        public DMLManager(IConnectionSettings connectionSettings)
        {
            // The connection is opened here and reused by every call, so it must be disposed.
            _sqLiteConnection = SQLiteFactory.Instance.CreateConnection();
            if (_sqLiteConnection == null)
            {
                return;
            }
            _sqLiteConnection.ConnectionString = ConnectionString.Instance.BuildConnectionString(connectionSettings);
            _sqLiteConnection.Open();
        }
        /// <summary>Executes the insert, update and delete commands.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>Number of affected rows.</returns>
        public int ExecuteNonQuery(DbCommand command)
        {
            // Every command is moved onto the shared connection. Whatever connection it had before
            // is replaced.
            command.Connection = _sqLiteConnection;
            return command.ExecuteNonQuery();
        }

        /// <summary>Executes the select command too many rows.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>A SQLDataReader object for too many rows.</returns>
        public DbDataReader ExecuteReader(DbCommand command)
        {
            command.Connection = _sqLiteConnection;
            return command.ExecuteReader();
        }

        /// <summary>Fills a dataset with a complete select.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>A Dataset object with the requested rows.</returns>
        public DataSet FillDataSet(DbCommand command)
        {
            // Stays null if the adapter cannot be created or a NullReferenceException is thrown.
            DataSet result = null;
            try
            {
                // A null command throws ArgumentNullException, which this catch does not handle.
                // It still reaches the caller after the finally block.
                result = GetFillDataSetResult(command);
            }
            catch (NullReferenceException) { }
            finally
            {
                // The command is detached so it does not keep a reference to the shared
                // connection. A null command is left alone.
                if (command != null)
                {
                    command.Connection = null;
                }
                _autoResetEvent.Set();
            }
            return result;
        }

        private DataSet GetFillDataSetResult(DbCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException();
            }
            DataSet result = null;
            var dataAdapter = SQLiteFactory.Instance.CreateDataAdapter();
            command.Connection = _sqLiteConnection;
            if (dataAdapter != null)
            {
                dataAdapter.SelectCommand = command;
                result = new DataSet
                {
                    Locale = CultureInfo.CurrentCulture
                };
                dataAdapter.Fill(result);
            }
            return result;
        }

        public void ClearPool()
        {
            // The cast gives null if the connection is not a SQLiteConnection.
            SQLiteConnection.ClearPool(_sqLiteConnection as SQLiteConnection);
        }

        /// <summary>Executes a command with a single return.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>An object with one result value.</returns>
        public object ExecuteScalar(DbCommand command)
        {
            command.Connection = _sqLiteConnection;
            return command.ExecuteScalar();
        }

        /// <summary>
        /// The finalizer passes false, so managed objects are left for their own finalizers.
        /// </summary>
        ~DMLManager()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
        }
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_sqLiteConnection != null)
                    {
                        _sqLiteConnection.Close();
                        _sqLiteConnection.Dispose();
                        _autoResetEvent.Close();
                    }
                }
            }
            // Set even when nothing was released, so a later Dispose(true) after finalization does
            // nothing.
            _isDisposed = true;
        }
    }
}
