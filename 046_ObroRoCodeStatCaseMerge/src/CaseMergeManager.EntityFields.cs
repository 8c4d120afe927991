using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.CaseMerge
{
	/// <summary>
	/// Represents the manager for merging cases.
	/// </summary>
	public static partial class CaseMergeManager
	{
		/// <summary>
		/// Decides which case's incident or patient ID wins. Equal IDs, including both null, give
		/// Common. An empty first ID loses to any non-empty second ID. Otherwise each side is
		/// judged by whether its value was found in that case's own device reports. Discrepant
		/// means both IDs are non-empty and backed by reports, and the second is not its generated
		/// ID.
		/// </summary>
		private static ComparisonResult ComparePdoIncidentOrPatientId(ICaseEntity case1, ICaseEntity case2, string id1, string id2, Func<IDeviceEpisode, string> pdoPropertyGetter, string generatedId2) 
		{
			if (id1 == id2)
				return ComparisonResult.Common;
			bool isId1Empty = string.IsNullOrEmpty(id1);
			bool isId2Empty = string.IsNullOrEmpty(id2);
			// The second case wins whenever its ID is non-empty and the first ID is empty or not
			// found in the first case's reports. This check runs before the generated-ID test, so
			// a generated second ID still beats a first ID that did not come from a device.
			// Example: id1 "A" typed by hand, id2 equal to generatedId2: SecondCasePrioritized.
			if (!isId2Empty && (isId1Empty || !HasFieldCameFromPdo(case1, id1, pdoPropertyGetter)))
				return ComparisonResult.SecondCasePrioritized;
			// Reached only when id1 is non-empty and found in the first case's reports, or when
			// id2 is empty. Example: id1 "A" found in case1 reports, id2 "B" not generated but
			// found in case2 reports: Discrepant.
			if (isId2Empty || id2 == generatedId2 || !HasFieldCameFromPdo(case2, id2, pdoPropertyGetter))
				return ComparisonResult.FirstCasePrioritized;
			return ComparisonResult.Discrepant;
		}

		// Another version of EnumeratePatientAndIncidentIdFixActions (names members that exist nowhere): out of the build.
#if OTHER_MERGE_ENGINE_VERSION
		private static IEnumerable<IMergeAction> ProcessPdoIncidentAndPatientIds(ICaseEntity case1, ICaseEntity case2)
		{
			var incident1 = case1.Incident.DefaultIncident;
			var incident2 = case2.Incident.DefaultIncident;
			var patient1 = case1.Patient;
			var patient2 = case2.Patient;
			// Runs only when both cases come from devices and case1's SysalioVersion is higher. The
			// vendor IDs are equal here, so the action records the shared value.
			if (case1.ImportPdo != null && case2.ImportPdo != null && case1.ImportPdo.SysalioVersion > case2.ImportPdo.SysalioVersion)
			{
				if (!String.IsNullOrEmpty(incident1.VendorId) && incident1.VendorId == incident2.VendorId)
					yield return new FieldMergeAction(LocalizableStrings.CategoryCaseIncident,
					                                  LocalizableStrings.FieldLabelIncidentVendorId,
					                                  incident2.VendorId);
				if (!String.IsNullOrEmpty(patient1.VendorId) && patient1.VendorId == patient2.VendorId)
					yield return new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
					                                  LocalizableStrings.FieldLabelPatientVendorId,
					                                  patient2.VendorId);
			}

			var genIncidentId1 = incident1.GenerateIncidentId();
			var genPatientId1 = patient1.GeneratePatientID();
			var genIncidentId2 = incident2.GenerateIncidentId();
			var genPatientId2 = patient2.GeneratePatientID();

			var pdoIncidentIdGetter = (new Func<IDeviceEpisode, string>(pdo => pdo.IncidentNumber));
			var pdoPatientIdGetter = (new Func<IDeviceEpisode, string>(pdo => pdo.Patient().PatientID));

			#region Case1 Patient and Incident IDs
			// Nothing is yielded for an empty or automatically generated ID of case1, which leaves
			// that field without an action from this method.
			if (case1.ImportPdo == null) // case1 is user-defined
			{
				// case1 Patient ID is always prioritized over case2 Patient ID unless these IDs are automatically generated.
				if (!String.IsNullOrEmpty(patient1.PublicId) && patient1.PublicId != genPatientId1)
					yield return new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
					                                  LocalizableStrings.FieldLabelPatientID,
					                                  patient1.PublicId);
				// case1 Incident ID is always prioritized over case2 Incident ID unless these IDs are automatically generated.
				if (!String.IsNullOrEmpty(incident1.PublicId) && incident1.PublicId != genIncidentId1)
					yield return new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
					                                  LocalizableStrings.FieldLabelIncidentID,
					                                  incident1.PublicId);
			}
			else // case1 is PDO
			{
				// && binds tighter than ||, so case2's ID is chosen unless case1's ID is empty and
				// differs from case2's. In that case, with any setting other than KeepOnlyMatched,
				// no action is produced for the field.
				if (case2.ImportPdo == null) // case2 is user-defined
				{
					// case2 Incident ID is always prioritized over case1 Incident ID if Compare Cases are not matched and
					// case1 Incident ID is not equal to the case2 one.
					// case2 Patient ID is always prioritized over case1 Patient ID if Compare Cases are not matched and
					// case1 Patient ID is not equal to the case2 one.
					// Also if these IDs are common for both cases.
					if (PatientIncidentIdsRelationOnMerge == PatientIncidentIdsRelationOnMergeAction.KeepOnlyMatched ||
					    !String.IsNullOrEmpty(patient1.PublicId) && patient1.PublicId != patient2.PublicId ||
					    patient1.PublicId == patient2.PublicId)
						yield return new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
						                                  LocalizableStrings.FieldLabelPatientID,
						                                  patient2.PublicId);
					if (PatientIncidentIdsRelationOnMerge == PatientIncidentIdsRelationOnMergeAction.KeepOnlyMatched ||
					    !String.IsNullOrEmpty(incident1.PublicId) && incident1.PublicId != incident2.PublicId ||
					    incident1.PublicId == incident2.PublicId)
						yield return new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
						                                  LocalizableStrings.FieldLabelIncidentID,
						                                  incident2.PublicId);
				}
				else // case2 is PDO
				{
					// Case1's Incident's DynamicsMatchType can be inherited from Pdo Case1. So we don't need to check
					// for cases with custom IDs entered into PCRs.
					if (case1.ImportPdo.DynamicsMatchType == DynamicsMatchType.CaseNumberMatch)
					{
						// Only SecondCasePrioritized takes case2's incident ID; Common and
						// Discrepant both keep case1's.
						yield return ComparePdoIncidentOrPatientId(case1, case2, incident1.PublicId, incident2.PublicId,
						                                          pdoIncidentIdGetter, genIncidentId2) ==
						                                          ComparisonResult.SecondCasePrioritized
							             ? new FieldMergeAction(LocalizableStrings.CategoryCaseIncident,
							                                    LocalizableStrings.FieldLabelIncidentID, 
																incident2.PublicId)
									   : new FieldMergeAction(LocalizableStrings.CategoryCaseIncident,
							                                    LocalizableStrings.FieldLabelIncidentID,
							                                    incident1.PublicId);

						int? switchNumber = null;
						switch (case2.ImportPdo.DynamicsMatchType)
						{
							case DynamicsMatchType.CaseNumberMatch:
							case DynamicsMatchType.PatientIdMatch:
						        yield return ComparePdoIncidentOrPatientId(case1, case2, patient1.PublicId, patient2.PublicId,
						                                                  pdoPatientIdGetter, genPatientId2) ==
						                                                  ComparisonResult.SecondCasePrioritized
							                     ? new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
							                                            LocalizableStrings.FieldLabelPatientID, 
																		patient2.PublicId)
									           : new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
							                                            LocalizableStrings.FieldLabelPatientID,
							                                            patient1.PublicId);
								break;
							case DynamicsMatchType.CombinedPatientMatching1:
							case DynamicsMatchType.CombinedPatientMatching2:
							case DynamicsMatchType.CombinedPatientMatching3:
								// Maps CombinedPatientMatching1, 2 and 3 to 1, 2 and 3. The action
								// carries both IDs and leaves the choice to the comparer.
								switchNumber = case2.ImportPdo.DynamicsMatchType == DynamicsMatchType.CombinedPatientMatching1
									               ? 1
									               : case2.ImportPdo.DynamicsMatchType == DynamicsMatchType.CombinedPatientMatching2 ? 2 : 3;
								yield return new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
							                                  LocalizableStrings.FieldLabelPatientID, (ICaseEntity) null, patient1.PublicId,
							                                  (ICaseEntity) null, patient2.PublicId,
							                                  new MatchCaseNumberActiveIdComparer(case2.ImportPdo,
							                                                                      switchNumber));
								break;
							// A first-case preference from either comparison beats a second-case
							// preference from the other. The incident ID comparison also steers
							// the patient ID choice. Example: patient Discrepant and incident
							// FirstCasePrioritized keeps patient1's ID. Only when neither
							// comparison prefers a side does the comparer decide.
							case DynamicsMatchType.NoIdMatch:
								var comparePatientIds = ComparePdoIncidentOrPatientId(case1, case2, patient1.PublicId, patient2.PublicId, pdoPatientIdGetter, genPatientId2);
								var comparePdoIds = ComparePdoIncidentOrPatientId(case1, case2, incident1.PublicId, incident2.PublicId, pdoIncidentIdGetter, genIncidentId2);
								if (comparePatientIds == ComparisonResult.FirstCasePrioritized ||
								    comparePdoIds == ComparisonResult.FirstCasePrioritized)
									yield return new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
									                                  LocalizableStrings.FieldLabelPatientID, 
																	patient1.PublicId);
								else if (comparePatientIds == ComparisonResult.SecondCasePrioritized ||
								         comparePdoIds == ComparisonResult.SecondCasePrioritized)
									yield return new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
									                                  LocalizableStrings.FieldLabelPatientID,
									                                  patient2.PublicId);
								else
									yield return new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
								                                      LocalizableStrings.FieldLabelPatientID, (ICaseEntity) null,
								                                      patient1.PublicId, (ICaseEntity) null, patient2.PublicId,
								                                      new MatchCaseNumberNoIdComparer(case1.ImportPdo,
								                                                                      case2.ImportPdo)
									);

								break;
							default:
								// This is an iterator, so the exception surfaces during
								// enumeration, after the incident ID action has already been
								// yielded.
								throw new ArgumentOutOfRangeException(ExceptionStrings.ExUnsuportedDynamicsMatchType);
						}
					}
					else
					{
						// The result may differ from what PCE yields only in cases with custom IDs entered into PCRs.
						// In this case we need to check all the PCRs for the specified ID while merging cases. 
						yield return ComparePdoIncidentOrPatientId(case1, case2, incident1.PublicId, incident2.PublicId,
						                                          pdoIncidentIdGetter, genIncidentId2) ==
						                                          ComparisonResult.FirstCasePrioritized
							             ? new FieldMergeAction(LocalizableStrings.CategoryCaseIncident,
							                                    LocalizableStrings.FieldLabelIncidentID,
							                                    incident1.PublicId)
							             : new FieldMergeAction(LocalizableStrings.CategoryCaseIncident,
							                                    LocalizableStrings.FieldLabelIncidentID, incident2.PublicId);
						// In this branch only FirstCasePrioritized keeps case1's value, for the
						// incident ID above and the patient ID here. Common and Discrepant go to
						// case2, the reverse of the CaseNumberMatch branch, where only
						// SecondCasePrioritized picks case2.
						yield return ComparePdoIncidentOrPatientId(case1, case2, patient1.PublicId, patient2.PublicId,
						                                          pdoPatientIdGetter, genPatientId2) ==
						                                          ComparisonResult.FirstCasePrioritized
							             ? new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
							                                    LocalizableStrings.FieldLabelPatientID, patient1.PublicId)
							             : new FieldMergeAction(LocalizableStrings.CategoryCasePatient,
							                                    LocalizableStrings.FieldLabelPatientID,
							                                    patient2.PublicId);
					}
				} 
			}
			#endregion
		}
