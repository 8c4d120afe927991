/*
 * Pairs each case event from the first collection with at most one event of the same type from the
 * second, yielding the pairs lazily. The second collection is bucketed by type once, and a
 * candidate qualifies by sharing a device event id with the same device id, or Code1, or Code2,
 * counting only nonzero values. Each matched candidate leaves its bucket, so the order of the
 * first collection decides which event wins a contested candidate.
 */
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.CodeStat.CaseMerge
{
    public static partial class CaseMergeManager
    {
        #region Implementation

        #region Incident Events

        private static IEnumerable<Tuple<ICaseEventEntity, ICaseEventEntity>> FindMatches(IEnumerable<ICaseEventEntity> events1, IEnumerable<ICaseEventEntity> events2)
        {
            // Because this is an iterator, grouping runs only when enumeration starts, and the
            // buckets are shared and mutated across all iterations.
            var events2byType = events2.GroupBy(e => e.Type).ToDictionary(g => g.Key, g => g.ToList());

            foreach(var e1 in events1)
            {
                List<ICaseEventEntity> potentialMatches;
                if(events2byType.TryGetValue(e1.Type, out potentialMatches) && potentialMatches.Count > 0)
                {
                    // Zero counts as unset. For example, e1 with Code1 = 0 and Code2 = 5 matches
                    // any same-type e2 whose Code2 is 5, whatever its Code1.
                    var bestMatchesArr = potentialMatches.Where(e2 => (
                                                                         (e1.DeviceEventId != 0
                                                                         && e1.DeviceEventId == e2.DeviceEventId
                                                                         && e1.DeviceId == e2.DeviceId)
                                                                         ||
                                                                         e1.Code1 != 0 && e1.Code1 == e2.Code1 ||
                                                                         e1.Code2 != 0 && e1.Code2 == e2.Code2))
                                                .ToArray();
                    ICaseEventEntity match;

                    switch(bestMatchesArr.Length)
                    {
                        case 1:
                            match = bestMatchesArr[0];
                            // Removing the candidate keeps it from pairing with a later event.
                            potentialMatches.Remove(match);
                            yield return new Tuple<ICaseEventEntity, ICaseEventEntity>(e1, match);
                            break;
                        case 0:
                            // An event with no qualifying candidate yields nothing.
                            continue;
                        default:
                            // OrderByDescending is stable, so on equal counts the candidate
                            // earliest in its bucket wins.
                            var bestMathes = bestMatchesArr.Select(t => new { pc = t, commonValuesCount = GenericPropertiesComparer.EqualCount(e1, t) })
                                                           .OrderByDescending(a => a.commonValuesCount)
                                                           .Select(a => a.pc);
                            match = bestMathes.First();
                            potentialMatches.Remove(match);
                            yield return new Tuple<ICaseEventEntity, ICaseEventEntity>(e1, match);
                            break;
                    }
                }
            }
        }

        #endregion

        #endregion //IMPLEMENTATION
    }
}
