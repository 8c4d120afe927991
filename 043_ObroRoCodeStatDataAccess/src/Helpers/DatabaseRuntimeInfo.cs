using System;
using System.Data;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataAccess.Helpers
{
    /// <summary>
    /// Represents information about the runtime environment of the backing database.
    /// </summary>
    internal class DatabaseRuntimeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseRuntimeInfo"/> class based upon information retrieved from <paramref name="dataReader"/>.
        /// </summary>
        /// <param name="dataReader">The <see cref="IDataReader"/> object from which the value of this property is retrieved.</param>
        /// <exception cref="ArgumentNullException"><paramref name="dataReader"/> is <see langword="null"/>.</exception>
        public DatabaseRuntimeInfo(IDataReader dataReader)
        {
            if (dataReader == null)
            {
                throw new ArgumentNullException("dataReader");
            }

            // Version(string) needs a dotted numeric text such as "3.1.0" and throws on anything
            // else. A DBNull value fails the string cast before that, so the reader must already
            // be positioned on a row.
            Version = new Version((string)dataReader["DatabaseVersion"]);
            // Unboxing straight to the enum only works when the column's boxed type matches the
            // enum's underlying type. Any other type throws InvalidCastException.
            StorageType = (CaseStorageType)dataReader["DatabaseTypeID"];
        }

        /// <summary>
        /// Gets the information about the database version.
        /// </summary>
        public Version Version { get; private set; }

        /// <summary>
        /// Gets the information about the case storage mechanism.
        /// </summary>
        public CaseStorageType StorageType { get; private set; }
    }
}
