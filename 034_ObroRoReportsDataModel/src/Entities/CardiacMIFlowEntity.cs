/*
 * Tallies suspected heart-attack (MI) episodes as a staged funnel and exposes the tallies as
 * formatted strings for a report. Each AddCompleteData call walks one data record through
 * successive checks: possible MI, ST elevation, admission, confirmed MI, then intervention. At
 * each check it increments the counter for the case found and returns at the first check the
 * record fails. The ST-elevation value given to the constructor picks which ST branch continues
 * past that check and which branch count serves as a denominator. Confirmed-MI records go on to
 * one of two OutcomeFlowEntity instances, and the efforts-ceased and admitted-by-destination
 * properties read their counts from the shared AdmitionFinder.
 */
using System;
using System.Data;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Helpers;
using ObroRo.CodeStatDataModel.Utils;


namespace ObroRo.ReportsDataModel.Entities
{
    internal class CardiacMIFlowEntity : ICardiacMyocardFlowEntity, IAdmitFlowEntity, ICardiacEpisodeFlowEntity
    {
        #region Private Fields
        /// <summary>
        /// Stored as given and only formatted for output; no record changes it.
        /// </summary>
        private readonly int          _populationServedBySystem;
        /// <summary>
        /// Records whose PossibleMI is Yes; this is the denominator for both ST percentages and
        /// part of EpisodesNumberTotal.
        /// </summary>
        private          uint         _treatedAsMI;
        /// <summary>
        /// These two count every treated record with a specified ST value, whatever branch this
        /// instance follows.
        /// </summary>
        private          uint         _stElevation;
        private          uint         _noStElevation;
        private          uint         _otherCardiacEtiology;
        private          uint         _nonCardiacEtiology;
        private          uint         _confirmedMI;
        private          uint         _noTherapy;
        private          uint         _therapy;
        private          uint         _otherTherapy;
        /// <summary>
        /// Treated records that match the configured ST branch and pass the admission finder;
        /// denominator for the etiology and confirmed-MI percentages.
        /// </summary>
        private          uint         _admitted;
        private          uint         _incompleteData;
        private readonly ISelectionItemEntity _selectionItemEntity;
        /// <summary>
        /// The ST branch this instance follows: only matching records continue past the ST check,
        /// and it decides which of _stElevation or _noStElevation the properties divide by.
        /// </summary>
        private readonly CardiacSTElevation           _cardiacStElevation;
        /// <summary>
        /// Created once per instance and consulted for every record that reaches the admission
        /// check, so its counts cover this flow only.
        /// </summary>
        private readonly AdmitionFinder                _admitFinder = new AdmitionFinder();


        private readonly CaseStorageType _caseStorageType;

        #endregion

        #region Ctor

        /// <summary>
        /// IsInterventionSelected becomes true when the selection item carries any non-removable id
        /// other than None.
        /// </summary>
        public CardiacMIFlowEntity( int populationServed, CaseStorageType storageType, ISelectionItemEntity selectionItemEntity, CardiacSTElevation cardiacStElevation)
        {
            _populationServedBySystem            = populationServed;
            _cardiacStElevation                  = cardiacStElevation;
            _selectionItemEntity                 = selectionItemEntity;
            _caseStorageType                     = storageType;
            InterventionLabel                    = _selectionItemEntity.Text;
            IsInterventionSelected               = _selectionItemEntity.NonRemovableItemId != NonRemovableSelectionItemId.None;
        }

        /// <summary>
        /// Records sent here skip the funnel entirely; they only add to IncompleteData and
        /// EpisodesNumberTotal.
        /// </summary>
        internal void AddIncompleteData()
        {
            ++_incompleteData;
        }

