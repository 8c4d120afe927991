using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.CaseMerge
{
    /// <summary>
    /// Internal details for performing case merge operations.
    /// </summary>
    public static partial class CaseMergeManager
    {
        #region Private Methods

        private static IMergeAction ProcessPairedResponders(
            string category,
            IResponderEntity responder1,
            IResponderEntity responder2)
        {
            IResponderEntity targetResponder = null;
            // Creates the target responder lazily, only when an action first needs it, and caches
            // it so every action from this call shares one responder in the target case. It is
            // keyed by responder1's number.
            Func<ICaseEntity, IResponderEntity> targetResponderGetter =
                targetCase => targetResponder ?? (targetResponder = GetOrCreateResponder(targetCase, responder1.ResponderNumber));

            var fieldMergeActions = ProcessEntity(
                                                category,
                                                responder1, 
                                                responder2, 
                                                targetResponderGetter, 
                                                false,
                                                ReflectionHelper.GetProperty((IResponderEntity r) => r.ResponderNumber))
                                        .ToList();

            var equalityComparer =
                    new DelegateComparer<IIncidentEventEntity>((e1, e2) => e1.Type == e2.Type, ie => ie.Type.GetHashCode());

            // Distinct keeps only the first event of each type. Without it, ToDictionary would
            // throw ArgumentException when a responder has two events of the same type.
            var events1 = GetResponderEvents(responder1).Distinct(equalityComparer).ToDictionary(e => e.Type, e => e);
            var events2 = GetResponderEvents(responder2).Distinct(equalityComparer).ToDictionary(e => e.Type, e => e);

            // Builds one field action per event type found on either responder. A side that lacks
            // the type gets an empty ComNullableDateTime and null display text. The label comes
            // from responder1's event when present, otherwise from responder2's.
            fieldMergeActions.AddRange(
                (from a in events1.Keys.Concat(events2.Keys)
                                    .Distinct()
                                    .Select(
                                        e => new
                                                 {
                                                     Event1 = events1.ContainsKey(e) ? events1[e] : null,
                                                     Event2 = events2.ContainsKey(e) ? events2[e] : null
                                                 })
                                    .Select(
                                        e => new
                                                 {
                                                     Events = e,
                                                     Label = (e.Event1 != null) ? e.Event1.GetLabel() : e.Event2.GetLabel()
                                                 })
                                    .Select(
                                        e => new
                                                 {
                                                     Event = e,
                                                     LabelValues = e.Events.Event1 != null ? new ComNullableDateTime(e.Events.Event1.DateTime) : new ComNullableDateTime()
                                                 })
                                    .Select(
                                        e => new
                                                 {
                                                     Event = e,
                                                     CompareValues = e.Event.Events.Event2 != null ? new ComNullableDateTime(e.Event.Events.Event2.DateTime) : new ComNullableDateTime()
                                                 })
                 select new FieldMergeAction(        // Here's where the action is created.
                     category,
                     a.Event.Event.Label,
                     a.Event.Event.Label,
                     a.Event.LabelValues,
                     a.Event.Event.Label,
                     a.CompareValues,
                     a.Event.Event.Events.Event1 == null ? null : a.Event.Event.Events.Event1.DateTime.ToString("T", CultureInfo.CurrentCulture),
                     a.Event.Event.Events.Event2 == null ? null : a.Event.Event.Events.Event2.DateTime.ToString("T", CultureInfo.CurrentCulture)
                     ))
                        .Cast<ICaseField>());

            // Both sides are labelled with the responder label followed by each of its events and
            // their times.
            return new CompositeMergeAction(
                category,
                LocalizableStrings.FieldLabelResponder,
                ResolveResponderLabel(responder1),
                ResolveResponderLabel(responder2),
                fieldMergeActions);
        }
        /// <summary>
        /// Gets all events for a specific responder.
        /// </summary>
        /// <param name="responder">The responder.</param>
        /// <returns>A collection of events for the specified responder; Otherwise, an empty collection.</returns>
        private static IEnumerable<IIncidentEventEntity> GetResponderEvents(IResponderEntity responder)
        {
            // An unresolved responder has no events, so the lookup by responder number is skipped.
            return responder.ResponderNumber == ResponderNumber.Unspecified ? Enumerable.Empty<IIncidentEventEntity>() : responder.ParentIncident.IncidentEvents.SelectByResponderNumber(responder.ResponderNumber);
        }

        private static string ResolveResponderLabel(IResponderEntity entity)
        {
            var label = new StringBuilder(
                EntityHelper.ResolveEntityLabel(
                    entity,
                    ReflectionHelper.GetProperty(entity, e => e.ResponderNumber)));

            if (entity.ResponderNumber != ResponderNumber.Unspecified)
            {
                foreach (IIncidentEventEntity ie in entity.ParentIncident.IncidentEvents.SelectByResponderNumber(entity.ResponderNumber))
                {
                    // Adds a line break only between entries, so the label never starts with an
                    // empty line.
                    if (label.Length > 0)
                    {
                        label.AppendLine();
                    }

                    // The "T" format gives the long time pattern of the current culture.
                    label.AppendFormat(LocalizableStrings.FieldLabelAndValueFormatString, ie.GetLabel(), ie.DateTime.ToString("T"));
                }
            }

            return label.ToString();
        }

        // Another version of GetCaseMergeActions (names members that exist nowhere): out of the build.
#if OTHER_MERGE_ENGINE_VERSION
        private static IEnumerable<IMergeAction> ProcessCaseEvents(
            string category,
            IEnumerable<ICaseEventEntity> events1,
            IEnumerable<ICaseEventEntity> events2,
            IEnumerable<Tuple<IReportEntity, IReportEntity>> pairedReports,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            #region Process Paired Case Events

            // Yields one action per field of the event definition, so no field actions exist when
            // the count is zero. Being an iterator, nothing is built until the result is
            // enumerated.
            var fieldCount = ProtocolManager.LifeNetEventDefinition.EventFieldCount;

            for (var i = 0; i < fieldCount; ++i)
            {
                var propertyName = ProtocolManager.LifeNetEventDefinition.GetEventFieldText(i);
                // Copies the loop variable so each lambda keeps its own field index instead of
                // sharing the single loop variable.
                int index = i;

                // Reads the field through the property "EventDetailFieldString" plus the index on
                // the runtime type. A null event reads as an empty string. If the property does
                // not exist, GetProperty returns null and the read throws.
                yield return new CaseEventFieldMergeAction(
                    category,
                    propertyName,
                    propertyName,
                    e1 => e1 == null ? string.Empty : (string)e1.GetType().GetProperty("EventDetailFieldString" + index).GetValue(e1, null),
                    e2 => e2 == null ? string.Empty : (string)e2.GetType().GetProperty("EventDetailFieldString" + index).GetValue(e2, null),
                    pairedReports,
                    entityIdMap);
            }

            #endregion
        }
#endif

        // Another version of DoMerge (names members that exist nowhere): out of the build.
#if OTHER_MERGE_ENGINE_VERSION
        private static IEnumerable<IMergeAction> ProcessProviders(string category, IEntity case1, IEntity case2)
        {
            // Each case's providers are loaded through that case's own session, filtered by the
            // local ids of its associated provider ids.
            var providers1 = case1.RepositorySession.ConfigurationAccessor.EventProviders.GetEntityCollection(new ComplexCompoundIdPredicate(ReflectionHelper.GetProperty((IEventProviderEntity p) => p.ProviderId), ((IEnumerable<IEntityId>)case1.GetAssociatedEntityIds<IEventProviderEntityId>()).Select(e => e.Project.Id.LocalId).ToList()));
            var providers2 = case2.RepositorySession.ConfigurationAccessor.EventProviders.GetEntityCollection(new ComplexCompoundIdPredicate(ReflectionHelper.GetProperty((IEventProviderEntity p) => p.ProviderId), ((IEnumerable<IEntityId>)case2.GetAssociatedEntityIds<IEventProviderEntityId>()).Select(e => e.Project.Id.LocalId).ToList()));

            // Add any of case 1's providers that don't exist in case 2.
            foreach(IEventProviderEntity prov in providers1)
            {
                // Provider ids are compared ordinally, so case matters. Providers present in both
                // cases yield no action, and a missing provider is copied into the other case.
                if (!providers2.Any(p => String.CompareOrdinal(p.ProviderId, prov.ProviderId) == 0))
                {
                    yield return new CopyProviderAction(category, ResolveEventProviderLabel(prov), prov, case2);
                }
            }

            // Add any of case 2's providers that don't exist in case 1.
            foreach (IEventProviderEntity prov in providers2)
            {
                if (!providers1.Any(p => String.CompareOrdinal(p.ProviderId, prov.ProviderId) == 0))
                {
                    yield return new CopyProviderAction(category, ResolveEventProviderLabel(prov), prov, case1);
                }
            }
        }
#endif

        private static void CopyProvider(IEventProviderEntity sourceProvider, IEntity targetCase)
        {
            // Get target case's IEventProviderEntity and replicate the selected provider into its collection.
            var p = targetCase.RepositorySession.ConfigurationAccessor.EventProviders.GetExistingOrCreateNew(sourceProvider.ProviderId);
            p.Name = sourceProvider.Name;
            p.Type = sourceProvider.Type;
        }

        private static string ResolveEventProviderLabel(IEventProviderEntity provider)
        {
            var label = new StringBuilder(
                EntityHelper.ResolveEntityLabel(
                    provider.Name));

            // Adds a separator only when the name produced text.
            if (label.Length > 0)
            {
                label.AppendLine();
            }

            label.Append(
                EntityHelper.ResolveEntityLabel(
                    provider,
                    ReflectionHelper.GetProperty((IEventProviderEntity p) => p.ProviderId)));

            return label.ToString();
        }

        private static IEnumerable<Tuple<ICaseEventEntity, ICaseEventEntity>> SelectPairedEvents(
            IEnumerable<ICaseEventEntity> events1,
            IEnumerable<ICaseEventEntity> events2)
        {
            // Pairs two events when they share a non-negative DeviceEventId or a non-default
            // runtime id (a copy keeps the runtime id of its original). A case-1 event with
            // neither usable key is never paired. One event can still pair with several events
            // on the other side. Distinct only drops repeated
            // identical pairs, which arise when the same event object appears twice in an input.
            foreach (var pair in
               (from e1 in events1
                where e1.DeviceEventId >= 0 || e1.Id.Runtime != EntityId.Empty.Runtime
                from e2 in events2
                where (e1.DeviceEventId == e2.DeviceEventId && e1.DeviceEventId >= 0 && e2.DeviceEventId >= 0) ||
                      (e1.Id.Runtime == e2.Id.Runtime && e1.Id.Runtime != EntityId.Empty.Runtime)
                select new { Event1 = e1, Event2 = e2 })
                .Distinct())
            {
                yield return new Tuple<ICaseEventEntity, ICaseEventEntity>(pair.Event1, pair.Event2);
            }
        }
        private static void AddCaseEvent(ICaseEntity targetCase, ICaseEventEntity eventToAdd)
        {
            // A null old entity makes ReplaceEntity an add.
            ReplaceEntity(targetCase, null, eventToAdd, e => e.ParentCase, c => c.Events);
        }

        private static void DeleteCaseEvent(ICaseEntity targetCase, ICaseEventEntity eventToDelete)
        {
            // A null new entity makes ReplaceEntity a delete.
            ReplaceEntity(targetCase, eventToDelete, null, e => e.ParentCase, c => c.Events);
        }

        #endregion
    }
}
