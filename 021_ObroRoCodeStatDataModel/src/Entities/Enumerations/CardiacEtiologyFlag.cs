/*
 * Choice between Cardiac and NonCardiac etiology, with Unspecified as 0 and display text from
 * CardiacEtiologyFlagLocalizer.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("6531D245-BD2A-43F3-8E64-01FFEB5114D3")]
    [ComVisible(true)]
    [Localizable(typeof(CardiacEtiologyFlagLocalizer))]
    public enum CardiacEtiologyFlag
    {
        Unspecified = 0,
        Cardiac = 1,
        NonCardiac = 2
    }
}
