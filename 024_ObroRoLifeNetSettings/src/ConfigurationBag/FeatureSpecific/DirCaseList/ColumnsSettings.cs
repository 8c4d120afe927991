/*
 * Stores the widths of the case list columns, one integer per column, with defaults from a static
 * table. The constructor builds a small nested settings bag for each table row, and each of those
 * holds a single DWORD value named after its column under the shared location. GetColumnWidth and
 * SetColumnWidth find a column by enum value, and Reload and Save forward to every column bag.
 */
using System.Collections.Generic;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList
{
    internal class ColumnsSettings : SettingsBag, IColumnSetting
    {
        /// <summary>
        /// Capacity comes from the defaults table, eleven rows, because exactly one column bag is
        /// built per row.
        /// </summary>
        private readonly List<ColumnSettings> _columnsSettings = new List<ColumnSettings>(ColumnSettingsDefaults.Length);

        private static class ColumnSettingsWidthDefaults
        {
            /// <summary>
            /// Edit, Attachment, Export, Print and AutoComplete default to 31, and the six other
            /// columns to 120, so on first use the first group takes 155 in total and the second
            /// 720.
            /// </summary>
            public const int EditWidth = 31;
            public const int AttachmentWidth = 31;
            public const int ExportWidth = 31;
            public const int PrintWidth = 31;
            public const int AutoCompleteWidth = 31;
            public const int LastNameWidth = 120;
            public const int PatientIdWidth = 120;
            public const int IncidentIdWidth = 120;
            public const int PowerOnWidth = 120;
            public const int DeviceTypeWidth = 120;
            public const int DeviceIdWidth = 120;
        }

        /// <summary>
        /// Only columns listed here get a bag; a ColumnsEnum value left out makes GetColumnWidth
        /// throw and SetColumnWidth do nothing.
        /// </summary>
        private static readonly ColumnSettingsDefault[] ColumnSettingsDefaults =
        {
            new ColumnSettingsDefault { Column = ColumnsEnum.Edit, Width = ColumnSettingsWidthDefaults.EditWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.Export, Width = ColumnSettingsWidthDefaults.ExportWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.Print, Width = ColumnSettingsWidthDefaults.PrintWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.AutoComplete, Width = ColumnSettingsWidthDefaults.AutoCompleteWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.Attachment, Width = ColumnSettingsWidthDefaults.AttachmentWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.LastName, Width = ColumnSettingsWidthDefaults.LastNameWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.PatientId, Width = ColumnSettingsWidthDefaults.PatientIdWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.IncidentId, Width = ColumnSettingsWidthDefaults.IncidentIdWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.PowerOn, Width = ColumnSettingsWidthDefaults.PowerOnWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.DeviceType, Width = ColumnSettingsWidthDefaults.DeviceTypeWidth},
            new ColumnSettingsDefault { Column = ColumnsEnum.DeviceId, Width = ColumnSettingsWidthDefaults.DeviceIdWidth}
        };

        private struct ColumnSettingsDefault
        {
            public ColumnsEnum Column;
            public int Width;
        }

        private class ColumnSettings : SettingsBag
        {
            private readonly DWordSetting _width;

            internal ColumnSettings(SettingsBag owner, ColumnSettingsDefault columnSettingsDefault, RootKeys rootKey, string location)
                : base(owner, rootKey, location)
            {
                ColumnType = columnSettingsDefault.Column;

                // The value name is the column's enum name, so the LastName column is stored as
                // value LastName with a default of 120. Because all columns share one location,
                // these names are what keep them apart.
                AddSettingToBag(_width = new DWordSetting(this, ColumnType.ToString(), columnSettingsDefault.Width));
            }

            public int Width { get { return _width.DWordValue; } set { _width.Value = value; } }
            public ColumnsEnum ColumnType { get; private set; }
        }

        internal ColumnsSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Every column bag gets this bag's location, not a sub-branch per column.
            _columnsSettings.AddRange(ColumnSettingsDefaults.Select(columnSettingDefault => new ColumnSettings(this, columnSettingDefault, rootKey, location)));
        }

        public int GetColumnWidth(ColumnsEnum column)
        {
            var columnSettings = _columnsSettings.FirstOrDefault(item => item.ColumnType == column);
            if (columnSettings == null)
            {
                // An unknown column is treated as a configuration error rather than answered with
                // a default width.
                throw new System.Configuration.ConfigurationErrorsException();
            }
            return columnSettings.Width;
        }

        public void SetColumnWidth(ColumnsEnum column, int width)
        {
            var columnSettings = _columnsSettings.FirstOrDefault(item => item.ColumnType == column);
            // Setting the width of a column that is not in the table is ignored without an error,
            // unlike reading it.
            if (columnSettings != null)
            {
                columnSettings.Width = width;
            }
        }

        public override void Reload()
        {
            _columnsSettings.ForEach(item => item.Reload());
        }

        public override void Save()
        {
            _columnsSettings.ForEach(item => item.Save());
        }
    }
}
