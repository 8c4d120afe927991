using System;
using System.Globalization;
using System.Xml.Schema;
using ObroRo.LpCr2.Communication.Resources;

namespace ObroRo.LpCr2.Communication.Repository
{
    /// <summary>
    /// Provides helper methods for CDA data repository error exception handling.
    /// </summary>
    internal static class UploadExceptionHelper
    {
        /// <summary>
        /// Upload codes run from 0xA001 to 0xA008, clear of the 0x0100 parser range. These are
        /// UInt32, while the parser codes are UInt16.
        /// </summary>
        private const UInt32 BaseUploadError                    = 0xA000;
        public const UInt32 JobNotAvailableForUploadingError    = 0xA000 + 0x01;
        public const UInt32 DuplicatedUploadChunkError          = 0xA000 + 0x02;
        public const UInt32 JobInactiveError                    = 0xA000 + 0x03;
        public const UInt32 TransmitPatientDataOptionNotSupportedError = 0xA000 + 0x04;

        public const UInt32 ConverterSchemasPathNotFoundError   = 0xA000 + 0x05;
        public const UInt32 DataSchemaNotFoundError             = 0xA000 + 0x06;
        public const UInt32 XmlSchemaError                      = 0xA000 + 0x07;
        public const UInt32 UploadDataFileNotFoundError         = 0xA000 + 0x08;
        
        /// <summary>
        /// Creates an error exception with a message that a job is not available for uploadig.
        /// </summary>
        /// <returns>
        /// The <see cref="Exception"/> instance of error that occurred while uploading job data.
        /// </returns>
        public static Exception CreateJobNotAvailableForUploadingException()
        {
            // Fixed message text with no placeholders.
            return new UploadException(NonlocalizableStrings_UploadErrorMessages.JobNotAvailableForUploadingError, 
                                       JobNotAvailableForUploadingError);
        }

        /// <summary>
        /// Creates an error exception with a message that a duplicted upload chunk has been accrued.
        /// </summary>
        /// <returns>
        /// The <see cref="Exception"/> instance of error that occurred while uploading job data.
        /// </returns>
        public static Exception CreateDuplicatedUploadChunkException()
        {
            // UploadJobRepository.UploadDataChunk itself reports a duplicate index only by
            // returning false and does not throw this.
            return new UploadException(NonlocalizableStrings_UploadErrorMessages.DuplicatedUploadChunkError, 
                                       DuplicatedUploadChunkError);
        }

        /// <summary>
        /// Creates an error exception with a message that a job is not active for upload job session.
        /// </summary>
        /// <returns>
        /// The <see cref="Exception"/> instance of error that occurred while uploading job data.
        /// </returns>
        public static Exception CreateJobInactiveException()
        {
            return new UploadException(NonlocalizableStrings_UploadErrorMessages.JobInactiveError, 
                                       JobInactiveError);
        }

        /// <summary>
        /// Creates an error exception with a message that a patient data option in a job has not been supported yet.
        /// </summary>
        /// <returns>
        /// The <see cref="Exception"/> instance of error that occurred while uploading job data.
        /// </returns>
        public static Exception CreateTransmitPatientDataOptionNotSupportedException()
        {
            return new UploadException(NonlocalizableStrings_UploadErrorMessages.TransmitPatientDataOptionNotSupportedError, 
                                       TransmitPatientDataOptionNotSupportedError);
        }

        /// <summary>
        /// Creates an error exception with a message that XML schema path xcould not be found.
        /// </summary>
        /// <param name="schemaPath">
        /// The specific path.
        /// </param>
        /// <returns>
        /// The <see cref="Exception"/> instance of error that occurred while uploading job data.
        /// </returns>
        public static Exception CreateConverterSchemasPathNotFoundException(string schemaPath)
        {
            // Formatted with the invariant culture. The resource text may use only placeholder
            // {0}, since a higher index throws FormatException.
            string message = string.Format(CultureInfo.InvariantCulture, NonlocalizableStrings_UploadErrorMessages.ConverterSchemasPathNotFoundError, schemaPath);

            return new UploadException(message, ConverterSchemasPathNotFoundError);
        }

        /// <summary>
        /// Creates an error exception with a message that XML schema with a specific path and filename could not be found.
        /// </summary>
        /// <param name="schemaFullPath">
        /// The specific path and filename.
        /// </param>
        /// <returns>
        /// The <see cref="Exception"/> instance of error that occurred while uploading job data.
        /// </returns>
        public static Exception CreateDataSchemaNotFoundException(string schemaFullPath)
        {
            string message = string.Format(CultureInfo.InvariantCulture, NonlocalizableStrings_UploadErrorMessages.DataSchemaNotFoundError, schemaFullPath);

            return new UploadException(message, DataSchemaNotFoundError);
        }

        /// <summary>
        /// Creates an error exception with a message that an XML schema exception has been accrued.
        /// </summary>
        /// <param name="ex">
        /// The schema exception.
        /// </param>
        /// <returns>
        /// The <see cref="Exception"/> instance of error that occurred while uploading job data.
        /// </returns>
        public static Exception CreateXmlSchemaException(XmlSchemaException ex)
        {
            // The schema exception's message is reused and the exception is kept as the inner one,
            // so its line and position stay available.
            return new UploadException(ex.Message, XmlSchemaError, ex);
        }

        /// <summary>
        /// Creates an error exception with a message that an upload data file could not be found.
        /// </summary>
        /// <param name="uploadData">
        /// The specific path and filename.
        /// </param>
        /// <returns>
        /// The <see cref="Exception"/> instance of error that occurred while uploading job data.
        /// </returns>
        public static Exception CreateUploadDataFileNotFoundException(string uploadData)
        {
            string message = string.Format(CultureInfo.InvariantCulture, NonlocalizableStrings_UploadErrorMessages.UploadDataFileNotFoundError, uploadData);

            return new UploadException(message, UploadDataFileNotFoundError);
        }
    }
}
