/*
 * Read-only SDK view of a location info entity. Each property reads the entity at call time, so it
 * reflects later changes to it. The transmission time and location type are converted to SDK types
 * with ToImportedType.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal class LocationInfoProxy : SdkEntityProxy<ILocationInfoEntity>, ILocationInfo
    {
        public LocationInfoProxy(ISdkEntity parent, ILocationInfoEntity entity)
            : base(parent, entity)
        {
        }

        public SdkComNullableDateTime TransmissionTime
        {
            get { return Entity.TransmissionTime.ToImportedType(); }
        }

        public string MACAddress
        {
            get { return Entity.MACAddress; }
        }

        public string Description
        {
            get { return Entity.Description; }
        }

        public SdkLocationType Type
        {
            get { return Entity.Type.ToImportedType(); }
        }

        public bool IsFilled
        {
            get { return Entity.IsFilled; }
        }
    }
}
