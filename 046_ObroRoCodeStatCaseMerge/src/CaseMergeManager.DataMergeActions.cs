namespace ObroRo.CodeStat.CaseMerge
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using CodeStatDataModel;
    using CodeStatDataModel.Abstract;
    using CodeStatDataModel.BusinessLogic;
    using CodeStatDataModel.Entities;
    using CodeStatDataModel.Entities.Abstract;
    using CodeStatDataModel.Entities.ConfigurationEntities;
    using CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
    using CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
    using CSS.ToolBox;
    using CSS.ToolBox.Exceptions;
    using Actions;
    using Actions.Abstract;
    using Interop.LifenetInterfaceDefs;
    using Resources;

    public static partial class CaseMergeManager
    {
        #region Methods

        private static readonly HashSet<EventType> SingletonEventTypes = new HashSet<EventType>(new[]
                                                                                                   {
                                                                                                       EventType.PatientInformation,
                                                                                                       EventType.CprAssessment,
                                                                                                       EventType.CprTherapy,
                                                                                                       EventType.Shock,
                                                                                                       EventType.VascularAccess,
                                                                                                       EventType.EthCo2,
                                                                                                       EventType.Impedance,
                                                                                                       EventType.Pulse
                                                                                                   });

        /// <summary>
        /// This yields exactly two actions, patient ID first and then incident ID. Because it is an
        /// iterator, ID generation runs on the first MoveNext.
        /// </summary>
        private static IEnumerable<IMergeAction> EnumeratePatientAndIncidentIdFixActions(
            ICaseEntity case1,
            ICaseEntity case2)
        {
            // These start as null because ref arguments must be definitely assigned before the
            // call. The generator fills them from case2.
            string incidentEntityIdToAssign = null;
            string patientEntityIdToAssign = null;

            EntityIdGenerator.GenerateIncidentAndPatientIds(
                case2,
                true,
                true,
                ref incidentEntityIdToAssign,
                ref patientEntityIdToAssign);

            var comparisonResult1 = ComparePdoIncidentOrPatientId(
                case1,
                case2,
                case1.Patient.UserEnteredPatientId,
                case2.Patient.UserEnteredPatientId,
                pdo => pdo.Patient().PatientID,
                patientEntityIdToAssign);

            // The label is resolved from case1's session. The setter expects a string or null.
            yield return
                new FieldMergeAction(
                    LocalizableStrings.CategoryCase,
                    EntityHelper.ResolveFieldLabel(case1.RepositorySession, ReflectionHelper.GetProperty(case1.Patient, p => p.UserEnteredPatientId)),
                    case1.Patient.UserEnteredPatientId,
                    case2.Patient.UserEnteredPatientId,
                    comparisonResult1,
                    (c, v) => c.Patient.UserEnteredPatientId = (string) v);

            var comparisonResult2 = ComparePdoIncidentOrPatientId(
                case1,
                case2,
                case1.Incident.UserEnteredIncidentId,
                case2.Incident.UserEnteredIncidentId,
                pdo => pdo.Report().IncidentID,
                incidentEntityIdToAssign);

            yield return
                new FieldMergeAction(
                    LocalizableStrings.CategoryCase,
                    EntityHelper.ResolveFieldLabel(case1.RepositorySession, ReflectionHelper.GetProperty(case1.Incident, p => p.UserEnteredIncidentId)),
                    case1.Incident.UserEnteredIncidentId,
                    case2.Incident.UserEnteredIncidentId,
                    comparisonResult2,
                    (c, v) => c.Incident.UserEnteredIncidentId = (string) v);
        }

        /// <summary>
        /// Enumerates responder data to be merged.
        /// </summary>
        /// <param name="category"> A string to represent the field category in the "Item" column of the merge action grid. </param>
        /// <param name="case1"> A case to be merged. </param>
        /// <param name="case2"> A case to be merged. </param>
        /// <returns> Responder data merge actions. </returns>
        private static IEnumerable<IMergeAction> EnumerateResponderDataMergeActions(
            string category,
            ICaseEntity case1,
            ICaseEntity case2)
        {
            // This is an iterator, so these checks and the throws below run only when enumeration
            // begins, not when the method is called. Each case is checked on its own before the
            // lists are concatenated, because after grouping, a two-item vehicle group is treated
            // as one responder from each case.
            if (AreDuplicatedRespondersExist(case1) || AreDuplicatedRespondersExist(case2))
            {
                throw new ResuscitationSuiteException(NonLocalizableStrings.DuplicatedResponseVehicleError);
            }

            // skip blank responders and group the rest by vehicle, then
            // separate the groups into "pairs" and "singlets" for further processing
            var vehicles =
                (from r
                     in case1.Incident.Responders.Concat(case2.Incident.Responders)
                 where !IsResponderBlank(r)
                 group r by r.Vehicle
                 into g
                 select new { Vehicle = g.Key, Responders = g.ToArray() })
                    .ToArray();
            var unifiedVehiclePairs = vehicles.Where(g => g.Responders.Length > 1).ToArray();
            var unifiedVehicleSinglets = (from g in vehicles
                                          where g.Responders.Length == 1
                                          from r in g.Responders
                                          select r).ToArray();

            // The limit applies to the merged result, not to the two cases added together. A pair
            // becomes one responder and blank responders are not counted. For example, case1 has
            // vehicles A and B and case2 has B and C: that gives 1 pair plus 2 singlets, which is
            // 3.
            if (unifiedVehiclePairs.Length + unifiedVehicleSinglets.Length > Constants.MaxRespondersPerCase)
            {
                throw new ResuscitationSuiteException(
                    string.Format(
                        LocalizableStrings.CaseMergeTooManyRespondersErrorFormatString,
                        Constants.MaxRespondersPerCase));
            }

            // pairs are vehicles with two responder data items only -
            // because we don't expect any vehicle to have more than two
            if (unifiedVehiclePairs.Any(p => p.Responders.Length != 2))
            {
                // Groups of three or more cannot be handled as a pair, so the whole enumeration
                // fails here.
                throw new InvalidOperationException();
            }

            #region add singleton responders

            foreach (var singleton in unifiedVehicleSinglets)
            {
                // Under C# 4 rules, the foreach variable is one variable shared by the whole loop,
                // so the lambda needs this per-iteration copy. Otherwise every action would add
                // the last singlet.
                var singletonCopy = singleton;
                // The flag is true when the responder came from case1, found by reference on its
                // parent case.
                yield return
                    new InternalMergeAction(
                        c => CaseMergeManager.AddResponder(c, singletonCopy),
                        ReferenceEquals(singleton.ParentIncident.ParentCase, case1));
            }

            #endregion

            #region paired responders

            foreach (var pair in unifiedVehiclePairs)
            {
                // GroupBy keeps source order inside each group and case1's responders are
                // concatenated first, so Responders[0] is case1's responder and Responders[1] is
                // case2's.
                yield return ProcessPairedResponders(category, pair.Responders[0], pair.Responders[1]);
            }

            #endregion
        }

        // Another version of ProcessEntity (names MergeLogAttribute, which exists nowhere): out of the build.
#if OTHER_MERGE_ENGINE_VERSION
        /// <summary>
        /// Enumerates things like
        /// patient information, treatments, etc... data to be merged.
        /// </summary>
        /// <remarks> No additions, removals of treatments.<br/>
        /// Just enumerates the pairs of corresponding field values</remarks>
        /// <param name="category"> A string to represent the field category in the "Item" column of the merge action grid. </param>
        /// <param name="case1"> A case to be merged. </param>
        /// <param name="case2"> A case to be merged. </param>
        /// <param name="entityGetter"> A function to get target sub-entity from case. </param>
        /// <param name="doNotResolveLabels"> A flag which determines the way to get "human-readable" field names from the <paramref name="propertyNameGetter"/>. </param>
        /// <param name="propertyNameGetter"> A function to get the name of the field to be compared (an item to show to user in "Item" column of the merge grid). </param>
        /// <returns> Patient info merge actions. </returns>
        private static IEnumerable<IMergeAction> EnumerateEntityDataMergeActions<TEntity>(
            string category,
            ICaseEntity case1,
            ICaseEntity case2,
            Func<ICaseEntity, TEntity> entityGetter,
            bool doNotResolveLabels,
            Func<TEntity, string> propertyNameGetter)
            where TEntity : IWritableEntity
        {
            var sourceEntity1 = entityGetter(case1);
            var sourceEntity2 = entityGetter(case2);
            var targetEntityGetter = entityGetter;

            // Properties come from case1's runtime type but are also read from case2's entity
            // below. Both entities must share that type, or PropertyInfo.GetValue throws
            // TargetException. Only the first MergeLogAttribute counts, and its Description is
            // both the sort key and the shown label.
            var sourceEntityProperties = from prop in sourceEntity1.GetType().GetProperties()
                                         where prop.CanRead & prop.CanWrite
                                         let attrs = prop.GetCustomAttributes(typeof(MergeLogAttribute), false)
                                         where attrs.Any()
                                         let attr = attrs.Cast<MergeLogAttribute>().First()
                                         where attr.IsIncluded
                                         orderby attr.Description
                                         select new { p = prop, label = attr.Description };

            var sourceEntityPropertyValues = from a in sourceEntityProperties
                                             select new
                                                        {
                                                            a,
                                                            field1 = a.p.GetValue(sourceEntity1, null)
                                                        };

            var sourceEntityFields = from a in sourceEntityPropertyValues
                                     select new { a, field2 = a.a.p.GetValue(sourceEntity2, null) };

            // ToArray reads both values once, now. Later edits to the entities do not change
            // field1 or field2. The setter writes to whichever case is passed in when the action
            // is applied.
            IEnumerable<FieldMergeAction> mergeActions =
                (from s in sourceEntityFields
                 select
                     new FieldMergeAction(
                         category,
                         s.a.a.label,
                         s.a.field1,
                         s.field2,
                         GenericFieldComparer.CompareFields(s.a.field1, s.field2),
                         (c, v) => s.a.a.p.SetValue(targetEntityGetter(c), v, null))).ToArray();
            return mergeActions;
        }
#endif

        /// <summary>
        /// Enumerates data of custom fields to be merged.
        /// </summary>
        /// <param name="category"> A string to represent the field category in the "Item" column of the merge action grid. </param>
        /// <param name="case1"> A case to be merged. </param>
        /// <param name="case2"> A case to be merged. </param>
        /// <param name="entityGetter"> A function to get source sub-entity from case. </param>
        /// <param name="fieldGetter"> A function to get source field (value) itself. </param>
        /// <param name="cfdIdSet"> A set of all possible values (specific to each type of customizable treatment to be merged) that represent custom field Ids. </param>
        /// <param name="toDataEntryFieldId"> A function that converts custom field Id into a data entry field Id. </param>
        /// <returns> Custom field value merge actions. </returns>
        private static IEnumerable<IMergeAction> EnumerateCustomFieldDataMergeActions<TEntity, TFieldId>(
            string category,
            ICaseEntity case1,
            ICaseEntity case2,
            Func<ICaseEntity, TEntity> entityGetter,
            Func<TEntity, TFieldId, ICustomFieldValue> fieldGetter,
            IEnumerable<TFieldId> cfdIdSet,
            Func<TFieldId, DataEntryField> toDataEntryFieldId)
            where TEntity : IWritableEntity
            where TFieldId : struct, IConvertible
        {
            // A custom field id is skipped only when both cases lack a value for it. ToArray calls
            // fieldGetter for both cases for every id right away.
            IEnumerable<FieldMergeAction> mergeActions =
                (from s in
                     from id in cfdIdSet
                     select new { id, field1 = fieldGetter(entityGetter(case1), id) }
                 select
                     new { s, field2 = fieldGetter(entityGetter(case2), s.id) }
                     into joins
                     where !((joins.s.field1 == null) && (joins.field2 == null))
                     select
                         new FieldMergeAction(
                         category,
                         joins.s.field1.FieldDefinition.Label,
                         joins.s.field1.Value,
                         joins.field2.Value,
                         GenericFieldComparer.CompareFields(joins.s.field1.Value, joins.field2.Value),
                         (c, v) =>
                             {
                                 var entity = entityGetter(c);
                                 // The value is stored before the definition is synced. v must be
                                 // a string or null, or the cast throws.
                                 fieldGetter(entity, joins.s.id).Value = (string) v;
                                 // ATTENTION it is suggested that just one ICFD instance per ICF - there are no two different ICFDs present with the same ICF !!!
                                 var repSession = joins.field2.Value == (string) v ? case2.RepositorySession : case1.RepositorySession;
                                 // repSession is case2's when the chosen value equals case2's
                                 // value, which includes the case where both cases hold the same
                                 // value. Otherwise it is case1's. When that session is the
                                 // target's own, the target already carries the matching
                                 // definition.
                                 if (ReferenceEquals(repSession, c.RepositorySession))
                                 {
                                     // both generators are pointing to the same repository, no need to generate custom field definition anew
                                     return;
                                 }
                                 var targetRepSessionCfDef = repSession.ConfigurationAccessor.GetCustomFieldDefinition(toDataEntryFieldId(joins.s.id));
                                 var cfDef = c.RepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(toDataEntryFieldId(joins.s.id));
                                 // Data type and default value are always copied from the source
                                 // definition. Label and hidden state are copied only where the
                                 // target definition allows them to change.
                                 cfDef.DataType = targetRepSessionCfDef.DataType;
                                 cfDef.DefaultValue = targetRepSessionCfDef.DefaultValue;
                                 if (cfDef.CanEditLabel)
                                 {
                                     cfDef.Label = targetRepSessionCfDef.Label;
                                 }
                                 if (cfDef.CanHideField)
                                 {
                                     cfDef.IsHidden = targetRepSessionCfDef.IsHidden;
                                 }
                             })).ToArray();

            return mergeActions;
        }

        private static bool IsUserCreatedEvent(ICaseEventEntity e)
        {
            return !IsAutomaticallyCreated(e);
        }

        private static bool IsUserCreatedCaseEvent(ICaseEventEntity e)
        {
            return !IsAutomaticallyCreated(e);
        }

        private static void ApplyCaseEventChanges(
            ICaseEntity c,
            IEnumerable<ICaseEventEntity> eventsToDelete,
            IEnumerable<ICaseEventEntity> eventsToAdd)
        {
            // first off apply deletions
            foreach (var a in eventsToDelete)
            {
                // Deletions run before additions, so an event being replaced is gone before its
                // replacement is added. The reverse order would leave both in the case for a
                // while.
                DeleteCaseEvent(c, a);
            }

            // then - additions
            foreach (var a in eventsToAdd)
            {
                AddCaseEvent(c, a);
            }
        }

        #endregion
    }
}
