/*
 * Builds a lazily produced sequence of merge actions that combine two collections of case events.
 * Events are first paired across the two sides, and each pair is handed to
 * ProcessPairedCaseEvents. Unpaired events are then split by whether their type is in
 * SingletonEventTypes. Non-singletons become plain add actions, while singletons are grouped by
 * type and device event id and then added or paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Structures;
using System.Collections;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStat.CaseMerge
{
    public static partial class CaseMergeManager
    {
        #region Members
        /// <summary>
        /// An iterator, so nothing runs, including the exception below, until the caller enumerates
        /// the result.
        /// </summary>
        private static IEnumerable<IMergeAction> GetCaseMergeActions(
            string category, IEnumerable<ICaseEventEntity> events1, IEnumerable<ICaseEventEntity> events2, 
            IEnumerable<Tuple<IReportEntity, IReportEntity>> pairedReports, Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            events1 = ExcludeDuplicatedSingletons(events1, x => x.Type);
            events2 = ExcludeDuplicatedSingletons(events2, x => x.Type);

            // Materialized so the Except calls and the pair loop share one pairing rather than
            // re-running SelectPairedEvents.
            var pairedEvents = SelectPairedEvents(events1, events2).ToArray();

            #region Partition events
            var partitionedEvents =
                     (from e in events1.Except(pairedEvents.Select(p => p.Item1)).Concat(events2.Except(pairedEvents.Select(p => p.Item2)))
                      select new { Event = e, IsSingleton = SingletonEventTypes.Contains(e.Type) }).ToArray();

            // Grouping by type and device event id puts matching unpaired singletons from both
            // sides together, so one from each list forms a group of two.
            var singletonEventGroups = from e in partitionedEvents
                                       where e.IsSingleton
                                       group e.Event by new {e.Event.Type, e.Event.DeviceEventId};

            var nonSingletonEvents = from e in partitionedEvents
                                     where !e.IsSingleton
                                     select e.Event;
            #endregion

            // With events1 empty the target is null, so every add action gets false for its second
            // argument.
            var targetCase = events1.Any() ? events1.First().ParentCase : null;
                       
            foreach(var sourceEvent in nonSingletonEvents)
            {
                var e1 = sourceEvent;//capture in closure

                // The second argument is true when the event already belongs to the target case.
                yield return new InternalMergeAction((c) => AddCaseEvent(c, e1), ReferenceEquals(sourceEvent.ParentCase, targetCase));
            }
                                   
            foreach(var eventPair in pairedEvents)
            {
                yield return ProcessPairedCaseEvents(category, eventPair.Item1, eventPair.Item2, pairedReports, entityIdMap);
            }
                        
            foreach(var eventGroup in singletonEventGroups)
            {
                var group1 = eventGroup.ToArray();//capture in  closure
                switch(group1.Length)
                {
                    case 1:
                        yield return new InternalMergeAction((c) => AddCaseEvent(c, group1[0]),
                            ReferenceEquals(group1[0].ParentCase, targetCase));
                        break;
                    case 2:
                        yield return ProcessPairedCaseEvents(category, group1[0], group1[1], pairedReports, entityIdMap);
                        break;
                    // A group of three or more cannot be reduced to one pair, so it is rejected.
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        #endregion
    }
}
