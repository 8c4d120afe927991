/*
 * Accumulates the cardiac MI summary one database record at a time. Complete records go to a
 * single CardiacMIFlowEntity, which also receives both OutcomeFlowEntity instances and decides
 * what to add to each. Incomplete records are wrapped and kept in a list, and the flow entity is
 * told so it can count them. The accessors return the live objects, so they should be read only
 * after all records have been added.
 */
using System.Collections.Generic;
using System.Data;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
    /// <summary>
    /// Cardiac MI report data class for Flow and Outcomes table.
    /// This class does not have information regarding Reperfusion Delay detail.
    /// Reperfusion Delay details will be acquired using DataRecord object provided
    /// in AddCompleteEntity/AddIncompleteEntity.
    /// </summary>
    public class CardiacMyocardialInfarctionReportData : SummaryReportData, ICardiacMyocardialInfarctionReportData
    {
        /// <summary>
        /// Created once per report and shared with the flow entity on every complete record, so its
        /// counts build up across calls.
        /// </summary>
        private readonly OutcomeFlowEntity _outcomeFlowEntityCurrent;
        /// <summary>
        /// Filled the same way as the current-therapy entity, but exposed as the other-therapy
        /// outcome.
        /// </summary>
        private readonly OutcomeFlowEntity _outcomeFlowEntityOther;
        private readonly CardiacMIFlowEntity _dataFlowEntity;
        private readonly IList<ICardiacMyocardIncompleteEntity> _incompleteEnities = new List<ICardiacMyocardIncompleteEntity>();

        public CardiacMyocardialInfarctionReportData(ICaseFilter caseFilter, string organizationName, string databaseName,
            int populationServed, int totalDatabaseCaseCount, int selectedCaseCount, int needsAssistanceCaseCount, 
            CaseStorageType caseStorageType, ISelectionItemEntity selectionItemEntity, CardiacSTElevation cardiacStElevation)
            :base(caseFilter, organizationName, databaseName, totalDatabaseCaseCount, selectedCaseCount, needsAssistanceCaseCount)
        {
            // Population, storage type, selection item and ST elevation go only to the flow
            // entity, and ST elevation is also kept for STElevation.
            _dataFlowEntity = new CardiacMIFlowEntity(populationServed, caseStorageType, selectionItemEntity, cardiacStElevation);
            _outcomeFlowEntityCurrent = new OutcomeFlowEntity();
            _outcomeFlowEntityOther = new OutcomeFlowEntity();

            STElevation = cardiacStElevation;
        }

        /// <summary>
        /// Nothing is stored here; the flow entity and the two outcome entities hold all the
        /// statistics from complete records.
        /// </summary>
        public void AddCompleteEntity(IDataRecord dataRecord)
        {
            _dataFlowEntity.AddCompleteData(dataRecord, _outcomeFlowEntityCurrent, _outcomeFlowEntityOther);
        }

        /// <summary>
        /// Each call both stores a wrapper for the detail list and updates the flow entity, so the
        /// list length and the flow entity's incomplete tally grow together.
        /// </summary>
        public void AddIncompleteEntity(IDataRecord dataRecord)
        {
            _incompleteEnities.Add(new CardiacMyocardIncompleteEntity(dataRecord));
            _dataFlowEntity.AddIncompleteData();
        }

        public ICardiacMyocardFlowEntity DataFlowDetails { get { return _dataFlowEntity; } }
        /// <summary>
        /// Returns the list itself, so later AddIncompleteEntity calls show up through an
        /// enumeration the caller already holds.
        /// </summary>
        public IEnumerable<ICardiacMyocardIncompleteEntity> IncompleteDetails { get { return _incompleteEnities; } }
        public IOutcomeFlowEntity CurrentTherapyOutcomeDetails { get { return _outcomeFlowEntityCurrent; } }
        public IOutcomeFlowEntity OtherTherapyOutcomeDetails { get { return _outcomeFlowEntityOther; } }
        public CardiacSTElevation STElevation { get; private set; }
    }
}
