using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.ConverterBase.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Globalization;

namespace ObroRo.ConverterBase
{
  /// <summary>
  /// The standard way for a converter to report a messages.
  /// </summary>
  /// <remarks>
  /// Writes messages to the application event logging service.
  /// </remarks>
  /// <seealso cref="IEventLoggingService"/>
  public class ConverterMessageHandler : IConverterMessageHandler
  {
    #region Fields

    private IEventLoggingService _loggingService;
    private readonly string _converterName;

    #endregion Fields

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ConverterMessageHandler"/> class.
    /// </summary>
    /// <param name="converterName">The converter name.</param>
    /// <exception cref="ArgumentNullException">Thrown if the converter name is not provided.</exception>
    /// <remarks>Exposed to be publicly available to the managed converters. Not creatable through COM.</remarks>
    public ConverterMessageHandler(string converterName)
    {
      // An empty name is rejected the same way as null and is reported as ArgumentNullException.
      if (string.IsNullOrEmpty(converterName))
      {
        throw new ArgumentNullException("converterName");
      }
      _converterName = converterName;
    }

    #endregion Construction

    #region Properties

    private IEventLoggingService LoggingService
    {
      // The service lookup waits until the first message and is then cached, so a handler can be
      // constructed before the logging service is registered.
      get { return _loggingService ?? (_loggingService = ApplicationWideServices.Lookup<IEventLoggingService>()); }
    }

    #endregion Properties

    #region IConverterMessageHandler Interface

    /// <summary>
    /// Handles a message, processing it according to the message level. 
    /// </summary>
    /// <param name="messageLevel">The messages level.</param>
    /// <param name="message">The message.</param>
    public void HandleMessage(MessageLevel messageLevel, string message)
    {
      // A null message is formatted as empty text. The invariant culture keeps the layout the same
      // whatever the thread culture is.
      string unifiedMessage = string.Format(
        CultureInfo.InvariantCulture, 
        NonLocalizableStrings.ConverterMessage, 
        _converterName,
        message ?? string.Empty);
      // Any level other than the four listed throws after the text has been formatted, so nothing
      // is logged for it.
      switch (messageLevel)
      {
        case MessageLevel.MSGLVL_USERINFO:
          LoggingService.EventLogger.LogTrace(unifiedMessage);
          break;
        case MessageLevel.MSGLVL_INFORMATIVE:
          LoggingService.EventLogger.LogInfo(unifiedMessage);
          break;
        case MessageLevel.MSGLVL_WARNING:
        case MessageLevel.MSGLVL_OFF:
          LoggingService.EventLogger.LogWarning(unifiedMessage);
          break;
        default:
          throw new ArgumentOutOfRangeException("messageLevel");
      }
    }

    #endregion IConverterMessageHandler Interface
  }
}
