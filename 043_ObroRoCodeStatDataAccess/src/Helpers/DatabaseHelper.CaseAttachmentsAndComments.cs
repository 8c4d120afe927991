using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataAccess.Helpers
{
    /// <summary>
    /// Provides methods for accessing and manipulating the case entity data, case attachments, case comments, outcome and cardiac properties in the database
    /// </summary>
    internal static partial class DatabaseHelper
    {
        /// <summary>
        /// Gets the ID of the user that has the specified case locked
        /// </summary>
        /// 
        /// <param name="connection">
        ///     the database connection to use for the retrieval
        /// </param>
        /// <param name="sessionId">
        /// The identifier of the active user session to use for retrieval 
        /// </param>
        /// <param name="caseId">
        /// The internal ID of the case to find the used ID of the locker user
        /// </param>
        /// <returns>
        /// The user ID of the case locker user
        /// </returns>
        public static int? GetCaseLockUserId(SqlConnection connection, IPermanentId sessionId, int caseId)
        {
            // This runs on the bare connection with no transaction. ADO.NET rejects a command
            // without a transaction on a connection that has a pending local transaction, so call
            // this only outside one.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCaseLockUserID", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", caseId));

                SqlParameter userIdParameter = command.Parameters.Add(new SqlParameter("@UserID", SqlDbType.Int)
                {
                    Direction = ParameterDirection.Output
                });

                command.ExecuteNonQuery();

                // An output parameter the procedure leaves unset or NULL comes back as
                // DBNull.Value, not null. That is why the value goes through the nullable helper
                // rather than a direct cast. A null result is possible here.
                return DataFieldHelper.GetNullableDataField<int?>(userIdParameter.Value, null);
            }
        }

        /// <summary>
        /// Updates the properties in the case entity
        /// </summary>
        public static void UpdateCase(SqlTransaction transaction, IPermanentId sessionId, ICaseEntity caseEntity)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateCase", SessionIdParameter(sessionId)))
            {
                // Id.Persistent must already be assigned, so this applies only to a case that has
                // been stored before.
                command.Parameters.Add(new SqlParameter("@CaseID", caseEntity.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@IsFromLNRS", caseEntity.IsFromLNRS));
                command.Parameters.Add(new SqlParameter("@IsCPR", caseEntity.IsCPR));
                command.Parameters.Add(new SqlParameter("@HasCPRReport", caseEntity.HasCPRReport));
                command.Parameters.Add(new SqlParameter("@CaseStatusID", (Int32)caseEntity.Status));
                // Unknown is never sent as a number. The parameter is left out of the call
                // entirely, so what the database stores for it is decided by the procedure, not by
                // this code.
                if (caseEntity.DeviceModel != DeviceModel.Unknown)
                    command.Parameters.Add(new SqlParameter("@DeviceModelID", (Int32)caseEntity.DeviceModel));

                AddOptionalStringParameter(command.Parameters, "@DeviceID", caseEntity.DeviceId);
                AddOptionalStringParameter(command.Parameters, "@Site", caseEntity.Site);
                AddOptionalStringParameter(command.Parameters, "@Notes", caseEntity.Notes);
                AddOptionalDateTime2Parameter(command.Parameters, "@FirstPowerOnAdjustedTime", caseEntity.FirstPowerOnAdjustedTime);
                AddOptionalDateTime2Parameter(command.Parameters, "@FirstCallReceiptTime", caseEntity.FirstCallReceiptTime);

                // The revision goes in as the value the caller last read and comes back out as the
                // new value. It is declared as Timestamp so SQL Server treats it as a rowversion,
                // not ordinary binary.
                SqlParameter revisionParameter = new SqlParameter("@Revision", SqlDbType.Timestamp)
                {
                    Direction = ParameterDirection.InputOutput,
                    Value = caseEntity.Revision
                };

                command.Parameters.Add(revisionParameter);

                command.ExecuteNonQuery();

                // This is read only after ExecuteNonQuery returns. If the call throws, the entity
                // keeps its old revision. The next save must carry this new value, or it is
                // compared against a stale revision.
                caseEntity.Revision = (byte[])revisionParameter.Value;
            }
        }

        /// <summary>
        /// Updates the derived NeedsAssistance flag on the case 
        /// and retrieves the case revision
        /// </summary>
        public static void UpdateNeedsAssistanceFlagAndRevision(SqlConnection connection, IPermanentId sessionId, ICaseEntity caseEntity)
        {
            // This takes a connection rather than a transaction, unlike UpdateCase. It must run
            // outside any open local transaction on that connection.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.UpdateNeedsAssistanceFlagAndRevision", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", caseEntity.Id.Persistent));

                SqlParameter needsAssistance = new SqlParameter("@NeedsAssistance", SqlDbType.Bit)
                {
                    Direction = ParameterDirection.Output
                };
                command.Parameters.Add(needsAssistance);

                SqlParameter revisionParameter = new SqlParameter("@Revision", SqlDbType.Timestamp)
                {
                    Direction = ParameterDirection.Output
                };
                command.Parameters.Add(revisionParameter);

                command.ExecuteNonQuery();

                // Both casts assume the procedure always sets both outputs. A DBNull flag makes
                // this line throw before the revision below is copied, which leaves the entity
                // half updated.
                caseEntity.NeedsAssistance = (bool)needsAssistance.Value;

                caseEntity.Revision = (byte[])revisionParameter.Value;
            }
        }

        /// <summary>
        /// Validates the revision of the case entity against the database
        /// </summary>
        public static void ValidateCaseRevision(SqlTransaction transaction, IPermanentId sessionId, ICaseEntity caseEntity)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.ValidateCaseRevision", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", caseEntity.Id.Persistent));
                // This is input only, so nothing is read back and the entity is never changed. The
                // method returns nothing, so a caller learns of a mismatch only through an
                // exception from ExecuteNonQuery.
                command.Parameters.Add(new SqlParameter("@Revision", SqlDbType.Timestamp)
                {
                    Value = caseEntity.Revision
                });

                command.ExecuteNonQuery();
            }
        }

		/// <summary>
		/// Adds the specified new case attachment properties into the database
		/// </summary>
		/// 
		/// <param name="transaction">
		///  the databaset transation this operation should be performed under
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="caseId">
		/// the database identifier of the case this attachmnet relates to
		/// </param>
		/// 
		/// <param name="attachment">
		///  the case attachment properties to add into the database
		/// </param>
		public static void AddCaseAttachment(SqlTransaction transaction, IPermanentId sessionId, int caseId, ICaseAttachmentEntity attachment)
		{
			using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddAttachment", SessionIdParameter(sessionId)))
			{
				// For stored procedures SqlClient binds parameters by name. Adding the output
				// parameter first therefore has no effect on binding.
				SqlParameter attachmentIdParameter = new SqlParameter("@AttachmentID", SqlDbType.Int)
				{
					Direction = ParameterDirection.Output
				};
				command.Parameters.Add(attachmentIdParameter);

				command.Parameters.Add(new SqlParameter("@CaseID", caseId));
				AddOptionalStringParameter(command.Parameters, "@Note", attachment.Note);
				command.Parameters.Add(new SqlParameter("@DisplayedFileName", attachment.DisplayedFileName));
				command.Parameters.Add(new SqlParameter("@FileSize", attachment.FileSize));
				// DateTime2 is set explicitly because a DateTime value would otherwise map to SQL
				// datetime. That type only starts at 1753 and rounds to about 3.33 ms.
				command.Parameters.Add(new SqlParameter("@FileModificationTime", SqlDbType.DateTime2)
				{
					Value = attachment.FileModificationTime
				});

				command.ExecuteNonQuery();

				// The entity receives its persistent ID only after the insert succeeds. If
				// ExecuteNonQuery throws, the attachment stays without one.
				attachment.SetPersistentId((int)attachmentIdParameter.Value);
			}
		}

		/// <summary>
		/// Adds the specified new case attachment data into the database
		/// </summary>
		/// 
		/// <param name="transaction">
		///  the databaset transation this operation should be performed under
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="attachmentId">
		///  the identifier of the case attachment the data is assosiated with
		/// </param>
		/// 
		/// <param name="filePath">
		///  the full path to the file contained the data that should be uploaded
		/// </param>
		/// 
		/// <returns>
		///  the references to the database locations holding binary attachmetn data to be used for further downloading of that data from database
		/// </returns>
		public static BinaryDataInfo AddCaseAttachmentData(SqlTransaction transaction, IPermanentId sessionId, int attachmentId, String filePath)
		{
			// Chunk uploads go through the shared UploadBinaryData with this attachment's chunk
			// procedure. Keep the returned info, because downloads need its chunk list.
			return UploadBinaryData(transaction, sessionId, attachmentId, filePath, new ChunkUploadDelegate(UploadCaseAttachmentChunk));
		}

        /// <summary>
        /// Gets case attachment properties from database
        /// </summary> 
        ///
        /// <param name="connection">
        /// The connection to the database
        /// </param> 
        /// 
        /// <param name="sessionId">
        /// The Id of the user session
        /// </param>
        ///
        /// <param name="attachmentId">
        /// The case attachment entity identifier
        /// </param>
        /// 
        ///<returns>
        /// The info representing the attachment binary data in the database. This info should be used to retrieve the binary data from the database 
        /// </returns>
        public static BinaryDataInfo GetCaseAttachmentInfo(SqlConnection connection, IPermanentId sessionId, int attachmentId)
        {

            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetAttachmentInfo", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@AttachmentID", attachmentId));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // The reader is disposed as soon as the constructor returns. Anything
                    // BinaryDataInfo does not read during construction is lost.
                    return new BinaryDataInfo(reader);
                }
            }
        }

        /// <summary>
        /// Downloads the specific case attachment data
        /// </summary> 
        /// 
        /// <param name="connection">
        /// The connection to the database
        /// </param> 
        /// <param name="sessionId">
        /// The Id of the user session
        /// </param>
        /// <param name="attachmentId">
        /// The case attachment entity identifier the binary data relates to
        /// </param> 
        /// <param name="attachmentDataInfo">
        /// The info representing the attachment binary data in the database. 
        /// The method will use this info to retrieve the binary data from the database 
        /// </param>
        /// <param name="file">
        /// The location stream where the the binary data will be written to the file
        /// </param>
        public static void GetCaseAttachmentData(SqlConnection connection, IPermanentId sessionId, int attachmentId, BinaryDataInfo attachmentDataInfo, Stream file)
        {
            // Each chunk is appended to the stream as it arrives, so the file is correct only if
            // Chunks is in the same order the chunks were uploaded. One failed chunk leaves a
            // partial file in the stream.
            foreach (DataChunkInfo chunk in attachmentDataInfo.Chunks)
            {
                DownloadCaseAttachmentChunk(connection, sessionId, attachmentId, chunk, file);
            }
        }

		/// <summary>
		/// Downloads the specified case attachment data chunk and concatenates it on server into attachment data completely
		/// </summary> 
		/// 
		/// <param name="connection">
		/// The connection to the database
		/// </param> 
		/// <param name="sessionId">
		/// The Id of the user session
		/// </param>
		/// <param name="attachmentId">
		/// The case attachment entity identifier the binary data relates to
		/// </param> 
		/// <param name="chunk">
		/// The info representing the attachment binary data chunk to be downloaded in the database. 
		/// </param>
		/// <param name="stream">
		/// The location stream where the the binary data chunk will be written to
		/// </param>
		private static void DownloadCaseAttachmentChunk(SqlConnection connection, IPermanentId sessionId, int attachmentId, DataChunkInfo chunk, Stream stream)
		{
            // Each chunk uses its own command on the shared connection. The reader must be closed
            // before the next chunk's command can run on it.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetAttachmentChunk", SessionIdParameter(sessionId)))
			{
				command.Parameters.Add(new SqlParameter("@AttachmentID", attachmentId));
				command.Parameters.Add(new SqlParameter("@ChunkNum", chunk.ChunkNum));

				// SequentialAccess streams the binary column instead of buffering the whole row in
				// memory. The price is that ReadBinaryData must read the columns in order, and a
				// column already passed cannot be read again.
				using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
				{
					ReadBinaryData(reader, stream);
				}
			}
		}

		/// <summary>
		/// Uploads the file attachment data
		/// </summary> 
		/// 
		/// <param name="transaction">
		/// The database transaction to be used.
		/// </param> 
		/// <param name="sessionId">
		/// The Id of the user session
		/// </param>
		/// 
		/// <param name="attachmentId">
		/// The identifier of the attachment assosiated with this attachment data.
		/// </param> 
		/// 
		/// <param name="chunkNum">
		/// The number of the chunk.
		/// </param> 
		/// 
		/// <param name="data">
		/// The byte array to upload 
		/// </param> 
		/// 
		/// <param name="length">
		/// The length of the array to be actually written to database.
		/// </param> 
		private static Guid UploadCaseAttachmentChunk(SqlTransaction transaction, IPermanentId sessionId, int attachmentId, int chunkNum, byte[] data, int length)
		{
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddAttachmentChunk", SessionIdParameter(sessionId)))
			{
				command.Parameters.Add(new SqlParameter("@AttachmentID", attachmentId));
				command.Parameters.Add(new SqlParameter("@ChunkNum", chunkNum));
				// Size caps the bytes sent at length, so a reused buffer can be larger than the
				// valid data. For example, an 8-byte buffer holding 5 valid bytes sends only the
				// first 5. Passing data.Length or leaving Size unset would store the stale tail as
				// well.
				command.Parameters.Add(new SqlParameter("@Data", SqlDbType.VarBinary, length)
				{
					Value = data
				});

				SqlParameter chunkId = new SqlParameter("@ChunkID", SqlDbType.UniqueIdentifier)
				{
					Direction = ParameterDirection.Output
				};

				command.Parameters.Add(chunkId);

				command.ExecuteNonQuery();

				// The procedure must always return a chunk ID. A DBNull output makes this cast
				// throw after the chunk has already been sent.
				return (Guid)chunkId.Value;
			}
		}

		/// <summary>
		/// Updates the specified case attachment properties in the database, 
		/// </summary>
		/// 
		/// <param name="transaction">
		///  the databaset transation this operation should be performed under
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="attachment">
		///  the case attachment properties to add into the database
		/// </param>
		public static void UpdateCaseAttachment(SqlTransaction transaction, IPermanentId sessionId, ICaseAttachmentEntity attachment)
		{
			// Only the attachment properties change here. The binary data and its chunks are left
			// as they were, and no revision is checked.
			using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateAttachment", SessionIdParameter(sessionId)))
			{
				command.Parameters.Add(new SqlParameter("@AttachmentID", attachment.Id.Persistent));
				AddOptionalStringParameter(command.Parameters, "@Note", attachment.Note);
				command.Parameters.Add(new SqlParameter("@DisplayedFileName", attachment.DisplayedFileName));
				command.Parameters.Add(new SqlParameter("@FileSize", attachment.FileSize));
				command.Parameters.Add(new SqlParameter("@FileModificationTime", SqlDbType.DateTime2)
				{
					Value = attachment.FileModificationTime
				});

				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes the specified case attachment properties from the database
		/// </summary>
		/// 
		/// <param name="transaction">
		/// The database transation to delete the attachment properties
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="attachmentId">
		///  the identifier of the caqse attachemnt to delete
		/// </param>
		public static void DeleteCaseAttachment(SqlTransaction transaction, IPermanentId sessionId, int attachmentId)
		{
			// This removes only the properties row. Binary data is deleted by a separate call,
			// DeleteCaseAttachmentData.
			using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteAttachment",SessionIdParameter(sessionId)))
			{
				command.Parameters.Add(new SqlParameter("@AttachmentID", attachmentId));

				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes the specified case attachment binary data from the database
		/// </summary>
		/// 
		/// <param name="transaction">
		/// The database transation to delete the attachment binary data
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="attachmentId">
		///  the identifier of the caqse attachemnt to delete
		/// </param>

		public static void DeleteCaseAttachmentData(SqlTransaction transaction, IPermanentId sessionId, int attachmentId)
		{
            // This removes only the binary data. The attachment properties are deleted separately
            // by DeleteCaseAttachment.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteAttachmentData", SessionIdParameter(sessionId)))
			{
				command.Parameters.Add(new SqlParameter("@AttachmentID", attachmentId));

				command.ExecuteNonQuery();
			}
		}

        /// <summary>
        /// Gets a list of the case attachmemt properties from the database
        /// </summary>
        /// 
        /// <param name="connection">
        /// The connection to the database
        /// </param>
        ///
        /// <param name="sessionId">
        /// The Id of the user session
        /// </param>
        ///
        /// <param name="case">
        /// The case entity attachments belong to
        /// </param>
        ///
        /// <returns>
        /// The list of attachment propertie related to the specified case from the database
        /// </returns>
        public static ICaseAttachmentList ListCaseAttachments(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListAttachments", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // The reader is disposed when this method returns. CaseAttachmentList must
                    // take every row it needs while it is being constructed.
                    return new CaseAttachmentList(@case, reader);
                }
            }
        }

		/// <summary>
		/// Adds the specified new case comment into the database
		/// </summary>
		/// 
		/// <param name="transaction">
		///  the databaset transation this operation should be performed under
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="caseId">
		/// the database identifier of the case this comment relates to
		/// </param>
		///
		/// <param name="caseComment">
		///  the case comment entity properties to add into the database
		/// </param>
		public static void AddCaseComment(SqlTransaction transaction, IPermanentId sessionId, int caseId, ICaseCommentEntity caseComment)
		{
			using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddCaseComment", SessionIdParameter(sessionId)))
			{
				SqlParameter caseCommentIdParameter = new SqlParameter("@CaseCommentID", SqlDbType.Int)
				{
					Direction = ParameterDirection.Output
				};
				command.Parameters.Add(caseCommentIdParameter);

				command.Parameters.Add(new SqlParameter("@CaseID", caseId));
				// This is DateTime2 for the same reason as the attachment time: an inferred
				// datetime would reject dates before 1753 and round sub-second values.
				command.Parameters.Add(new SqlParameter("@DateTime", SqlDbType.DateTime2)
				{
					Value = caseComment.DateTime
				});
				command.Parameters.Add(new SqlParameter("@UserName", caseComment.UserName));
				command.Parameters.Add(new SqlParameter("@Comment", caseComment.CommentText));

				command.ExecuteNonQuery();

				// The comment gets its ID only once the insert has returned. A failure leaves the
				// entity unassigned.
				caseComment.SetPersistentId((int)caseCommentIdParameter.Value);
			}
		}

        /// <summary>
        /// Gets a list of the case comment properties from the database
        /// </summary> 
        ///
        /// <param name="connection">
        /// The connection to the database
        /// </param> 
        /// 
        /// <param name="sessionId">
        /// The Id of the user session
        /// </param>
        ///
        /// <param name="case">
        /// The case entity comments belong to
        /// </param>
        ///
        /// <returns>
        /// The list of comment properties related to the specified case from the database
        /// </returns>
        public static ICaseCommentList ListCaseComments(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListCaseComments", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // The reader closes on return, so CaseCommentList has to consume all rows in
                    // its constructor.
                    return new CaseCommentList(@case, reader);
                }
            }
        }

		/// <summary>
		/// Updates the properties for the specified case comment in the database
		/// </summary>
		/// 
		/// <param name="transaction">
		/// The database transaction to update the comment properties
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="caseComment">
		///  The case comment containing the properties to update in the database
		/// </param>
		public static void UpdateCaseComment(SqlTransaction transaction, IPermanentId sessionId, ICaseCommentEntity caseComment)
		{
			using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateCaseComment", SessionIdParameter(sessionId)))
			{
				// Unlike the case update, no revision is sent, so concurrent edits to the same
				// comment are not detected here.
				command.Parameters.Add(new SqlParameter("@CaseCommentID", caseComment.Id.Persistent));
				command.Parameters.Add(new SqlParameter("@DateTime", SqlDbType.DateTime2)
				{
					Value = caseComment.DateTime
				});
				command.Parameters.Add(new SqlParameter("@UserName", caseComment.UserName));
				command.Parameters.Add(new SqlParameter("@Comment", caseComment.CommentText));

				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes the specified case comment properties from the database
		/// </summary>
		/// 
		/// <param name="transaction">
		/// The database transation to delete the comment properties
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="caseCommentId">
		///  The identifier of the case comment to delete from the database
		/// </param>
		public static void DeleteCaseComment(SqlTransaction transaction, IPermanentId sessionId, int caseCommentId)
		{
			using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteCaseComment", SessionIdParameter(sessionId)))
			{
				command.Parameters.Add(new SqlParameter("@CaseCommentID", caseCommentId));

				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Adds the specified new case outcome properties into the database, 
		/// Updates the existing properties for the case if any found in the databace
		/// </summary>
		/// 
		/// <param name="transaction">
		///  the databaset transation this operation should be performed under
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="outcome">
		///  the case outcome properties to add into the database
		/// </param>
		public static void AddOrUpdateOutcome(SqlTransaction transaction, IPermanentId sessionId, IOutcomeEntity outcome)
		{
			using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddOrUpdateOutcome", SessionIdParameter(sessionId)))
			{
				// The case ID comes from ParentCase, so the outcome must be attached to a stored
				// case.
				command.Parameters.Add(new SqlParameter("@CaseID", outcome.ParentCase.Id.Persistent));

				// The same rule applies to each category below. An Unknown value is never sent, so
				// the parameter is missing from the call rather than carrying a value.
				if (outcome.CPCAtDischarge != OutcomePerformanceCategory.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@CPCAtDischarge", (Int32)outcome.CPCAtDischarge));
				}

				if (outcome.OPCAtDischarge != OutcomePerformanceCategory.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@OPCAtDischarge", (Int32)outcome.OPCAtDischarge));
				}

				if (outcome.SurvivedToOneYear != OutcomeSurvivedToOneYear.Unknown)
				{
					command.Parameters.Add(new SqlParameter("@SurvivedToOneYear", (Int32)outcome.SurvivedToOneYear));
				}

				if (outcome.SurvivedToDischarge != OutcomeSurvivedToDischarge.Unknown)
				{
					command.Parameters.Add(new SqlParameter("@SurvivedToDischarge", (Int32)outcome.SurvivedToDischarge));
				}

				if (outcome.SurvivedToAdmission != OutcomeSurvivedToAdmission.Unknown)
				{
					command.Parameters.Add(new SqlParameter("@SurvivedToAdmission", (Int32)outcome.SurvivedToAdmission));
				}

				if (outcome.SurvivedToED != OutcomeSurvivedToED.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@SurvivedToED", (Int32)outcome.SurvivedToED));
				}

                // Each custom field is fetched and its Value is passed through the optional-string
                // helper. GetCustomField must return an object for all three fields, since .Value
                // is read without a check.
                AddOptionalStringParameter(command.Parameters, "@CustomField1", outcome.GetCustomField(CustomOutcomeField.Field1).Value);
                AddOptionalStringParameter(command.Parameters, "@CustomField2", outcome.GetCustomField(CustomOutcomeField.Field2).Value);
                AddOptionalStringParameter(command.Parameters, "@CustomField3", outcome.GetCustomField(CustomOutcomeField.Field3).Value);

				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Gets case outcome properties from the database for the specific case
		/// </summary>
		/// 
		/// <param name="connection">
		/// The connection to the database
		/// </param>
        /// <param name="sessionId">
		/// The identifier of the active user session this operation should be performed on behalf of
        /// </param>
		/// 
		/// <param name="case">
		///  the case to retrive the outcome properties for
		/// </param>
		/// 
		/// <returns>
		/// The case outcome properties from the database
		/// </returns>
		public static IOutcomeEntity GetOutcome(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
		{
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetOutcome", SessionIdParameter(sessionId)))
			{
				command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));

				// SingleRow lets the provider stop after the first row. Any extra rows for the
				// case are ignored.
				using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
				{
					if (reader.Read())
						return new OutcomeEntity(@case, reader);
				}

				// A case with no stored outcome gets an empty OutcomeEntity bound to the case.
				// Callers never receive null.
				return new OutcomeEntity(@case);
			}
		}

		/// <summary>
		/// Adds the specified new case cCardiac properties into the database, 
		/// Updates the existing properties for the case if any found in the databace
		/// </summary>
		/// 
		/// <param name="transaction">
		///  the databaset transation this operation should be performed under
		/// </param>
		/// 
		/// <param name="sessionId">
		///  the identifier of the active user session this operation should be performed on behalf of
		/// </param>
		/// 
		/// <param name="cardiac">
		///  the case Cardiac properties to add into the database
		/// </param>
		public static void AddOrUpdateCardiac(SqlTransaction transaction, IPermanentId sessionId, ICardiacEntity cardiac)
		{
			using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddOrUpdateCardiac", SessionIdParameter(sessionId)))
			{
				// ParentCase must be a stored case, because its persistent ID keys the insert or
				// update.
				command.Parameters.Add(new SqlParameter("@CaseID", cardiac.ParentCase.Id.Persistent));

				AddOptionalStringParameter(command.Parameters, "@InitialRhythm", cardiac.InitialRhythm);

				AddOptionalStringParameter(command.Parameters, "@TypeOfIntervention", cardiac.TypeOfIntervention);

				AddOptionalStringParameter(command.Parameters, "@ArrestWitnessedBy", cardiac.ArrestWitnessedBy);
				
				// As with the outcome categories, an Unknown value means the parameter is left out
				// of the call entirely.
				if (cardiac.PossibleMI != CardiacPossibleMI.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@PossibleMI", (Int32)cardiac.PossibleMI));
				}

				if (cardiac.ConfirmedMI != CardiacConfirmedMI.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@ConfirmedMI", (Int32)cardiac.ConfirmedMI));
				}

				if (cardiac.STElevation != CardiacSTElevation.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@STElevation", (Int32)cardiac.STElevation));
				}


                if (cardiac.ROSC != CardiacROSC.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@ROSC", (Int32)cardiac.ROSC));
				}

				if (cardiac.BystanderCPR != CardiacBystanderCPR.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@BystanderCPR", (Int32)cardiac.BystanderCPR));
				}

				if (cardiac.ResuscitationAttempted != CardiacResuscitationAttempted.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@ResuscitationAttempted", (Int32)cardiac.ResuscitationAttempted));
				}

				if (cardiac.EtiologyFlag != CardiacEtiologyFlag.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@EtiologyFlag", (Int32)cardiac.EtiologyFlag));
				}

				if (cardiac.ConfirmedArrest != CardiacConfirmedArrest.Unspecified)
				{
					command.Parameters.Add(new SqlParameter("@ConfirmedArrest", (Int32)cardiac.ConfirmedArrest));
				}             

                // All three custom fields must be available from GetCustomField, because .Value is
                // read without a null check.
                AddOptionalStringParameter(command.Parameters, "@CustomField1", cardiac.GetCustomField(CustomCardiacField.Field1).Value);
                AddOptionalStringParameter(command.Parameters, "@CustomField2", cardiac.GetCustomField(CustomCardiacField.Field2).Value);
                AddOptionalStringParameter(command.Parameters, "@CustomField3", cardiac.GetCustomField(CustomCardiacField.Field3).Value);

				command.ExecuteNonQuery();
			}
		}
    }
}
