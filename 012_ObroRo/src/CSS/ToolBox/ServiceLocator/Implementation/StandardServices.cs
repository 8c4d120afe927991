using System;
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Implementation
{
  /// <summary>
  /// This class is intended to register standard set of application-wide services.
  /// </summary>
  [Guid("D05CDAFC-70CD-4997-ACCF-BD3D6F0D980C")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  [ComDefaultInterface(typeof(IServiceRegistrator))]
  [ProgId("RS10v1ToolBox.StandardDtExpressServices")]
  public class StandardDtExpressServices : StandardServicesImplementation
  {
    /// <summary>
    /// Used for the DTExpress and DevComm contexts; the context is passed through so configuration
    /// loads for the caller's own context. The material number feeds UdiNumber, which joins it with
    /// the configured product version; an empty resource string yields no UDI.
    /// </summary>
    public StandardDtExpressServices(
      string applicationName,
      string applicationDescription,
      LifeNetSettings.Abstract.ApplicationContext applicationContext)

      : base(applicationName,
             Resources.LocalizableStrings.PartNumberDTExpress,
             Resources.LocalizableStrings.MaterialNumberDTExpress,
             Resources.LocalizableStrings.CopyrightStringDTExpress,
             Resources.LocalizableStrings.TrademarksString,
             applicationDescription,
             applicationContext)
    {      
    }
  }

  /// <summary>
  /// This class is intended to register standard set of application-wide services.
  /// </summary>
  [Guid("F5CD7587-9FF3-4A73-98EF-2A09703515D8")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  [ComDefaultInterface(typeof(IServiceRegistrator))]
  [ProgId("RS10v1ToolBox.StandardCodeStatServices")]
  public class StandardCodeStatServices : StandardServicesImplementation
  {
    public StandardCodeStatServices(
      string applicationName,
      string applicationDescription,
      LifeNetSettings.Abstract.ApplicationContext applicationContext)

      : base(applicationName,
             Resources.LocalizableStrings.PartNumberCodeStat,
             Resources.LocalizableStrings.MaterialNumberCodeStat,
             Resources.LocalizableStrings.CopyrightStringCodeStatSdk,
             Resources.LocalizableStrings.TrademarksString,
             applicationDescription,
             applicationContext)
    {
    }
  }

  /// <summary>
  /// This class is intended to register standard set of application-wide services.
  /// </summary>
  [Guid("862D27BD-BE77-4E96-9F17-AADDB1D9A0BC")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  [ComDefaultInterface(typeof(IServiceRegistrator))]
  [ProgId("RS10v1ToolBox.StandardSdkServices")]
  public class StandardSdkServices : StandardServicesImplementation
  {
    /// <summary>
    /// The context is fixed to Sdk rather than taken from the caller, so configuration and the
    /// CodeStatReviewer launch argument always use Sdk.
    /// </summary>
    public StandardSdkServices(
      string applicationName,
      string applicationDescription)

      : base(applicationName,
             Resources.LocalizableStrings.PartNumberSdk,
             Resources.LocalizableStrings.MaterialNumberSdk,
             Resources.LocalizableStrings.CopyrightStringCodeStatSdk,
             Resources.LocalizableStrings.TrademarksString,
             applicationDescription,
             LifeNetSettings.Abstract.ApplicationContext.Sdk)
    {
    }
  }
}
