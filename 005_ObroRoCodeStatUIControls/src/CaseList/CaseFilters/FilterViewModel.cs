using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.MVVMCore;
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    // Base class for all filter view models
    public abstract class FilterViewModel : ViewModelBase
    {
        protected FilterViewModel(string displayName) : base(displayName) { }

        // Description

        public virtual string Description
        {
            get { return string.Empty; }
        }

        public bool HasDescription
        {
            // Stays false unless a subclass overrides Description, because the base returns an
            // empty string.
            get { return !string.IsNullOrEmpty(Description); }
        }

        // Display name

        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// Base for primary filters. Every option is off by default: the getters return null, 0 or
    /// CaseStatus.Unspecified, and the date and DPR setters throw NotSupportedException. A subclass that
    /// enables an option must override both its CanSet flag and the property.
    /// </summary>
    public abstract class PrimaryFilterViewModel : FilterViewModel
    {
        private readonly PrimaryFilterType _filterType;

        protected PrimaryFilterViewModel(string displayName, PrimaryFilterType filterType) : base(displayName)
        {
            _filterType = filterType;
        }

        /// <summary>
        /// The type of this filter.
        /// </summary>
        public PrimaryFilterType FilterType
        {
            get { return _filterType; }
        }

        public virtual bool CanSetCustomStartDateRange { get { return false; } }
        public virtual CaseStatus CaseStatus { get { return CaseStatus.Unspecified; } }
        public virtual int MostRecentCaseCount { get { return 0; } }
        public virtual DateTime? StartDateMin { get { return null; } set { throw new NotSupportedException(); } }
        public virtual DateTime? StartDateMax { get { return null; } set { throw new NotSupportedException(); } }
        public virtual bool CanSetDprLongerThan { get { return false; } }
        public virtual TimeSpan? DprLongerThan { get { return null; } set { throw new NotSupportedException(); } }
        public virtual bool CanSetDprShorterThan { get { return false; } }
        public virtual TimeSpan? DprShorterThan { get { return null; } set { throw new NotSupportedException(); } }
        /// <summary>
        /// True when at least one DPR bound can be set; the next property needs both.
        /// </summary>
        public bool CanSetDprLongerOrShorterThan { get { return CanSetDprLongerThan || CanSetDprShorterThan; } }
        public bool CanSetDprLongerAndShorterThan { get { return CanSetDprLongerThan && CanSetDprShorterThan; } }
    }

    public sealed class PrimaryByCaseStatusFilterViewModel : PrimaryFilterViewModel
    {
        private readonly CaseStatus _caseStatus;

        /// <summary>
        /// The inversed flag only picks ByCaseStatusInverse over ByCaseStatus. The stored status is
        /// the same either way.
        /// </summary>
        public PrimaryByCaseStatusFilterViewModel(string displayName, bool inversed, CaseStatus caseStatus)
            : base(displayName, inversed ? PrimaryFilterType.WithStatusOtherThanSpecified : PrimaryFilterType.ByStatus)
        {
            _caseStatus = caseStatus;
        }

        public override CaseStatus CaseStatus
        {
            get { return _caseStatus; }
        }
    }
}
