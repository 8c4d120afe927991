/*
 * Tallies cardiac arrest records into a stepwise funnel and formats each stage as a percentage of
 * the stage before it. The owning report calls AddCompleteDataRecord once per complete record and
 * AddIncompleteCase once per incomplete one. Each complete record goes through resuscitation,
 * cardiac etiology, witness, initial rhythm, bystander CPR, ROSC and admission checks in that
 * order. It increments one counter per stage passed and returns at the first stage it fails. The
 * read-only properties compute their strings on demand from those counters, so they reflect
 * whatever has been added so far, while admitted records are forwarded to the outcome entity
 * passed in.
 */
using System.Data;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.Helpers;

namespace ObroRo.ReportsDataModel.Entities
{
  internal class CardiacArrestFlowEntity : ICardiacArrestFlowEntity
  {
    /// <summary>
    /// Only formatted for display; it takes no part in any percentage.
    /// </summary>
    private readonly int _populationServedBySystem;
    /// <summary>
    /// Funnel counters: each is only incremented after every earlier stage counter in
    /// AddCompleteDataRecord, so a stage never exceeds the stage it came from, and the unsigned
    /// subtractions in the properties stay non-negative.
    /// </summary>
    private uint _confirmedArrestCount;
    private uint _resuscitationsAttemptedCount;
    private uint _cardiacEtiologyCount;
    private uint _witnessedBystanderCount;
    private uint _witnessedEMSCount;
    private uint _initialRhythmCount;
    private uint _bystanderCPRCount;
    private uint _noBystanderCPRCount;
    private uint _roscCount;
    private uint _admittedCount;
    /// <summary>
    /// Incomplete cases are counted apart from the funnel and appear only in EpisodesNumberTotal
    /// and IncompleteData.
    /// </summary>
    private uint _incompleteCasesCount;

    /// <summary>
    /// The report's chosen rhythm and CPR branch are fixed at construction and decide which records
    /// reach the later stages.
    /// </summary>
    private readonly InitialRhythmType _initialRhythm;
    private readonly CardiacBystanderCPR _bystanderCPR;
    private readonly CaseStorageType _storageType;
    /// <summary>
    /// Decides admission for each record that reaches ROSC, and supplies the outcome-detail counts
    /// shown against the ROSC total.
    /// </summary>
    private readonly AdmitionFinder _admitFinder = new AdmitionFinder();

    /// <summary>
    /// Unspecified is rejected because the selection must pick either the Yes or the No bystander CPR
    /// branch. Any value other than Yes selects the No counters.
    /// </summary>
    internal CardiacArrestFlowEntity(int populationServed, InitialRhythmType initialRhythm, CardiacBystanderCPR bystanderCPR, CaseStorageType storageType)
    {
      if (bystanderCPR == CardiacBystanderCPR.Unspecified)
      {
        throw new System.ArgumentException("bystanderCPR");
      }
      _initialRhythm = initialRhythm;
      _bystanderCPR = bystanderCPR;
      _storageType = storageType;
      _populationServedBySystem = populationServed;
    }

    private static string GetPercentString(uint value, uint total)
    {
      return OutputFormatHelper.GetPercentString(value, total);
    }

    #region ICardiacArrestFlowEntity Members

    public uint EpisodesNumberTotal
    {
      // Confirmed counts every complete record, so 40 complete and 5 incomplete records give 45.
      get { return _confirmedArrestCount + _incompleteCasesCount; }
    }

    public uint IncompleteData
    {
      get { return _incompleteCasesCount; }
    }

    public string PopulationServedBySystem
    {
      get { return OutputFormatHelper.GetSingleString(_populationServedBySystem); }
    }

    public string EpisodesNumberConfirmed
    {
      get { return OutputFormatHelper.GetSingleString(_confirmedArrestCount); }
    }

    public string ResuscitationsNotAttempted
    {
      // Not-attempted is the remainder of the confirmed records, e.g. 40 confirmed and 30
      // attempted reports 10 of 40.
      get { return GetPercentString(_confirmedArrestCount - _resuscitationsAttemptedCount, _confirmedArrestCount); }
    }

