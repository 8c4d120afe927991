/*
 * Gives FeatureKeyParser serial and key pairs it must refuse and checks that the result reports
 * the key as neither valid nor expired and turns on none of the listed traits.
 */
using Common.FeatureKey;
using Common.FeatureKey.Abstract;
using Xunit;

namespace ObroRo.Tests
{
    public class FeatureKeyTests
    {
        private static readonly TraitTypeEnum[] KeyTraits =
        {
            TraitTypeEnum.DeviceTrueCpr, TraitTypeEnum.DeviceLp12, TraitTypeEnum.DeviceLp15, TraitTypeEnum.ReportsSystem,
            TraitTypeEnum.Import, TraitTypeEnum.ExporterPDF, TraitTypeEnum.AddOnLifenetCaseViewApp, TraitTypeEnum.Sdk,
            TraitTypeEnum.SdkCprStatistics, TraitTypeEnum.SdkExtended, TraitTypeEnum.DisplayRecoilData,
            TraitTypeEnum.Events, TraitTypeEnum.EnableCPRAddInFeature, // names with no key bit
        };

        [Theory]
        [InlineData("demo", "demo")]                          // the settings' default
        [InlineData("LP123456", "FFFF-FFFF-FFFF-FFFF")]        // wrong length
        [InlineData("LP123456", "FFFF-FFFF-FFFF-FFFF-0000")]   // CRC that doesn't match the serial
        [InlineData("", "FFFF-FFFF-FFFF-FFFF-0000")]           // no serial
        public void InvalidKeyIsRefusedAndTurnsNoTraitOn(string serial, string key)
        {
            IFeatureKeyInfo info = new FeatureKeyParser().Parse(serial, key);

            // Validity and expiry are asked through IsEnabled like any trait, so a refused key
            // must answer false to both.
            Assert.False(info.IsEnabled(TraitTypeEnum.SpecialIsKeyValid));
            Assert.False(info.IsEnabled(TraitTypeEnum.SpecialIsKeyExpired));
            foreach (var trait in KeyTraits)
            {
                // The trait's name is the failure message, so a failing case names the trait it
                // turned on.
                Assert.False(info.IsEnabled(trait), trait.ToString());
            }
        }
    }
}
