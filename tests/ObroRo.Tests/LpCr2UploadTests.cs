/*
 * Drives the LifeNet upload handler of an HttpServer in process. Each request is written as raw
 * HTTP bytes into a MemoryStream and handed, with an empty response stream, to
 * OnHttpRequestEventHandler. The answer is then parsed back with the project's HTTP message
 * parser. The constructor writes three minimal XSD files into a folder of its own and points the
 * static RecordDescriptorReaderFactory.SchemaPath at it before creating the server, and Dispose
 * undoes both. An upload runs as BeginJob, which returns a JobID header, then chunk POSTs keyed by
 * that ID and a ChunkIndex, then Complete with TotalChunks, after which GetUploadData yields the
 * finished records.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using ObroRo.Device.Communication.Abstract;
using ObroRo.LpCr2.Communication.Repository;
using ObroRo.LpCr2.Communication.RFC7230;
using ObroRo.LpCr2.Communication.Service;
using Xunit;

namespace ObroRo.Tests
{
    [Collection("ApplicationWideServices")]
    public class LpCr2UploadTests : IDisposable
    {
        /// <summary>
        /// The namespace LIFENET.xsd targets. The first test's XML declares the same namespace, so
        /// its root matches the schema's element.
        /// </summary>
        private const string Lifenet = "http://vendor.example/lifenet";

        /// <summary>
        /// xUnit builds one class instance per test, so every test gets a fresh folder and one
        /// test's files never meet another's.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "lpcr2-" + Guid.NewGuid());
        private readonly HttpServer _server;

        /// <summary>
        /// The control the records are handed with; the records only keep it.
        /// </summary>
        private sealed class NoDeviceControl : IDeviceControl
        {
            public IRecordDescriptorList GetPatientRecords() { return null; }
            public void AdjustTimeToSystemTime() { }
            public void Dispose() { }
        }

        public LpCr2UploadTests()
        {
            // The converter schemas in their plainest form: a LIFENET root holding anything.
            Directory.CreateDirectory(_folder);
            // The LIFENET root takes any number of child elements with lax processing, so any
            // record content the tests send passes. Common.xsd and Physio.xsd declare nothing
            // beyond their target namespaces.
            File.WriteAllText(Path.Combine(_folder, "LIFENET.xsd"),
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='" + Lifenet + "' elementFormDefault='qualified'>" +
                "<xs:element name='LIFENET'><xs:complexType><xs:sequence>" +
                "<xs:any processContents='lax' minOccurs='0' maxOccurs='unbounded'/></xs:sequence></xs:complexType></xs:element></xs:schema>");
            File.WriteAllText(Path.Combine(_folder, "Common.xsd"), "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:common'/>");
            File.WriteAllText(Path.Combine(_folder, "Physio.xsd"), "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:physio'/>");
            // SchemaPath is static, so Dispose sets it back to null. Otherwise a later test would
            // read schemas from a folder that has been deleted.
            RecordDescriptorReaderFactory.SchemaPath = _folder;
            _server = HttpServer.Create(TimeSpan.Zero);
        }

        public void Dispose()
        {
            _server.Dispose();
            RecordDescriptorReaderFactory.SchemaPath = null;
            // The delete is recursive because the first test leaves record.lpcr2 in the folder
            // next to the three schemas.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Feeds one request through the server's handler and parses its answer.
        /// </summary>
        private HttpMessage Send(string head, string body = null)
        {
            // With no body, no Content-Length is added and the request ends at the blank line.
            // With a body, the length counts UTF-8 bytes, not characters, so "é" counts as 2.
            var bodyBytes = body == null ? new byte[0] : Encoding.UTF8.GetBytes(body);
            if (body != null)
            {
                head += "Content-Length: " + bodyBytes.Length + "\r\n";
            }
            // The head already ends in CRLF after its last header. The extra CRLF is the empty
            // line that closes the header section, and the body bytes follow it directly.
            var request = new MemoryStream(Encoding.UTF8.GetBytes(head + "\r\n").Concat(bodyBytes).ToArray());
            var response = new MemoryStream();
            _server.OnHttpRequestEventHandler(request, response);
            // Rewinding makes the parser read from the response's first byte rather than from
            // where writing stopped.
            response.Position = 0;
            return new HttpMessageParserFactory().Create().ParseResponse(response);
        }

        private static HttpStatusCode Status(HttpMessage response)
        {
            // The start line of a parsed response is a StatusLine; the cast would throw on a
            // request line.
            return ((StatusLine)response.StartLine).StatusCode;
        }

        private static string Header(HttpMessage response, string name)
        {
            // Single is used on both the header and its values, so a missing, repeated or
            // multi-valued header fails the test instead of one being picked.
            return response.Headers.Single(h => h.FieldName == name).FieldValues.Single();
        }

        private string BeginJob()
        {
            // Here the header is DataTypes in the plural, unlike the DataType header of the upload
            // and complete requests.
            var begun = Send("GET /LifeNet/BeginJob2.aspx HTTP/1.1\r\nDataTypes: 16384\r\n");
            Assert.Equal(HttpStatusCode.OK, Status(begun));
            return Header(begun, "JobID");
        }

        private HttpMessage Upload(string jobId, int chunkIndex, string data)
        {
            return Send("POST /LifeNet/UploadData2.aspx HTTP/1.1\r\nDataType: 16384\r\nJobID: " + jobId + "\r\nChunkIndex: " + chunkIndex + "\r\n", data);
        }

        private HttpMessage Complete(string jobId, int totalChunks)
        {
            return Send("GET /LifeNet/CompleteDataUpload2.aspx HTTP/1.1\r\nDataType: 16384\r\nJobID: " + jobId + "\r\nTotalChunks: " + totalChunks + "\r\n");
        }

        [Fact]
        public void Upload_OfChunksGivesTheJoinedXmlAsARecord()
        {
            // The string is longer than 100 characters, so Substring(0, 100) and Substring(100)
            // give two non-empty chunks that rejoin to exactly this XML.
            var xml = "<LIFENET xmlns='" + Lifenet + "'><CompletePatientRecord dprid='0123456789ABCDEF'>" +
                      "<Abstract><PowerOnDateTime>2021-03-04T05:06:07Z</PowerOnDateTime></Abstract>" +
                      "<Events><Event eventid='1'><PadsStatus_Data><Status>PadsOn</Status></PadsStatus_Data></Event></Events>" +
                      "</CompletePatientRecord></LIFENET>";
            var jobId = BeginJob();
            // Chunks may come in any order; they are joined by index.
            Assert.Equal(HttpStatusCode.OK, Status(Upload(jobId, 1, xml.Substring(100))));
            Assert.Equal(HttpStatusCode.OK, Status(Upload(jobId, 0, xml.Substring(0, 100))));
            var completed = Complete(jobId, 2);
            // HttpStatusCode has no named member for 497, hence the comparison as an int.
            Assert.Equal(497, (int)Status(completed));

            // The one completed job gives exactly one record.
            var record = _server.GetUploadData(new NoDeviceControl()).Single();
            // The comparison is made in UTC, matching the Z suffix of PowerOnDateTime in the XML.
            Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc), record.TimeStamp.ToUniversalTime());
            Assert.Equal(RecordStatus.NeedDownload, record.Status);
            var file = Path.Combine(_folder, "record.lpcr2");
            record.SaveRecord(file);
            // The saved file holds the chunks in index order and matches the original XML exactly,
            // even though chunk 1 arrived first.
            Assert.Equal(xml, File.ReadAllText(file));
        }

        [Fact]
        public void Complete_WithAMissedChunk_IsAConflictAndGivesNoRecord()
        {
            var jobId = BeginJob();
            Upload(jobId, 0, "<LIFENET");
            // Index 1 is never sent, so with TotalChunks 3 the server reports 1 as the missed
            // index.
            Upload(jobId, 2, "/>");
            var completed = Complete(jobId, 3);
            Assert.Equal(HttpStatusCode.Conflict, Status(completed));
            Assert.Equal("1", Header(completed, "MissedChunkIndex"));
            // A job that ends in a conflict leaves nothing to collect.
            Assert.Empty(_server.GetUploadData(new NoDeviceControl()));
        }

        [Theory]
        [InlineData("GET /LifeNet/BeginJob2.aspx HTTP/2.0\r\n", HttpStatusCode.BadRequest)]          // unknown HTTP version
        [InlineData("GET /LifeNet/BeginJob2.aspx HTTP/1.1\r\n DataTypes: 16384\r\n", HttpStatusCode.BadRequest)] // obsolete line folding
        [InlineData("POST /LifeNet/UploadData2.aspx HTTP/1.1\r\nContent-Length: x\r\n", HttpStatusCode.InternalServerError)]
        [InlineData("GET /LifeNet/BeginJob2.aspx HTTP/1.1\r\nDataTypes: 16384\r\nTransfer-Encoding: gzip\r\n", HttpStatusCode.InternalServerError)] // body coding other than chunked
        public void MalformedRequest_IsAnsweredByTheParsersError(string head, HttpStatusCode expected)
        {
            // Each head is sent without a body. Version and folding errors come back as 400, while
            // a non-numeric Content-Length and a gzip transfer coding come back as 500.
            Assert.Equal(expected, Status(Send(head)));
        }
    }
}
