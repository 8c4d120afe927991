/*
 * Moves case data between entity objects and stored procedures: cardiac data, patient, incident,
 * incident events, responders, device patient records, locations and associated devices. Every
 * method builds its command through SqlCommandBuilder.CreateStoredProcedureCommand with the
 * session id parameter from SessionIdParameter, then adds its own parameters. Reads take a
 * SqlConnection and pass a SqlDataReader to an entity or list constructor. Writes take a
 * SqlTransaction, so a caller can run several of them as one unit and commit or roll back
 * together. Add methods read an integer output parameter back into the entity with
 * SetPersistentId, and later update, delete and child-row calls use that id as their key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStatDataAccess.Helpers
{
    internal static partial class DatabaseHelper
    {
        public static ICardiacEntity GetCardiac(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            // The using block disposes the command on every path, including the early return from
            // inside the reader block.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCardiac", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));
                // SingleResult with SingleRow tells the provider that only the first row of the
                // first result set is wanted, which is all the branch below reads.
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        // The entity constructor reads its columns from the current row while the
                        // reader is still open; the reader is disposed as soon as this return
                        // leaves the using block.
                        return new CardiacEntity(@case, reader);
                    }
                }

                return new CardiacEntity(@case);
            }
        }

        /// <summary>
        /// Writes the patient of a case inside the caller's transaction. The procedure's name
        /// suggests it inserts or updates on the server side, since no id is read back here.
        /// </summary>
        public static void AddOrUpdatePatient(SqlTransaction transaction, IPermanentId sessionId, IPatientEntity patient)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddOrUpdatePatient", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", patient.ParentCase.Id.Persistent));
                // With no address the @AddressID parameter is left out entirely. When one is
                // present, its persistent id must already be set, so the address has to be saved
                // before the patient.
                if (patient.Address != null)
                {
                    command.Parameters.Add(new SqlParameter("@AddressID", patient.Address.Id.Persistent));
                }
                // The names, identifiers and custom fields go through AddOptionalStringParameter,
                // unlike the enum and age values below, which are guarded by explicit checks.
                AddOptionalStringParameter(command.Parameters, "@UserEnteredPatientID", patient.UserEnteredPatientId);
                AddOptionalStringParameter(command.Parameters, "@FirstName", patient.Name.FirstName);
                AddOptionalStringParameter(command.Parameters, "@LastName", patient.Name.LastName);
                AddOptionalStringParameter(command.Parameters, "@MiddleName", patient.Name.MiddleName);
                // Unspecified gender sends no @GenderID; any other value is sent as its integer
                // enum value.
                if (patient.Gender != ObroRo.CodeStatDataModel.Entities.Enumerations.PatientGender.Unspecified)
                {
                    command.Parameters.Add(new SqlParameter("@GenderID", (int)patient.Gender));                    
                }
                // Age value and units are sent as a pair, and only when units are set. For
                // example, units Unspecified sends neither @Age nor @AgeUnitsID, even if AgeValue
                // holds a number.
                if (patient.CustomAge.Units != ObroRo.CodeStatDataModel.Entities.Enumerations.AgeUnits.Unspecified)
                {
                    // AgeValue is cast to a nullable int before it is boxed into the parameter
                    // value.
                    command.Parameters.Add(new SqlParameter("@Age", (int?)patient.CustomAge.AgeValue)); 
                    command.Parameters.Add(new SqlParameter("@AgeUnitsID", (int)patient.CustomAge.Units));
                }
                AddOptionalDateTime2Parameter(command.Parameters, "@BirthDate", patient.BirthDate);
                AddOptionalStringParameter(command.Parameters, "@Race", patient.Race);
                AddOptionalStringParameter(command.Parameters, "@NationalID", patient.NationalId);
                AddOptionalStringParameter(command.Parameters, "@PhoneNumber", patient.PhoneNumber);
                // Each of the three custom patient fields maps to the parameter with the same
                // number: Field1 to @CustomField1, and so on.
                AddOptionalStringParameter(command.Parameters, "@CustomField1", patient.GetCustomField(ObroRo.CodeStatDataModel.Entities.Enumerations.CustomPatientField.Field1).Value);
                AddOptionalStringParameter(command.Parameters, "@CustomField2", patient.GetCustomField(ObroRo.CodeStatDataModel.Entities.Enumerations.CustomPatientField.Field2).Value);
                AddOptionalStringParameter(command.Parameters, "@CustomField3", patient.GetCustomField(ObroRo.CodeStatDataModel.Entities.Enumerations.CustomPatientField.Field3).Value);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads the patient of a case. It follows the same pattern as GetCardiac: the first row
        /// builds a PatientEntity, and no row gives an empty entity bound to the case.
        /// </summary>
        public static IPatientEntity GetPatient(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetPatient", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        return new PatientEntity(@case, reader);
                    }
                }

                return new PatientEntity(@case);
            }
        }

        /// <summary>
        /// Writes the incident of a case inside the caller's transaction. The address is handled
        /// the same way as in AddOrUpdatePatient.
        /// </summary>
        public static void AddOrUpdateIncident(SqlTransaction transaction, IPermanentId sessionId, IIncidentEntity incident)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddOrUpdateIncident", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", incident.ParentCase.Id.Persistent));
                if (incident.IncidentAddress != null)
                {
                    command.Parameters.Add(new SqlParameter("@AddressID", incident.IncidentAddress.Id.Persistent));
                }
                // These six values are added directly with new SqlParameter rather than through
                // AddOptionalStringParameter, so they are always present in the parameter list
                // whatever their value.
                command.Parameters.Add(new SqlParameter("@UserEnteredIncidentID", incident.UserEnteredIncidentId ));
                command.Parameters.Add(new SqlParameter("@IncidentGeographicCode", incident.IncidentGeographicCode ));
                command.Parameters.Add(new SqlParameter("@IncidentType", incident.IncidentType ));
                command.Parameters.Add(new SqlParameter("@IncidentLocationType", incident.IncidentLocationType ));
                command.Parameters.Add(new SqlParameter("@IncidentLocationName", incident.IncidentLocationName ));
                command.Parameters.Add(new SqlParameter("@LocationInsideFacility", incident.LocationInsideFacility));
                // The custom incident fields use the CustomResponseField enumeration, not
                // CustomPatientField. Field1 to Field3 map to @CustomField1 to @CustomField3.
                AddOptionalStringParameter(command.Parameters, "@CustomField1", incident.GetCustomField(ObroRo.CodeStatDataModel.Entities.Enumerations.CustomResponseField.Field1).Value);
                AddOptionalStringParameter(command.Parameters, "@CustomField2", incident.GetCustomField(ObroRo.CodeStatDataModel.Entities.Enumerations.CustomResponseField.Field2).Value);
                AddOptionalStringParameter(command.Parameters, "@CustomField3", incident.GetCustomField(ObroRo.CodeStatDataModel.Entities.Enumerations.CustomResponseField.Field3).Value);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads the incident of a case. It returns an IncidentEntity built from the first row, or
        /// an empty one bound to the case when no row comes back.
        /// </summary>
        public static IIncidentEntity GetIncident(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetIncident", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));
                // Only SingleRow is requested here, not SingleResult as in GetCardiac and
                // GetPatient; the code still reads just the first row.
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    { 
                        return new IncidentEntity(@case, reader);
                    }
                }

                return new IncidentEntity(@case);
            }
        }

        /// <summary>
        /// Inserts one incident event for the given case id and stores the new row id on the
        /// entity. The case id is passed separately rather than taken from the entity.
        /// </summary>
        public static void AddIncidentEvent(SqlTransaction transaction, IPermanentId sessionId, int caseId, IIncidentEventEntity incidentEvent)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddIncidentEvent", SessionIdParameter(sessionId)))
            {
                // The procedure fills @IncidentEventID; it is declared as Int so its value can be
                // unboxed to int after execution.
                var outputParameter = new SqlParameter("@IncidentEventID", SqlDbType.Int) { Direction = ParameterDirection.Output };
                command.Parameters.Add(outputParameter);
                command.Parameters.Add(new SqlParameter("@CaseID", caseId));
                command.Parameters.Add(new SqlParameter("@EventTypeID", (int) incidentEvent.Type));
                // The SqlDbType is set explicitly to DateTime2 rather than inferred from the
                // value.
                command.Parameters.Add(new SqlParameter("@DateTime", SqlDbType.DateTime2){Value = incidentEvent.DateTime});
                // Unspecified responder number sends no @ResponderNumber, so the event is stored
                // without a responder.
                if (incidentEvent.ResponderNumber != ObroRo.CodeStatDataModel.Entities.Enumerations.ResponderNumber.Unspecified)
                {
                    command.Parameters.Add(new SqlParameter("@ResponderNumber", incidentEvent.ResponderNumber));
                }

                command.ExecuteNonQuery();
                // Output parameters are populated only after ExecuteNonQuery returns, so this must
                // follow it. If the procedure leaves the output unset, the value is DBNull and the
                // (int) unboxing throws, after the insert has run inside the transaction.
                incidentEvent.SetPersistentId((int)outputParameter.Value);
            }
        }
        
        /// <summary>
        /// Updates an existing event by its persistent id, so the event must have been added first.
        /// Only date/time and responder number are sent; the event type cannot be changed through
        /// this call.
        /// </summary>
        public static void UpdateIncidentEvent(SqlTransaction transaction, IPermanentId sessionId, int caseId, IIncidentEventEntity incidentEvent)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateIncidentEvent", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@IncidentEventID", incidentEvent.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@DateTime", SqlDbType.DateTime2){Value = incidentEvent.DateTime});
                if (incidentEvent.ResponderNumber != ObroRo.CodeStatDataModel.Entities.Enumerations.ResponderNumber.Unspecified)
                {
                    command.Parameters.Add(new SqlParameter("@ResponderNumber", incidentEvent.ResponderNumber));
                }

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes one incident event by its integer id within the caller's transaction.
        /// </summary>
        public static void DeleteIncidentEvent(SqlTransaction transaction, IPermanentId sessionId, int incidentEventId)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteIncidentEvent", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@IncidentEventID", incidentEventId));

                command.ExecuteNonQuery();
            }            
        }

        /// <summary>
        /// Loads all events of a case into a list owned by the case's incident.
        /// </summary>
        public static IIncidentEventList ListIncidentEvents(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListIncidentEvents", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // The reader is disposed when this using block exits, so IncidentEventList has
                    // to consume every row inside its constructor. A list that read rows lazily
                    // would find the reader closed.
                    return new IncidentEventList(@case.Incident, reader);
                }
            }
        }

        public static void AddIncidentResponder(SqlTransaction transaction, IPermanentId sessionId, IResponderEntity responder)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddIncidentResponder", SessionIdParameter(sessionId)))
            {
                var outputParameter = new SqlParameter("@ResponderID", SqlDbType.Int) { Direction = ParameterDirection.Output };
                command.Parameters.Add(outputParameter);
                command.Parameters.Add(new SqlParameter("@CaseID", responder.ParentIncident.ParentCase.Id.Persistent));
                // Unlike the event methods, the responder number is always sent here as its
                // integer value, with no check for Unspecified.
                command.Parameters.Add(new SqlParameter("@ResponderNumber", (int) responder.ResponderNumber));
                AddOptionalStringParameter(command.Parameters, "@ResponderType", responder.ResponderType);
                AddOptionalStringParameter(command.Parameters, "@StatusAtDispatch", responder.StatusAtDispatch);
                AddOptionalStringParameter(command.Parameters, "@Vehicle", responder.Vehicle );

                command.ExecuteNonQuery();
                // This runs after execution for the same reason as in AddIncidentEvent;
                // UpdateIncidentResponder and DeleteIncidentResponder need this id.
                responder.SetPersistentId((int)outputParameter.Value);
            }
        }

        /// <summary>
        /// Lists the responders of an incident, looked up by the id of the incident's parent case.
        /// ResponderList must read all rows in its constructor before the reader is disposed.
        /// </summary>
        public static IResponderList ListIncidentResponders(SqlConnection connection, IPermanentId sessionId, IIncidentEntity incident)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListIncidentResponders", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", incident.ParentCase.Id.Persistent));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    return new ResponderList(incident, reader);
                }
            }
        }
        
        /// <summary>
        /// Updates type, status and vehicle by responder id. The responder number is not sent, so
        /// it keeps the value given at insert.
        /// </summary>
        public static void UpdateIncidentResponder(SqlTransaction transaction, IPermanentId sessionId, IResponderEntity responder)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateIncidentResponder", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@ResponderID", responder.Id.Persistent));
                AddOptionalStringParameter(command.Parameters, "@ResponderType", responder.ResponderType);
                AddOptionalStringParameter(command.Parameters, "@StatusAtDispatch", responder.StatusAtDispatch);
                AddOptionalStringParameter(command.Parameters, "@Vehicle", responder.Vehicle );

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes one responder by its integer id within the caller's transaction.
        /// </summary>
        public static void DeleteIncidentResponder(SqlTransaction transaction, IPermanentId sessionId, int responderId)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteIncidentResponder", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@ResponderID", responderId));

                command.ExecuteNonQuery();
            }            
        }

        public static void AddDevicePatientRecord(SqlTransaction transaction, IPermanentId sessionId, IDevicePatientRecordEntity devicePatientRecord)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddDevicePatientRecord", SessionIdParameter(sessionId)))
            {
                var outputParameter = new SqlParameter("@DevicePatientRecordID", SqlDbType.Int) { Direction = ParameterDirection.Output };
                command.Parameters.Add(outputParameter);
                command.Parameters.Add(new SqlParameter("@CaseID", devicePatientRecord.ParentCase.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@DPRID", devicePatientRecord.DPRId));
                // RecordId is sent as its ToString() text, not as its own type.
                command.Parameters.Add(new SqlParameter("@RecordID", devicePatientRecord.RecordId.ToString()));
                command.Parameters.Add(new SqlParameter("@DeviceModelID", (int)devicePatientRecord.DeviceModel));
                AddOptionalStringParameter(command.Parameters, "@DeviceID", devicePatientRecord.DeviceId);
                AddOptionalStringParameter(command.Parameters, "@DeviceSerialNumber", devicePatientRecord.DeviceSerialNumber);
                // TimeAdjustmentType None sends no @TimeAdjustmentType. The two adjustment amounts
                // below are still always sent, whatever the type.
                if ( devicePatientRecord.TimeAdjustmentType != ObroRo.CodeStatDataModel.Entities.Enumerations.TimeAdjustmentType.None)
                {
                    command.Parameters.Add(new SqlParameter("@TimeAdjustmentType", (int) devicePatientRecord.TimeAdjustmentType));
                }
                command.Parameters.Add(new SqlParameter("@SystemTimeAdjustmentInDays", devicePatientRecord.SystemTimeAdjustmentInDays ));
                command.Parameters.Add(new SqlParameter("@UserTimeAdjustmentInDays", devicePatientRecord.UserTimeAdjustmentInDays ));
                // PowerOnDeviceTime is typed as DateTime2 explicitly, as with the event date/time.
                command.Parameters.Add(new SqlParameter("@PowerOnDeviceTime", SqlDbType.DateTime2){Value = devicePatientRecord.PowerOnDeviceTime});
                command.Parameters.Add(new SqlParameter("@DurationInDays", devicePatientRecord.DurationInDays));
                command.Parameters.Add(new SqlParameter("@PacingDurationInDays", devicePatientRecord.PacingDurationInDays));

                command.ExecuteNonQuery();
                // The id is read back only after execution, as in the other Add methods.
                devicePatientRecord.SetPersistentId((int)outputParameter.Value);
            }            
        }

        /// <summary>
        /// Updates a device patient record by its persistent id. It sends the same field set, with
        /// the same None check, as AddDevicePatientRecord, so a field added to one should be added
        /// to the other.
        /// </summary>
        public static void UpdateDevicePatientRecord(SqlTransaction transaction, IPermanentId sessionId, IDevicePatientRecordEntity devicePatientRecord)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateDevicePatientRecord", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@DevicePatientRecordID", devicePatientRecord.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@DPRID", devicePatientRecord.DPRId));
                command.Parameters.Add(new SqlParameter("@RecordID", devicePatientRecord.RecordId.ToString()));
                command.Parameters.Add(new SqlParameter("@DeviceModelID", (int)devicePatientRecord.DeviceModel));
                AddOptionalStringParameter(command.Parameters, "@DeviceID", devicePatientRecord.DeviceId);
                AddOptionalStringParameter(command.Parameters, "@DeviceSerialNumber", devicePatientRecord.DeviceSerialNumber);
                if (devicePatientRecord.TimeAdjustmentType != ObroRo.CodeStatDataModel.Entities.Enumerations.TimeAdjustmentType.None)
                {
                    command.Parameters.Add(new SqlParameter("@TimeAdjustmentType", (int) devicePatientRecord.TimeAdjustmentType));
                }
                command.Parameters.Add(new SqlParameter("@SystemTimeAdjustmentInDays", devicePatientRecord.SystemTimeAdjustmentInDays ));
                command.Parameters.Add(new SqlParameter("@UserTimeAdjustmentInDays", devicePatientRecord.UserTimeAdjustmentInDays ));
                command.Parameters.Add(new SqlParameter("@PowerOnDeviceTime", SqlDbType.DateTime2){Value = devicePatientRecord.PowerOnDeviceTime});
                command.Parameters.Add(new SqlParameter("@DurationInDays", devicePatientRecord.DurationInDays));
                command.Parameters.Add(new SqlParameter("@PacingDurationInDays", devicePatientRecord.PacingDurationInDays));

                command.ExecuteNonQuery();
            }            
        }


        /// <summary>
        /// Lists all device patient records of a case. DevicePatientRecordList must read every row
        /// in its constructor, because the reader is disposed on return.
        /// </summary>
        public static IDevicePatientRecordList ListDevicePatientRecords(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListDevicePatientRecords", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    return new DevicePatientRecordList(@case, reader);
                }
            }
        }

        /// <summary>
        /// Deletes one device patient record by its integer id within the caller's transaction.
        /// </summary>
        public static void DeleteDevicePatientRecord(SqlTransaction transaction, IPermanentId sessionId, int devicePatientRecordId)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteDevicePatientRecord", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@DevicePatientRecordID", devicePatientRecordId));

                command.ExecuteNonQuery();
            }            
        }

        /// <summary>
        /// Writes one location of a device patient record, identified by the parent record's
        /// persistent id and the location type sent as an integer.
        /// </summary>
        public static void AddOrUpdateLocation(SqlTransaction transaction, IPermanentId sessionId, ILocationInfoEntity location)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddOrUpdateLocation", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@DevicePatientRecordID", location.ParentDevicePatientRecord.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@Type", (int) location.Type));
                // The transmission time goes through AddOptionalDateTime2Parameter, and the MAC
                // address and description through AddOptionalStringParameter.
                AddOptionalDateTime2Parameter(command.Parameters, "@DateTime", location.TransmissionTime );
                AddOptionalStringParameter(command.Parameters, "@MACAddress", location.MACAddress);
                AddOptionalStringParameter(command.Parameters, "@Description", location.Description);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes an associated device for a device patient record, using the parent record's
        /// persistent id plus the device model as an integer.
        /// </summary>
        public static void AddOrUpdateAssociatedDevice(SqlTransaction transaction, IPermanentId sessionId, IAssociatedDeviceEntity associatedDevice)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddOrUpdateAssociatedDevice", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@DevicePatientRecordID", associatedDevice.ParentDevicePatientRecord.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@DeviceModelID", (int)associatedDevice.DeviceModel));
                // SerialNumber and DeviceId are added directly, not through
                // AddOptionalStringParameter, so both parameters are always in the list.
                command.Parameters.Add(new SqlParameter("@SerialNumber", associatedDevice.SerialNumber));
                command.Parameters.Add(new SqlParameter("@DeviceID", associatedDevice.DeviceId));

                command.ExecuteNonQuery();
            }
        }
    }
}
