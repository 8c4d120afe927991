using Common.FeatureKey.Abstract;

namespace ObroRo.CSS.ToolBox.ColorConfig
{
    /// <summary>
    /// Feature-key traits that decide which colour editors are offered.
    /// </summary>
    public static class LifenetInterfaceDefsExtensions
    {
        /// <summary>The impedance lead is edited only where impedance viewing is licensed.</summary>
        public const int LeadTypeImpedanceFlag = (int)TraitTypeEnum.ImpedanceViewing;

        /// <summary>The recoil indicator of the CPR trend display is edited only where recoil data display is licensed.</summary>
        public const int LeadTypeCpro_EnableTrendDisplay = (int)TraitTypeEnum.DisplayRecoilData;
    }
}
