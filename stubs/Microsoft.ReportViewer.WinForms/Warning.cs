// Stand-in for Microsoft.Reporting.WinForms.Warning (Microsoft ReportViewer, not available here): something of the
// definition that rendering passed over.
namespace Microsoft.Reporting.WinForms
{
    public sealed class Warning
    {
        internal Warning(string objectName, string message)
        {
            ObjectName = objectName;
            Message = message;
        }

        public string ObjectName { get; private set; }

        public string Message { get; private set; }
    }
}
