namespace ObroRo.SDK.CPR.Statistics
{
  using System.Runtime.CompilerServices;

  //// Warnings suppressed due to failure of Enterprise Architect to properly
  //// generate the interface declaration.
  #pragma warning disable 1572, 1573, 1587, 1591

  /// <summary>
  /// The Namespace Documentation class supports inclusion of assembly-level attributes not provided by Enterprise Architect.
  /// 
  /// SDK unique content (F1)
  /// </summary>
  [CompilerGenerated]
  internal class NamespaceDoc
  {
  }
}
