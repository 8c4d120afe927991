/*
 * Exposes the product's temporary folder path, taken from PathValues.ProductTempFolder at
 * construction.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.TempFileStorageSettings.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.TempFileStorageSettings
{
    /// <summary>
    /// Represents <c> Temporary File Storage </c> values.
    /// </summary>
    internal class TemporaryFileStorageSettings : SettingsBag, ITemporaryFileStorageSettings
    {
        internal TemporaryFileStorageSettings(SettingsBag owner, RootKeys rootKey, string branch)
            : base(owner, rootKey, branch)
        {
            // TempDir is set only here and no stored setting backs it, so it keeps the path read
            // at construction.
            TempDir = PathValues.ProductTempFolder;
        }

        public string TempDir { get; private set; }
    }
}
