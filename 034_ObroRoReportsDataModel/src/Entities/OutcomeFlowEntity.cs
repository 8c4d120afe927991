using System.Data;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Helpers;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// Entity class to store data for survival after CPR therapy out come.
    /// Its ststistics will be calculated once all raw data is stored in it.
    /// This class is used by CardiacMIFlowEntity (2 times atleast).
    /// </summary>
    internal class OutcomeFlowEntity : IOutcomeFlowEntity
    {
        /// <summary>
        /// The discharged-alive and expired-in-hospital counts are read against the parent count.
        /// The one-year counts are read against the discharged-alive count.
        /// </summary>
        private uint _dischargedAliveCount;
        private uint _aliveOneYearCount;
        private uint _countOfParent;
        private uint _expiredInHospital;
        private uint _expiredWithinOneYear;

        /// <summary>
        /// Method to add data to the Entity object.
        /// If the dataRecord object does not have data that is necessary to calculate
        /// statistics then it will be discarded.
        /// </summary>
        /// <param name="itemCountInParentNode">Item count of the parent node, used as the base for the in-hospital percentages.</param>
        /// <param name="dataRecord">Data record from SQL query.</param>
        /// <returns>True if necessary information was available to calculate statistics and the data record was used
        /// Otherwise it will return false.</returns>
        public bool AddCompleteData(uint itemCountInParentNode, IDataRecord dataRecord)
        {
            // Overwritten on every call, including calls that return false. The last parent count
            // passed in is therefore the base for both in-hospital percentages.
            _countOfParent = itemCountInParentNode;

            // A null field falls back to Unspecified, so records with a missing value are
            // discarded along with those that do not apply.
            var survivedToDischarge = DataFieldHelper.GetNullableDataField<OutcomeSurvivedToDischarge>(dataRecord["SurvivedToDischarge"], OutcomeSurvivedToDischarge.Unspecified);
            if(survivedToDischarge == OutcomeSurvivedToDischarge.Unspecified || survivedToDischarge == OutcomeSurvivedToDischarge.Unknown)
            {
                return false;
            }

            if(survivedToDischarge == OutcomeSurvivedToDischarge.Yes)
            {
                _dischargedAliveCount++;
            }
            else
            {
                _expiredInHospital++;
            }

            var survivedToOneYear = DataFieldHelper.GetNullableDataField<OutcomeSurvivedToOneYear>(dataRecord["SurvivedToOneYear"], OutcomeSurvivedToOneYear.Unspecified);
            // A false return here does not mean nothing was counted. A death in hospital has
            // already been added to _expiredInHospital. A discharge with an unknown one-year
            // outcome has already been added to _dischargedAliveCount.
            if( survivedToOneYear == OutcomeSurvivedToOneYear.Unspecified ||
                survivedToOneYear == OutcomeSurvivedToOneYear.Unknown ||
                survivedToDischarge == OutcomeSurvivedToDischarge.No)
            {
                return false;
            }

            if(survivedToOneYear == OutcomeSurvivedToOneYear.Yes)
            {
                _aliveOneYearCount++;
            }
            else
            {
                _expiredWithinOneYear++;
            }

            return true;
        }

        /// <summary>
        /// Example: 3 in-hospital deaths with a parent count of 20 gives 15%. The one-year figures
        /// use discharged alive as their base, so 2 deaths within a year out of 10 discharged gives
        /// 20%.
        /// </summary>
        public string ExpiredInHospital { get { return OutputFormatHelper.GetPercentString(_expiredInHospital, _countOfParent); } }
        public string ExpiredOneYear { get { return OutputFormatHelper.GetPercentString(_expiredWithinOneYear, _dischargedAliveCount); } }
        public string DischargedAlive { get { return OutputFormatHelper.GetPercentString(_dischargedAliveCount, _countOfParent); } }
        public string AliveOneYear { get { return OutputFormatHelper.GetPercentString(_aliveOneYearCount, _dischargedAliveCount); } }
    }
}
