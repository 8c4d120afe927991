/*
 * Writes a case's pending in-memory changes to the database inside a caller-supplied SQL
 * transaction. UpdateCase walks the case graph in a fixed order: case row, outcome, patient and
 * address, incident, cardiac data, comments, attachments, report deletions, event and device
 * patient record deletions, record updates and inserts, event updates and inserts, reports, and
 * finally event-to-report and report-to-report bindings. Each part is written only when its change
 * tracking reports it dirty or changed. Before the case row is updated, or a new row is inserted
 * for an entity, a rollback command for that entity is pushed onto entityChangeTransaction.
 */
using System.Linq;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Helpers.Transaction;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using System.Data.SqlClient;

namespace ObroRo.CodeStatDataAccess
{
	partial class DatabaseRepositorySession
	{
		/// <summary>
		/// Case is dereferenced straight away, so it must not be null. Every nested part is
		/// null-checked before use, and every write passes LoggedUser.SessionId.
		/// </summary>
		private void UpdateCase(ICaseEntity Case, SqlTransaction transaction, TransactionContext entityChangeTransaction)
		{
			IOutcomeEntity outcome = Case.Outcome;
			IPatientEntity patient = Case.Patient;
			IDevicePatientRecordList devicePatientRecords = Case.DevicePatientRecords;
			ICaseEventList events = Case.Events;

			// Update the Case itself if dirty
			if (Case.IsEntityDirty(false))
			{
				// The command is pushed before the update call, so it is registered even if the
				// write then throws.
				entityChangeTransaction.PushCommand(new RollbackEntityRevisionCommand(Case));
				DatabaseHelper.UpdateCase(transaction, LoggedUser.SessionId, Case);
			}

			// Update the outcome if dirty
			if (outcome != null && outcome.IsEntityDirty(false))
			{
				DatabaseHelper.AddOrUpdateOutcome(transaction, LoggedUser.SessionId, outcome);
			}

			// Update the patient if dirty
			if (patient != null)
			{
				bool addressAdded = false;
				if (patient.Address != null && patient.Address.IsEntityDirty(false))
				{
					// This has to be read before AddOrUpdateAddress runs. Only then does it record
					// whether the address was new when the save began, which is what forces the
					// patient row below to be written.
					addressAdded = patient.Address.Id.IsPersistentIdEmpty();
					AddOrUpdateAddress(transaction, LoggedUser.SessionId, entityChangeTransaction, patient.Address);
				}
				// A change to the name alone is also enough to write the patient row, and so is a newly
				// added address, whose ID the patient row takes.
				if (addressAdded || patient.IsEntityDirty(false) || patient.Name.IsEntityDirty(false))
				{
					DatabaseHelper.AddOrUpdatePatient(transaction, LoggedUser.SessionId, patient);
				}
			}

			// Update incident if exists and changed
			if (Case.Incident != null && Case.Incident.IsChanged())
			{
				// The incident goes through a sibling method that also takes
				// entityChangeTransaction, unlike the outcome and cardiac data, which are written
				// directly.
				UpdateIncident(transaction, LoggedUser.SessionId, entityChangeTransaction, Case.Incident);
			}

			// Update cardiac data if dirty
			if (Case.Cardiac != null && Case.Cardiac.IsEntityDirty(false))
			{
				DatabaseHelper.AddOrUpdateCardiac(transaction, LoggedUser.SessionId, Case.Cardiac);
			}

			// Update attached comments changes
			if (Case.Comments != null && Case.Comments.IsChanged())
			{
				UpdateCaseComments(transaction, LoggedUser.SessionId, entityChangeTransaction, Case);
			}

			// Update file attachments changes
			if (Case.Attachments != null && Case.Attachments.IsChanged())
			{
                // Deletions come first and are keyed by persistent ID alone.
                foreach (var Attachment in Case.Attachments.DeletedItems)
                {
                    DatabaseHelper.DeleteCaseAttachment(transaction, LoggedUser.SessionId, Attachment.Id.Persistent);
                }

                // Attachments with an empty persistent ID are left out here. They are written by
                // the AddedItems loop below, which keeps them from being updated before they
                // exist.
                foreach (var Attachment in Case.Attachments.Where(a => !a.Id.IsPersistentIdEmpty() && a.IsChanged()))
                {
                    if (Attachment.IsEntityDirty(false))
                    {
                        DatabaseHelper.UpdateCaseAttachment(transaction, LoggedUser.SessionId, Attachment);
                    }

                    // The attachment's own row and its data are checked separately. A data-only
                    // change skips UpdateCaseAttachment but still rewrites the data.
                    var valueAccessor = Attachment.GetAttachmentAccessor();
                    if (valueAccessor != null && valueAccessor.PendingChanges.IsChanged())
                    {
                        // Data is replaced wholesale: the stored data is deleted and then written
                        // again from the accessor.
                        DatabaseHelper.DeleteCaseAttachmentData(transaction, LoggedUser.SessionId, Attachment.Id.Persistent);
                        AddAttachmentData(transaction, Attachment);
                    }
                }

                foreach (var Attachment in Case.Attachments.AddedItems)
                {
                    // The attachment row is added before its data, matching the order used for
                    // existing attachments.
                    entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(Attachment));
                    DatabaseHelper.AddCaseAttachment(transaction, LoggedUser.SessionId, Case.Id.Persistent, Attachment);
                    AddAttachmentData(transaction, Attachment);
                }
			}

