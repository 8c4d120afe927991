using System;
using System.Collections.ObjectModel;
using System.Linq;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CSS.UI.Administration.Resources;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
	/// <summary>
	/// Represents the settings related with the data entry fields of
	/// CSS application
	/// </summary>
	public sealed class DataEntryFieldsViewModel : PageViewModel
	{
		#region Fields

		private readonly IDatabaseRepositorySession _dbRepositorySession;
		private readonly ObservableCollection<PageViewModel> _pages;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds an instance of the DataEntryFieldsViewModel type
		/// </summary>
		/// <param name="dbRepositorySession">The default instance of IDatabaseRepositorySession</param>
		/// <param name="allowChanges">True if changes can be made, otherwise false</param>
		public DataEntryFieldsViewModel(IDatabaseRepositorySession dbRepositorySession, bool allowChanges)
			: base(LocalizableStrings.DataEntryFieldsCaption, allowChanges)
		{
			_dbRepositorySession = dbRepositorySession;
			// The four pages share one repository session, so their edits all go to the same
			// configuration accessor. Tabs appear in this order: patient, response, cardiac,
			// outcome.
			_pages = new ObservableCollection<PageViewModel>()
				{
					new PatientViewModel(_dbRepositorySession, allowChanges),
					new ResponseViewModel(_dbRepositorySession, allowChanges),
					new CardiacViewModel(_dbRepositorySession, allowChanges),
					new OutcomeViewModel(_dbRepositorySession, allowChanges)
				};
		}

		#endregion

		#region PageViewModel Implementations

		/// <summary>
		/// Gets an collection of PageViewModel instances is associated with 
		/// this instance
		/// </summary>
		public override ObservableCollection<PageViewModel> Pages
		{
			get { return _pages; }
		}

		/// <summary>
		/// Determines whether the use is allowed to save all changes
		/// if the repository is changed
		/// </summary>
		/// <returns>True if the user can save the repostiroy, otherwise false.</returns>
		public override bool CanOk()
		{
			// OK stays enabled only while every child page allows it. One page that refuses
			// disables OK for the whole section.
			return Pages.All(pageViewModel => pageViewModel.CanOk());
		}

		/// <summary>
		/// Determines whether user can apply the changes made in this page
		/// </summary>
		/// <returns>True if user can save the changes, otherwise false</returns>
		public override bool CanApplyChanges()
		{
			// Checks every selection list category except None for pending changes. Any stops at
			// the first changed list.
			var areSelectionListsChanged =
				Enum.GetValues(typeof(SelectionItemCategory))
				.Cast<SelectionItemCategory>()
				.Where(selectionItemCategory => selectionItemCategory != SelectionItemCategory.None)
				.Where(selectionItemCategory => _dbRepositorySession.ConfigurationAccessor.GetSelectionItemList(selectionItemCategory).IsChanged())
				.Any();

			if (areSelectionListsChanged)
				return true;

			// Walks every DataEntryField except None. A field is checked as predefined and as
			// custom independently, and the first changed definition returns true.
			foreach(var dataEntryField in Enum.GetValues(typeof(DataEntryField)))
			{
				if ((DataEntryField)dataEntryField == DataEntryField.None)
					continue;

				if (((DataEntryField)dataEntryField).IsPredefinedField() &&
					_dbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition((DataEntryField)dataEntryField).IsChanged())
					return true;

				if (((DataEntryField)dataEntryField).IsCustomField() &&
					_dbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition((DataEntryField)dataEntryField).IsChanged())
					return true;
			}

			// The child pages are asked only after no shared selection list or field definition is
			// found changed.
			return Pages.Any(pageViewModel => pageViewModel.CanApplyChanges());
		}

		/// <summary>
		/// Saves all changes in data entry fields
		/// </summary>
		public override void SaveChanges()
		{
			// The pages save first, and then the field definitions are saved once for all pages.
			// The response page relies on this order by clearing custom field values before any
			// definition is written.
			foreach (var pageViewModel in Pages)
				pageViewModel.SaveChanges();

			_dbRepositorySession.ConfigurationAccessor.SynchronizeFieldDefinitions(ObroRo.CodeStatDataModel.SynchronizationOptions.Default);
		}

		/// <summary>
		/// Cancels any changes made in the data entry fields settings
		/// </summary>
		public override void CancelChanges()
		{
			foreach (var pageViewModel in Pages)
				pageViewModel.CancelChanges();
			// The pages cancel first. Then the field definitions are reloaded once, which discards
			// definition edits made on any page.
			RefreshFieldDefinitions();
		}

		private void RefreshFieldDefinitions()
		{
			_dbRepositorySession.ConfigurationAccessor.SynchronizeFieldDefinitions(ObroRo.CodeStatDataModel.SynchronizationOptions.RejectChanges);
		}

		#endregion
	}
}
