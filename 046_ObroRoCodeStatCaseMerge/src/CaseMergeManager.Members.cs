using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.CaseMerge
{
    /// <summary>
    /// Members the merge steps call: custom field ids, PDO fields, property labels, responders, paired
    /// device patient records and paired events.
    /// </summary>
    public static partial class CaseMergeManager
    {
        /// <summary>
        /// The custom field ids of one entity, without the default (zero) member.
        /// </summary>
        private static IEnumerable<TFieldId> CustomFieldIds<TFieldId>() where TFieldId : struct, IConvertible
        {
            return Enum.GetValues(typeof(TFieldId)).Cast<TFieldId>().Where(id => !id.Equals(default(TFieldId)));
        }

        /// <summary>
        /// Compares one field of two entities whose second case came from a device record. When the
        /// values differ and the second value is the one its device record holds, the first case's
        /// value (entered afterwards) is taken.
        /// </summary>
        private static IMergeAction ProcessPdoField<TEntity, TValue, TPdoValue>(string category, TEntity entity1, TEntity entity2,
            Expression<Func<TEntity, TValue>> fieldGetter, Func<IDeviceEpisode, TPdoValue> pdoPropertyGetter,
            Action<ICaseEntity, object> valueSetter, ICaseEntity case2, string fieldLabel = null)
            where TEntity : IWritableEntity
        {
            var getter = fieldGetter.Compile();
            object value1 = getter(entity1);
            object value2 = getter(entity2);

            var comparisonResult = GenericFieldComparer.CompareFields(value1, value2);
            if (comparisonResult == ComparisonResult.Discrepant && HasFieldCameFromPdo(case2, value2, pdoPropertyGetter))
            {
                comparisonResult = ComparisonResult.FirstCasePrioritized;
            }

            return new FieldMergeAction(category,
                fieldLabel ?? EntityHelper.ResolveFieldLabel(entity1.RepositorySession, ReflectionHelper.GetProperty(fieldGetter)),
                value1, value2, comparisonResult, valueSetter);
        }

        /// <summary>
        /// The label of an entity field: its name when labels are not resolved, else the label of its
        /// LabeledFieldAttribute, else the name of its field definition. A field with neither gets
        /// null when nullIfUnlabeled is set (callers drop it), else an ArgumentException.
        /// </summary>
        private static string GetPropertyLabel<TEntity>(this PropertyInfo property, bool nullIfUnlabeled, bool doNotResolveLabels)
        {
            if (doNotResolveLabels)
            {
                return property.Name;
            }

            var labeledField = property.GetCustomAttributes(typeof(LabeledFieldAttribute), false).Cast<LabeledFieldAttribute>().SingleOrDefault();
            if (labeledField != null)
            {
                return labeledField.FieldLabel.ToLocalizedString();
            }

            // The label of a predefined field lives in the repository configuration, which a property
            // cannot reach; its name stands for it.
            if (property.GetCustomAttributes(typeof(HasFieldDefinitionAttribute), false).Any())
            {
                return property.Name;
            }

            if (nullIfUnlabeled)
            {
                return null;
            }

            throw new ArgumentException(string.Format(NonLocalizableStrings.PropertyHasNoAssociatedLabelFormatString, property));
        }

        private static IResponderEntity GetOrCreateResponder(ICaseEntity targetCase, ResponderNumber responderNumber)
        {
            return targetCase.Incident.Responders.ByNumber(responderNumber) ?? targetCase.Incident.Responders.CreateNew(responderNumber);
        }

        /// <summary>
        /// Merges two paired device patient records: both ids map to the target record, the record
        /// fields are compared, then its reports and the events of the records are merged.
        /// </summary>
        private static IEnumerable<IMergeAction> ProcessPairedDevicePatientRecords(
            IDevicePatientRecordEntity dpr1, IDevicePatientRecordEntity dpr2,
            bool isCase1OriginSysalio,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            string category = String.Format(LocalizableStrings.CategoryDPRFormatString, dpr1.DPRId);

            IDevicePatientRecordEntity targetDpr = null;
            // Resolved once: a source record when the target is its case, otherwise one new record.
            Func<ICaseEntity, IDevicePatientRecordEntity> targetDprGetter = c =>
            {
                if (targetDpr == null)
                {
                    if (ReferenceEquals(c, dpr1.ParentCase))
                    {
                        targetDpr = dpr1;
                    }
                    else if (ReferenceEquals(c, dpr2.ParentCase))
                    {
                        targetDpr = dpr2;
                    }
                    else
                    {
                        targetDpr = c.DevicePatientRecords.CreateNew();
                    }
                }

                return targetDpr;
            };

            yield return new InternalMergeAction(c =>
            {
                var target = targetDprGetter(c);
                entityIdMap[dpr1.Id] = target.Id;
                entityIdMap[dpr2.Id] = target.Id;
            }, false);

            // The record of the SYSALIO-origin case keeps its DPR id.
            yield return new InternalMergeAction(c => targetDprGetter(c).DPRId = isCase1OriginSysalio ? dpr1.DPRId : dpr2.DPRId, false);

            foreach (var field in ProcessEntity(category, dpr1, dpr2, targetDprGetter, false,
                ReflectionHelper.GetProperty((IDevicePatientRecordEntity d) => d.DPRId),
                ReflectionHelper.GetProperty((IDevicePatientRecordEntity d) => d.UserTimeAdjustmentInDays)))
            {
                yield return field;
            }

            yield return new FieldMergeAction(category,
                ReflectionHelper.GetProperty((IDevicePatientRecordEntity d) => d.UserTimeAdjustmentInDays).GetPropertyLabel<IDevicePatientRecordEntity>(false, false),
                GetMergeableTimeAdjustmentFromDays(dpr1.UserTimeAdjustmentInDays),
                GetMergeableTimeAdjustmentFromDays(dpr2.UserTimeAdjustmentInDays),
                GenericFieldComparer.CompareFields(GetMergeableTimeAdjustmentFromDays(dpr1.UserTimeAdjustmentInDays), GetMergeableTimeAdjustmentFromDays(dpr2.UserTimeAdjustmentInDays)),
                (c, v) => targetDprGetter(c).UserTimeAdjustmentInDays = ((TimeSpan?)v).GetValueOrDefault(TimeSpan.Zero).TotalDays);

            yield return new CompositeMergeAction(category, LocalizableStrings.FieldLabelLocationInfo,
                EntityHelper.ResolveEntityLabel(dpr1.LocationInfo), EntityHelper.ResolveEntityLabel(dpr2.LocationInfo),
                ProcessEntity(category, dpr1.LocationInfo, dpr2.LocationInfo, c => targetDprGetter(c).LocationInfo));

            yield return new CompositeMergeAction(category, LocalizableStrings.FieldLabelAssociatedDevice,
                EntityHelper.ResolveEntityLabel(dpr1.AssociatedDevice), EntityHelper.ResolveEntityLabel(dpr2.AssociatedDevice),
                ProcessEntity(category, dpr1.AssociatedDevice, dpr2.AssociatedDevice, c => targetDprGetter(c).AssociatedDevice));

            var pairedReports = SelectPairedReports(dpr1, dpr2).ToArray();
            foreach (var action in ProcessReports(targetDprGetter, dpr1, dpr2, pairedReports, entityIdMap))
            {
                yield return action;
            }

            foreach (var action in GetCaseMergeActions(category, SelectMergeableDprEvents(dpr1), SelectMergeableDprEvents(dpr2), pairedReports, entityIdMap))
            {
                yield return action;
            }
        }

        /// <summary>
        /// The event of the target case that stands for a source event: the one of the same type and
        /// device event id.
        /// </summary>
        private static ICaseEventEntity GetTargetCaseEvent(ICaseEntity targetCase, ICaseEventEntity sourceEvent)
        {
            return targetCase.Events.First(e => e.Type == sourceEvent.Type && e.DeviceEventId == sourceEvent.DeviceEventId);
        }

        /// <summary>
        /// References to either of two paired events point, after the merge, at the target's event.
        /// </summary>
        private static void MapPairedCaseEventIds(ICaseEntity targetCase, ICaseEventEntity event1, ICaseEventEntity event2,
            IEnumerable<Tuple<IReportEntity, IReportEntity>> pairedReports,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            var targetEvent = GetTargetCaseEvent(targetCase, event1);
            entityIdMap[event1.Id] = targetEvent.Id;
            entityIdMap[event2.Id] = targetEvent.Id;
        }

        private static void MergeNoteFromFirstCase(ICaseEntity targetCase, ICaseEventEntity event1, ICaseEventEntity event2)
        {
            GetTargetCaseEvent(targetCase, event1).Note = MergeStrings(event1.Note, event2.Note);
        }

        /// <summary>
        /// The target's event is bound to the reports of both events; UpdateReferencingIds later maps
        /// the bindings to the merged reports and drops repeats.
        /// </summary>
        private static void MergeEventReports(ICaseEntity targetCase, ICaseEventEntity event1, ICaseEventEntity event2,
            IEnumerable<Tuple<IReportEntity, IReportEntity>> pairedReports,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            var targetEvent = GetTargetCaseEvent(targetCase, event1);
            foreach (var reportId in event1.ReportBindings.Concat(event2.ReportBindings).ToArray())
            {
                if (!targetEvent.ReportBindings.Contains(reportId))
                {
                    targetEvent.ReportBindings.Add(reportId);
                }
            }
        }
    }
}