    public string ResuscitationsAttempted
    {
      get { return GetPercentString(_resuscitationsAttemptedCount, _confirmedArrestCount); }
    }

    public string NonCardiacEtiology
    {
      get { return GetPercentString(_resuscitationsAttemptedCount - _cardiacEtiologyCount, _resuscitationsAttemptedCount); }
    }

    public string CardiacEtiology
    {
      get { return GetPercentString(_cardiacEtiologyCount, _resuscitationsAttemptedCount); }
    }

    public string NotWitnessed
    {
      // Not-witnessed is what is left of the cardiac cases after both witness kinds, e.g. 20
      // cardiac, 12 bystander and 3 EMS leaves 5 of 20.
      get { return GetPercentString(_cardiacEtiologyCount - _witnessedBystanderCount - _witnessedEMSCount, _cardiacEtiologyCount); }
    }

    public string WitnessedBystander
    {
      get { return GetPercentString(_witnessedBystanderCount, _cardiacEtiologyCount); }
    }

    public string WitnessedEMS
    {
      get { return GetPercentString(_witnessedEMSCount, _cardiacEtiologyCount); }
    }

    public string OtherRhythm
    {
      // Only bystander-witnessed records reach the rhythm check, so EMS-witnessed ones are outside
      // this denominator.
      get { return GetPercentString(_witnessedBystanderCount - _initialRhythmCount, _witnessedBystanderCount); }
    }

    public string InitialRhythm
    {
      get { return GetPercentString(_initialRhythmCount, _witnessedBystanderCount); }
    }

    /// <summary>
    /// These two properties split by the configured branch, not by the literal answer: BystanderCPR
    /// shows the configured branch and NoBystanderCPR the other. With No configured, 3 Yes and 5 No
    /// records out of 8 give BystanderCPR 5 of 8 and NoBystanderCPR 3 of 8.
    /// </summary>
    public string NoBystanderCPR
    {
      get { return GetPercentString(_bystanderCPR == CardiacBystanderCPR.Yes ? _noBystanderCPRCount : _bystanderCPRCount, _initialRhythmCount); }
    }

    public string BystanderCPR
    {
      get { return GetPercentString(_bystanderCPR == CardiacBystanderCPR.Yes ? _bystanderCPRCount : _noBystanderCPRCount, _initialRhythmCount); }
    }

    public string NoROSC
    {
      get
      {
        // The configured branch count is the base, since ROSC is only tallied for records on that
        // branch.
        var admittedCount = _bystanderCPR == CardiacBystanderCPR.Yes ? _bystanderCPRCount : _noBystanderCPRCount;
        return GetPercentString(admittedCount - _roscCount, admittedCount);
      }
    }

    public string ROSC
    {
      get { return GetPercentString(_roscCount, _bystanderCPR == CardiacBystanderCPR.Yes ? _bystanderCPRCount : _noBystanderCPRCount); }
    }

    public string EffortsCeasedExpiredInField
    {
      // All outcome-detail properties divide by the ROSC count, the stage whose records are handed
      // to the finder.
      get { return GetPercentString(_admitFinder.EffortsCeasedExpiredInFieldCount, _roscCount); }
    }

    public string EffortsCeasedExpiredInED
    {
      get { return GetPercentString(_admitFinder.EffortsCeasedExpiredInEDCount, _roscCount); }
    }

    public string EffortsCeasedNotTransported
    {
      get { return GetPercentString(_admitFinder.EffortsCeasedNotTransportedCount, _roscCount); }
    }

    public string Admitted
    {
      get { return GetPercentString(_admittedCount, _roscCount); }
    }

    public string AdmittedTransportedToICU
    {
      get { return GetPercentString(_admitFinder.AdmittedTransportedToICUCount, _roscCount); }
    }

    public string AdmittedNotTransported
    {
      get { return GetPercentString(_admitFinder.AdmittedNotTransportedCount, _roscCount); }
    }

    public string AdmittedAdmitted
    {
      get { return GetPercentString(_admitFinder.AdmittedAdmittedCount, _roscCount); }
    }

