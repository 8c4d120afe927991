using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;

namespace ObroRo.CodeStatDataAccess
{
	using System;
	using System.Collections.Generic;
	using System.Data.SqlClient;
	using System.Linq;

	using Helpers;
	using ObroRo.CodeStat.IncomingDataProcessor;
	using ObroRo.CodeStatDataAccess.Reporting;
	using ObroRo.CodeStatDataAccess.Resources;
	using ObroRo.CodeStatDataModel;
	using ObroRo.CodeStatDataModel.Abstract;
	using ObroRo.CodeStatDataModel.BusinessLogic;
	using ObroRo.CodeStatDataModel.Entities.Abstract;
	using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
	using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
	using ObroRo.CodeStatDataModel.Entities.Enumerations;
	using ObroRo.CodeStatDataModel.Utils;
	using ObroRo.CodeStatDataModel.Utils.Exceptions;
	using ObroRo.CSS.ToolBox;
	using ObroRo.CSS.ToolBox.ServiceLocator;
	using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

	internal partial class DatabaseRepositorySession : IDatabaseRepositorySession
	{
		#region IDatabaseRepositorySession

		public bool ImportCase(ICaseEntity caseEntity, bool isSysalio = true, bool markNew = true)
		{
			if (caseEntity == null)
			{
				throw new ArgumentNullException("caseEntity");
			}

			CheckAuthentication();

			try
			{
				// This query is deferred; it runs in the loop below, after SynchronizeAll.
				var referencedEventProviders = from e in caseEntity.Events
											 select new { e, provider = caseEntity.RepositorySession.ConfigurationAccessor.EventProviders.ByProviderId(e.ProviderId) }
												 into a
												 where a.provider != null
												 select a.provider;

				// These are looked up in the incoming case's own configuration by text; each is
				// null when the text is not in that list.
				ISelectionItemEntity referencedInitialRhythm = caseEntity.RepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.InitialRhythm).ByText(caseEntity.Cardiac.InitialRhythm);
				ISelectionItemEntity referencedTypeOfIntervention = caseEntity.RepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.TypeOfIntervention).ByText(caseEntity.Cardiac.TypeOfIntervention);
				ISelectionItemEntity referencedArrestWitnessedBy = caseEntity.RepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.ArrestWitnessedBy).ByText(caseEntity.Cardiac.ArrestWitnessedBy);
				ISelectionItemEntity referencedRace = caseEntity.RepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.Race).ByText(caseEntity.Patient.Race);
				var referencedResponderType = from r in caseEntity.Incident.Responders
											  select new { r, responderType = caseEntity.RepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.ResponderType).ByText(r.ResponderType) }
												  into a
												  where a.responderType != null
												  select a.responderType;
				var referencedStatusAtDispatch = from r in caseEntity.Incident.Responders
												 select new { r, statusAtDispatch = caseEntity.RepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.StatusAtDispatch).ByText(r.StatusAtDispatch) }
													 into a
													 where a.statusAtDispatch != null
													 select a.statusAtDispatch;


				// This runs before the existence checks, so the provider and list checks below see
				// the synchronized state.
				SynchronizeAll();

				foreach (IEventProviderEntity x in from p in referencedEventProviders where !EventProviders.ContainsProvider(p.ProviderId) select p)
				{
					EventProviders.AddCopy(x);
				}
				AddSelectionListItemIfNotExists(referencedInitialRhythm);
				AddSelectionListItemIfNotExists(referencedTypeOfIntervention);
				AddSelectionListItemIfNotExists(referencedArrestWitnessedBy);
				AddSelectionListItemIfNotExists(referencedRace);

				foreach (ISelectionItemEntity referenced in referencedResponderType)
				{
					AddSelectionListItemIfNotExists(referenced);
				}
				foreach (ISelectionItemEntity referenced in referencedStatusAtDispatch)
				{
					AddSelectionListItemIfNotExists(referenced);
				}

				using (var caseCopy = caseEntity.CreateCopy(new GenericEntityTreeManager(this, true)))
				{
					if (markNew)
					{
						caseCopy.Status = CaseStatus.New;
					}
					FillCaseIdentifiers(caseCopy);
					// Items with a non-removable id are matched between databases by that id, not
					// by text, and the stored text is replaced with this database's text for the
					// same id. Single throws unless this list holds exactly one item with that id.
					if (referencedRace != null && referencedRace.NonRemovableItemId != NonRemovableSelectionItemId.None)
					{
						caseCopy.Patient.Race = GetSelectionItemList(SelectionItemCategory.Race).Single(item => item.NonRemovableItemId == referencedRace.NonRemovableItemId).Text;
					}
					if (referencedInitialRhythm != null && referencedInitialRhythm.NonRemovableItemId != NonRemovableSelectionItemId.None)
					{
						caseCopy.Cardiac.InitialRhythm = GetSelectionItemList(SelectionItemCategory.InitialRhythm).Single(item => item.NonRemovableItemId == referencedInitialRhythm.NonRemovableItemId).Text;
					}
					if (referencedArrestWitnessedBy != null && referencedArrestWitnessedBy.NonRemovableItemId != NonRemovableSelectionItemId.None)
					{
						caseCopy.Cardiac.ArrestWitnessedBy = GetSelectionItemList(SelectionItemCategory.ArrestWitnessedBy).Single(item => item.NonRemovableItemId == referencedArrestWitnessedBy.NonRemovableItemId).Text;
					}
					if (referencedTypeOfIntervention != null && referencedTypeOfIntervention.NonRemovableItemId != NonRemovableSelectionItemId.None)
					{
						caseCopy.Cardiac.TypeOfIntervention = GetSelectionItemList(SelectionItemCategory.TypeOfIntervention).Single(item => item.NonRemovableItemId == referencedTypeOfIntervention.NonRemovableItemId).Text;
					}

					DefaultCaseValuesHelper.FillCase(caseCopy);
					CodeStat.IncomingDataProcessor.IncomingDataProcessor.ProcessCase(caseCopy, CaseOrigin.External);

					SynchronizeAll(SynchronizationOptions.Default);

					ICaseEntity resultingCase;
					bool isDuplicate;
					// A duplicate saves nothing and returns false. A merge saves the stored case
					// and raises CaseSaved. Otherwise the copy is saved as a new case.
					bool isMerged = TryMerge(caseCopy, isSysalio, out resultingCase, out isDuplicate);
					// resultingCase is either caseCopy itself or the stored case loaded by TryMerge.
					using (resultingCase)
					{
						if (isDuplicate)
						{
							return false;
						}
						bool res = InternalSaveCase(resultingCase);

						// This runs even when InternalSaveCase returns false; events are raised
						// only when it returns true.
						resultingCase.MarkAsSaved();

						if (res)
						{
							if (isMerged)
							{
								InvokeCaseSaved(resultingCase);
							}
							else
							{
								InvokeNewCaseCreated(resultingCase);
							}
						}
					}
				}
			}
			catch (DataModelException)
			{
				throw;
			}
			catch (SqlException e)
			{
				throw DatabaseHelper.ProcessSqlException(e);
			}
			catch (Exception e)
			{
				throw new DataModelException(LocalizableStrings.UnexpectedError, e);
			}
			// True whenever the case was not a duplicate, including when InternalSaveCase returned
			// false.
			return true;
		}

		/// <summary>
		/// Creates a <see cref="IReportsDataRepositorySession" /> which is actually a clone of this session but appropriate for reports only.
		/// </summary>
		/// <returns>New session for reporting only.</returns>
		public IReportsDataRepositorySession CreateReportsDataRepositorySession()
		{
			return new ReportsDataRepositorySession(this, _connectionString);
		}

		/// <summary>
		/// Clearts all values recorded in the given custom field.
		/// </summary>
		/// <param name="customField">Custom field whose values are to be cleared.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="customField" /> parameter does not specify one of the custom fields.</exception>
		public void ClearCustomFieldValues(DataEntryField customField)
		{
			// The field is validated before any connection is opened.
			if (!customField.IsCustomField())
			{
				throw new ArgumentOutOfRangeException("customField");
			}
			try
			{
				using (SqlConnection connection = new SqlConnection(_connectionString))
				{
					connection.Open();
					DatabaseHelper.ClearCustomFieldValues(connection, LoggedUser.SessionId, customField);
				}
			}
			catch (DataModelException)
			{
				throw;
			}
			catch (SqlException e)
			{
				throw DatabaseHelper.ProcessSqlException(e);
			}
			catch (Exception e)
			{
				throw new DataModelException(LocalizableStrings.UnexpectedError, e);
			}
		}

		public ILoggedUser LoggedUser
		{
			get
			{
				return _masterConnection.LoggedUser;
			}
		}

		private int LoggedUserId
		{
			get
			{
				ILoggedUser loggedUser = LoggedUser;
				// Falls back to EmptyPersistentEntityId when no user is logged in.
				return loggedUser == null ? Constants.EmptyPersistentEntityId : loggedUser.UserId;
			}
		}



		private void AddSelectionListItemIfNotExists(ISelectionItemEntity foreignItem)
		{
			if (foreignItem == null)
			{
				return;
			}
			ISelectionItemList list = GetSelectionItemList(foreignItem.Category);
			// Items with a non-removable id are mapped by id when the case is copied, so only
			// NotSpecified items are added, and only when no item with the same text exists.
			if (foreignItem.NonRemovableItemId == NonRemovableSelectionItemId.None && !list.ContainsItem(foreignItem.Text))
			{
				list.AddCopy(foreignItem, true);
			}

		}
		#endregion

		#region ICaseDataAccessor

		/// <summary>
		/// Finds cases with similar as the given case, using the data advanced matching algorithm.
		/// </summary>
		/// <param name="case">The case.</param>
		/// <returns>Collection of cognate cases summaries.</returns>
		public IEnumerable<ICognateCaseSummary> FindCognateCases(ICaseEntity @case)
		{
			using (SqlConnection connection = new SqlConnection(_connectionString))
			{
				connection.Open();
				return DatabaseHelper.FindCognateCases(connection, LoggedUser.SessionId, @case);
			}
		}

		

		#endregion

		/// <summary>
		/// Looks for the most similar existing case and merges the incoming case with it.
		/// </summary>
		/// <param name="caseEntity">The incoming case.</param>
		/// <param name="resultingCase">A case that is result of the action.</param>
		/// <remarks><para>
		/// After this method returns successfully, <paramref name="resultingCase" /> contains the merged case.
		/// Note that when cases are merged, the resulting object is the case already existing in the database rather than <paramref name="caseEntity" />.
		/// If there are no cognate cases, <paramref name="resultingCase" /> will reference to the same object as <paramref name="caseEntity" />.
		/// </para><para>
		/// If the resulting case has <see cref="ICaseEntity.NeedsAssistance" /> flag set to true, the case can be mereged by user.
		/// </para></remarks>
		/// <returns>True if the new case was merged with an existing one. False if there are no similar cases or the incoming case became
		/// a new database record.</returns>
		private bool TryMerge(ICaseEntity caseEntity, bool isSysalio, out ICaseEntity resultingCase, out bool isDuplicate)
		{
			isDuplicate = false;
			ICognateCaseSummary[] cognateCasesSummaries = FindCognateCases(caseEntity).ToArray();
			if (cognateCasesSummaries.Length == 0)
			{
				resultingCase = caseEntity;
				return false;
			}

			ICognateCaseSummary chosenCognateCase = null;
			// With several cognate cases a SYSALIO import picks none and the case is flagged for
			// review below. A non-SYSALIO import takes the highest CasePersistentId among those
			// matched by DPR id or record id; for example, with matches 7 and 12 it takes 12.
			if (!isSysalio || cognateCasesSummaries.Length == 1)
			{
				chosenCognateCase = cognateCasesSummaries.OrderByDescending(c => c.CasePersistentId).FirstOrDefault(c =>
					{
						if (isSysalio)
						{
							// isSysalio is true here only when exactly one summary exists, so that one
							// is taken as it stands.
							return true;
						}
						return c.MatchByDprIdOrRecordId;
					});
			}

			try
			{
				if (chosenCognateCase != null)
				{
					ICaseEntity cognateCase;
					try
					{
						cognateCase = LoadCase(chosenCognateCase.CasePersistentId, EntityLoadMode.WritableWithLock);
					}
					catch (EntityDoesNotExistException)
					{
						resultingCase = caseEntity;
						return false;
					}
					try
					{
						var mergeContext = CodeStat.CaseMerge.CaseMergeManager.MergeCases(caseEntity, cognateCase, isSysalio);
						// The cognate case is handed back even for a duplicate, so the caller's
						// using disposes it.
						if (!mergeContext.IsFirstCaseMeaningful())
						{
							isDuplicate = true;
							resultingCase = cognateCase;
							return false;
						}

						if (mergeContext.CanMerge())
						{
							mergeContext.Merge(cognateCase);
							resultingCase = cognateCase;
							return true;
						}
						// If merging is not possible, the loaded case is released here and control
						// falls through to flagging.
						cognateCase.Dispose();
					}
					catch (Exception)
					{
						cognateCase.Dispose();
						throw;
					}
				}
			}
			catch (Exception e)
			{
				IEventLoggingService eventLoggingService = ApplicationWideServices.Lookup<IEventLoggingService>();
				eventLoggingService.EventLogger.LogError(e, LogCategory.CodeStatDataAccess);
			}

			// Reached when no match was chosen, the cases could not be merged, or an error was
			// logged.
			caseEntity.NeedsAssistance = true;
			resultingCase = caseEntity;
			return false;
		}



		/// <summary>
		/// Retrieves a list of cases matching the given criteria.
		/// </summary>
		/// <param name="filter">Filter by which the cases should be retrieved.</param>
		/// <returns><see cref="ICaseSummaryList" /> containing objects representing cases matching the given <paramref name="filter" />.</returns>
		public ICaseSummaryList ListCases(ICaseFilter filter)
		{
			CheckAuthentication();

			ICaseSummaryList list = LoadEntity(this, filter, DatabaseHelper.ListCases);
			// The access event is logged only after the list has loaded; the message is built only
			// when the delegate runs.
			LogPatientDataAccessEvent(() => string.Format(LocalizableStrings.CaseListObtainedEventLogMessage, UserLogonName, DatabaseName));
			return list;
		}
	}
}
