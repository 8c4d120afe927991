using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.ConverterBase.Resources;
using ObroRo.Interop.CaseAccess;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ObroRo.ConverterBase
{
  /// <summary>
  /// Base class for Primary Data Agnostic Object converters - the converter base.
  /// </summary>
  /// <remarks>
  /// The converter base creates an empty collection of device episodes and a logging mechanism. 
  /// It also offers a set of helper methods for performing conversion of a variety of formats.
  /// 
  /// The IConverter interface is implemented in the base class so that all specific converters
  /// will implement the IConverter interface. This allows the converter to be called by COM clients
  /// as the converter logic handles C# collections incorrectly by passing them as value types.
  /// 
  /// A converter will convert data from a data file and produce one or more episodes in the 
  /// in the device episodes collection. The converter derived class the assigns the collection
  /// with result them to the client after conversion.
  /// </remarks>
  /// <seealso cref="ObroRo.Interop.LifenetInterfaceDefs.IConverter" />
  public abstract class PDOConverter : IConverter, IEnumerable, IDisposable
  {
    #region Fields

    private bool _isDisposed = false;
    private string _converterName;
    private IConverterMessageHandler _messageHandler;

    #endregion Fields

    #region Protected Methods

    /// <summary>
    /// ConverterName reads the assembly of the runtime type, so the default handler is named after
    /// the derived converter's assembly. An empty AssemblyTitle makes the handler constructor throw
    /// here.
    /// </summary>
    protected PDOConverter()
    {
      DeviceEpisodes = new List<IDeviceEpisode>();
      _messageHandler = new ConverterMessageHandler(ConverterName);
    }

    
    /// <summary>
    /// Called from Convert for each data file in the input data directory.
    /// </summary>
    /// <param name="fileInfo">File info for the data file to convert.</param>
    protected abstract void ProcessFile(FileInfo fileInfo);

    /// <summary>
    /// Gets the device episodes created from the conversion.
    /// </summary>
    /// <value>The device episodes.</value>
    protected List<IDeviceEpisode> DeviceEpisodes { get; private set; }
    #endregion Protected Methods

    #region Public Methods
    /// <summary>
    /// Returns a copy and empties the list without releasing the COM objects, so the caller takes
    /// ownership. A later Clear or Dispose no longer touches these episodes.
    /// </summary>
    public List<IDeviceEpisode> DetachEpisodes()
    {
      var detachedEpisodes = new List<IDeviceEpisode>(DeviceEpisodes);
      DeviceEpisodes.Clear();
      return detachedEpisodes;
    }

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
      if (!_isDisposed)
      {
        if (disposing)
        {
          // Releases every episode still held. Episodes already detached are not affected.
          Clear();
        }
        _isDisposed = true;
      }
    }
    #endregion

    #endregion Public Methods

    #region IConverter Interface

    /// <summary>
    /// Sets the converter message handler - for messages.
    /// </summary>
    /// <param name="messageHandler">The message handler.</param>
    public void SetMessageHandler(IConverterMessageHandler messageHandler)
    {
      if (messageHandler == null)
      {
        throw new ArgumentNullException("messageHandler");
      }
      // Replaces the default handler built in the constructor.
      _messageHandler = messageHandler;
    }
    #endregion IConverter Interface

    #region IEnumerable Interface

    /// <summary>
    /// Gets the number of device episodes.
    /// </summary>
    public Int32 Count
    {
      get { return DeviceEpisodes.Count; }
    }
    /// <summary>
    /// Gets the device episode at the specified index.
    /// </summary>
    /// <param name="index">The one-based index.</param>
    /// <returns>The device episode.</returns>
    public Object this[int index]
    {
      // One-based for COM callers: index 1 returns the first episode, while 0 or Count + 1 throws
      // ArgumentOutOfRangeException.
      get { return DeviceEpisodes[index - 1]; }

    }

    public IEnumerator GetEnumerator()
    {
      return DeviceEpisodes.GetEnumerator();
    }

    public void Clear()
    {
      foreach(IDeviceEpisode deviceEpisode in DeviceEpisodes)
      {
        // After this call the runtime wrapper of each episode is released, so any other managed
        // reference to these episodes can no longer be used. A managed episode (a stand-in for the
        // COM class) has no wrapper to release.
        if (Marshal.IsComObject(deviceEpisode))
        {
          Marshal.FinalReleaseComObject(deviceEpisode);
        }
      }
      DeviceEpisodes.Clear();
    }
    #endregion IEnumerable Interface

    #region Converting

    /// <summary>
    /// Converts data in the specified directory.
    /// </summary>
    /// <param name="dataDir">The data directory.</param>
    /// <exception cref="ArgumentNullException">Thrown if data directory is missing.</exception>
    /// <exception cref="ConverterException">Thrown if conversion fails.</exception>
    public void Convert(string dataDir)
    {
      if (string.IsNullOrEmpty(dataDir))
      {
        throw new ArgumentNullException("dataDir");
      }
      try
      {
        var dirInfo = new DirectoryInfo(dataDir);
        if (!dirInfo.Exists)
        {
          throw new ConverterException(
            string.Format(
              CultureInfo.InvariantCulture,
              NonLocalizableStrings.DirectoryDoesNotExist,
              ConverterName, dirInfo.FullName));
        }
        // Only top-level files count, so a directory that holds only subfolders is reported as
        // empty.
        if (dirInfo.GetFiles().Length == 0)
        {
          throw new ConverterException(
            string.Format(
              CultureInfo.InvariantCulture,
              NonLocalizableStrings.DirectoryIsEmpty,
              ConverterName, dirInfo.FullName));
        }
        // Episodes left over from an earlier conversion are released before new ones are produced.
        Clear();
        ProcessDirectory(dirInfo);
      }
      catch (ConverterException)
      {
        // Rethrown unchanged so converter errors are not wrapped twice. Any other exception is
        // wrapped below, with the original kept as inner exception.
        throw;
      }
      catch (Exception ex)
      {
        throw new ConverterException(
          string.Format(
            CultureInfo.InvariantCulture,
            NonLocalizableStrings.UnexpectedError, ConverterName, ex.Message), 
          ex);
      }
    }


    /// <summary>
    /// Runs a full conversion only for its errors. The finally block releases every episode
    /// produced, whether the conversion succeeds or throws.
    /// </summary>
    public virtual void Verify(string dataDir)
    {
      try
      {
        Convert(dataDir);
      }
      finally
      {
        Clear();
      }
    }

    /// <summary>
    /// Converts the data in the specified file.
    /// </summary>
    /// <param name="dataPath">The data file to convert.</param>
    /// <exception cref="ArgumentNullException">Thrown if data file is missing.</exception>
    /// <exception cref="ConverterException">Thrown if conversion fails.</exception>
    public void ConvertFile(string dataPath)
    {
      // Unlike Convert, an empty path is not rejected here. FileInfo then throws
      // ArgumentException, which is wrapped below as an unexpected error.
      if (dataPath == null)
      {
        throw new ArgumentNullException("dataPath");
      }
      try
      {
        var fileInfo = new FileInfo(dataPath);
        if (!fileInfo.Exists)
        {
          throw new ConverterException(
            String.Format(
              CultureInfo.InvariantCulture,
              NonLocalizableStrings.FileDoesNotExist,
              ConverterName, fileInfo.FullName));
        }
        Clear();
        ProcessFile(fileInfo);
      }
      catch (ConverterException ex)
      {
        // A ConverterException from the existence check or from ProcessFile is wrapped once more,
        // prefixed with the converter name, with the original kept as inner exception. A CRC
        // failure stays an InvalidCrcException, so its own code reaches the caller.
        string message = string.Format(
            CultureInfo.InvariantCulture,
            NonLocalizableStrings.ConverterMessage, ConverterName, ex.Message);
        throw ex is InvalidCrcException ? new InvalidCrcException(message, ex) : new ConverterException(message, ex);

      }
      catch (Exception ex)
      {
        throw new ConverterException(
          string.Format(
            CultureInfo.InvariantCulture,
            NonLocalizableStrings.UnexpectedError, ConverterName, ex.Message), ex);
      }
    }

    #endregion Converting

    #region Static Utility Methods

    /// <summary>
    /// Creates a case file from the specified episodes.
    /// </summary>
    /// <param name="episodes">The episodes.</param>
    /// <returns>The created case file.</returns>
    public static ILNCaseFile CreateCaseFile(IEnumerable episodes)
    {
      if (episodes == null)
      {
        throw new ArgumentNullException("episodes");
      }
      ILNCaseFile caseFile = new CaseFileClass();
      // Cast throws InvalidCastException when an element is not an IDeviceEpisode. An empty
      // sequence still yields a saved case file with no episodes.
      foreach (var episode in episodes.Cast<IDeviceEpisode>())
      {
        caseFile.DeviceEpisodes.Add(episode);
      }
      UpdateCaseFile(caseFile);
      return caseFile;
    }

    public static void UpdateCaseFile(ILNCaseFile caseFile)
    {
      if (caseFile == null)
      {
        throw new ArgumentNullException("caseFile");
      }
      // The accessor is disposed by the using block even if Load or Save throws. Save runs only
      // after the case file has been loaded into the accessor.
      using (var caseAccessService = new DisposableCom<ICaseAccessor>(LicensedComHelper.CreateInstance<ICaseAccessor>(
        typeof(CaseAccessorClass).GUID, "<CASE_ACCESSOR_LICENSE_KEY>")))
      {
        caseAccessService.Value.Load(caseFile);
        caseAccessService.Value.Save();
      }
    }


    /// <summary>
    /// Creates a case file from the specified device epsiode.
    /// </summary>
    /// <param name="episode">The device episode.</param>
    public static ILNCaseFile CreateCaseFile(IDeviceEpisode episode)
    {
      if (episode == null)
      {
        throw new ArgumentNullException("episode");
      }
      var collection = new List<IDeviceEpisode>();
      collection.Add(episode);
      return CreateCaseFile(collection);
    }
    #endregion Utility Methods

    #region Working With Directories

    protected virtual void ProcessDirectory(DirectoryInfo directory)
    {
      // Files are processed in the order GetFiles returns them, which is not guaranteed to be
      // sorted. The first exception stops the remaining files, and only top-level files are
      // visited.
      foreach (FileInfo fileInfo in directory.GetFiles())
      {
        ProcessFile(fileInfo);
      }
    }
    #endregion
    #region Message Reporting

    protected void PostMessage(MessageLevel level, string text)
    {
      var unifiedMessage = String.Format(CultureInfo.InvariantCulture, 
        NonLocalizableStrings.ConverterMessage, 
        ConverterName, 
        text);
      _messageHandler.HandleMessage(level, unifiedMessage);
    }
    #endregion Message Reporting

    /// <summary>
    /// Util function for converting sample data to time.
    /// </summary>
    /// <param name="sampleNum">The sample number.</param>
    /// <param name="sampleRate">The sample rate.</param>
    /// <returns>The time corresponding to the sample number.</returns>
    protected TimeSpan TimeFromSampleNum(long sampleNum, long sampleRate)                             
    {
      // Example: sample 2500 at 500 samples per second gives 5 s. TimeSpan.FromSeconds rounds to
      // whole milliseconds, so sample 1 at 3000 per second gives zero. A zero rate makes the
      // quotient infinite or NaN, and FromSeconds then throws.
      double seconds = (double)sampleNum / (double)sampleRate;
      return TimeSpan.FromSeconds(seconds);
    }

    protected string ConverterName
    {
      get
      {

        // Computed once and then cached: the AssemblyTitle of the derived converter's assembly, or
        // the assembly's simple name when it has no title.
        if (_converterName == null)
        {
          var assembly = GetType().Assembly;
          var titles = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
          _converterName = (titles.Length == 0) ? assembly.GetName().Name : ((AssemblyTitleAttribute)titles[0]).Title;
        }
        return _converterName;
      }
    }

    protected string ConverterVersion
    {
      get
      {
        // Read on every access. It gives the version of the derived converter's assembly, not of
        // this base assembly.
        return GetType().Assembly.GetName().Version.ToString();
      }
    }
  }
}
