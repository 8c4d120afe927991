namespace ObroRo.SDK.Types
{
	/// <summary>
	///     The doc namespace.
	/// </summary>
	internal class NamespaceDoc
	{
	}
}