			// Delete reports of device patient records
			if (devicePatientRecords != null)
			{
				// This pass only deletes removed reports, and only for records that are already
				// stored and changed. New or unchanged records are skipped.
				foreach (var devicePatientRecord in Enumerable.Where(devicePatientRecords, (x => !x.Id.IsPersistentIdEmpty() && x.IsChanged())))
				{
					if (devicePatientRecord.Reports != null && devicePatientRecord.Reports.HasDeletedItems)
					{
						// A deleted report that was never stored has no row, so it is filtered out
						// rather than sent as a delete.
						foreach (var reportToRemove in Enumerable.Where(devicePatientRecord.Reports.DeletedItems,(x=>!x.Id.IsPersistentIdEmpty())))
						{
							DatabaseHelper.DeleteReport(transaction, LoggedUser.SessionId, reportToRemove.Id.Persistent);
						}
					}
				}
			}

			// Delete case events
			if (events != null && events.HasDeletedItems)
			{
				// Deleted events are removed before deleted device patient records.
				foreach (var caseEvent in Enumerable.Where(events.DeletedItems,(x=>!x.Id.IsPersistentIdEmpty())))
				{
					DatabaseHelper.DeleteCaseEvent(transaction, LoggedUser.SessionId, Case.Id.Persistent, caseEvent.Id.Persistent);
				}
			}

			// Delete device patient records
			if (devicePatientRecords != null && devicePatientRecords.HasDeletedItems)
			{
				foreach (var devicePatientRecord in Enumerable.Where(devicePatientRecords.DeletedItems,(x=>!x.Id.IsPersistentIdEmpty())))
				{
					DatabaseHelper.DeleteDevicePatientRecord(transaction, LoggedUser.SessionId, devicePatientRecord.Id.Persistent);
				}
			}

			// Update device patient records
			if (devicePatientRecords != null && devicePatientRecords.IsChanged())
			{
				foreach (var devicePatientRecord in Enumerable.Where(devicePatientRecords, (x => !x.Id.IsPersistentIdEmpty() && x.IsChanged())))
				{
					if (devicePatientRecord.IsEntityDirty(false))
					{
                        DatabaseHelper.UpdateDevicePatientRecord(transaction, LoggedUser.SessionId, devicePatientRecord);
					}
                    // A location is written only when it is both filled and dirty. An associated
                    // device is written only when its model is known and it is dirty.
                    if (devicePatientRecord.LocationInfo.IsFilled && devicePatientRecord.LocationInfo.IsEntityDirty(false))
					{
                        DatabaseHelper.AddOrUpdateLocation(transaction, LoggedUser.SessionId, devicePatientRecord.LocationInfo);
					}
                    if (devicePatientRecord.AssociatedDevice.DeviceModel != DeviceModel.Unknown && devicePatientRecord.AssociatedDevice.IsEntityDirty(false))
					{
                        DatabaseHelper.AddOrUpdateAssociatedDevice(transaction, LoggedUser.SessionId, devicePatientRecord.AssociatedDevice);
					}
				}
			}

			// Add device patient records
			if (devicePatientRecords != null && devicePatientRecords.HasAddedItems)
			{
				foreach (var devicePatientRecord in devicePatientRecords.AddedItems)
				{
					// An added record that is not dirty is skipped entirely, along with its
					// location and device.
					if (devicePatientRecord.IsEntityDirty(false))
					{
                        entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(devicePatientRecord));
                        DatabaseHelper.AddDevicePatientRecord(transaction, LoggedUser.SessionId, devicePatientRecord);
                        // For a new record, the location and device skip the dirty check because
                        // nothing is stored for them yet.
                        if (devicePatientRecord.LocationInfo.IsFilled)
						{
                            DatabaseHelper.AddOrUpdateLocation(transaction, LoggedUser.SessionId, devicePatientRecord.LocationInfo);
						}

                        if (devicePatientRecord.AssociatedDevice.DeviceModel != DeviceModel.Unknown)
						{
                            DatabaseHelper.AddOrUpdateAssociatedDevice(transaction, LoggedUser.SessionId, devicePatientRecord.AssociatedDevice);
						}
					}
				}
			}

