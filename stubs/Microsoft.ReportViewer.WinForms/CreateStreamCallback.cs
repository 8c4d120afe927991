// Stand-in for Microsoft.Reporting.WinForms.CreateStreamCallback (Microsoft ReportViewer, not available here): asked
// once for each rendered page.
using System.IO;
using System.Text;

namespace Microsoft.Reporting.WinForms
{
    public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);
}
