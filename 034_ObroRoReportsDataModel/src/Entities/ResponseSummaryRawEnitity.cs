/*
 * Builds one read-only response summary from a single data record. The constructor reads each
 * column once and copies it into a property with a private setter, so the values cannot change
 * after that. Columns that may be missing go through DataFieldHelper, and each call is given a
 * fallback suited to the property type.
 */
using System;
using System.Data;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
    public class ResponseSummaryRawEnitity : IResponseSummaryRawEntity
    {
        #region Constructors

        #region Constructor Overload #1

        public ResponseSummaryRawEnitity(IDataRecord dataRecord)
        {
            // The direct cast needs CaseID to hold a non-null Int32, so a DBNull or any other type
            // throws InvalidCastException. Every other column is read more leniently.
            CaseId              = (Int32)dataRecord["CaseID"];
            // The as cast yields null rather than throwing when the column is DBNull or is not a
            // string. VehicleId below behaves the same way.
            IncidentId          = dataRecord["IncidentId"] as String;
            ResponderType       = DataFieldHelper.GetNullableDataField(dataRecord["ResponderType"], String.Empty);
            ResponderNumber     = DataFieldHelper.GetNullableDataField(dataRecord["ResponderNumber"], default(Int32));
            CallReceipt         = DataFieldHelper.GetNullableDataField(dataRecord["CallReceipt"], default(DateTime?));
            ArriveScene         = DataFieldHelper.GetNullableDataField(dataRecord["ArriveScene"], default(DateTime?));
            // The column is named Dispatch, not VehicleDispatch, so renaming the property does not
            // change what is read.
            VehicleDispatch     = DataFieldHelper.GetNullableDataField(dataRecord["Dispatch"], default(DateTime?));
            DepartScene         = DataFieldHelper.GetNullableDataField(dataRecord["DepartScene"], default(DateTime?));
            ArriveDestination   = DataFieldHelper.GetNullableDataField(dataRecord["ArriveDestination"], default(DateTime?));
            VehicleId           = dataRecord["VehicleId"] as String;
        }

        #endregion

        #endregion

        #region IResponsesSummaryRawEntity members

        #region Implementation of IResponsesSummaryRawEntity

        public String IncidentId
        {
            get; private set;
        }

        public String ResponderType
        {
            get; private set;
        }

        public DateTime? CallReceipt
        {
            get; private set; 
        }

        public DateTime? ArriveScene
        {
            get; private set;
        }

        public DateTime? VehicleDispatch
        {
            get; private set;
        }

        public DateTime? DepartScene
        {
            get; private set;
        }

        public DateTime? ArriveDestination
        {
            get; private set;
        }

        public Int32 ResponderNumber
        {
            get; private set;
        }

        public String VehicleId
        {
            get; private set;
        }

        /// <summary>
        /// This is the only property that is never null or defaulted, because its constructor read
        /// throws instead.
        /// </summary>
        public Int32 CaseId
        {
            get; private set;
        }
        #endregion

        #endregion
    }
}
