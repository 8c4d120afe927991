/*
 * Serves one HTTP exchange per call. The request stream is parsed into a message, wrapped as a
 * request and a context, and passed to a handler built over the shared upload job repository. The
 * resulting response is then written to the response stream. Completed upload jobs collected in
 * that repository are later read back as record descriptors through GetUploadData. The temporary
 * file manager created in Create backs the repository and is released on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObroRo.CSS.ToolBox;
using ObroRo.Device.Communication.Abstract;
using ObroRo.LpCr2.Communication.Repository;
using ObroRo.LpCr2.Communication.RFC7230;

namespace ObroRo.LpCr2.Communication.Service
{
    /// <summary>
    /// HTTP server that parses RFC 7230 requests.
    /// </summary>
    public sealed class HttpServer : IDisposable
    {
        /// <summary>
        /// This field is not readonly because Dispose swaps it to null. The repository built in
        /// Create holds the same manager.
        /// </summary>
        private ObroRo.CSS.ToolBox.TempFilesManagement.ITempFileManager _tempFileManager;
        private readonly UploadJobRepository _repository;
        private readonly RecordDescriptorReader _reader;
        private readonly TimeSpan _deviceTimeDiff;

        private HttpServer(ObroRo.CSS.ToolBox.TempFilesManagement.ITempFileManager tempFileManager,
            UploadJobRepository repository,
            TimeSpan deviceTimeDiff)
        {
            if (tempFileManager == null)
            {
                throw new ArgumentNullException("tempFileManager");
            }
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }
            _tempFileManager = tempFileManager;
            _repository = repository;
            // The reader's schema path is fixed here, so changing SchemaPath after construction
            // does not affect this server.
            _reader = RecordDescriptorReaderFactory.Create();
            _deviceTimeDiff = deviceTimeDiff;
        }

        /// <summary>
        /// Create new instance of HTTP server.
        /// </summary>
        /// <param name="deviceTimeDiff">Time difference between device and PC.</param>
        /// <returns></returns>
        public static HttpServer Create(TimeSpan deviceTimeDiff)
        {
            var tempFileManager = new ObroRo.CSS.ToolBox.TempFilesManagement.TempFileManager();
            var repository = new UploadJobRepository(tempFileManager);
            return new HttpServer(tempFileManager, repository, deviceTimeDiff);
        }

        public void OnHttpRequestEventHandler(System.IO.Stream requestStream, System.IO.Stream responseStream)
        {
            if (requestStream == null)
            {
                throw new ArgumentNullException("requestStream");
            }
            if (responseStream == null)
            {
                throw new ArgumentNullException("responseStream");
            }

            // This stays null unless processing completes or one of the two caught exception types
            // is mapped to a response, and the finally block relies on that.
            HttpResponse response = null;
            try
            {
                var parser = new HttpMessageParserFactory().Create();
                var message = parser.ParseRequest(requestStream);
                var request = HttpRequest.Create(message);
                var context = HttpContext.Create(request);
                // A new parser and a new handler are created for each request. Only the repository
                // and the time difference are shared between calls.
                var handler = new HttpHandlerFactory(_repository).Create(_deviceTimeDiff);
                handler.ProcessRequest(context);
                response = context.Response;
            }
            catch (HttpMessageParserException ex)
            {
                LogHelper.Logger.LogError(ex, LogCategory.General);
                response = ProcessHttpException(ex);
            }
            catch (UploadException ex)
            {
                LogHelper.Logger.LogError(ex, LogCategory.General);
                response = HttpResponse.CreateInternalServerErrorResponse();
            }
            finally
            {
                // Any other exception leaves response null. A 500 response is still written, and
                // then the exception continues to the caller.
                if (response == null)
                {
                    response = HttpResponse.CreateInternalServerErrorResponse();
                }
                var writer = new HttpStreamWriter(responseStream);
                response.WriteTo(writer);
            }
        }

        public IEnumerable<IRecordDescriptor> GetUploadData(IDeviceControl deviceControl)
        {
            if (deviceControl == null)
            {
                throw new ArgumentNullException("deviceControl");
            }
            
            // When the LpCr2DisplayPadsOnEventOnly setting is true, displayAllFiles is false and
            // only records with ContainsPadsOnEvent pass the filter below.
            var displayAllFiles = !ObroRo.CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<ObroRo.CSS.ToolBox.ServiceLocator.Abstract.IConfigurationService>().Configuration.FeatureSpecificSettings.DownloadWizardSettings.LpCr2DisplayPadsOnEventOnly;

            // ToList fixes the set of jobs at this point, but the Select is lazy. Each record is
            // loaded only when the caller enumerates the result, and it is loaded again on each
            // enumeration.
            var jobs = _repository.GetCompletedJobs().ToList();
            return jobs.Select(job => _reader.LoadRecord(deviceControl, job.UploadData)).Where(record => displayAllFiles || record.ContainsPadsOnEvent);
        }

        private static HttpResponse ProcessHttpException(HttpMessageParserException ex)
        {
            switch (ex.Error)
            {
                // Body framing errors and request or response creation errors are answered with
                // 500. Any other parser error code gives 400.
                case HttpMessageParserErrorCode.MessageBodyChunkedTransferCodingError:
                case HttpMessageParserErrorCode.MessageBodyContentLengthValueError:
                case HttpMessageParserErrorCode.HttpRequestCreationError:
                case HttpMessageParserErrorCode.HttpResponseCreationError:
                    return HttpResponse.CreateInternalServerErrorResponse();
                default:
                    return HttpResponse.CreateBadRequestErrorResponse();
            }
        }

        #region IDisposable
        public void Dispose()
        {
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (!disposing) {
                return;
            }

            // Interlocked.Exchange takes the manager and leaves null in the field, so only the
            // first Dispose call disposes it, even across threads.
            var manager = Interlocked.Exchange(ref _tempFileManager, null);
            if (manager != null)
            {
                ((IDisposable)manager).Dispose();
            }
        }
        #endregion
    }
}
