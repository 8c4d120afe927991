using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using System;
using System.Data;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities
{
    /// <summary>
    /// Settings entity.
    /// </summary>
    [Guid("F6FDEE30-A25F-4107-95BD-AD64E78F23BA")]
    [ComDefaultInterface(typeof(ISettingsEntity))]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("RS10v1CsDataModel.SettingsEntity")]
    [ComVisible(true)]
    public class SettingsEntity : RootEntity, ISettingsEntity
    {
        #region Members

        private int _populationServed;
        /// <summary>
        /// These start as empty strings, so a new entity reports "" rather than null until a caller
        /// assigns null. PopulationServed starts at 0.
        /// </summary>
        private string _siteId = string.Empty;
        private string _organization = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsEntity"/> class from an entity tree manager and a data record.
        /// </summary>
        /// <param name="entityTreeManager">Entity tree manager that manages this entity.</param>
        /// <param name="dataRecord">Data record.</param>
        public SettingsEntity(IEntityTreeManager entityTreeManager, IDataRecord dataRecord)
            : base(entityTreeManager)
        {
            // PopulationServed and Revision use direct casts, so a DBNull in either column throws
            // InvalidCastException. Only SiteID and Organization go through DataFieldHelper with
            // string.Empty as the fallback.
            _populationServed = (int)dataRecord["PopulationServed"];
            _siteId = DataFieldHelper.GetNullableDataField<string>(dataRecord["SiteID"], string.Empty);
            _organization = DataFieldHelper.GetNullableDataField<string>(dataRecord["Organization"], string.Empty);
            Revision = (byte[])dataRecord["Revision"];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsEntity"/> class from an entity tree manager.
        /// </summary>
        /// <param name="entityTreeManager">Entity tree manager that manages this entity.</param>
        public SettingsEntity(IEntityTreeManager entityTreeManager)
            : base(entityTreeManager)
        {
            // A new entity gets an empty, non-null array, so code reading Revision.Length needs no
            // null check.
            Revision = new byte[0];
        }

        #endregion

        #region ISettingsEntity Members

        /// <summary>
        ///  Gets or sets the row revision as a Byte array. Used to prevent concurrency issues.
        /// </summary>
        public byte[] Revision { get; set; }

        /// <summary>
        ///  Gets or sets the PopulationServed as an integer.
        /// </summary>
        public int PopulationServed
        {
            get { return _populationServed; }
            // Each setter goes through ChangePrimaryProperty instead of assigning the field
            // directly. Revision is a plain auto-property and bypasses it.
            set { this.ChangePrimaryProperty(ref _populationServed, value); }
        }

        /// <summary>
        ///  Gets or sets the SiteId as a string.
        /// </summary>
        public string SiteId
        {
            get { return _siteId; }
            set { ChangePrimaryProperty(ref _siteId, value); }
        }

        /// <summary>
        ///  Gets or sets the Organization as a string.
        /// </summary>
        public string Organization
        {
            get { return _organization; }
            set { ChangePrimaryProperty(ref _organization, value); }
        }

        #endregion
    }
}
