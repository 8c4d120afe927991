/*
 * Gathers the settings of the case list view: the location of the queries file, a list of folders
 * and the column widths. The query location is registered with the bag at construction. The folder
 * list and the column settings are created and added to the bag only on first access to their
 * properties.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList
{
    internal class DirCaseListSettings : SettingsBag, IDirCaseListSettings
    {
        private readonly object _columnSettingsLocker = new object();

        private static class DirCaseListSettingsDefaults
        {
            public static readonly string QueryLocation = PathValues.ResuscitationSuiteFolderVersionMajorMinor +
                                      @"\Queries.dat";
        }

        private readonly StringSetting _queries;
        private ColumnsSettings _columnSettings;
        private Common.EnumStringList _folders;

        internal DirCaseListSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            AddSettingToBag(_queries = new StringSetting(this, RegKeyValueNames.FileName, DirCaseListSettingsDefaults.QueryLocation));
        }

        public IEnumStringList Folders
        {
            get
            {
                if (_folders == null)
                {
                    // Created without a lock on the first read, under the Folders sub-branch and
                    // with this bag's own root key.
                    AddSettingToBag(_folders = new Common.EnumStringList(this, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.Folders)));
                }
                return _folders;
            }
        }

        public string QueryLocation { get { return _queries.StringValue; } set { _queries.Value = value; } }

        public IColumnSetting ColumnSettings
        {
            get
            {
                if (_columnSettings == null)
                {
                    // Double-checked locking: the outer test avoids taking the lock once the
                    // object exists, and the inner test stops a thread that waited on the lock
                    // from building and registering a second instance.
                    lock (_columnSettingsLocker)
                    {
                        if (_columnSettings == null)
                        {
                            // Column widths always go under the current user root, whatever root
                            // key this bag was given, in the DirCaseList sub-branch.
                            AddSettingToBag(_columnSettings = new ColumnsSettings(this, RootKeys.CurrentUser,
                                                                                   RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.DirCaseList)));
                        }
                    }
                }
                return _columnSettings;
            }
        }
    }
}
