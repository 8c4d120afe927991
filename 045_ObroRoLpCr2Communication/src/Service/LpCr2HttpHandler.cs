/*
 * Answers the HTTP requests of a device that uploads data in jobs, acting as an IHttpHandler.
 * ProcessRequest asks FindCommand for a command keyed by HTTP method and the last URL segment,
 * answers 401 when none matches, and otherwise runs that command on the HttpContext. The upload
 * commands follow a sequence: BeginJob2 registers a job in UploadJobRepository and returns its
 * JobID, UploadData2 stores numbered chunks for that job, and CompleteDataUpload2 looks for a
 * missing chunk and asks the repository to complete the job. CompleteDataUpload2 terminates the
 * job when a chunk is missing or completion fails. The other commands return fixed or computed
 * headers. An UploadException from any command is logged and turns the response into a 500 with no
 * headers.
 */
using System;
using System.Globalization;
using System.Linq;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;
using ObroRo.LpCr2.Communication.Repository;
using ObroRo.LpCr2.Communication.RFC7230;
using ObroRo.LpCr2.Communication.Resources;

namespace ObroRo.LpCr2.Communication.Service
{
    /// <summary>
    /// Holds only the repository and the clock offset, both set once in the constructor. The
    /// handler keeps no per-request state of its own, so job progress lives in the repository.
    /// </summary>
    internal sealed class LpCr2HttpHandler : IHttpHandler
    {
        /// <summary>
        /// These names are used both to look up request headers and to name response headers, so
        /// renaming one changes what the client sees on the wire.
        /// </summary>
        private const string DomainNameHeader = "DomainName";

        private const string RegistrationNumberHeader = "RegistrationNumber";

        private const string UtcDateTimeHeader = "UTCDateTime";

        private const string DataTypesHeader = "DataTypes";

        private const string DataTypeHeader = "DataType";

        private const string JobIdentifierHeader = "JobID";

        private const string ChunkIndexHeader = "ChunkIndex";

        private const string TotalChunksHeader = "TotalChunks";

        private const string MissedChunkIndexHeader = "MissedChunkIndex";

        private const string RequestsHeader = "Requests";

        private const string UpdateSoftwareOrOptionsHeader = "UpdateSoftwareOrOptions";

        private const string TransmitPatientDataHeader = "TransmitPatientData";

        private const string ExecuteRemoteDiagnosticsHeader = "ExecuteRemoteDiagnostics";

        private const string NextAutoTestTimeOfDayHeader = "NextAutoTest_TimeOfDay";

        private const string NextAutoTestDayOfWeekHeader = "NextAutoTest_DayOfWeek";

        private const string NextAutoTestDayOfMonthHeader = "NextAutoTest_DayOfMonth";

        /// <summary>
        /// These are the values of the TransmitPatientData response header, one for each
        /// configuration mode that GetTransmitPatientDataOption supports.
        /// </summary>
        private const string TransmitPatientDataAll = "All";

        private const string TransmitPatientDataUnsent = "Unsent";

        private const string TransmitPatientDataNone = "None";

        private readonly UploadJobRepository _repository;

        /// <summary>
        /// GetUtcDateTime2 adds this to DateTime.UtcNow. For example, an offset of minus one hour
        /// makes the reported time one hour behind the machine's UTC clock.
        /// </summary>
        private readonly TimeSpan _deviceTimeDiff;

        public LpCr2HttpHandler(UploadJobRepository repository, TimeSpan deviceTimeDiff)
        {
            // The null check is done here because every job command calls the repository without
            // checking it again.
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            _repository = repository;
            _deviceTimeDiff = deviceTimeDiff;
        }

        /// <summary>
        /// Every matching GET gets the same fixed DomainName header and a 200; nothing in the
        /// request is read.
        /// </summary>
        private static void GetDomainName(HttpContext context)
        {
            var dataTypeHeader = new HeaderField(DomainNameHeader);
            dataTypeHeader.Add(@"www.dataservice.example");
            context.Response.Headers.Add(dataTypeHeader);

            SetOkResponseStatusCode(context);
        }

        private static void GetRegistrationNumber2(HttpContext context)
        {
            var dataTypeHeader = new HeaderField(RegistrationNumberHeader);
            dataTypeHeader.Add(@"00000000-0000-0000-0000-000000000000");
            context.Response.Headers.Add(dataTypeHeader);

            SetOkResponseStatusCode(context);
        }

