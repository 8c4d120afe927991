/*
 * Orders case events, incident events and reports for sorting. One stateless instance implements
 * three IComparer interfaces, and the static properties hand out that same instance typed to each
 * interface. Its explicit interface methods forward to public static Compare overloads, so callers
 * can pass either a method group or a comparer object. Events order by time, then persistent id,
 * then runtime id, all ascending. Reports order by type priority, highest first, then by report
 * start time ascending.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    public class EntityComparer : IComparer<ICaseEventEntity>,
                                  IComparer<IIncidentEventEntity>,
                                  IComparer<IReportEntity>
    {
        /// <summary>
        /// The private constructor leaves Instance as the only object, and the properties below all
        /// return it.
        /// </summary>
        private EntityComparer()
        {}

        public static IComparer<ICaseEventEntity> CaseEventComparer
        {
            get { return Instance; }
        }

        public static IComparer<IIncidentEventEntity> IncidentEventComparer
        {
            get { return Instance; }
        }

        public static IComparer<IReportEntity> ReportComparer
        {
            get { return Instance; }
        }

        /// <summary>
        /// An event without AdjustedTime sorts before one that has it, so left set and right null
        /// gives 1. Two events without a time compare equal whatever their ids are.
        /// </summary>
        public static int Compare(ICaseEventEntity left, ICaseEventEntity right)
        {
            if (left.AdjustedTime.HasValue && right.AdjustedTime.HasValue)
            {
                return Compare(left.AdjustedTime.Value, left.Id, right.AdjustedTime.Value, right.Id);
            }

            if (left.AdjustedTime.HasValue)
            {
                return 1;
            }

            return right.AdjustedTime.HasValue ? -1 : 0;
        }

        public static int Compare(IIncidentEventEntity left, IIncidentEventEntity right)
        {
            return Compare(left.DateTime, left.Id, right.DateTime, right.Id);
        }

        /// <summary>
        /// Shared tie-break chain for both event kinds. For example, equal times with Persistent 5
        /// against 7 return -1 without looking at Runtime. Only when time, Persistent and Runtime
        /// all match does it return 0.
        /// </summary>
        private static int Compare(System.DateTime leftTime, EntityId leftId, System.DateTime rightTime, EntityId rightId)
        {
            if (leftTime == rightTime)
            {
                if (leftId.Persistent == rightId.Persistent)
                {
                    if (leftId.Runtime == rightId.Runtime)
                    {
                        return 0;
                    }

                    return leftId.Runtime <= rightId.Runtime ? -1 : 1;
                }

                return leftId.Persistent <= rightId.Persistent ? -1 : 1;
            }

            return leftTime > rightTime
                       ? 1
                       : (-1);
        }

        /// <summary>
        /// A higher priority sorts earlier, so priority 3 against 1 gives -1. Reports with equal
        /// priority fall back to their start times, earlier first.
        /// </summary>
        public static int Compare(IReportEntity left, IReportEntity right)
        {
            var leftSortOrder = left.Type.GetSortOrderPriority();
            var rightSortOrder = right.Type.GetSortOrderPriority();
            if (leftSortOrder == rightSortOrder)
            {
                var leftValue = left.GetReportStartAdjustedTime();
                var rightValue = right.GetReportStartAdjustedTime();
                if (leftValue == rightValue)
                {
                    return 0;
                }

                return leftValue > rightValue
                           ? 1
                           : (-1);
            }

            return leftSortOrder > rightSortOrder
                       ? -1
                       : 1;
        }

        #region Explicit Interface Implementations

        /// <summary>
        /// Explicit implementation is needed because C# does not allow an instance method with the
        /// same signature as the static Compare overloads.
        /// </summary>
        int IComparer<ICaseEventEntity>.Compare(ICaseEventEntity left, ICaseEventEntity right)
        {
            return Compare(left, right);
        }

        int IComparer<IIncidentEventEntity>.Compare(IIncidentEventEntity left, IIncidentEventEntity right)
        {
            return Compare(left, right);
        }

        int IComparer<IReportEntity>.Compare(IReportEntity left, IReportEntity right)
        {
            return Compare(left, right);
        }

        #endregion

        /// <summary>
        /// Static field initializers run before any static member is used, so the properties never
        /// return null.
        /// </summary>
        private static readonly EntityComparer Instance = new EntityComparer();
    }
}
