using ObroRo.Common.Compression;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.ConverterBase.Resources;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ObroRo.ConverterBase
{
  /// <summary>
  /// Convenience class for working with converter zip:ed input data. 
  /// Files are extracted to a temporary directory. The content can then
  /// be retrieved by file type.
  /// </summary>
  /// <remarks>
  /// IDisposable implementation is needed to cleanup the temporary directory.
  /// </remarks>
  public class ZippedData : IDisposable
  {
    #region Fields

    /// <summary>
    /// Holds the extracted files. Dispose deletes it with all its contents, so files returned by
    /// GetSingleFile can only be used until then.
    /// </summary>
    private readonly DirectoryInfo _unpackedData;
    #endregion Fields

    #region Private Fields

    private bool _isDisposed = false;

    #endregion Private Fields

    /// <summary>
    /// Initializes a new instance of the <see cref="ZippedData"/> class.
    /// and unpacks the contents of the zip file to a temporary directory.
    /// </summary>
    /// <param name="dataFile">The zipped converter input.</param>
    /// <exception cref="ArgumentNullException">Thrown if the data file is not specified.</exception>
    /// <exception cref="ZipException">Thrown if the data could not be unzipped for some reason.</exception>
    public ZippedData(FileInfo dataFile)
    {
      if (dataFile == null)
      {
        throw new ArgumentNullException("dataFile");
      }
      // Only the name, without its path, is kept. It appears in the errors raised by
      // GetSingleFile.
      FileName = dataFile.Name;
      // Each instance extracts into its own freshly named directory from the temp file service.
      var tempPath = ApplicationWideServices.Lookup<ITempFileService>().TempFileManager.GetRandomFileName();
      _unpackedData = Directory.CreateDirectory(tempPath);
      // This can cause a ZipException if it fails for some reason.
      ZipHelper.Unzip(dataFile.FullName, _unpackedData.FullName);
    }

    /// <summary>
    /// Gets a single file of the specified type.
    /// </summary>
    /// <param name="fileType">Type of the file.</param>
    /// <returns>The file info for the requested file.</returns>
    /// <overloads>Gets a single file from the zipped data file package.</overloads>
    /// <exception cref="ConverterException">No match for the specified file type or multiple hits for the specified file type in the zip package.</exception>
    public FileInfo GetSingleFile(string fileType)
    {
      // Example: "xml" and "*.xml" both give "*.xml", and null or empty gives "*.*", which accepts
      // any file. Only the top level of the extraction folder is searched, so files inside archive
      // subfolders are not found.
      var pattern = string.IsNullOrEmpty(fileType) ? "*.*" : (fileType.StartsWith("*.") ? fileType : "*." + fileType);
      var files = _unpackedData.GetFiles(pattern);
      // Exactly one match is required. No match and several matches both throw ConverterException,
      // naming the requested type and the archive.
      if (files.Length == 0)
      {
        throw new ConverterException(
          string.Format(
            CultureInfo.InvariantCulture,
          NonLocalizableStrings.FileIsMissingInArchive,
            fileType,
            FileName));
      }
      if (files.Length > 1)
      {
        throw new ConverterException(
          string.Format(
            CultureInfo.InvariantCulture,
          NonLocalizableStrings.TooManyFilesOfTypeInArchive,
            fileType,
            FileName));

      }
      return files[0];
    }
  
    /// <summary>
    /// Gets the name of the original zip file.
    /// </summary>
    /// <value>The name of the zip file.</value>
    public string FileName { get; private set; }

    #region IDisposable Members

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or
    /// resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // Take yourself off the Finalization queue 
      // to prevent finalization code for this object
      // from executing a second time.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">True if called from Dispose, false if called from Finalize.</param>
    /// <overloads>Releases managed and unmanaged resources.</overloads>
    protected virtual void Dispose(bool disposing)
    {
      // The flag makes repeated Dispose calls do nothing. The directory is removed, recursively,
      // only on the disposing path.
      if (!_isDisposed)
      {
        if (disposing)
        {
          _unpackedData.Delete(true);
        }
        _isDisposed = true;
      }
    }
    #endregion
  }
}
