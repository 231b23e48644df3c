/*
 * Thrown when a database file already exists and overwriting was not requested. The parameterless
 * form uses a fixed message.
 */
using System;
using System.Runtime.Serialization;

namespace DatabaseManagerSQLite
{
    [Serializable]
    class DatabaseAlreadyExistException : Exception
    {
        public DatabaseAlreadyExistException()
            : base("Database already exists.")
        { }

        public DatabaseAlreadyExistException(string message)
            : base(message)
        { }

        public DatabaseAlreadyExistException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// The runtime uses this constructor to rebuild the exception when it is deserialized.
        /// </summary>
        public DatabaseAlreadyExistException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }
    }
}
