/*
 * Supplies fallback standard services: an unknown application name, the trademark text, an unknown
 * application context and empty values for the remaining string settings.
 */
using ObroRo.LifeNetSettings.Abstract;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Implementation
{
    public class DefaultServices : StandardServicesImplementation
    {
        #region Constructors

        public DefaultServices()
            : base(
                NonLocalizableStrings.AppNameUnknown
                , string.Empty
                , string.Empty
                , string.Empty
                , LocalizableStrings.TrademarksString
                , string.Empty
                , ApplicationContext.Unknown)
        {
        }

        #endregion
    }
}
