namespace ObroRo.SDK.Configuration
{
    /// <summary>
    ///     Declaration of application configuration retrieval and management
    /// </summary>
    internal class NamespaceDoc{}
}
