/*
 * File-open request data that adds a writable Result slot for whoever answers the request.
 */
namespace ObroRo.Common.Presentation.EventArgs
{
  public class SingleFileForOpenRequestedEventArgs : FileRequestedEventArgs
  {
    public string Result { get; set; }

    public SingleFileForOpenRequestedEventArgs(string filter, bool dereferenceLinks) : base(filter, dereferenceLinks)
    {
      
    }
  }
}
