/*
 * Gives RegionId values localized names and a display priority used for sorting. Priorities are
 * read once by reflection from the TimelineDisplayPriority attribute on each RegionId member and
 * cached in a shared dictionary. Every priority method builds that dictionary first, so callers
 * need no setup call. The ordering methods look each region up in the dictionary and sort on the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation
{
    public static class RegionIdExtensions
    {
        /// <summary>
        /// Lock object used only while building the priority dictionary, so at most one thread runs
        /// the reflection scan at a time.
        /// </summary>
        private static readonly Object RegionsPrioritiesLocker = new Object();
        /// <summary>
        /// Maps each declared RegionId to its priority; null until first needed. It is volatile so
        /// that the unlocked null check in EnsureRegionsPrioritiesCreated sees a fully assigned
        /// dictionary.
        /// </summary>
        private static volatile Dictionary<RegionId, Int32> _regionsPriorities;

        /// <summary>
        /// Double-checked lazy build of the priority cache. The first check skips the lock once the
        /// dictionary exists, and the second stops a thread that waited on the lock from building
        /// it again.
        /// </summary>
        private static void EnsureRegionsPrioritiesCreated( )
        {
            if (_regionsPriorities != null)
            {
                return;
            }

            lock (RegionsPrioritiesLocker)
            {
                if (_regionsPriorities != null)
                {
                    return;
                }
                // Literal fields of an enum are its members. A member without the attribute gets
                // Int32.MinValue. More than one attribute on a member would make SingleOrDefault
                // throw. Two members sharing one numeric value would make ToDictionary throw on
                // the duplicate key.
                _regionsPriorities = typeof (RegionId).GetFields()
                                                      .Where(f => f.IsLiteral)

                                                      .Select( f => new
                                                      {
                                                          f,
                                                          priority = f.GetCustomAttributes(typeof(TimelineDisplayPriorityAttribute), false)
                                                                      .Cast<TimelineDisplayPriorityAttribute>()
                                                                      .Select(attr => attr.Priority)
                                                                      .DefaultIfEmpty(Int32.MinValue)
                                                                      .SingleOrDefault()
                                                      })
                                                      
                                                      .Select( b => new
                                                      {
                                                          RegionId = (RegionId)b.f.GetRawConstantValue(),
                                                          Priority = b.priority
                                                      })
                                                     
                                                     .ToDictionary(p => p.RegionId, p => p.Priority);
            }
        }

        /// <summary>
        /// Undefined maps to an empty string rather than a resource. Any value not listed below,
        /// such as an integer cast to RegionId, throws ArgumentOutOfRangeException.
        /// </summary>
        public static String ToLocalizedString(this RegionId region)
        {
            switch (region)
            {
                case RegionId.Undefined:
                    return String.Empty;
                case RegionId.Impedance:
                    return LocalizableStrings.RegionIdImpedance;
                case RegionId.Channel1:
                    return LocalizableStrings.RegionIdChannel1;
                case RegionId.Channel2:
                    return LocalizableStrings.RegionIdChannel2;
                case RegionId.Channel3:
                    return LocalizableStrings.RegionIdChannel3;
                case RegionId.CompressionDepth:
                    return LocalizableStrings.RegionIdCompressionDepth;
                default:
                    throw new ArgumentOutOfRangeException("region");
            }
        }

        /// <summary>
        /// A value that is not a declared RegionId member is not in the dictionary, so the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        public static Int32 GetDisplayPriority(this RegionId regionId)
        {
            EnsureRegionsPrioritiesCreated();
            return _regionsPriorities[regionId];
        }

        /// <summary>
        /// Evaluation is deferred, so lookups run only when the result is enumerated. OrderBy is
        /// stable, so equal priorities keep source order. Regions without the attribute
        /// (Int32.MinValue) come first.
        /// </summary>
        public static IEnumerable<RegionId> OrderByPriority(this IEnumerable<RegionId> source )
        {
            EnsureRegionsPrioritiesCreated();
            return source.Select( id => new { 
                                                id,
                                                priority = _regionsPriorities[id] 
                                            })
                         .OrderBy(p => p.priority)
                         .Select(p => p.id);
        }

        /// <summary>
        /// Mirror of OrderByPriority. Regions without the attribute sort last here, and ties keep
        /// source order because OrderByDescending is stable.
        /// </summary>
        public static IEnumerable<RegionId> OrderByPriorityDescending(this IEnumerable<RegionId> source )
        {
            EnsureRegionsPrioritiesCreated();
            return source.Select( id => new { 
                                                id,
                                                priority = _regionsPriorities[id] 
                                            })
                         .OrderByDescending( p => p.priority)
                         .Select(p=>p.id);
        }
    }
}
