// Part of the Microsoft ReportViewer stand-in: a definition or data that the renderer can't process.
using System;

namespace Microsoft.Reporting.WinForms.Rendering
{
    [Serializable]
    internal sealed class ReportRenderingException : Exception
    {
        public ReportRenderingException(string message)
            : base(message)
        {
        }
    }
}
