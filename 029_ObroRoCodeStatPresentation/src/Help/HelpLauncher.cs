using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using WinForms = System.Windows.Forms;

namespace ObroRo.Common.Help
{
    /// <summary>
    /// Opens the help file named in the configuration (FeatureInfo.HelpFilePath) at a topic.
    /// </summary>
    public static class HelpLauncher
    {
        public static void ShowHelp(HelpTopic topic)
        {
            var helpFilePath = ApplicationWideServices
                .Lookup<IConfigurationService>()
                .Configuration
                .FeatureSpecificSettings
                .FeatureInfo
                .HelpFilePath;

            WinForms.Help.ShowHelp(null, helpFilePath, WinForms.HelpNavigator.KeywordIndex, topic.ToString());
        }
    }
}
