/*
 * Extends a patient proxy so that birth date and age can be written. Reads go through the base
 * proxy and writes go to the entity.
 */
namespace ObroRo.SDK.Extended.CaseModel.DataModelProxy {
    #region

    using System;

    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Utils;
    using ObroRo.SDK.CaseModel.DataModelProxy;
    using ObroRo.SDK.Types;
    using ObroRo.SDK.Utils;

    #endregion

    internal class PatientProxyEx : PatientProxy, IPatientEx {

        #region `ctors

        public PatientProxyEx(PatientProxy proxy) : base(proxy.Parent, proxy.GetDalEntity<IPatientEntity>()) { }

        #endregion


        public SdkComNullableDateTime BirthDate {
            get { return base.BirthDate; }
            set {
                // Converts the SDK nullable date to DateTime? and then to the data model's
                // ComNullableDateTime before storing it.
                Entity.BirthDate = (ComNullableDateTime)(DateTime?)value;
            }
        }

        public SdkPatientAge Age {
            get {
                return base.Age;
            }
            set {
                // Writes the entity's CustomAge after converting the SDK age to the data-model
                // type.
                Entity.CustomAge = value.ToOriginalType();
            }
        }
    }
}
