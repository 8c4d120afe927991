/*
 * Helpers for merging two cases: they remap entity ids inside a case, check that two cases can be
 * merged, move or copy child entities under a target parent, drop repeated singleton events, and
 * combine free-text values. UpdateReferencingIds rewrites the ids that reports and events hold,
 * using a map from one id to another. ReplaceEntity deletes or copies an entity depending on
 * whether it already belongs to the target parent. MergeStrings and IsFirstStringUnique both pass
 * their inputs through PrepareStringForMerge first, so outer whitespace and line-ending style do
 * not affect their comparisons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.Interop.LifenetInterfaceDefs;
using PatientAge = ObroRo.CodeStatDataModel.Entities.Structures.PatientAge;

namespace ObroRo.CodeStat.CaseMerge
{
    // Suppress warning CS1591: Missing XML comment for publicly visible type or member
    #pragma warning disable 1591

    public static partial class CaseMergeManager
    {
        /// <summary>
        /// Passes every id held by the case's reports and events through
        /// entityIdMap.TryGetValueOrKey, covering device records as well as report and event links.
        /// </summary>
        private static void UpdateReferencingIds(ICaseEntity caseEntity, IDictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            foreach (IDevicePatientRecordEntity device in caseEntity.DevicePatientRecords)
            {
                foreach (IReportEntity report in device.Reports)
                {
                    report.PrimaryEventId = entityIdMap.TryGetValueOrKey(report.PrimaryEventId);
                    report.OriginReportId = entityIdMap.TryGetValueOrKey(report.OriginReportId);
                    IReport2ReportBindingList reportBindings = report.SecondaryReportBindings;

                    // Both parts of each secondary binding are remapped. Distinct then drops pairs
                    // that become equal after remapping, so two bindings that now point at the
                    // same record and report are kept once.
                    ReportDPRIdPair[] newReportBindings = reportBindings.Select(rb => new { rb, dprId = entityIdMap.TryGetValueOrKey(rb.DevicePatientRecordId) })
                                                          .Select(a => new { a, rptId = entityIdMap.TryGetValueOrKey(a.rb.ReportId) })
                                                          .Select(a => new ReportDPRIdPair { DevicePatientRecordId = a.a.dprId, ReportId = a.rptId })
                                                          .Distinct()
                                                          .ToArray();

                    // The new bindings were collected with ToArray before this point. Select is
                    // lazy, so without that step clearing the list would also empty the sequence
                    // being rebuilt from it.
                    report.SecondaryReportBindings.Erase(x => true);

                    foreach (var newReportBinding in newReportBindings)
                        report.SecondaryReportBindings.Add(newReportBinding);
                }
            }

            foreach (ICaseEventEntity caseEvent in caseEntity.Events)
            {
                caseEvent.DevicePatientRecordId = entityIdMap.TryGetValueOrKey(caseEvent.DevicePatientRecordId);
                IReportBindingList reportBindings = caseEvent.ReportBindings;

                // Same remap, dedupe and rebuild as for report bindings. The array is filled
                // before Erase for the same reason.
                ReferencingEntityId[] newReportBindings = reportBindings.Select(id => entityIdMap.TryGetValueOrKey(id))
                                                                        .Distinct()
                                                                        .ToArray();

                caseEvent.ReportBindings.Erase(x => true);

                foreach (ReferencingEntityId newReportBinding in newReportBindings)
                    caseEvent.ReportBindings.Add(newReportBinding);
            }
        }

        private static void CheckCasesCompatibility(ICaseEntity firstCase, ICaseEntity secondCase)
        {
            // Sessions of different storage types cannot be merged, so the merge fails with
            // NotSupportedException.
            if (firstCase.RepositorySession.StorageType != secondCase.RepositorySession.StorageType) {
                throw new NotSupportedException(LocalizableStrings.CasesShouldBeOfTheSameType);
            }
            
            // Every custom-field value of DataEntryField is checked. If any definition in the
            // first case's configuration is not compatible with the second's, the merge is
            // refused.
            var allCustomFieldEnums = Enum.GetValues(typeof(DataEntryField)).Cast<DataEntryField>().Where(f => f.IsCustomField());
            var nonCompatibleCustomFields = allCustomFieldEnums.Where(customField => !firstCase.RepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(customField).
                                                                             IsCompatible(secondCase.RepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(customField)));
            
            if (nonCompatibleCustomFields.Any()) {
                throw new NotSupportedException(LocalizableStrings.CasesShouldHaveCompatibleCustomFields);
            }
        }

        private static TEntity ReplaceEntity<TEntity, TParent>(TParent targetParent, TEntity entityToDelete, TEntity entityToAdd,
                                                            Func<TEntity, TParent> getParent, Func<TParent, IEntityCollection<TEntity>> getCollection)
                                                            where TEntity : class, IWritableEntity where TParent : class, IWritableEntity
        {
            // An entity is deleted only when it belongs to targetParent, so passing an entity from
            // the other case never removes anything.
            if (entityToDelete != null && ReferenceEquals(targetParent, getParent(entityToDelete)))
                getCollection(targetParent).Delete(entityToDelete);

            if (entityToAdd == null)
                return null;

            // An entity that already belongs to targetParent is returned as it is. Otherwise a
            // copy is added to targetParent's collection and the copy is returned.
            return ReferenceEquals(targetParent, getParent(entityToAdd)) ? entityToAdd : getCollection(targetParent).AddCopy(entityToAdd);
        }

        /// <summary>
        /// Lazily keeps the first event of each singleton type in input order and skips later ones.
        /// Other types all pass. For example, [A, B, A] with A a singleton type gives [A, B].
        /// </summary>
        private static IEnumerable<TEvent> ExcludeDuplicatedSingletons<TEvent>(IEnumerable<TEvent> events, Func<TEvent, EventType> getType)
            where TEvent : class, IWritableEntity
        {
            var foundSingletonEvents = new HashSet<EventType>();

            foreach (TEvent e in events)
            {
                EventType type = getType(e);
                if (SingletonEventTypes.Contains(type))
                {
                    if (foundSingletonEvents.Contains(type))
                        continue;  //exclude singleton event duplicates

                    foundSingletonEvents.Add(type);
                }

                yield return e;
            }
        }

        private static bool IsFirstStringUnique(string str1, string str2)
        {
            str1 = PrepareStringForMerge(str1);
            str2 = PrepareStringForMerge(str2);

            // An empty or null str1 becomes "", which every string contains, so the result is
            // false.
            return !str2.Contains(str1);
        }

        /// <summary>
        /// For example, "abc" and " abc def\r\n" become "abc" and "abc def". The second contains
        /// the first, so "abc def" is returned. Two nulls give "".
        /// </summary>
        private static string MergeStrings(string notes1, string notes2)
        {
            notes1 = PrepareStringForMerge(notes1);
            notes2 = PrepareStringForMerge(notes2);

            if (notes1.Contains(notes2))
                return notes1;

            if (notes2.Contains(notes1))
                return notes2;

            return notes1 + Environment.NewLine + notes2;
        }

        private static string PrepareStringForMerge(string s)
        {
            // "\r\n" is replaced before a lone '\r', so one Windows line break does not become
            // two. All breaks then become Environment.NewLine.
            return (s ?? string.Empty).Trim().Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", Environment.NewLine);
        }
    }
}
