namespace Discovery.LogParser
{
   /// <summary>
   /// Type of log record
   /// </summary>
   public enum LogRecordType : byte
   {
      /// <summary>
      /// Values match the first byte of each record. 0 and 6 to 254 name no kind.
      /// </summary>
      Header = 1,
      Compression = 2,
      Event = 3,
      Summary = 4,
      ErrorIndicator = 5,
      /// <summary>
      /// Lies outside the 1 to 5 run.
      /// </summary>
      CompressionSessionSummary = 0xFF,
   }
}
