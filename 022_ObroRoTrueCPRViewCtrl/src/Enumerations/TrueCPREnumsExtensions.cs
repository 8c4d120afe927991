/*
 * Maps each CompressionRateScale value to its localized caption from the resources.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.TrueCPRViewCtrl.Enumerations
{
    public static class TrueCPREnumsExtensions
    {
        public static string ToLocalizedString(this CompressionRateScale scale)
        {
            switch (scale)
            {
                case CompressionRateScale.RateScale0to200cpm:
                    return Properties.Resources.CompressionRateScale0to200;

                case CompressionRateScale.RateScale50to150cpm:
                    return Properties.Resources.CompressionRateScale50to150;

                default:
                    // ContextMenuProvider calls this for every enum value, so a value without a
                    // case here makes its static initialization fail.
                    throw new System.ArgumentException("scale");
            }
        }

    }
}