			// Update case events
			if (events != null && events.IsChanged())
			{
				foreach (var caseEvent in Enumerable.Where(events,(x=>!x.Id.IsPersistentIdEmpty()&&x.IsChanged())))
				{
					if (caseEvent.IsEntityDirty(false))
					{
						DatabaseHelper.UpdateCaseEvent(transaction, LoggedUser.SessionId, caseEvent);
					}

					// Values and vitals each follow the same pattern: delete the stored removed
					// items, update the stored dirty items, then insert the dirty added ones.
					IEventValueList eventValues = caseEvent.Values;
					if (eventValues != null && eventValues.IsChanged())
					{
						foreach (var eventValue in Enumerable.Where(eventValues.DeletedItems, (x => !x.Id.IsPersistentIdEmpty())))
						{
							DatabaseHelper.DeleteCaseEventValue(transaction, LoggedUser.SessionId, eventValue.Id.Persistent);
						}

						foreach (var eventValue in Enumerable.Where(eventValues, (x => x.IsEntityDirty(false) && !x.Id.IsPersistentIdEmpty())))
						{
							DatabaseHelper.UpdateEventValue(transaction, LoggedUser.SessionId, eventValue);
						}

						foreach (var eventValue in Enumerable.Where(eventValues.AddedItems, (x => x.IsEntityDirty(false))))
						{
							entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(eventValue));
							DatabaseHelper.AddEventValue(transaction, LoggedUser.SessionId, eventValue);
						}
					}

					IEventVitalList eventVitals = caseEvent.Vitals;
					if (eventVitals != null && eventVitals.IsChanged())
					{
						foreach (var eventVital in Enumerable.Where(eventVitals.DeletedItems, (x => !x.Id.IsPersistentIdEmpty())))
						{
							DatabaseHelper.DeleteEventVital(transaction, LoggedUser.SessionId, eventVital.Id.Persistent);
						}

						foreach (var eventVital in Enumerable.Where(eventVitals, (x => x.IsEntityDirty(false) && !x.Id.IsPersistentIdEmpty())))
						{
							DatabaseHelper.UpdateEventVital(transaction, LoggedUser.SessionId, eventVital);
						}

						foreach (var eventVital in Enumerable.Where(eventVitals.AddedItems, (x => x.IsEntityDirty(false))))
						{
							entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(eventVital));
							DatabaseHelper.AddEventVital(transaction, LoggedUser.SessionId, eventVital);
						}
					}
				}
			}

			// Add case events
			if (events != null && events.HasAddedItems)
			{
				// For a new event, every value and vital is inserted without a dirty check, since
				// none of them can exist in the database yet.
				foreach (var caseEvent in Enumerable.Where(events.AddedItems,(x=>x.IsEntityDirty(false))))
				{
					entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(caseEvent));
					DatabaseHelper.AddCaseEvent(transaction, LoggedUser.SessionId, caseEvent);

					if (caseEvent.Values != null)
					{
						foreach (IEventValueEntity eventValue in caseEvent.Values)
						{
							entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(eventValue));
							DatabaseHelper.AddEventValue(transaction, LoggedUser.SessionId, eventValue);
						}
					}

					if (caseEvent.Vitals != null)
					{
						foreach (IEventVitalEntity eventVital in caseEvent.Vitals)
						{
							entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(eventVital));
							DatabaseHelper.AddEventVital(transaction, LoggedUser.SessionId, eventVital);
						}
					}
				}
			}

			// Reports are handled only after all record and event inserts above have run.
			if (devicePatientRecords != null)
			{
				foreach (IDevicePatientRecordEntity devicePatientRecord in devicePatientRecords)
				{
					var deviceReports = devicePatientRecord.Reports;
					if (deviceReports != null)
					{
						// Both filters are deferred LINQ queries. They are evaluated inside
						// UpdateReports and AddReports, not here.
						var existingReports = Enumerable.Where(deviceReports, report=>(!report.Id.IsPersistentIdEmpty() && report.IsChanged()));
						// A new report needs both an empty persistent ID and IsChanged, so an
						// added but unchanged report is not inserted.
						var newReports = Enumerable.Where(deviceReports.AddedItems, report => (report.Id.IsPersistentIdEmpty() && report.IsChanged()));
						UpdateReports(transaction, entityChangeTransaction, existingReports);
						AddReports(transaction, entityChangeTransaction, newReports);
					}
				}
			}

			// Event-to-report bindings are written after events and reports, so every row they
			// link has already been through the writes above.
			if (events != null)
			{
				foreach (ICaseEventEntity caseEvent in events)
				{
					var bindings = caseEvent.ReportBindings;
					if (bindings != null && bindings.IsChanged())
					{
						// Foreign keys are often null.
						if (!caseEvent.DevicePatientRecordId.IsEmpty())
						{
							DatabaseHelper.UpdateEvent2ReportBindings(transaction, LoggedUser.SessionId, caseEvent);
						}
					}
				}
			}
			// Report-to-report bindings come last and cover every report on every record,
			// including reports inserted just above.
			if (devicePatientRecords != null)
			{
				foreach (IDevicePatientRecordEntity devicePatientRecord in devicePatientRecords)
				{
					var deviceReports = devicePatientRecord.Reports;
					if (deviceReports != null)
					{
						foreach (IReportEntity devReport in deviceReports)
						{
							var bindings = devReport.SecondaryReportBindings;
							if (bindings != null && bindings.IsChanged())
							{
								DatabaseHelper.UpdateReport2ReportBindings(transaction, LoggedUser.SessionId, devReport);
							}
						}
					}
				}
			}

		}
	}
}
