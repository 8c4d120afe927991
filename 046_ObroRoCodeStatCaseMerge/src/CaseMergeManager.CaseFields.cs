/*
 * Builds the full, ordered list of merge actions for combining two cases, one category at a time:
 * case, patient, response, cardiac, outcome, comments and attachments, device records, events,
 * providers, status. Most steps come from shared helpers (ProcessEntity, ProcessPdoField,
 * EnumerateCustomFieldDataMergeActions) that compare a property on both cases and carry a setter
 * to write the chosen value. The isCase1OriginSysalio flag swaps several patient and incident
 * steps between plain field comparisons and values read from the PDO record. One id map is passed
 * to the device and event steps and then to the reference-rewrite action near the end, so that
 * action must stay after them.
 */
using System.Linq.Expressions;
using ObroRo.CodeStat.CaseMerge.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CSS.ToolBox;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;

namespace ObroRo.CodeStat.CaseMerge
{
    public static partial class CaseMergeManager
    {
        /// <summary>
        /// Builds the merge steps for two cases in a fixed order. isCase1OriginSysalio picks between
        /// plain user-entered fields and fields read from the PDO record.
        /// </summary>
        private static IEnumerable<IMergeAction> EnumerateCaseFields(ICaseEntity case1, ICaseEntity case2
            , bool isCase1OriginSysalio)
        {
            // Every step is collected eagerly into this list; only the lambdas inside each action
            // run later, against the target case c.
            List<IMergeAction> actions = new List<IMergeAction>();

            // Shared across the device, event and reference-update steps below; keys and values
            // are both ReferencingEntityId.
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap
                = new Dictionary<ReferencingEntityId, ReferencingEntityId>();
            // Seeded so a lookup of the empty id always finds an entry mapping it to itself.
            entityIdMap[ReferencingEntityId.Empty] = ReferencingEntityId.Empty;

            // Three of the four properties named here also get their own dedicated step further
            // down: notes at the next call, the LNRS flag just after, and status near the end.
            actions.AddRange(ProcessEntity<ICaseEntity>(LocalizableStrings.CategoryCase, case1, case2
                , c => c
                , ReflectionHelper.GetProperty((ICaseEntity c) => c.NeedsAssistance)
                , ReflectionHelper.GetProperty((ICaseEntity c) => c.Status)
                , ReflectionHelper.GetProperty((ICaseEntity c) => c.Notes)
                , ReflectionHelper.GetProperty((ICaseEntity c) => c.IsFromLNRS)));

            actions.Add(ProcessCaseNotes(case1, case2));

            // When run, the target's flag becomes the OR of both cases. The bool argument is true
            // only when case1 is set and case2 is not: case1 true and case2 false gives true,
            // while case1 false and case2 true gives false even though the merged flag still ends
            // up true.
            actions.Add(new InternalMergeAction(c =>
                {
                    c.IsFromLNRS = case1.IsFromLNRS || case2.IsFromLNRS;
                }, case1.IsFromLNRS && !case2.IsFromLNRS));

            // Each user-entered id gets its own FieldMergeAction: category, resolved label, both
            // values, their comparison, and a setter that casts the chosen value back to string.
            if (isCase1OriginSysalio)
            {
                actions.Add(new FieldMergeAction(LocalizableStrings.CategoryCase
                    , EntityHelper.ResolveFieldLabel(case1.RepositorySession, case1.Patient.GetProperty(p => p.UserEnteredPatientId))
                    , case1.Patient.UserEnteredPatientId, case2.Patient.UserEnteredPatientId
                    , GenericFieldComparer.CompareFields(case1.Patient.UserEnteredPatientId, case2.Patient.UserEnteredPatientId)
                    , (c, v) =>
                        {
                            c.Patient.UserEnteredPatientId = (string)v;
                        }));

                actions.Add(new FieldMergeAction(LocalizableStrings.CategoryCase
                    , EntityHelper.ResolveFieldLabel(case1.RepositorySession, case1.Incident.GetProperty(p => p.UserEnteredIncidentId))
                    , case1.Incident.UserEnteredIncidentId, case2.Incident.UserEnteredIncidentId
                    , GenericFieldComparer.CompareFields(case1.Incident.UserEnteredIncidentId, case2.Incident.UserEnteredIncidentId)
                    , (c, v) =>
                    {
                        c.Incident.UserEnteredIncidentId = (string)v;
                    }));
            }
            else
            {
                // In the non-SYSALIO branch, both user-entered ids are handled by this one call rather
                // than by two field actions.
                actions.AddRange(EnumeratePatientAndIncidentIdFixActions(case1, case2));
            }

            // UserEnteredPatientId, BirthDate and CustomAge are named here and are handled
            // elsewhere: the id in the block above, and birth date and age by
            // ProcessBirthDateAndAge below.
            if (isCase1OriginSysalio)
            {
                actions.AddRange(ProcessEntity<IPatientEntity>(LocalizableStrings.CategoryPatient, case1, case2
                    , c => c.Patient
                    , ReflectionHelper.GetProperty((IPatientEntity p) => p.CustomAge)
                    , ReflectionHelper.GetProperty((IPatientEntity p) => p.BirthDate)
                    , ReflectionHelper.GetProperty((IPatientEntity p) => p.UserEnteredPatientId)));

                actions.AddRange(ProcessEntity<IPersonNameEntity>(LocalizableStrings.CategoryPatient, case1, case2
                    , c => c.Patient.Name));
            }
            else
            {
                // National id and phone number are compared as plain fields even in the PDO
                // branch; the fields after them take their value through the PDO record.
                actions.Add(new FieldMergeAction(LocalizableStrings.CategoryPatient
                    , EntityHelper.ResolveFieldLabel(case1.RepositorySession, case1.Patient.GetProperty(p => p.NationalId))
                    , case1.Patient.NationalId, case2.Patient.NationalId
                    , GenericFieldComparer.CompareFields(case1.Patient.NationalId, case2.Patient.NationalId)
                    , (c, v) =>
                    {
                        c.Patient.NationalId = (string)v;
                    }));
                actions.Add(new FieldMergeAction(LocalizableStrings.CategoryPatient
                    , EntityHelper.ResolveFieldLabel(case1.RepositorySession, case1.Patient.GetProperty(p => p.PhoneNumber))
                    , case1.Patient.PhoneNumber, case2.Patient.PhoneNumber
                    , GenericFieldComparer.CompareFields(case1.Patient.PhoneNumber, case2.Patient.PhoneNumber)
                    , (c, v) =>
                    {
                        c.Patient.PhoneNumber = (string)v;
                    }));

                // Each ProcessPdoField call gets the property on both entities, an extractor that
                // reads the same datum from the PDO, a setter on the target case, and case2.
                actions.Add(ProcessPdoField(LocalizableStrings.CategoryPatient, case1.Patient, case2.Patient
                    , p => p.Gender
                    , pdo =>
                        {
                            // The PDO sex value is converted to PatientGender so it matches the
                            // entity's type, which the setter then casts back.
                            return pdo.Patient().Sex.ToPatientGender();
                        }
                    , (c, v) => { c.Patient.Gender = (PatientGender)v; }
                    , case2));

                actions.Add(ProcessPdoField(LocalizableStrings.CategoryPatient, case1.Patient.Name, case2.Patient.Name
                    , n => n.FirstName
                    , pdo =>
                        {
                            return pdo.Patient().FirstName;
                        }
                    , (c, v) => { c.Patient.Name.FirstName = (string)v; }
                    , case2));
                actions.Add(ProcessPdoField(LocalizableStrings.CategoryPatient, case1.Patient.Name, case2.Patient.Name
                    , n => n.MiddleName
                    , pdo =>
                    {
                        return pdo.Patient().MiddleName;
                    }
                    , (c, v) => { c.Patient.Name.MiddleName = (string)v; }
                    , case2));
                actions.Add(ProcessPdoField(LocalizableStrings.CategoryPatient, case1.Patient.Name, case2.Patient.Name
                    , n => n.LastName
                    , pdo =>
                    {
                        return pdo.Patient().LastName;
                    }
                    , (c, v) => { c.Patient.Name.LastName = (string)v; }
                    , case2));

                actions.Add(ProcessPdoField(LocalizableStrings.CategoryPatient, case1.Patient, case2.Patient
                    , p => p.Race
                    , pdo =>
                        {
                            // Race is turned into a localized string using the accompanying
                            // RaceString, since the entity stores race as a string.
                            return pdo.Patient().Race.ToLocalizedString(pdo.Patient().RaceString);
                        }
                    , (c, v) => { c.Patient.Race = (string)v; }
                    , case2));
            }

            // The patient address is processed in both branches.
            actions.AddRange(ProcessEntity<IAddressEntity>(LocalizableStrings.CategoryPatient, case1, case2, c => c.Patient.Address));

            // Custom patient fields are fetched by id from each patient, with every id from
            // CustomFieldIds mapped to its data-entry field id; the same pattern repeats for
            // response, cardiac and outcome.
            actions.AddRange(EnumerateCustomFieldDataMergeActions<IPatientEntity, CustomPatientField>(LocalizableStrings.CategoryPatient, case1, case2
                , c => c.Patient, (ent, id) => ent.GetCustomField(id), CustomFieldIds<CustomPatientField>(), id => id.ToDataEntryFieldId()));

            // Receives the origin flag because birth date and age are handled by this one step in
            // both branches.
            actions.Add(ProcessBirthDateAndAge(LocalizableStrings.CategoryPatient, case1, case2, isCase1OriginSysalio));

            if (isCase1OriginSysalio)
            {
                // UserEnteredIncidentId is named here because it already has its own step above,
                // either as a field action or inside the fix actions.
                actions.AddRange(ProcessEntity<IIncidentEntity>(LocalizableStrings.CategoryResponse, case1, case2
                    , c => c.Incident
                    , ReflectionHelper.GetProperty((IIncidentEntity p) => p.UserEnteredIncidentId)));
            }
            else
            {
                // LocationInsideFacility is named here too, because the next step takes it from
                // the PDO report's in-hospital location.
                actions.AddRange(ProcessEntity<IIncidentEntity>(LocalizableStrings.CategoryResponse, case1, case2
                    , c => c.Incident
                    , ReflectionHelper.GetProperty((IIncidentEntity p) => p.UserEnteredIncidentId)
                    , ReflectionHelper.GetProperty((IIncidentEntity p) => p.LocationInsideFacility)));

                actions.Add(ProcessPdoField(LocalizableStrings.CategoryResponse, case1.Incident, case2.Incident
                    , i => i.LocationInsideFacility
                    , pdo =>
                        {
                            return pdo.Report().InHospitalLocation;
                        }
                    , (c, v) =>
                        {
                            c.Incident.LocationInsideFacility = (string)v;
                        }
                    , case2));
            }

            // The incident address is processed in both branches, under the response category.
            actions.AddRange(ProcessEntity<IAddressEntity>(LocalizableStrings.CategoryResponse, case1, case2
                , c => c.Incident.IncidentAddress));

            actions.AddRange(EnumerateCustomFieldDataMergeActions<IIncidentEntity, CustomResponseField>(LocalizableStrings.CategoryResponse, case1, case2, c => c.Incident
                , (ent, id) => ent.GetCustomField(id), CustomFieldIds<CustomResponseField>(), id => id.ToDataEntryFieldId()));

            // Responders and independent incident events are merged by dedicated helpers.
            actions.AddRange(EnumerateResponderDataMergeActions(LocalizableStrings.CategoryResponse, case1, case2));

            actions.AddRange(ProcessIndependentIncidentEvents(LocalizableStrings.CategoryResponse, case1, case2));

            actions.AddRange(ProcessEntity<ICardiacEntity>(LocalizableStrings.CategoryCardiac, case1, case2, c => c.Cardiac));

            actions.AddRange(EnumerateCustomFieldDataMergeActions<ICardiacEntity, CustomCardiacField>(LocalizableStrings.CategoryCardiac, case1, case2, c => c.Cardiac
                , (ent, id) => ent.GetCustomField(id), CustomFieldIds<CustomCardiacField>(), id => id.ToDataEntryFieldId()));

            // The four survival flags named here are paired with ProcessSurvivalStatus in the
            // outcome category.
            actions.AddRange(ProcessEntity<IOutcomeEntity>(LocalizableStrings.CategoryOutcome, case1, case2
                , c => c.Outcome
                , ReflectionHelper.GetProperty((IOutcomeEntity o) => o.SurvivedToED)
                , ReflectionHelper.GetProperty((IOutcomeEntity o) => o.SurvivedToAdmission)
                , ReflectionHelper.GetProperty((IOutcomeEntity o) => o.SurvivedToDischarge)
                , ReflectionHelper.GetProperty((IOutcomeEntity o) => o.SurvivedToOneYear)));

            actions.AddRange(EnumerateCustomFieldDataMergeActions<IOutcomeEntity, CustomOutcomeField>(LocalizableStrings.CategoryOutcome, case1, case2, c => c.Outcome
                , (ent, id) => ent.GetCustomField(id), CustomFieldIds<CustomOutcomeField>(), id => id.ToDataEntryFieldId()));

            actions.Add(ProcessSurvivalStatus(LocalizableStrings.CategoryOutcome, case1, case2));

            // Both source collections are merged into the target's collection; the bool is the
            // result of FirstCollectionHasUniqueEntity on case1 against case2.
            actions.Add(new InternalMergeAction(c =>
                {
                    MergeEntityCollections(case1.Comments, case2.Comments, c.Comments);
                }, case1.Comments.FirstCollectionHasUniqueEntity(case2.Comments)));
            actions.Add(new InternalMergeAction(c =>
                {
                    MergeEntityCollections(case1.Attachments, case2.Attachments, c.Attachments);
                }, case1.Attachments.FirstCollectionHasUniqueEntity(case2.Attachments)));

            // Receives the shared id map, which is later handed to UpdateReferencingIds.
            actions.AddRange(ProcessDevicePatientRecords(case1, case2, isCase1OriginSysalio, entityIdMap));

            // Only events with no report bindings are merged here; the report pair list is empty
            // and the id map is shared with the device step.
            actions.AddRange(GetCaseMergeActions(LocalizableStrings.CategoryEvents
                                    , case1.Events.Where(e => e.ReportBindings.Count == 0)
                                    , case2.Events.Where(e => e.ReportBindings.Count == 0),
                                    new List<Tuple<IReportEntity, IReportEntity>>(), entityIdMap));

            // Providers are merged only when the two cases come from different repository session
            // objects; within one session this step is skipped.
            if (!ReferenceEquals(case1.RepositorySession, case2.RepositorySession))
            {
                actions.AddRange(DoMerge(LocalizableStrings.CategoryProviders, case1, case2));
            }

            // Status is decided after every other step has been queued.
            actions.Add(ProcessCaseStatus(case1, case2));

            // Runs UpdateReferencingIds with the same map given to the device and event steps, so
            // it must follow them.
            actions.Add(new InternalMergeAction(c =>
                {
                    UpdateReferencingIds(c, entityIdMap);
                }, false));
            // The continuous-with-audio merge is queued last, as a method group with a constant
            // false flag.
            actions.Add(new InternalMergeAction(MergeContinuousWithAudio, false));

            return actions;
        }
    }
}
