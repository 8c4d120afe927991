/*
 * Converts a file or folder to a case file; implementations are disposable.
 */
using System;
using System.IO;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ImportingService.Common.Converters
{
  public interface IConverter : IDisposable
  {
    ILNCaseFile Convert(FileSystemInfo path);
  }
}
