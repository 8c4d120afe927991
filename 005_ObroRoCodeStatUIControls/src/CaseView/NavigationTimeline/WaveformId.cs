/*
 * Identifies one waveform by the report it comes from and its region, for use in equality checks
 * and as a key in hash sets and dictionaries.
 */
using System;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.NavigationTimeline
{
    /// <summary>
    /// One waveform a report offers: the report and the region. Two ids are equal when both name
    /// the same report instance and region.
    /// </summary>
    public sealed class WaveformId : IEquatable<WaveformId>
    {
        public WaveformId(IReportEntity report, RegionId regionId)
        {
            Report = report;
            RegionId = regionId;
        }

        public IReportEntity Report { get; private set; }

        public RegionId RegionId { get; private set; }

        public bool Equals(WaveformId other)
        {
            // The report is compared by reference, not with its own Equals, so two distinct
            // objects for the same stored report make different ids.
            return !ReferenceEquals(other, null) && ReferenceEquals(Report, other.Report) && RegionId == other.RegionId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as WaveformId);
        }

        public override int GetHashCode()
        {
            // A null report hashes as 0; the report hash is multiplied by 397 before it is mixed
            // with the region's hash.
            return ((Report == null ? 0 : Report.GetHashCode()) * 397) ^ RegionId.GetHashCode();
        }

        public static bool operator ==(WaveformId left, WaveformId right)
        {
            // Two null ids are equal; a null and a non-null id are not.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(WaveformId left, WaveformId right)
        {
            return !(left == right);
        }
    }
}
