/*
 * Empty class that carries this namespace, with warning 1591 about missing XML comments turned off
 * around it.
 */
#pragma warning disable 1591
namespace ObroRo.SDK.Extended {
    internal class NamespaceDoc {}
}
#pragma warning restore 1591