    public string EffortsCeased
    {
      get { return GetPercentString(_admitFinder.EffortsCeasedCount, _roscCount); }
    }

    public bool IsHospital
    {
      get { return _storageType == CaseStorageType.Hospital; }
    }
    #endregion

    internal void AddIncompleteCase()
    {
      ++_incompleteCasesCount;
    }

    internal void AddCompleteDataRecord(IDataRecord dataRecord, OutcomeFlowEntity outcomeFlowEntitySelected)
    {
      // Every complete record counts as confirmed before any field is read.
      ++_confirmedArrestCount;

      var resuscitationAttempted = dataRecord["ResuscitationAttempted"].GetNullableDataField(CardiacResuscitationAttempted.Unspecified);

      // Each check below returns at the first failed stage, so later counters only see records
      // that passed all earlier ones.
      if (resuscitationAttempted != CardiacResuscitationAttempted.Yes)
      {
        return;
      }

      ++_resuscitationsAttemptedCount;

      var etiology = dataRecord["EtiologyFlag"].GetNullableDataField(CardiacEtiologyFlag.Unspecified);

      if (etiology != CardiacEtiologyFlag.Cardiac)
      {
        return;
      }

      ++_cardiacEtiologyCount;

      var witnessId = dataRecord["ArrestWitnessedByID"].GetNullableDataField(NonRemovableSelectionItemId.None);

      // EMS-witnessed arrests are counted and end here; only bystander-witnessed ones go on to the
      // rhythm and CPR stages.
      if(witnessId == NonRemovableSelectionItemId.ArrestWitnessedByEMSPersonnel)
      {
        ++_witnessedEMSCount;
        return;
      }

      if (witnessId != NonRemovableSelectionItemId.ArrestWitnessedByBystander)
      {
        return;
      }

      ++_witnessedBystanderCount;

      var initialRhythmId = dataRecord["InitialRhythmID"].GetNullableDataField(NonRemovableSelectionItemId.None);

      // A record passes when its rhythm matches the configured type: VF needs fibrillation, VT
      // needs tachycardia, and VFVT accepts either. Any other configured type makes this true for
      // every record, so no record goes past the bystander-witnessed stage.
      var isNotExpectedInitialRhythm = (!(_initialRhythm == InitialRhythmType.VF && initialRhythmId == NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation)
                                        && !(_initialRhythm == InitialRhythmType.VT && initialRhythmId == NonRemovableSelectionItemId.InitialRhythmVentricularTachycardia)
                                        && !(_initialRhythm == InitialRhythmType.VFVT && (initialRhythmId == NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation || initialRhythmId == NonRemovableSelectionItemId.InitialRhythmVentricularTachycardia)));

      if (isNotExpectedInitialRhythm)
      {
        return;
      }

      ++_initialRhythmCount;

      // Both Yes and No are tallied for the CPR split. Unspecified ends the record here, before ROSC.
      var bystanderCpr = dataRecord["BystanderCPR"].GetNullableDataField(CardiacBystanderCPR.Unspecified);

      switch (bystanderCpr)
      {
        case CardiacBystanderCPR.Yes:
          ++_bystanderCPRCount;
          break;
        case CardiacBystanderCPR.No:
          ++_noBystanderCPRCount;
          break;
        default:
          return;
      }

      var roscStatus = dataRecord["ROSC"].GetNullableDataField(CardiacROSC.Unspecified);

      if (roscStatus != CardiacROSC.Yes)
      {
        return;
      }

      // ROSC is read before the branch match, so records on the other branch still count in the
      // CPR split but never in ROSC or later stages.
      if (bystanderCpr != _bystanderCPR)
      {
        return;
      }

      ++_roscCount;

      if(_roscCount == 0) return;
      // Find decides from the storage type and the record whether it counts as admitted; records
      // it rejects stop at ROSC.
      if(!_admitFinder.Find(_storageType, dataRecord)) return;

      ++_admittedCount;

      // The running admitted total is passed with the record, so successive admitted records hand
      // the outcome entity 1, 2, 3 and so on.
      outcomeFlowEntitySelected.AddCompleteData(_admittedCount, dataRecord); 
    }
  }
}
