/*
 * Keeps a list of attachment view models in step with a case attachment list and offers commands
 * to add, delete, open and save copies of attachments. It works in one of two modes. When changes
 * are saved immediately, each edit reloads the case through the case provider with a write lock,
 * changes that writable copy, saves it and unlocks it. Otherwise it edits the given attachment
 * list in memory. The visible list is rebuilt by Update and then kept current only through the
 * list's ItemAdded and ItemDeleted events, so the commands never add or remove view models
 * themselves. Long work runs inside blocking operation view models, and opening a file starts a
 * background thread that waits for the external application and offers to write edits back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Common.Presentation;
using ObroRo.Common.Presentation.EventArgs;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.ReferenceCounting;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.TempFilesManagement;
using Constants = ObroRo.CodeStat.Presentation.Constants;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
	/// <summary>
	/// Pane view model that also acts as a blocking popup; its commands stay disabled while tasks
	/// run or another blocking popup is open.
	/// </summary>
	public class AttachmentsPaneViewModel :
		ChildAsyncViewModel,
		IBlockingPopup
	{
		/// <summary>
		/// Passed on to every AttachmentViewModel it creates, and may be null in in-memory mode.
		/// </summary>
		private readonly ICaseProvider _caseProvider; // Not null if changes should be saved immediately
		/// <summary>
		/// Selects the mode: it decides where IsReadOnlyMode reads its state, how add, delete and
		/// update reach storage, and which wording the delete prompt uses.
		/// </summary>
		private readonly bool _lockAndSaveChangesImmediately;

		/// <summary>
		/// Null only until the constructor's call to Update; after that, Update swaps it and moves
		/// the event subscriptions along with it.
		/// </summary>
		private ICaseAttachmentList? _attachments;

		private readonly ObservableCollection<AttachmentViewModel> _attachmentViewModels;
		private readonly ReadOnlyObservableCollection<AttachmentViewModel> _attachmentViewModelsReadOnly;
		/// <summary>
		/// Filled by the view through SelectedAttachments; the command can-execute checks read its
		/// count.
		/// </summary>
		private readonly ObservableCollectionEx<AttachmentViewModel> _selectedAttachments;

		private DelegateCommand? _addNewCommand;
		private DelegateCommand? _deleteCommand;
		private DelegateCommand? _openFileCommand;
		private DelegateCommand? _saveCopyCommand;

		/// <summary>
		/// Attachments must not be null, and a case provider is required when changes are locked
		/// and saved immediately.
		/// </summary>
		public AttachmentsPaneViewModel(IRootContext rootContext, ICaseAttachmentList attachments, bool lockAndSaveChangesImmediately, ICaseProvider? caseProvider = null)
			: base(rootContext)
		{
			if (attachments == null)
			{
				throw new ArgumentNullException(nameof(attachments));
			}

			if (lockAndSaveChangesImmediately && caseProvider == null)
			{
				throw new ArgumentNullException(nameof(caseProvider));
			}

			_selectedAttachments = new ObservableCollectionEx<AttachmentViewModel>();
			_attachmentViewModels = new ObservableCollection<AttachmentViewModel>();
			_attachmentViewModelsReadOnly = new ReadOnlyObservableCollection<AttachmentViewModel>(_attachmentViewModels);

			_lockAndSaveChangesImmediately = lockAndSaveChangesImmediately;
			_caseProvider = caseProvider;

			// Builds the initial view models and subscribes to list changes through the same path
			// later updates use.
			Update(attachments);
		}

		
		public void Update(ICaseAttachmentList attachments)
		{
			if (attachments == null)
			{
				throw new ArgumentNullException(nameof(attachments));
			}

			// Passing the current list again does nothing, so handlers are not attached twice and
			// the selection is kept.
			if (ReferenceEquals(_attachments, attachments))
			{
				return;
			}

			// Detaches from the previous list so its later changes no longer reach this pane.
			if (_attachments != null)
			{
				_attachments.ItemAdded -= Attachments_OnItemAdded;
				_attachments.ItemDeleted -= Attachments_OnItemDeleted;
			}

			attachments.ItemAdded += Attachments_OnItemAdded;
			attachments.ItemDeleted += Attachments_OnItemDeleted;

			_attachments = attachments;

			// The selection is cleared first so it never refers to view models of the old list.
			_selectedAttachments.Clear();
			_attachmentViewModels.Clear();

			foreach (ICaseAttachmentEntity attachment in _attachments)
			{
				AddAttachment(attachment);
			}
		}


		private void Attachments_OnItemDeleted(object? sender, ItemDeletedEventArgs<ICaseAttachmentEntity> e)
		{
			// Finds the view model by reference identity of the deleted entity and drops it from
			// the selection as well as from the list.
			AttachmentViewModel? attachmentToRemove = _attachmentViewModels.First(x => ReferenceEquals(x.AttachmentEntity, e.DeletedItem));
			if (attachmentToRemove != null)
			{
				_selectedAttachments.Remove(attachmentToRemove);
				_attachmentViewModels.Remove(attachmentToRemove);
			}
		}


		private void Attachments_OnItemAdded(object? sender, ItemAddedEventArgs<ICaseAttachmentEntity> e)
		{
			AddAttachment(e.AddedItem);
		}


		/// <summary>
		/// New view models are appended, so their order follows the list's enumeration and then the
		/// order of ItemAdded events.
		/// </summary>
		private void AddAttachment(ICaseAttachmentEntity attachment)
		{
			_attachmentViewModels.Add(new AttachmentViewModel(RootContext, this, attachment, _caseProvider));
		}


		/// <summary>
		/// Detaches the list handlers so the attachment list no longer refers to this pane; base
		/// disposal runs in finally even if detaching throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (IsDisposed)
			{
				return;
			}

			try
			{
				if (disposing && _attachments != null)
				{
					_attachments.ItemAdded -= Attachments_OnItemAdded;
					_attachments.ItemDeleted -= Attachments_OnItemDeleted;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}


		#region AddNew

		/// <summary>
		/// Created once on first access, with CanAddNew as its can-execute check; the same pattern
		/// is used for the other three commands.
		/// </summary>
		public ICommand AddNewCommand =>
			_addNewCommand ?? (_addNewCommand = new DelegateCommand(() => HandleExceptions(AddNewAsync), CanAddNew));


		private void AddNewAsync()
		{
			// Checks the state again because it may have changed between the can-execute query and
			// the call.
			if (!CanAddNew())
			{
				throw new InvalidOperationException();
			}

			var dialogArgs = new MultipleFilesForOpenRequestedEventArgs(
				LocalizableSharedStrings.CaseAttachmentOpenFileFilter,
				true);

			OnMultipleFilesForOpenRequested(dialogArgs);
			// A null result from the file dialog ends the command with nothing added.
			if (dialogArgs.Result == null)
			{
				return;
			}

			var filesToAdd = dialogArgs.Result.Select((fileName) => new FileInfo(fileName)).ToList();

			long filesSize = filesToAdd.Sum((newFile) => newFile.Length);
			long alreadyAddedSize = _attachments!.Sum((existingFile) => existingFile.FileSize);
			// Example: 30 MB chosen plus 80 MB already attached gives 110 MB; the prompt appears
			// only when this sum is strictly above the recommended maximum.
			long totalFileSize = filesSize + alreadyAddedSize;

			if (totalFileSize > Constants.MaxRecommendedTotalAttachmentsSize)
			{
				var result = OnRequestDisplay(
					string.Format(
						LocalizableSharedStrings.LargeAttachmentsAddingPromptFormatString,
						ByteSizeHelper.FormatSize(totalFileSize),
						ByteSizeHelper.FormatSize(Constants.MaxRecommendedTotalAttachmentsSize)),
					MessageBoxButton.YesNo,
					MessageBoxImage.Exclamation);

				if (result != MessageBoxResult.Yes)
				{
					return;
				}
			}

			RunAddNewAsync(filesToAdd);
		}


		/// <summary>
		/// In lock mode, the writable case stays locked for the whole background add and is
		/// unlocked when the operation finishes, or at once if setting it up throws.
		/// </summary>
		private void RunAddNewAsync(IEnumerable<FileInfo> filesToAdd)
		{
			if (_lockAndSaveChangesImmediately)
			{
				// Unlocks the case and then disposes the reference in finally, so the reference is
				// released even when unlocking fails.
				void UnlockCase(RefCounted<ICaseEntity> c)
				{
					try
					{
						c.Value.RepositorySession.CaseDataAccessor.UnlockCase(c.Value);
					}
					finally
					{
						c.Dispose();
					}
				}

				// Adds to the reloaded writable case's attachments rather than to the list this
				// pane shows.
				RefCounted<ICaseEntity> writableCaseRef = _caseProvider!.ReloadCase(null, EntityLoadMode.WritableWithLock);
				try
				{
					AddCasesAttachmentsOperationViewModel operationViewModel = new(
						RootContext,
						writableCaseRef.Value.Attachments,
						filesToAdd,
						_lockAndSaveChangesImmediately);

					// Subscribed before StartOperation so the unlock is attached before the
					// operation can finish.
					operationViewModel.Finished += (_, __) => UnlockCase(writableCaseRef);
					operationViewModel.StartOperation();
				}
				catch
				{
					UnlockCase(writableCaseRef);
					throw;
				}
			}
			else
			{
				// In-memory mode adds to the list this pane observes, so its ItemAdded events are
				// what update the view.
				AddCasesAttachmentsOperationViewModel operationViewModel = new(
					RootContext,
					_attachments!,
					filesToAdd,
					_lockAndSaveChangesImmediately);

				operationViewModel.StartOperation();
			}
		}


		private bool CanAddNew()
		{
			return
				!IsReadOnlyMode &&
				!AsyncTaskManager.HasRunningTasks &&
				!RootContext.HasBlockingPopup;
		}

		#endregion


		#region Delete

		public ICommand DeleteCommand =>
			_deleteCommand ?? (_deleteCommand = new DelegateCommand(() => HandleExceptions(DeleteAsync), CanDelete));


		private void DeleteAsync()
		{
			if (!CanDelete())
			{
				throw new InvalidOperationException();
			}

			// Copies the selection to an array, because the ItemDeleted handler removes items from
			// the selection while the deletes run.
			AttachmentViewModel[] selectedAttachments = _selectedAttachments.ToArray();

			string message;
			// A single item is named in the prompt, several are given as a count; each form has a
			// permanent and an in-memory wording.
			if (selectedAttachments.Length == 1)
			{
				string format = _lockAndSaveChangesImmediately
					? LocalizableSharedStrings.RequestDeleteSingleAttachmentPermanentlyFormatString
					: LocalizableSharedStrings.RequestDeleteSingleAttachmentInMemoryFormatString;
				message = string.Format(format, selectedAttachments[0].Name);
			}
			else
			{
				string format = _lockAndSaveChangesImmediately
					? LocalizableSharedStrings.RequestDeleteMultipleAttachmentsPermanentlyFormatString
					: LocalizableSharedStrings.RequestDeleteMultipleAttachmentsInMemoryFormatString;
				message = string.Format(format, selectedAttachments.Length);
			}

			var result = OnRequestDisplay(
				message,
				MessageBoxButton.YesNo,
				MessageBoxImage.Question);

			if (result != MessageBoxResult.Yes)
			{
				return;
			}

			if (_lockAndSaveChangesImmediately)
			{
				// Runs the delete as a blocking operation that reloads the case with a write lock
				// using the operation's dispatcher.
				NonCancellableBlockingOperationViewModel operationViewModel = new(
					RootContext,
					LocalizableSharedStrings.CaseAttachmentDeletingOperationLabel,
					LocalizableSharedStrings.CaseAttachmentDeletingOperationFailedLabel,
					(dispatcher) =>
					{
						using RefCounted<ICaseEntity> c = _caseProvider!.ReloadCase(dispatcher, EntityLoadMode.WritableWithLock);
						ICaseDataAccessor cda = c.Value.RepositorySession.CaseDataAccessor;
						try
						{
							ICaseEntity writableCase = c.Value;
							foreach (AttachmentViewModel selectedAttachment in selectedAttachments)
							{
								ICaseAttachmentEntity? attachment = selectedAttachment.AttachmentEntity;
								// Matches by persistent id, since the reloaded case holds
								// different entity objects; attachments in the writable case that
								// have an empty persistent id never match.
								ICaseAttachmentEntity? writableAttachment = writableCase.Attachments.SingleOrDefault(x => !x.Id.IsPersistentIdEmpty() && x.Id.Persistent == attachment.Id.Persistent);
								// A missing attachment produces a status message instead of an
								// error, and the remaining deletes still go ahead.
								if (writableAttachment != null)
								{
									writableCase.Attachments.Delete(writableAttachment);
								}
								else
								{
									OnStatusDisplay(
										string.Format(
											LocalizableSharedStrings.AttachmentViewModelAttachmentNotFoundFormatString,
											attachment.DisplayedFileName),
										MessageBoxImage.Exclamation); // ReSharper disable once LocalizableElement
								}
							}

							// Saves once after all deletes; the unlock in finally runs whether the
							// save succeeds or throws.
							cda.SaveCase(writableCase, true);
						}
						finally
						{
							cda.UnlockCase(c.Value);
						}
					},
					null);


				operationViewModel.StartOperation();
			}
			else
			{
				// In-memory deletes act on the observed list; view models are removed by the
				// ItemDeleted handler, not here.
				foreach (AttachmentViewModel attachment in selectedAttachments)
				{
					_attachments!.Delete(attachment.AttachmentEntity);
				}
			}
		}


		private bool CanDelete()
		{
			return
				!IsReadOnlyMode &&
				!AsyncTaskManager.HasRunningTasks &&
				!RootContext.HasBlockingPopup &&
				_selectedAttachments.Count > 0;
		}

		#endregion


		#region OpenFile

		public ICommand OpenFileCommand =>
			_openFileCommand ?? (_openFileCommand = new DelegateCommand(() => HandleExceptions(OpenFileAsync), CanOpenFile));


		private void OpenFileAsync()
		{
			if (!CanOpenFile())
			{
				throw new InvalidOperationException();
			}

			// CanOpenFile requires exactly one selected item, so Single finds one here.
			ICaseAttachmentEntity attachment = _selectedAttachments.Single().AttachmentEntity;
			OpenFileAndCheckForChangesAsync(attachment);
		}


		/// <summary>
		/// Copies the attachment to a temp path named after its cleaned display name on a blocking
		/// operation, then, when that operation completes, starts a watcher thread for the opened
		/// file.
		/// </summary>
		private void OpenFileAndCheckForChangesAsync(ICaseAttachmentEntity attachment)
		{
			// ReSharper disable once LocalizableElement
			string displayedFileName = RemoveInvalidFileNameChars(attachment.DisplayedFileName);
			// A name made only of invalid characters, such as "<>", cleans to an empty string and
			// is replaced by a fixed name.
			if (string.IsNullOrEmpty(displayedFileName))
			{
				displayedFileName = LocalizableSharedStrings.ReplacementForEmptyFileName;
			}

			ITempFileManager tempFileManager = ApplicationWideServices
				.Lookup<ITempFileService>().TempFileManager;
			string filePath = tempFileManager.AllocatePathForFile(displayedFileName);
			NonCancellableBlockingOperationViewModel operationViewModel = new(
				RootContext,
				LocalizableSharedStrings.CaseAttachmentOpeningOperationLabel,
				LocalizableSharedStrings.CaseAttachmentOpeningOperationFailedLabel,
				dispatcher =>
				{
					using (IStreamReference stream = attachment.CreateAttachmentReference())
					{
						stream.SaveCopy(filePath);
					}

					// In read-only mode the temp copy is marked read-only, and the watcher thread
					// then skips any write-back.
					File.SetAttributes(filePath, IsReadOnlyMode ? FileAttributes.ReadOnly : FileAttributes.Normal);
				},
				() =>
				{
					// Captures the dispatcher of the thread running this completion callback, so
					// the watcher can send prompts and status messages back to it.
					var dispatcher = Dispatcher.CurrentDispatcher;
					// Runs as a background thread so it does not keep the process alive, and
					// routes its exceptions through HandleExceptions.
					Thread fileWatcher = new(() => HandleExceptions(() => OpenFileAndCheckForChangesThreadStart(dispatcher, attachment, filePath)))
					{
						Name = "AttachmentFileWatcher",
						IsBackground = true
					};
					Thread.MemoryBarrier();

					fileWatcher.Start();
				});

			operationViewModel.StartOperation();
		}


		/// <summary>
		/// Starts the file in an external application; in read-only mode it returns right after
		/// starting, without waiting or checking for changes.
		/// </summary>
		private void OpenFileAndCheckForChangesThreadStart(Dispatcher dispatcher,
			ICaseAttachmentEntity attachment,
			string filePath)
		{
			using ObservingFileRunner observingRunner = new(filePath);
			observingRunner.Run();

			if (IsReadOnlyMode)
			{
				return;
			}

			// If waiting fails, a status message is shown, but the check for changes still runs
			// afterwards.
			if (!observingRunner.WaitForExit())
			{
				dispatcher.Invoke(() => OnStatusDisplay(LocalizableSharedStrings.CannotWaitForApplicationWhishOpenFileAttachment, MessageBoxImage.Exclamation));
			}

			if (!observingRunner.IsFileChanged())
			{
				return;
			}

			// The update prompt runs on the captured dispatcher, not on the watcher thread.
			dispatcher.Invoke(() => UpdateAttachmentFromFile(attachment, filePath));
		}


		/// <summary>
		/// Asks before writing the edited temp file back; the prompt shows the temp file's name,
		/// which is the cleaned display name.
		/// </summary>
		private void UpdateAttachmentFromFile(ICaseAttachmentEntity attachment, string filePath)
		{
			MessageBoxResult updateAnswerResult = OnRequestDisplay(
				string.Format(LocalizableSharedStrings.CaseAttachmentUpdatePromptFormatString, Path.GetFileName(filePath)),
				MessageBoxButton.YesNo,
				MessageBoxImage.Question);

			if (updateAnswerResult != MessageBoxResult.Yes)
			{
				return;
			}

			NonCancellableBlockingOperationViewModel operationViewModel = new(
				RootContext,
				LocalizableSharedStrings.CaseAttachmentUpdatingOperationLabel,
				LocalizableSharedStrings.CaseAttachmentUpdatingOperationFailedLabel,
				(dispatcher) =>
				{
					if (_lockAndSaveChangesImmediately)
					{
						using RefCounted<ICaseEntity> c = _caseProvider!.ReloadCase(dispatcher, EntityLoadMode.WritableWithLock);
						ICaseDataAccessor cda = c.Value.RepositorySession.CaseDataAccessor;
						try
						{
							// Here a missing attachment throws and fails the whole operation,
							// unlike delete, which reports it and continues.
							ICaseAttachmentEntity? writableAttachment = c.Value.Attachments.FirstOrDefault((a) => a.Id.Persistent == attachment.Id.Persistent);
							if (writableAttachment == null)
							{
								throw new ResuscitationSuiteException(LocalizableSharedStrings.UpdatingAttachmentIsNotFound);
							}

							writableAttachment.SetAttachmentFromFile(filePath, true, true, true);

							cda.SaveCase(c.Value, true);
						}
						finally
						{
							cda.UnlockCase(c.Value);
						}
					}
					else
					{
						// In-memory mode changes the original entity directly, with no reload or
						// save.
						attachment.SetAttachmentFromFile(filePath, true, true, true);
					}
				},
				null);

			operationViewModel.StartOperation();
		}


		/// <summary>
		/// Does not check read-only mode, so attachments can still be opened and copied out of a
		/// read-only case.
		/// </summary>
		private bool CanOpenFile()
		{
			return
				!AsyncTaskManager.HasRunningTasks &&
				!RootContext.HasBlockingPopup &&
				_selectedAttachments.Count == 1;
		}

		#endregion


		#region SaveCopy

		public ICommand SaveCopyCommand =>
			_saveCopyCommand ?? (_saveCopyCommand = new DelegateCommand(() => HandleExceptions(SaveCopyAsync), CanSaveCopy));


		private void SaveCopyAsync()
		{
			if (!CanSaveCopy())
			{
				throw new InvalidOperationException();
			}

			ICaseAttachmentEntity attachment = _selectedAttachments.Single().AttachmentEntity;

			// The dialog filter is built from the display name's extension, and the suggested name
			// is the cleaned display name.
			string filter = GetSaveAsFilter(attachment.DisplayedFileName);
			// ReSharper disable once LocalizableElement
			string suggestedFileName = RemoveInvalidFileNameChars(attachment.DisplayedFileName);

			FileForSaveRequestedEventArgs dialogArgs = new(filter, true, suggestedFileName);

			OnFileForSaveRequested(dialogArgs);
			// A null or empty result means the save dialog was cancelled.
			if (string.IsNullOrEmpty(dialogArgs.Result))
			{
				return;
			}

			SaveAttachmentCopyAsync(attachment, dialogArgs.Result);
		}


		/// <summary>
		/// Examples: "report.final.pdf" gives "PDF", "README" and "a." give an empty string, and an
		/// extension that contains an invalid file-name character also gives an empty string.
		/// </summary>
		private static string ResolveAttachmentExtension(string attachmentDisplayedFileName)
		{
			// ReSharper disable once LocalizableElement
			int index = attachmentDisplayedFileName.LastIndexOf('.');
			if (index >= 0)
			{
				// ReSharper disable once LocalizableElement
				string extension = attachmentDisplayedFileName.Substring(index + 1);
				if (extension.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
				{
					return extension.ToUpper();
				}
			}

			return string.Empty;
		}


		/// <summary>
		/// The buffer is sized to the input because removing characters can only shorten it; for
		/// example "a:b?.txt" becomes "ab.txt".
		/// </summary>
		private static string RemoveInvalidFileNameChars(string fileName)
		{
			char[] invalidChars = Path.GetInvalidFileNameChars();

			char[] cleanedFileName = new char[fileName.Length];
			int cleanedFileNameLength = 0;

			foreach (char ch in fileName)
			{
				if (invalidChars.Contains(ch))
				{
					continue;
				}

				cleanedFileName[cleanedFileNameLength++] = ch;
			}

			return new string(cleanedFileName, 0, cleanedFileNameLength);
		}


		/// <summary>
		/// Without a usable extension the all-files filter is used; otherwise the upper-case
		/// extension, such as "PDF", is formatted into the attachment filter.
		/// </summary>
		private static string GetSaveAsFilter(string attachmentDisplayedFileName)
		{
			string attachmentExt = ResolveAttachmentExtension(attachmentDisplayedFileName);
			return string.IsNullOrEmpty(attachmentExt)
				? LocalizableSharedStrings.AllFilesFilter
				: string.Format(LocalizableSharedStrings.CaseAttachmentSaveFileFilterFormatString, attachmentExt);
		}


		/// <summary>
		/// Writes the attachment stream to the chosen path on a blocking operation; the stream
		/// reference is disposed once the copy is done.
		/// </summary>
		private void SaveAttachmentCopyAsync(ICaseAttachmentEntity attachment, string path)
		{
			NonCancellableBlockingOperationViewModel operationViewModel = new(
				RootContext,
				LocalizableSharedStrings.CaseAttachmentSavingToFileOperationLabel,
				LocalizableSharedStrings.CaseAttachmentSavingToFileOperationFailedLabel,
				dispatcher =>
				{
					using IStreamReference streamReference = attachment.CreateAttachmentReference();
					streamReference.SaveCopy(path);
				},
				null);

			operationViewModel.StartOperation();
		}


		private bool CanSaveCopy()
		{
			return
				!AsyncTaskManager.HasRunningTasks &&
				!RootContext.HasBlockingPopup &&
				_selectedAttachments.Count == 1;
		}

		#endregion

		/// <summary>
		/// In lock mode, read-only follows whether the repository can be written; in memory mode,
		/// it follows whether the entity tree was opened as writable.
		/// </summary>
		public bool IsReadOnlyMode =>
			// ReSharper disable once PossibleNullReferenceException
			_lockAndSaveChangesImmediately
				? !_attachments!.RepositorySession.IsRepositoryWritable() // 'RepositorySession' can not be null because we expect _attachments never be null
				: !_attachments!.EntityTreeManager.IsOpenAsWritable; // Same as above

		public bool LockAndSaveChangesImmediately => _lockAndSaveChangesImmediately;

		public ReadOnlyObservableCollection<AttachmentViewModel> AttachmentViewModels => _attachmentViewModelsReadOnly;
		public ObservableCollectionEx<AttachmentViewModel> SelectedAttachments => _selectedAttachments;

		/// <summary>
		/// Activation needs no action from this pane.
		/// </summary>
		void IBlockingPopup.PopupActivated()
		{}


		/// <summary>
		/// Returns false in every case.
		/// </summary>
		public bool TryClose()
		{
			return false;
		}
	}
}