        public void AddCompleteData(IDataRecord dataRecord, OutcomeFlowEntity outcomeFlowEntitySelected, OutcomeFlowEntity outcomeFlowEntityOther )
        {
            var bPossibleMI = DataFieldHelper.GetNullableDataField( dataRecord["PossibleMI"], CardiacPossibleMI.Unspecified );
            // A null PossibleMI reads as Unspecified, so it stops here like No and is not counted
            // anywhere.
            if( bPossibleMI != CardiacPossibleMI.Yes )
            {
                return;
            }

            ++_treatedAsMI;
            

            var recordStElevation = DataFieldHelper.GetNullableDataField( dataRecord["STElevation"], CardiacSTElevation.Unspecified );
            // A treated record with no ST value lands in neither ST counter; with 10 treated, 6
            // Yes, 3 No and 1 unspecified, the two ST percentages are 6 over 10 and 3 over 10.
            if( recordStElevation == CardiacSTElevation.Unspecified )
            {
                return;
            }

            if( recordStElevation == CardiacSTElevation.Yes )
            {
                ++_stElevation;
            }

            if( recordStElevation == CardiacSTElevation.No )
            {
                ++_noStElevation;
            }
            // Records of the other ST branch stop here, after already being counted in their ST
            // bucket.
            if( recordStElevation != _cardiacStElevation )
            {
                return;
            }

            // The storage type is passed so the finder can judge admission for this kind of case;
            // a false result stops before _admitted.
            if( false == _admitFinder.Find( _caseStorageType, dataRecord ) )
            {
                return;
            }
            ++_admitted;

            var confirmedMI = DataFieldHelper.GetNullableDataField( dataRecord["ConfirmedMI"], CardiacConfirmedMI.Unspecified );
            // An admitted record with no ConfirmedMI value counts in the admitted denominator but
            // in none of its numerators.
            if( CardiacConfirmedMI.Unspecified == confirmedMI )
            {
                return;
            }
            // Other-cardiac and non-cardiac outcomes are exclusive with confirmed MI and end
            // processing for the record.
            if( CardiacConfirmedMI.OtherCardiac == confirmedMI )
            {
                ++_otherCardiacEtiology;
                return;
            }
            if( CardiacConfirmedMI.NonCardiac == confirmedMI )
            {
                ++_nonCardiacEtiology;
                return;
            }
            if( confirmedMI == CardiacConfirmedMI.Yes )
            {
                ++_confirmedMI;
            }

            if( _confirmedMI == 0 )
            {
                return;
            }
            


            // A missing intervention type reads as None.
            var interventionType = DataFieldHelper.GetNullableDataField( dataRecord["TypeOFInterventionID"], NonRemovableSelectionItemId.None );
            // A record counts as untreated only when its type is None and the selected item's id
            // is not None; otherwise it falls through to the InterventionID comparison.
            if( _selectionItemEntity.NonRemovableItemId != interventionType && interventionType == NonRemovableSelectionItemId.None )
            {
                ++_noTherapy;
                return;
            }
            // A missing InterventionID reads as 0; matching the selected item's persistent id
            // routes the record to the selected branch, anything else to the other branch.
            var tmpReportID = DataFieldHelper.GetNullableDataField( dataRecord["InterventionID"], 0 );
  
            if( tmpReportID == _selectionItemEntity.Id.Persistent )
            {
                ++_therapy;
                // The running _therapy count, not a per-record value, goes to the outcome entity
                // with the record.
                if( false == outcomeFlowEntitySelected.AddCompleteData( _therapy, dataRecord ) )
                {
                    return;
                }
            }
            else
            {
                ++_otherTherapy;
                if( false == outcomeFlowEntityOther.AddCompleteData( _otherTherapy, dataRecord ) )
                {
                    return;
                }
            }
        }
      
        #endregion
        #region Properties
        public String PopulationServedBySystem
        {
            get { return OutputFormatHelper.GetSingleString( _populationServedBySystem ); }
        }

        public String TreatedAsMI
        {
            get { return OutputFormatHelper.GetSingleString( _treatedAsMI ); }
        }

        /// <summary>
        /// Shares of the branch opposite to the configured one: with branch Yes, 4 non-ST records
        /// out of 10 treated give 4 over 10.
        /// </summary>
        public String NotSTElevation
        {
            get
            { return OutputFormatHelper.GetPercentString(_cardiacStElevation == CardiacSTElevation.Yes ? _noStElevation : _stElevation , _treatedAsMI); }
        }

