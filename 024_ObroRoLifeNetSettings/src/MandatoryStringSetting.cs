/*
 * Defines a string setting that refuses a null or empty value passed to SetNonDirtyValue and
 * reports the missing key and its location.
 */
using ObroRo.LifeNetSettings.ConfigurationBag;
using System.Configuration;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings
{
    /// <summary>
    /// Mandatory string value can't be set to null or empty value
    /// </summary>
    internal class MandatoryStringSetting : StringSetting
    {
        public MandatoryStringSetting(SettingsBag ownerEntity, string key, string defaultValue, bool isEncrypted = false)
            : base(ownerEntity, key, defaultValue, isEncrypted)
        {
        }

        public override void SetNonDirtyValue(object value)
        {
            // A value that is not a string also becomes null through the as cast and is rejected;
            // the message joins the root key's string form directly to the branch.
            var strVal = value as string;
            if (string.IsNullOrEmpty(strVal))
            {
                throw new ConfigurationErrorsException(string.Format(Resources.LocalizableStrings.ErrorRequiredKeyIsMissed, Key, OwnerEntity.RootKey.ToStringRepresentation() + OwnerEntity.RegistryBranch));
            }

            base.SetNonDirtyValue(value);
        }
    }
}
