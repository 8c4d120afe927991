/*
 * Presents an event vital-sign entity as an SDK IVitalSign, passing each value straight from the
 * entity with no caching; only the type is converted, through ToImportedType.
 */
using ObroRo.SDK.CaseModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal class VitalSignProxy : SdkEntityProxy<IEventVitalEntity>, IVitalSign 
    {
        public VitalSignProxy(ISdkEntity parent, IEventVitalEntity entity)
            : base(parent, entity) { }

        /// <summary>
        /// Joins the SDK type name and the entity's formatted text with " = ", so validity and raw
        /// value are not shown.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} = {1}", Type, FormattedValue);
        }

        #region IVitalSign Members

        public SdkEventValue Type
        {
            get { return Entity.Type.ToImportedType(); }
        }

        public short RawValue
        {
            get { return Entity.RawValue; }
        }

        public double ValueInConfiguredUnits
        {
            get { return Entity.ValueInConfiguredUnits; }
        }

        public string FormattedValue
        {
            get { return Entity.GetFormattedVital(); }
        }

        public bool IsValid
        {
            get { return Entity.IsValid; }
        }
        #endregion
    }
}