        private void GetUtcDateTime2(HttpContext context)
        {
            var dataTypeHeader = new HeaderField(UtcDateTimeHeader);
            // DateTime.UtcNow plus a TimeSpan keeps DateTimeKind.Utc. The round-trip format O
            // therefore produces an ISO 8601 value with seven fractional digits and a trailing Z.
            dataTypeHeader.Add((DateTime.UtcNow + _deviceTimeDiff).ToString("O", CultureInfo.InvariantCulture));
            context.Response.Headers.Add(dataTypeHeader);

            SetOkResponseStatusCode(context);
        }

        /// <summary>
        /// The log is never accepted. The body is not read, and the answer is always the
        /// application-specific 497 with the refusal text as the status description.
        /// </summary>
        private static void UploadEventLog2(HttpContext context)
        {
            SetRequestNotCompletedResponseStatusCode(context, "DTX does not accept event logs.");
        }

        /// <summary>
        /// A job is registered only for the single accepted data type. Anything else in DataTypes,
        /// including a missing header or several values, is answered with 497 and the offending
        /// value.
        /// </summary>
        private void BeginJob2(HttpContext context)
        {
            HeaderField dataTypes = context.Request.FirstOrDefaultHeader(DataTypesHeader);

            bool dataTypeCanBeProcessed = EnsureDataTypeCanBeProcessed(dataTypes);
            if (!dataTypeCanBeProcessed)
            {
                SetNotAcceptableDataTypeResponseStatusCode(context, dataTypes);
                return;
            }

            // Single and long.Parse cannot fail here. EnsureDataTypeCanBeProcessed has already
            // proved that there is exactly one value and that it parses as the integer 16384.
            string dataTypeValue = dataTypes.FieldValues.Single();
            long jobId = RegisterNewJob((UploadDataType)long.Parse(dataTypeValue, CultureInfo.InvariantCulture));

            var jobIdHeader = new HeaderField(JobIdentifierHeader);
            // The id is written as a long, but UploadData2 and CompleteDataUpload2 read JobID back
            // as an int. A repository id above int.MaxValue would therefore be answered with 415
            // there.
            jobIdHeader.Add(jobId.ToString(CultureInfo.InvariantCulture));
            context.Response.Headers.Add(jobIdHeader);

            SetOkResponseStatusCode(context);
        }