#endif
		

		/// <summary>
		/// Scans every report of every device patient record and stops at the first whose field
		/// compares as Common. Each episode reference is disposed before the next is opened. A case
		/// without reports gives false.
		/// </summary>
		private static bool HasFieldCameFromPdo<TProperty>(ICaseEntity caseEntity, object fieldValue, Func<IDeviceEpisode, TProperty> pdoPropertyGetter)
		{
			foreach (var report in caseEntity.DevicePatientRecords.SelectMany(dpr => dpr.Reports))
			{
				using (var deviceEpisodeReference = report.CreateDeviceEpisodeReference())
				{
					var pdoField = pdoPropertyGetter(deviceEpisodeReference.Value);
					var comparisonResult = GenericFieldComparer.CompareFields(pdoField, fieldValue);
					if (comparisonResult == ComparisonResult.Common)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns a collection of merge actions, which processes a specified entity.
		/// </summary>
		/// <param name="category">A merge actions collection name.</param>
		/// <param name="case1">First case.</param>
		/// <param name="case2">Second case.</param>
		/// <param name="entityGetter">Entity getter.</param>
		/// <param name="excludedFields">Fields, which should be excluded.</param>
		/// <returns>A collection of merge actions, which processes a specified entity.</returns>
		private static IEnumerable<ICaseField> ProcessEntity<TEntity>(string category, ICaseEntity case1, ICaseEntity case2, Func<ICaseEntity, TEntity> entityGetter, params PropertyInfo[] excludedFields) where TEntity : class, IWritableEntity
		{
			return ProcessEntity(category, entityGetter(case1), entityGetter(case2), entityGetter, false, excludedFields);
		}

		/// <summary>
		/// Returns a collection of merge actions, which processes a specified entity.
		/// </summary>
		/// <param name="category">A merge actions collection name.</param>
		/// <param name="sourceEntity1">Source entity 1.</param>
		/// <param name="sourceEntity2">Source entity 2.</param>
		/// <param name="targetEntityGetter">Getter for the target entity that belongs to the specified sources.</param>
		/// <param name="doNotResolveLabels">False to transform field names into labels, true otherwise.</param>
		/// <param name="excludedFields">Fields, which should be excluded.</param>
		/// <returns>A collection of merge actions, which processes a specified entity.</returns>
		private static IEnumerable<ICaseField> ProcessEntity<TEntity>(string category, TEntity sourceEntity1, TEntity sourceEntity2, Func<ICaseEntity, TEntity> targetEntityGetter, bool doNotResolveLabels = false, params PropertyInfo[] excludedFields) where TEntity : class, IWritableEntity 
		{
			// The query is deferred: property values are read through reflection only when the
			// result is enumerated. Properties without a label are dropped.
			return (from p in EntityHelper.ListEntityProperties(typeof(TEntity), EntityPropertyCategory.Primary).Except(excludedFields)
					select new {property = p, label = p.GetPropertyLabel<TEntity>(true, doNotResolveLabels)}
						into l
						where l.label != null
						select new {l, value = l.property.GetValue(sourceEntity1, null)}
							into a
							select new {a, value2 = a.l.property.GetValue(sourceEntity2, null)}
								into b
								select new FieldMergeAction(category, b.a.l.label, b.a.value, b.value2, b.a.l.property, targetEntityGetter));
		}

		// Another version of EnumerateCustomFieldDataMergeActions (names members that exist nowhere): out of the build.
#if OTHER_MERGE_ENGINE_VERSION
		private static IEnumerable<IMergeAction> ProcessCustomFields<TEntity, TFieldId>(string category, ICaseEntity case1, ICaseEntity case2, Func<ICaseEntity, TEntity> entityGetter, Func<TEntity, TFieldId,ICustomFieldValue> fieldGetter, Func<TFieldId, DataEntryField> toDataEntryFieldId) where TEntity : IWritableEntity where TFieldId : struct,  IConvertible
		{
			// The enum's default (zero) member is skipped. Visibility and the label come from
			// case1's field definition, and that definition must implement IFieldDefinitionEntity
			// or the cast throws.
			return (from f in Enum.GetValues(typeof (TFieldId)).Cast<TFieldId>().Where(id => !id.Equals(default(TFieldId)))
					select new {id = f, value = fieldGetter(entityGetter(case1), f), value2 = fieldGetter(entityGetter(case2), f)}
						into a
						where !((IFieldDefinitionEntity) a.value.FieldDefinition).IsHidden
						select new FieldMergeAction(category, ((IFieldDefinitionEntity) a.value.FieldDefinition).FieldLabelText, a.value, a.value2, new CustomFieldComparer(toDataEntryFieldId)));
		}
#endif

		/// <summary>
		/// A longer first collection counts as having a unique entity even when every entity has an
		/// equal in the second. Example: {A, A} against {A} is true. An empty first collection is
		/// always false. Both sequences may be enumerated several times.
		/// </summary>
		private static bool FirstCollectionHasUniqueEntity<TEntity>(this IEnumerable<TEntity> coll1, IEnumerable<TEntity> coll2) where TEntity : IWritableEntity
		{
			return coll1.Count() > coll2.Count() || coll1.Any(e1 => coll2.All(e2 => !EntityHelper.AreEntitiesEqual(e1, e2)));
		}

		/// <summary>
		/// Merges 2 entity collections and puts only unique entities in the target collection.
		/// </summary>
		/// <param name="coll1">First collection.</param>
		/// <param name="coll2">Second collection.</param>
		/// <param name="targetColl">Target collection.</param>
		private static void MergeEntityCollections<TEntity>(IEnumerable<TEntity> coll1, IEnumerable<TEntity> coll2, IEntityCollection<TEntity> targetColl) where TEntity : IWritableEntity
		{
			// Pairs every entity of coll1 with every equal entity of coll2, which is n*m equality
			// checks. commonFirstEntities and commonSecondEntities hold the entities that have an
			// equal on the other side. The sets use the entities' own equality, not
			// AreEntitiesEqual.
			var commonEntitiesPairs = (from e1 in coll1 from e2 in coll2 where EntityHelper.AreEntitiesEqual(e1, e2) select new {Entity1 = e1, Entity2 = e2}).ToArray();
			var commonFirstEntities = new HashSet<TEntity>(commonEntitiesPairs.Select(p => p.Entity1).Distinct());
			var commonSecondEntities = new HashSet<TEntity>(commonEntitiesPairs.Select(p => p.Entity2).Distinct());
			// When the target is one of the sources, that source is already in place and is not
			// re-added while it is being enumerated. Example: coll1 {A, B}, coll2 {B', C} with B
			// equal to B', and a separate target, gives A, B, C. With coll2 as the target, only A
			// is added.
			bool doesColl1EqualsTargetColl = object.ReferenceEquals(coll1, targetColl),
				 doesColl2EqualsTargetColl = object.ReferenceEquals(coll2, targetColl);
			if (!doesColl1EqualsTargetColl)
			{
				foreach (var e in coll1)
				{
					if (!doesColl2EqualsTargetColl || !commonFirstEntities.Contains(e))
						targetColl.AddCopy(e);
				}
			}
			if (!doesColl2EqualsTargetColl)
			{
				foreach (var e in coll2)
				{
					if (!commonSecondEntities.Contains(e))
						targetColl.AddCopy(e);
				}
			}
		}

		private static IMergeAction ProcessBirthDateAndAge(string category, ICaseEntity case1, ICaseEntity case2, bool isCase1OriginSysalio)
		{
			bool case1HasBirthDate = case1.Patient.BirthDate.HasValue;
			bool case2HasBirthDate = case2.Patient.BirthDate.HasValue;
			bool case1HasPatientAge = case1.Patient.CustomAge.AgeValue.HasValue;
			bool case2HasPatientAge = case2.Patient.CustomAge.AgeValue.HasValue;
			// The two setters keep birth date and age mutually exclusive. Writing a birth date
			// resets age to null years, and writing an age clears the birth date.
			var birthDateSetter = new Action<ICaseEntity, object>((c, dt) =>
			                                                            {
			                                                                c.Patient.BirthDate = (ComNullableDateTime) dt;
			                                                                c.Patient.CustomAge = new PatientAge
			                                                                                      	{
			                                                                                      		AgeValue = null, Units = AgeUnits.Years
			                                                                                      	};
			                                                            });
			var ageSetter = new Action<ICaseEntity, object>((c, age) =>
			                                                  	{
			                                                  		c.Patient.CustomAge = (PatientAge) age;
			                                                  		c.Patient.BirthDate = null;
			                                                  	});
			// The shared ProcessPdoField path is used only when case1 is not of SYSALIO origin and
			// both cases hold the same kind of value. It uses birth date when both have one;
			// otherwise it uses age, even if neither has an age.
			if (!isCase1OriginSysalio && case1HasBirthDate == case2HasBirthDate && case1HasPatientAge == case2HasPatientAge)
			{
				if (case1HasBirthDate)
					return ProcessPdoField(category, case1.Patient, case2.Patient, p => p.BirthDate,
					                       pdo => pdo.Patient().DateOfBirth, birthDateSetter, case2,
					                       LocalizableStrings.FieldLabelPatientBirthDate);
				return ProcessPdoField(category, case1.Patient, case2.Patient, p => p.CustomAge,
				                       pdo => pdo.Patient().CustomAge, ageSetter, case2,
				                       LocalizableStrings.FieldLabelPatientAge);
			}
			if (case1HasBirthDate && !case2HasBirthDate && case2HasPatientAge)
				return new FieldMergeAction(category, LocalizableStrings.FieldLabelPatientBirthDateOrAge, case1.Patient.BirthDate,
				                            case1.Patient.BirthDate.ToString("d"), case2.Patient.CustomAge, case2.Patient.CustomAge.ToString(),
				                            GenericFieldComparer.CompareFields(case1.Patient.BirthDate, case2.Patient.CustomAge), birthDateSetter, ageSetter);
			if (case2HasBirthDate && !case1HasBirthDate && case1HasPatientAge)
				return new FieldMergeAction(category, LocalizableStrings.FieldLabelPatientBirthDateOrAge, case1.Patient.CustomAge,
				                            case1.Patient.CustomAge.ToString(), case2.Patient.BirthDate, case2.Patient.BirthDate.ToString("d"),
				                            GenericFieldComparer.CompareFields(case1.Patient.CustomAge, case2.Patient.BirthDate), ageSetter, birthDateSetter);
			if (!case1HasBirthDate && !case2HasBirthDate)
				return new FieldMergeAction(category, LocalizableStrings.FieldLabelPatientAge, case1.Patient.CustomAge,
				                            case2.Patient.CustomAge, GenericFieldComparer.CompareFields(case1.Patient.CustomAge, case2.Patient.CustomAge),
				                            ageSetter);

			// Reached when both cases have a birth date and case1 is of SYSALIO origin, or when one
			// case has a birth date and the other has neither a birth date nor an age.
			return new FieldMergeAction(category, LocalizableStrings.FieldLabelPatientBirthDate, case1.Patient.BirthDate,
			                            case1.Patient.BirthDate.ToString("d"), case2.Patient.BirthDate, case2.Patient.BirthDate.ToString("d"),
			                            GenericFieldComparer.CompareFields(case1.Patient.BirthDate, case2.Patient.BirthDate), birthDateSetter, birthDateSetter);
		}



		private static IMergeAction ProcessSurvivalStatus(string category, ICaseEntity case1, ICaseEntity case2)
		{
			var s1 = new SurvivalStatus(case1.Outcome);
			var s2 = new SurvivalStatus(case2.Outcome);
			var setter = new Action<ICaseEntity, object>((c, v) => ((SurvivalStatus) v).UpdateEntity(c.Outcome));
			return new FieldMergeAction(category, LocalizableStrings.FieldLabelOutcomeSurvivalStatus, s1, s2,
			                            SurvivalStatusComparer.CompareFields(s1, s2), setter, setter);
		}
		// Another version of EnumerateResponderDataMergeActions (names members that exist nowhere): out of the build.
#if OTHER_MERGE_ENGINE_VERSION
		private static IEnumerable<IMergeAction> ProcessResponders(string category, ICaseEntity case1, ICaseEntity case2)
		{
			// Duplicated vehicles in either case replace all per-responder comparison with a
			// single action, and nothing else is yielded. When both cases have duplicates,
			// multipleValueEntity is case2 and uniqueValueEntity is case1.
			bool isMultipleRespondersExist1 = AreDuplicatedRespondersExist(case1);
			bool isMultipleRespondersExist2 = AreDuplicatedRespondersExist(case2);
			if (isMultipleRespondersExist1 || isMultipleRespondersExist2)
			{
				string fieldText;
				var multipleValueEntity = isMultipleRespondersExist2 ? case2 : case1;
				var uniqueValueEntity = multipleValueEntity.Equals(case1) ? case2 : case1;
				if (isMultipleRespondersExist1 && isMultipleRespondersExist2)
					fieldText = String.Format(LocalizableStrings.TwoMultipleRespondersExist);
				else
					fieldText = String.Format(LocalizableStrings.OneMultipleRespondersExist, multipleValueEntity.FacilityDescription);
				yield return new FieldMergeAction(category, fieldText, uniqueValueEntity, (ICaseEntity) null);
				yield break;
			}
			foreach (var incidentResponder in case1.Incident.Responders.Where(rInc => !case2.Incident.Responders.Any(rInc.IsSimilarToIncidentResponder)))
			{
				// With the C# compiler of .NET Framework 4.0, a foreach variable is shared across
				// iterations. Lambdas capturing it directly would all add the last responder, so
				// each iteration copies it to a local.
				var unit = incidentResponder;
				yield return new FieldMergeAction(category,
				                                  String.Format(LocalizableStrings.FormatLabelSoftTissueDamage,
				                                                EnumHelper.GetEnumDescriptionOrString(unit.ResponderType),
				                                                "vehicle # " + unit.Vehicle), unit, c => AddResponder(c, unit));
			}
			foreach (var dmrResponder2 in case2.Incident.Responders.Where(rInc => !case1.Incident.Responders.Any(rInc.IsSimilarToIncidentResponder)))
			{
				var unit = dmrResponder2;
				yield return new FieldMergeAction(category,
				                                  String.Format(LocalizableStrings.FormatLabelSoftTissueDamage,
				                                                EnumHelper.GetEnumDescriptionOrString(unit.ResponderType),
				                                                "vehicle # " + unit.Vehicle), unit, c => AddResponder(c, unit));
			}

			foreach (
				var incidentResponder in
					case1.Incident.Responders.Where(
						rInc => rInc.ResponderNumber != ResponderNumber.NotSpecified && case2.Incident.Responders.Any(rInc.MatchesByNumber)))
			{
				var unit = incidentResponder;
				// Only responders with a specified number are matched; if several in case2 match,
				// the first one is used.
				var unit2 =
					case2.Incident.Responders.First(rInc => rInc.ResponderNumber != ResponderNumber.NotSpecified && rInc.MatchesByNumber(unit));
				// Vehicles are compared after normalization, so values that differ only in form
				// are not reported as a mismatch.
				if (unit.Vehicle.NormalizeVehicleId() != unit2.Vehicle.NormalizeVehicleId())
				{
					string fieldText = String.Format(LocalizableStrings.FormatOtherFieldMismatch,
													 "Responder " + EnumHelper.GetEnumDescriptionOrString(unit.ResponderNumber) + "'s vehicle", case1.FacilityDescription);
					yield return new FieldMergeAction(category, fieldText, unit.Vehicle, unit2.Vehicle, unit.GetPropertyLabel(r => r.Vehicle, false), r => r.Vehicle = unit2.Vehicle);
				}
				if (unit.VehicleArrivalTime != unit2.VehicleArrivalTime)
				{
					string fieldText =
						String.Format(LocalizableStrings.FormatOtherFieldMismatch,
						              "Responder " + EnumHelper.GetEnumDescriptionOrString(unit.ResponderNumber) + "'s arrival time", case1.FacilityDescription);
					yield return
						new FieldMergeAction(category, fieldText, unit.VehicleArrivalTime, unit2.VehicleArrivalTime, unit.GetPropertyLabel(r => r.VehicleArrivalTime, false),
						              r => r.VehicleArrivalTime = unit2.VehicleArrivalTime);
				}
				#region Events
				var events1 = GetResponderEvents(unit);
				var events2 = GetResponderEvents(unit2);
				// Events are matched by type only. Events on one side only are offered with their
				// own responder number, and the label shows case1's responder number for both
				// directions.
				foreach (var evt in events1.Where(e1 => !events2.Any(e1.MatchesByEventType)))
				{
					var evt1 = evt;
					string fieldText = String.Format(LocalizableStrings.FormatIncidentEventTpe,
													 EnumHelper.GetEnumDescriptionOrString(evt1.EventType)) + " for Responder " +
									   EnumHelper.GetEnumDescriptionOrString(unit.ResponderNumber);
					yield return new FieldMergeAction(category, fieldText, evt1, c => c.Incident.IncidentEvents.AddCopy(evt1));
				}
				foreach (var evt in events2.Where(e1 => !events1.Any(e1.MatchesByEventType)))
				{
					var evt1 = evt;
					string fieldText = String.Format(LocalizableStrings.FormatIncidentEventTpe,
													 EnumHelper.GetEnumDescriptionOrString(evt1.EventType)) + " for Responder " +
									   EnumHelper.GetEnumDescriptionOrString(unit.ResponderNumber);
					yield return new FieldMergeAction(category, fieldText, evt1, c => c.Incident.IncidentEvents.AddCopy(evt1));
				}
				#endregion
			}
		}
#endif

		private static bool AreDuplicatedRespondersExist(ICaseEntity caseEntity)
		{
			// Raw vehicle values are compared without normalization. An empty responder list gives
			// false.
			var vehicles = caseEntity.Incident.Responders.Select(r => r.Vehicle).ToArray();
			return vehicles.Distinct().Count() != vehicles.Length;
		}

		private static bool IsResponderBlank(IResponderEntity responder)
		{
			// A responder that is blank apart from its number counts as blank only if the number
			// is NotSpecified or no incident event refers to it.
			if (EntityHelper.IsEntityBlank(responder, responder.GetProperty(r => r.ResponderNumber)))
				return responder.ResponderNumber == ResponderNumber.Unspecified || responder.ParentIncident.IncidentEvents.SelectByResponderNumber(responder.ResponderNumber).Count == 0;
			return false;
		}

		/// <summary>
		/// Does nothing when the target is the responder's own case, since the responder is already
		/// there.
		/// </summary>
		private static void AddResponder(ICaseEntity caseEntity, IResponderEntity responder)
		{
			// don't allow to change the responder
			if (ReferenceEquals(caseEntity, responder.ParentIncident.ParentCase))
				return;

			// Keeps the responder's number if the target does not use it yet; otherwise it takes
			// the lowest free number. Its events are renumbered below so they stay linked to the
			// copy.
			var newNumber = caseEntity.Incident.Responders.ContainsResponder(responder.ResponderNumber) ? GetNewResponderNumber(caseEntity) : responder.ResponderNumber;
			caseEntity.Incident.Responders.AddCopy(responder, newNumber);
			foreach (var incidentEventEntity in GetResponderEvents(responder))
			{
				var copy = caseEntity.Incident.IncidentEvents.AddCopy(incidentEventEntity);
				copy.ResponderNumber = newNumber;
			}
		}

		private static ResponderNumber GetNewResponderNumber(ICaseEntity caseEntity)
		{
			// Enum.GetValues returns members in ascending value order, so this picks the smallest
			// unused number. First throws InvalidOperationException when every number is taken.
			return Enum.GetValues(typeof(ResponderNumber)).Cast<ResponderNumber>().Where(rn => rn != ResponderNumber.Unspecified).First(rn => !caseEntity.Incident.Responders.ContainsResponder(rn));
		}
	}
}
