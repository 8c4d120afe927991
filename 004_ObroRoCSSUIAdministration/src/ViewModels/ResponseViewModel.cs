/*
 * Builds the Response page of the data entry field settings, a list of field definition options
 * whose contents depend on the session's storage type, and hands it to the base class. The parent
 * DataEntryFieldsViewModel creates this page with its other pages, calls SaveChanges or
 * CancelChanges on each, and afterwards synchronizes all field definitions itself. Saving clears
 * stored values of any changed custom response field, runs the base save, then synchronizes six
 * selection lists. Cancelling rejects pending edits to the same six lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ObroRo.Common.Presentation.Core;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
	/// <summary>
	/// Represents the settings related with the Response fields
	/// </summary>
	public sealed class ResponseViewModel : DataEntryFieldsBase
	{
		/// <summary>
		/// Eight entries are always added: three custom response fields and five predefined fields.
		/// The storage type then adds four more for patient case storage or two for CAD case
		/// storage, and none for any other type, giving 12, 10 or 8 entries respectively.
		/// </summary>
		public ResponseViewModel(IDatabaseRepositorySession dbRepositorySession, bool allowChanges)
			: base(dbRepositorySession, LocalizableStrings.ResponseCaption, allowChanges)
		{
			// Each option takes a localized caption, the field definition entity from the
			// configuration accessor, and the enum member name as a string. Custom fields are
			// fetched with GetCustomFieldDefinition and predefined ones with
			// GetPredefinedFieldDefinition, which matches the IsCustomField and IsPredefinedField
			// split used in the parent's CanApplyChanges.
			var dataEntryFieldsRecords =
				new List<OptionViewModel<IFieldDefinitionEntity>>()
                {   
                    new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.CustomResponseField1Caption, 
                        DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField.CustomResponseField1), 
                        DataEntryField.CustomResponseField1.ToString()),

                    new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.CustomResponseField2Caption, 
                        DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField.CustomResponseField2), 
                        DataEntryField.CustomResponseField2.ToString()),
                    
                    new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.CustomResponseField3Caption, 
                        DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField.CustomResponseField3), 
                        DataEntryField.CustomResponseField3.ToString()),
                    
                    new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.IncidentTypeFieldCaption, 
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.IncidentType), 
                        DataEntryField.IncidentType.ToString()),
                        
                    new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.LocationInsideFacilityFieldCaption, 
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.LocationInsideFacility), 
                        DataEntryField.LocationInsideFacility.ToString()),
                        
                    new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.LocationTypeFieldCaption, 
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.IncidentLocationType), 
                        DataEntryField.IncidentLocationType.ToString()),
                        
                    new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.ResponderTypeFieldCaption, 
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.ResponderType), 
                        DataEntryField.ResponderType.ToString()),
                        
					new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.StatusAtDispatchFieldCaption,
						DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.StatusAtDispatch),
						DataEntryField.StatusAtDispatch.ToString())
                };

			// The storage type decides only which extra options are listed; both branches append
			// after the fixed eight, so those always keep their order.
			if (dbRepositorySession.StorageType == CaseStorageType.PatientCaseDataStorage)
			{
				dataEntryFieldsRecords.Add(new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.GeographicCodeFieldCaption,
						DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.IncidentGeographicCode),
						DataEntryField.IncidentGeographicCode.ToString()));

				dataEntryFieldsRecords.Add(new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.ResponseVehicleIdFieldCaption,
						DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.ResponseVehicle),
						DataEntryField.ResponseVehicle.ToString()));

				dataEntryFieldsRecords.Add(new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.DestinationFieldCaption,
						DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.Destination),
						DataEntryField.Destination.ToString()));

				dataEntryFieldsRecords.Add(new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.TransportVehicleFieldCaption,
						DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.TransportVehicle),
						DataEntryField.TransportVehicle.ToString()));
			}
			else if (dbRepositorySession.StorageType == CaseStorageType.CadCaseDataStorage)
			{
				// The CAD branch reuses the IncidentGeographicCode and ResponseVehicle definitions
				// from the patient branch, shown under different captions, so editing either
				// caption's option changes the same underlying definition.
				dataEntryFieldsRecords.Add(new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.CallLocationFieldCaption,
						DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.IncidentGeographicCode),
						DataEntryField.IncidentGeographicCode.ToString()));

				dataEntryFieldsRecords.Add(new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.ResponderFieldCaption,
						DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.ResponseVehicle),
						DataEntryField.ResponseVehicle.ToString()));
			}
			
			// The list is passed on only after every conditional entry is added, so any new option
			// must be appended before this call.
			InitDataEntryFieldsRecords(dataEntryFieldsRecords);
		}

		public override ObservableCollection<OptionViewModel<IFieldDefinitionEntity>> DataEntryFieldsRecords { get; protected set; }

		/// <summary>
		/// The parent calls this for every page and only then synchronizes field definitions with
		/// the Default option, so field definition edits made here are committed by the parent
		/// after this method returns.
		/// </summary>
		public override void SaveChanges()
		{
			// Each of the three custom response fields is checked on its own, so any combination
			// of them may have its stored values cleared; all clearing happens before
			// base.SaveChanges runs.
			if(WasCustomFieldChanged(DataEntryField.CustomResponseField1))
				DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomResponseField1);

			if(WasCustomFieldChanged(DataEntryField.CustomResponseField2))
				DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomResponseField2);

			if(WasCustomFieldChanged(DataEntryField.CustomResponseField3))
				DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomResponseField3);

			// The selection list synchronization follows the base save, so it runs even when no
			// custom field was changed.
			base.SaveChanges();
			// Saves six selection list categories whatever the storage type. This includes
			// Destination and Vehicle even when those fields are not offered. CancelChanges
			// refreshes the same six, so add or remove a category in both places.
			DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.ResponderType, ObroRo.CodeStatDataModel.SynchronizationOptions.Default);
			DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.IncidentType, ObroRo.CodeStatDataModel.SynchronizationOptions.Default);
			DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.IncidentLocationType, ObroRo.CodeStatDataModel.SynchronizationOptions.Default);
			DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.Vehicle, ObroRo.CodeStatDataModel.SynchronizationOptions.Default);
			DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.Destination, ObroRo.CodeStatDataModel.SynchronizationOptions.Default);
			DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.StatusAtDispatch, ObroRo.CodeStatDataModel.SynchronizationOptions.Default);
		}

		/// <summary>
		/// Only selection list edits are rejected here; pending field definition edits are rolled
		/// back by the parent, which calls SynchronizeFieldDefinitions with RejectChanges after
		/// every page's CancelChanges has returned.
		/// </summary>
		public override void CancelChanges()
		{
			// ResponderType is the first of the six categories, listed in the same order that
			// SaveChanges uses.
			DbRepositorySession.ConfigurationAccessor
				.SynchronizeSelectionItemList(SelectionItemCategory.ResponderType, ObroRo.CodeStatDataModel.SynchronizationOptions.RejectChanges);

			DbRepositorySession.ConfigurationAccessor
				.SynchronizeSelectionItemList(SelectionItemCategory.IncidentType, ObroRo.CodeStatDataModel.SynchronizationOptions.RejectChanges);

			DbRepositorySession.ConfigurationAccessor
				.SynchronizeSelectionItemList(SelectionItemCategory.IncidentLocationType, ObroRo.CodeStatDataModel.SynchronizationOptions.RejectChanges);

			DbRepositorySession.ConfigurationAccessor
				.SynchronizeSelectionItemList(SelectionItemCategory.Vehicle, ObroRo.CodeStatDataModel.SynchronizationOptions.RejectChanges);

			DbRepositorySession.ConfigurationAccessor
				.SynchronizeSelectionItemList(SelectionItemCategory.Destination, ObroRo.CodeStatDataModel.SynchronizationOptions.RejectChanges);

			// StatusAtDispatch is the last of the six; a category added to SaveChanges also needs
			// a matching reject call here, or its edits would survive a cancel.
			DbRepositorySession.ConfigurationAccessor
				.SynchronizeSelectionItemList(SelectionItemCategory.StatusAtDispatch, ObroRo.CodeStatDataModel.SynchronizationOptions.RejectChanges);
		}
	}
}
