// Stand-in for Microsoft.Reporting.WinForms.Warning (Microsoft ReportViewer, not available here): the type of
// Render's warnings, which the callers don't read; this renderer gives none.
namespace Microsoft.Reporting.WinForms
{
    public sealed class Warning
    {
        private Warning()
        {
        }
    }
}
