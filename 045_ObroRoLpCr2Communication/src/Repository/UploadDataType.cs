using System;

namespace ObroRo.LpCr2.Communication.Repository
{
    /// <summary>
    /// Upload data type definition.
    /// </summary>
    [Flags]
    internal enum UploadDataType
    {
        None = 0x000,

        /// <summary>
        /// Flag bits are not in declaration order: ExecutedRemoteDiagnostics 0x2000 lies between
        /// AssetDataXml and PostEventDataXml.
        /// </summary>
        AssetDataXml          = 0x1000,     // 2.3. Data object model
        PostEventDataXml      = 0x4000,     // Post event sequence data (xml file).
        ExecutedRemoteDiagnostics = 0x2000, // The executed periodic remote diagnostics (xml file).
        EmergentDataXml       = 0x8000      // Emergent data event sequence (xml file).
    }
}