        /// <summary>
        /// The checks run in a fixed order: data type, then JobID, then ChunkIndex, then job state.
        /// The first failure ends the request. A wrong data type gets 497; every other failure gets
        /// 415.
        /// </summary>
        private void UploadData2(HttpContext context)
        {
            HeaderField dataType = context.Request.FirstOrDefaultHeader(DataTypeHeader);

            bool dataTypeCanBeProcessed = EnsureDataTypeCanBeProcessed(dataType);
            if (!dataTypeCanBeProcessed)
            {
                SetNotAcceptableDataTypeResponseStatusCode(context, dataType);
                return;
            }

            int jobId;
            HeaderField jobIdHeader = context.Request.FirstOrDefaultHeader(JobIdentifierHeader);
            if (!TryParseAsInteger(jobIdHeader, out jobId))
            {
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            int chunkIndex;
            HeaderField chunkIndexHeader = context.Request.FirstOrDefaultHeader(ChunkIndexHeader);
            if (!TryParseAsInteger(chunkIndexHeader, out chunkIndex))
            {
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            // This handler refuses a chunk for a job that the repository does not report as in
            // progress, but it does not terminate that job.
            bool jobInProgress = EnsureJobInProgress(jobId);
            if (!jobInProgress)
            {
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            bool dataUploaded = UploadDataChunk(jobId, chunkIndex, context.Request.Body);
            if (!dataUploaded)
            {
                // A failed store is the only failure in this command that also terminates the job.
                // The earlier refusals leave the job to the repository as it was.
                TerminateJob(jobId);
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            SetOkResponseStatusCode(context);
        }

        /// <summary>
        /// Completes a job once the device reports TotalChunks. It repeats the data type, JobID and
        /// job-state checks of UploadData2, in the same order and with the same status codes.
        /// </summary>
        private void CompleteDataUpload2(HttpContext context)
        {
            HeaderField dataType = context.Request.FirstOrDefaultHeader(DataTypeHeader);

            bool dataTypeCanBeProcessed = EnsureDataTypeCanBeProcessed(dataType);
            if (!dataTypeCanBeProcessed)
            {
                SetNotAcceptableDataTypeResponseStatusCode(context, dataType);
                return;
            }

            int jobId;
            HeaderField jobIdHeader = context.Request.FirstOrDefaultHeader(JobIdentifierHeader);
            if (!TryParseAsInteger(jobIdHeader, out jobId))
            {
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            int chunkNumber;
            HeaderField chunkNumberHeader = context.Request.FirstOrDefaultHeader(TotalChunksHeader);
            if (!TryParseAsInteger(chunkNumberHeader, out chunkNumber))
            {
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            bool jobInProgress = EnsureJobInProgress(jobId);
            if (!jobInProgress)
            {
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            // A non-negative result names a chunk the repository reports as missing, and any
            // negative value means none is missing. For example, with TotalChunks 4 and a reported
            // index 2, the response carries MissedChunkIndex: 2, the job is terminated and the
            // status is 409.
            int missedChunkIndex = GetMissedChunkIndex(jobId, chunkNumber);
            if (missedChunkIndex >= 0)
            {
                var missedHeader = new HeaderField(MissedChunkIndexHeader);
                missedHeader.Add(missedChunkIndex.ToString(CultureInfo.InvariantCulture));
                context.Response.Headers.Add(missedHeader);

                TerminateJob(jobId);
                SetConflictResponseStatusCode(context);
                return;
            }

            // When CompleteJob returns false, the job is terminated first and the failure is then
            // reported as invalid XML with 497.
            bool dataIsValid = CompleteDataUpload(jobId);
            if (!dataIsValid)
            {
                TerminateJob(jobId);
                SetRequestNotCompletedResponseStatusCode(context, "Invalid xml data.");
                return;
            }

            // Even a successful completion is answered with 497 rather than 200, so the device is
            // told the data was not marked as sent.
            SetRequestNotCompletedResponseStatusCode(context, "Patient data is valid; DTX intentionally did not mark data as sent.");
        }

        /// <summary>
        /// The Requests header is read as a set of CommunicationRequestType flags, and each flag
        /// gets its own response headers. A missing, unparsable or zero value gets 415.
        /// </summary>
        private static void CheckForRequests2(HttpContext context)
        {
            int requestType;
            HeaderField requestsHeader = context.Request.FirstOrDefaultHeader(RequestsHeader);
            if (!TryParseAsInteger(requestsHeader, out requestType))
            {
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            var communicationRequestType = (CommunicationRequestType)requestType;
            if (communicationRequestType == 0)
            {
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            // When the SoftwareOrOptions flag is present, it must be the only flag, or the request
            // gets 415. A request carrying only that flag gets UpdateSoftwareOrOptions: No and
            // 200, and no other flag is examined.
            bool isSingleSoftwareOrOptionsRequest = (communicationRequestType & CommunicationRequestType.SoftwareOrOptions) == CommunicationRequestType.SoftwareOrOptions;
            if (isSingleSoftwareOrOptionsRequest)
            {
                if (communicationRequestType != CommunicationRequestType.SoftwareOrOptions)
                {
                    SetUnsupportedMediaTypeResponseStatusCode(context);
                    return;
                }

                var dataTypeHeader = new HeaderField(UpdateSoftwareOrOptionsHeader);
                dataTypeHeader.Add(@"No");
                context.Response.Headers.Add(dataTypeHeader);

                SetOkResponseStatusCode(context);
                return;
            }

            // Any bit outside the low three is refused. For example, 12 leaves 8 after masking
            // with ~0x7 and gets 415, while the values 1 to 7 pass this check.
            bool hasUnknownRequestBits = ((int)communicationRequestType & ~0x7) != 0;
            if (hasUnknownRequestBits)
            {
                SetUnsupportedMediaTypeResponseStatusCode(context);
                return;
            }

            // The remaining flags are handled independently. Each flag that is present adds its
            // headers, and all of them share the single 200 set at the end.
            bool hasTransmitPatientData = (communicationRequestType & CommunicationRequestType.TransmitPatientData) == CommunicationRequestType.TransmitPatientData;
            if (hasTransmitPatientData)
            {
                var dataTypeHeader = new HeaderField(TransmitPatientDataHeader);
                // GetTransmitPatientDataOption can throw an UploadException for an unsupported
                // setting. ProcessRequest then clears the headers added so far and answers 500.
                dataTypeHeader.Add(GetTransmitPatientDataOption());
                context.Response.Headers.Add(dataTypeHeader);
            }

            bool hasRemoteDiagnostics = (communicationRequestType & CommunicationRequestType.RemoteDiagnostics) == CommunicationRequestType.RemoteDiagnostics;
            if (hasRemoteDiagnostics)
            {
                var dataTypeHeader = new HeaderField(ExecuteRemoteDiagnosticsHeader);
                dataTypeHeader.Add(@"No");
                context.Response.Headers.Add(dataTypeHeader);
            }

            bool hasNextAutoTestSchedule = (communicationRequestType & CommunicationRequestType.NextAutoTestSchedule) == CommunicationRequestType.NextAutoTestSchedule;
            if (hasNextAutoTestSchedule)
            {
                var timeOfDayHeader = new HeaderField(NextAutoTestTimeOfDayHeader);
                timeOfDayHeader.Add(@"03:00");
                context.Response.Headers.Add(timeOfDayHeader);

                var dayOfWeekHeader = new HeaderField(NextAutoTestDayOfWeekHeader);
                dayOfWeekHeader.Add(@"Monday");
                context.Response.Headers.Add(dayOfWeekHeader);

                // This is tomorrow's UTC day number, reset to 1 when it passes 28 so that the day
                // exists in every month. On the 15th it gives 16; on the 28th, 30th or 31st it
                // gives 1.
                int dayOfMonth = DateTime.UtcNow.Day + 1;
                dayOfMonth = (dayOfMonth > 28) ? 1 : dayOfMonth;

                var dayOfMonthHeader = new HeaderField(NextAutoTestDayOfMonthHeader);
                dayOfMonthHeader.Add(dayOfMonth.ToString(CultureInfo.InvariantCulture));
                context.Response.Headers.Add(dayOfMonthHeader);
            }

            SetOkResponseStatusCode(context);
        }

        /// <summary>
        /// This is the entry point for each request. An unmatched method or resource is answered
        /// with 401 before any command runs.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            Action<HttpContext> command = FindCommand(context);
            if (command == null)
            {
                SetUnauthorizedResponseStatusCode(context);
                return;
            }

            // Only UploadException is caught. Any other exception leaves this method with whatever
            // headers and status the command had already set.
            try
            {
                command(context);
            }
            catch (UploadException ex)
            {
                LogHelper.Logger.LogError(ex);

                // Clearing the headers first drops any, such as JobID or MissedChunkIndex, that a
                // command added before it failed, so the 500 carries no partial results.
                context.Response.Headers.Clear();
                SetInternalServerErrorResponseStatusCode(context);
            }
        }

        private static void SetOkResponseStatusCode(HttpContext context)
        {
            context.Response.StatusCode = System.Net.HttpStatusCode.OK;
            context.Response.StatusDescription = "OK";
        }

        private static void SetInternalServerErrorResponseStatusCode(HttpContext context)
        {
            context.Response.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            context.Response.StatusDescription = "Internal Server Error";
        }

        private static void SetUnauthorizedResponseStatusCode(HttpContext context)
        {
            context.Response.StatusCode = System.Net.HttpStatusCode.Unauthorized;
            context.Response.StatusDescription = "Unauthorized";
        }

        private static void SetConflictResponseStatusCode(HttpContext context)
        {
            context.Response.StatusCode = System.Net.HttpStatusCode.Conflict;
            context.Response.StatusDescription = "Conflict";
        }

        private static void SetUnsupportedMediaTypeResponseStatusCode(HttpContext context)
        {
            context.Response.StatusCode = System.Net.HttpStatusCode.UnsupportedMediaType;
            context.Response.StatusDescription = "Unsupported Media";
        }

        private static void SetRequestNotCompletedResponseStatusCode(HttpContext context, string error)
        {
            // 497 is not one of the standard status codes, so the enum value is made by a cast.
            // The caller's text goes into StatusDescription in place of a standard reason phrase.
            const System.Net.HttpStatusCode applicationSpecificErrorCode = (System.Net.HttpStatusCode)497;

            context.Response.StatusCode = applicationSpecificErrorCode;
            context.Response.StatusDescription = error;
        }

        private static void SetNotAcceptableDataTypeResponseStatusCode(HttpContext context, HeaderField dataType)
        {
            // The sent value is shown only when there is exactly one. A missing header or several
            // values show an empty string, while a single wrong value such as 16385 or abc is
            // shown as sent.
            string dataTypeValue = (dataType == null) || (dataType.FieldValues.Count() != 1) ? string.Empty : dataType.FieldValues.Single();
            string error = string.Format(CultureInfo.InvariantCulture, NonlocalizableStrings_UploadErrorMessages.NotAcceptableDataTypeError, dataTypeValue);
            SetRequestNotCompletedResponseStatusCode(context, error);
        }

        /// <summary>
        /// The method is matched case-sensitively and the resource case-insensitively against the
        /// last URL segment. So GET .../beginjob2.ASPX selects BeginJob2, but a method of get does
        /// not, and a trailing slash makes the segment end in / so it matches nothing. The instance
        /// methods returned here are bound to this handler.
        /// </summary>
        private Action<HttpContext> FindCommand(HttpContext context)
        {
            string requestedMethod = context.Request.HttpMethod;
            string requestedResource = context.Request.Url.Segments.LastOrDefault();
            if (EnsureRequestedResource("GET", "GetDomainName.ashx", requestedMethod, requestedResource))
            {
                return GetDomainName;
            }

            if (EnsureRequestedResource("GET", "GetRegistrationNumber2.aspx", requestedMethod, requestedResource))
            {
                return GetRegistrationNumber2;
            }

            if (EnsureRequestedResource("GET", "GetUTCDateTime2.aspx", requestedMethod, requestedResource))
            {
                return GetUtcDateTime2;
            }

            if (EnsureRequestedResource("POST", "UploadEventLog2.aspx", requestedMethod, requestedResource))
            {
                return UploadEventLog2;
            }

            if (EnsureRequestedResource("GET", "BeginJob2.aspx", requestedMethod, requestedResource))
            {
                return BeginJob2;
            }

            if (EnsureRequestedResource("POST", "UploadData2.aspx", requestedMethod, requestedResource))
            {
                return UploadData2;
            }

            if (EnsureRequestedResource("GET", "CompleteDataUpload2.aspx", requestedMethod, requestedResource))
            {
                return CompleteDataUpload2;
            }

            // CheckForRequests2 is the last candidate. If it does not match either, null tells
            // ProcessRequest to answer 401.
            return EnsureRequestedResource("GET", "CheckForRequests2.aspx", requestedMethod, requestedResource) ? CheckForRequests2 : (Action<HttpContext>)null;
        }

        private static bool EnsureRequestedResource(string supportedMethod, string supportedResource, string requestedMethod, string requestedResource)
        {
            return string.Equals(supportedMethod, requestedMethod, StringComparison.Ordinal) && string.Equals(supportedResource, requestedResource, StringComparison.OrdinalIgnoreCase);
        }

        private static bool EnsureDataTypeCanBeProcessed(HeaderField dataType)
        {
            int dataTypeValue;
            bool success = TryParseAsInteger(dataType, out dataTypeValue);
            // 16384 is the only data type this handler processes. Every other integer, and any
            // header that fails TryParseAsInteger, is refused.
            return success && (dataTypeValue == 16384);
        }

        /// <summary>
        /// Succeeds only for a header with exactly one non-empty value that fits in an int.
        /// NumberStyles.Integer allows surrounding white space and a leading sign, so " -3 " gives
        /// -3, while 3000000000 or 1.5 fail and leave result at 0.
        /// </summary>
        private static bool TryParseAsInteger(HeaderField header, out int result)
        {
            result = 0;
            if (header == null)
            {
                return false;
            }

            if (header.FieldValues.Count() != 1)
            {
                return false;
            }

            string strValue = header.FieldValues.Single();
            return !string.IsNullOrEmpty(strValue) && int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// This and the following wrappers pass straight through to the repository; the handler
        /// adds no locking or caching of its own around these calls.
        /// </summary>
        private long RegisterNewJob(UploadDataType dataTypeId)
        {
            UploadJob job = _repository.RegisterNewJob(dataTypeId);
            return job.Id;
        }

        private bool EnsureJobInProgress(int jobId)
        {
            return _repository.EnsureJobInProgress(jobId);
        }

        private bool UploadDataChunk(int jobId, int chunkIndex, byte[] body)
        {
            return _repository.UploadDataChunk(jobId, chunkIndex, body);
        }

        private void TerminateJob(int jobId)
        {
            _repository.TerminateJob(jobId);
        }

        private int GetMissedChunkIndex(int jobId, int chunkNumber)
        {
            return _repository.GetMissedChunkIndex(jobId, chunkNumber);
        }

        private bool CompleteDataUpload(int jobId)
        {
            return _repository.CompleteJob(jobId);
        }

        private static string GetTransmitPatientDataOption()
        {
            // Looks the mode up through the application-wide service locator on each call and maps
            // its three supported values to the header text. Any other value throws an
            // UploadException, which ProcessRequest turns into a 500.
            LNTransmitPatientData transmitPatientData = CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.DownloadWizardSettings.LpCr2TransmitPatientDataMode;
            switch (transmitPatientData)
            {
                case LNTransmitPatientData.All:
                    return TransmitPatientDataAll;
                case LNTransmitPatientData.Unsent:
                    return TransmitPatientDataUnsent;
                case LNTransmitPatientData.None:
                    return TransmitPatientDataNone;
                default:
                    throw UploadExceptionHelper.CreateTransmitPatientDataOptionNotSupportedException();
            }
        }
    }
}
