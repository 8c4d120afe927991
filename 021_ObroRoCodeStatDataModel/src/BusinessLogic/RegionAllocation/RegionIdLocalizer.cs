/*
 * Adapts RegionId to the generic Localizer base by delegating to the RegionIdExtensions mapping.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation
{
    public sealed class RegionIdLocalizer : Localizer<RegionId>
    {
        /// <summary>
        /// Inherits that mapping's rules: Undefined yields an empty string, and unknown values
        /// throw.
        /// </summary>
        public override String ToLocalizedString(RegionId value)
        {
            return value.ToLocalizedString();
        }
    }
}
