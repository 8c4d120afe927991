namespace ObroRo.SDK.CaseModel
{
  /// <summary>
  /// The COM dispatch ids of the SDK's collection members: the enumerator (DISPID_NEWENUM), the
  /// default member (the indexer) and Count.
  /// </summary>
  internal enum DispID
  {
    NewEnum = -4,
    Value = 0,
    Count = 1
  }
}
