/*
 * COM entry point that picks a product-specific service set from the application context and
 * registers it application-wide; a string overload lets COM callers name the context as text.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Implementation
{
  using LifeNetSettings.Abstract;
  using Abstract;

  [ProgId("RS10v1ToolBox.StandardServiceComRegistrator")]
  [Guid("6EE9F6A9-9F85-4CA7-994F-BA22DE5358F5")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class StandardServiceComRegistrator : IStandardServicesComRegistrator
  {
    /// <summary>
    /// Registers the specified services. Determines type of the services to register based
    /// on the application context.
    /// </summary>
    /// <param name="applicationName">Name of the application.</param>
    /// <param name="applicationDescription">Application description</param>
    /// <param name="applicationContext">Application context</param>
    public void RegisterApplicationWideServices(string applicationName, string applicationDescription, ApplicationContext applicationContext)
    {
      // DTExpress and DevComm share the DTExpress strings, four contexts share the CodeStat
      // strings, and any other context falls through to the base class.
      switch (applicationContext)
      {
        case ApplicationContext.DTExpress:
        case ApplicationContext.DevComm:
          
          var dtExpressStandardServices = new StandardDtExpressServices(applicationName, applicationDescription, applicationContext);
          // RegisterAll registers the new instance as every standard service interface in
          // ApplicationWideServices.
          dtExpressStandardServices.RegisterAll();
          break;

        case ApplicationContext.CodeStat:
        case ApplicationContext.CaseViewApp:
        case ApplicationContext.ImportingService:
        case ApplicationContext.DatabaseUtilities:

          var codeStatSpecificStandardServices = new StandardCodeStatServices(applicationName, applicationDescription, applicationContext);
          codeStatSpecificStandardServices.RegisterAll();
          break;

        case ApplicationContext.Sdk:

          // The Sdk set takes no context argument; its constructor always uses
          // ApplicationContext.Sdk.
          var sdkStandardServices = new StandardSdkServices(applicationName, applicationDescription);
          sdkStandardServices.RegisterAll();
          break;

        default:

          var unknownStandardServices = new StandardServicesImplementation(
              applicationName,
              Resources.NonLocalizableStrings.PartNumberUnknown,
              string.Empty,
              Resources.NonLocalizableStrings.CopyrightsUnknown,
              Resources.NonLocalizableStrings.TradeMarkUnknown,
              applicationDescription,
              applicationContext);

          unknownStandardServices.RegisterAll();
          break;
      }
    }

    /// <summary>
    /// COM friendly version of previous method: allows specifying application context in form of string.
    /// </summary>
    /// <param name="applicationName"></param>
    /// <param name="applicationDescription"></param>
    /// <param name="applContext"></param>
    public void RegisterApplicationWideServices(string applicationName, string applicationDescription, string applContext)
    {
        // Enum.Parse is case-sensitive here and throws on null or unknown names; a numeric string
        // such as "99" parses to an undefined value and lands in the default branch.
        var context = (ApplicationContext)Enum.Parse(typeof(ApplicationContext), applContext);
        this.RegisterApplicationWideServices(applicationName, applicationDescription, context);
    }
  }
}
