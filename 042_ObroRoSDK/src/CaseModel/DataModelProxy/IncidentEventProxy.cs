/*
 * Exposes an incident event entity through the SDK's IIncidentEvent interface. Type, time and
 * label are read from the entity on every access, and the type is converted with ToImportedType.
 */
using ObroRo.SDK.CaseModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal class IncidentEventProxy : SdkEntityProxy<IIncidentEventEntity>, IIncidentEvent
    {
        public IncidentEventProxy(ISdkEntity parent, IIncidentEventEntity entity) : base(parent, entity) { }

        /// <summary>
        /// Returns exactly the text of Label, so both show the entity's GetLabel result.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }

        #region IIncidentEvent Members

        public SdkEventType Type
        {
            get { return Entity.Type.ToImportedType(); }
        }

        public System.DateTime DateTime
        {
            get { return Entity.DateTime; }
        }

        public string Label
        {
            get { return Entity.GetLabel(); }
        }

        #endregion
    }
}
