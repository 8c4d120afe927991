namespace ObroRo.SDK.Integration
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Type declaration that holds documentation for this namespace
    /// </summary>
    /// <remarks>
    /// This class is created to hold the documentation for this namespace.
    /// Actually namespaces cannot have documentation, but to enable HTML
    /// documentation generation, this dummy type does the job of giving 
    /// "namespace" level documentation as well.
    /// </remarks>
    internal class NamespaceDoc
    {
    }
}
