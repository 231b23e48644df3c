using System;
using System.Data;
using System.Data.Common;

namespace DatabaseManagerSQLite
{
    /// <summary>DML Manager Proxy class.</summary>
    public class DMLManagerProxy : IDMLManager
    {
        private static readonly object _syncRoot = new object();
        /// <summary>
        /// Holds one shared manager for the whole process. It is null until InitializeDMLManager
        /// runs.
        /// </summary>
        static Lazy<IDMLManager> _dmlManagerProxy;

        IDMLManager _dmlManager;
        bool _isDisposed;

        private DMLManagerProxy(IConnectionSettings connectionSettings)
        {
            _dmlManager = new DMLManager(connectionSettings);
        }

        /// <summary>Gets the configuration of the DML Proxy manager.</summary>
        public static IDMLManager Instance
        {
            get
            {
                // Reading Instance before InitializeDMLManager throws a plain Exception.
                if (_dmlManagerProxy == null)
                    throw new Exception();
                // The DMLManager, and therefore the connection, is created on the first read of
                // Value, not when the proxy is initialized.
                return _dmlManagerProxy.Value;
            }
        }

        /// <summary>Gets a value indicating whether [proxy is initialized].</summary>
        /// <value>
        ///   <c>true</c> if [proxy is initialized]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsDMLManagerInitialized
        {
            get
            {
                bool result;
                // The lock covers only this read; the check in Instance reads without it.
                lock (_syncRoot)
                {
                    result = (_dmlManagerProxy != null);
                }
                return result;
            }
        }

        /// <summary>Finalizes an instance of the <see cref="DMLManagerProxy" /> class.
        /// </summary>
        ~DMLManagerProxy()
        {
            Dispose(false);
        }

        /// <summary>Disposes the object.</summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>Disposes the object.</summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_dmlManager != null)
                    {
                        // The inner manager is disposed once and then set to null. A later call on
                        // the proxy throws NullReferenceException.
                        _dmlManager.Dispose();
                        _dmlManager = null;
                    }
                }
            }
            _isDisposed = true;
        }

        /// <summary>Call to one time to initialize DML manager.</summary>
        /// <param name="connectionSettings">The connection parameters.</param>
        /// <exception cref="System.Exception">DML Manager already initialized.</exception>
        public static void InitializeDMLManager(IConnectionSettings connectionSettings)
        {
            // Double-checked: the test outside the lock skips locking when already set, and the
            // test inside the lock stops two threads from both assigning.
            if (_dmlManagerProxy == null)
            {
                lock (_syncRoot)
                {
                    if (_dmlManagerProxy == null)
                    {
                        // The connection settings are captured now but used only on the first read
                        // of Instance.
                        _dmlManagerProxy = new Lazy<IDMLManager>(() => new DMLManagerProxy(connectionSettings));
                    }
                    else
                    {
                        // A second initialization always throws; nothing here resets the shared
                        // instance.
                        throw new Exception ("DML Manager already initialized.");
                    }
                }
            }
            else
            {
                throw new Exception("DML Manager already initialized.");
            }
        }

        /// <summary>Executes the insert, update and delete commands.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>Number of affected rows.</returns>
        public int ExecuteNonQuery(DbCommand command)
        {
            // Every call goes to the single manager, so callers share one connection.
            return _dmlManager.ExecuteNonQuery(command);
        }

        /// <summary>Executes the select command too many rows.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>A SQLDataReader object for too many rows.</returns>
        public DbDataReader ExecuteReader(DbCommand command)
        {
            return _dmlManager.ExecuteReader(command);
        }

        /// <summary>Fills a dataset with a complete select.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>A Dataset object with the requested rows.</returns>
        public DataSet FillDataSet(DbCommand command)
        {
            return _dmlManager.FillDataSet(command);
        }

        public void ClearPool()
        {
            _dmlManager.ClearPool();
        }

        /// <summary>Executes a command with a single return.</summary>
        /// <param name="command">Contains the command to execute.</param>
        /// <returns>An object with one result value.</returns>
        public object ExecuteScalar(DbCommand command)
        {
            return _dmlManager.ExecuteScalar(command);
        }
    }
}
