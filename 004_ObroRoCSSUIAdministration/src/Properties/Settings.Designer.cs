using System.CodeDom.Compiler;

namespace ObroRo.CSS.UI.Administration.Properties
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        #region fields

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        #endregion
        #region properties

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        #endregion
    }
}
