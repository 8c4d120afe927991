/*
 * Base event data for a request to pick a file. It holds the filter text, storing null as an empty
 * string, and whether links are dereferenced.
 */
using System;

namespace ObroRo.Common.Presentation.EventArgs
{
  public abstract class FileRequestedEventArgs : System.EventArgs
  {
    public String Filter { get; protected set; }
    public Boolean DereferenceLinks { get; protected set; }

    //======================================================================
    protected FileRequestedEventArgs( String filter, Boolean dereferenceLinks )
    {
      Filter = filter ?? String.Empty;
      DereferenceLinks = dereferenceLinks;
    }

  }
}
