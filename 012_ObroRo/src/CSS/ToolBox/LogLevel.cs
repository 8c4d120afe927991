namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Level of an entry read back from the application event log.
    /// </summary>
    public enum LogLevel
    {
        Success,
        Error,
        Warning,
        Information,
        AuditSuccess,
        AuditFailure,
        Diagnostic
    }
}
