namespace ObroRo.SDK.Printing
{
    /// <summary>
    ///     Definitions to present and format patient/event information to be provided  
    ///     to report generation subsystem
    /// </summary>
    internal class NamespaceDoc{ }
}