        /// <summary>
        /// The configured branch's own share of treated records, so the name follows the
        /// constructor's ST value rather than the literal flag.
        /// </summary>
        public String STElevation
        {
            get
            { return OutputFormatHelper.GetPercentString(_cardiacStElevation == CardiacSTElevation.Yes ? _stElevation : _noStElevation, _treatedAsMI); }
        }
        
        public String CardiacEtiology
        {
            get { return OutputFormatHelper.GetPercentString( _otherCardiacEtiology, _admitted ); }
        }

        public String NonCardiacEtiology
        {
            get { return OutputFormatHelper.GetPercentString( _nonCardiacEtiology, _admitted ); }
        }

        public String EpisodesNumberConfirmed
        {
            get { return OutputFormatHelper.GetPercentString( _confirmedMI, _admitted ); }
        }

        /// <summary>
        /// The three intervention properties share the confirmed-MI count as denominator.
        /// </summary>
        public String NoIntervention
        {
            get { return OutputFormatHelper.GetPercentString( _noTherapy, _confirmedMI ); }
        }

        public String Intervention
        {
            get { return OutputFormatHelper.GetPercentString( _therapy, _confirmedMI ); }
        }

        public String OtherIntevention
        {
            get { return OutputFormatHelper.GetPercentString( _otherTherapy, _confirmedMI ); }
        }

        /// <summary>
        /// The admitted count over the configured branch's ST count, the same denominator the
        /// efforts-ceased and destination properties below use.
        /// </summary>
        public String Admitted
        {
            get { return OutputFormatHelper.GetPercentString(_admitted, _cardiacStElevation == CardiacSTElevation.Yes ? _stElevation : _noStElevation); }
        }
        public string EffortsCeased
        {
            get { return OutputFormatHelper.GetPercentString(_admitFinder.EffortsCeasedCount, _cardiacStElevation == CardiacSTElevation.Yes ? _stElevation : _noStElevation); }
        }
        public string EffortsCeasedExpiredInField
        {
            get { return OutputFormatHelper.GetPercentString( _admitFinder.EffortsCeasedExpiredInFieldCount, _cardiacStElevation == CardiacSTElevation.Yes ? _stElevation : _noStElevation); }
        }
        public string EffortsCeasedExpiredInED
        {
            get { return OutputFormatHelper.GetPercentString( _admitFinder.EffortsCeasedExpiredInEDCount, _cardiacStElevation == CardiacSTElevation.Yes ? _stElevation : _noStElevation); }
        }
        public string EffortsCeasedNotTransported
        {
            get { return OutputFormatHelper.GetPercentString( _admitFinder.EffortsCeasedNotTransportedCount, _cardiacStElevation == CardiacSTElevation.Yes ? _stElevation : _noStElevation); }
        }
        public string AdmittedTransportedToICU
        {
            get { return OutputFormatHelper.GetPercentString( _admitFinder.AdmittedTransportedToICUCount, _cardiacStElevation == CardiacSTElevation.Yes ? _stElevation : _noStElevation); }
        }
        public string AdmittedNotTransported
        {
            get { return OutputFormatHelper.GetPercentString( _admitFinder.AdmittedNotTransportedCount, _cardiacStElevation == CardiacSTElevation.Yes ? _stElevation : _noStElevation); }
        }
         public string AdmittedAdmitted
        {
            get { return OutputFormatHelper.GetPercentString( _admitFinder.AdmittedAdmittedCount, _cardiacStElevation == CardiacSTElevation.Yes ? _stElevation : _noStElevation); }
        }



        public uint IncompleteData
        {
            get { return _incompleteData; }
        }
        /// <summary>
        /// Treated plus incomplete; records whose PossibleMI is not Yes appear in neither term.
        /// </summary>
        public uint EpisodesNumberTotal
        {
            get{return _treatedAsMI + _incompleteData;}
        }
        #endregion
        public String InterventionLabel       { get; private set; }

        public bool IsHospital
        {
            get { return _caseStorageType == CaseStorageType.Hospital; }
        }

        public bool IsInterventionSelected { get; private set; }
    }
}
