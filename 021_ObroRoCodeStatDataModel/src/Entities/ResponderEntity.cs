namespace ObroRo.CodeStatDataModel.Entities
{
	using System.Data;
	using System.Runtime.InteropServices;
	using ObroRo.CodeStatDataModel.Abstract;
	using ObroRo.CodeStatDataModel.Entities.Abstract;
	using ObroRo.CodeStatDataModel.Entities.Enumerations;
	using ObroRo.CodeStatDataModel.Entities.Structures;
	using ObroRo.CodeStatDataModel.Resources;
	using ObroRo.CodeStatDataModel.Utils;
	using ObroRo.CodeStatDataModel.Utils.Exceptions;

	/// <summary>
	/// Responder Entity class.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("5BF29369-9FAE-4677-9CDD-3DA72B24A686")]
	[ComDefaultInterface(typeof(IResponderEntity))]
	[ProgId("RS10v1CsDataModel.ResponderEntity")]
	public class ResponderEntity : WritableEntity, IResponderEntity
	{
		internal static readonly EntityTreeManager.EntityIdScopeId EntityIdScopeId = new EntityTreeManager.EntityIdScopeId();

		private EntityId _responderId = EntityId.Empty;

		/// <summary>
		/// These strings start empty and are never null after loading, because null columns also
		/// become empty.
		/// </summary>
		private string _responderType = string.Empty;
		private string _vehicle = string.Empty;
		private string _statusAtDispatch = string.Empty;

		/// <summary>
		/// Initializes a new instance of <see cref="ResponderEntity" /> class.
		/// </summary>
		public ResponderEntity(
			ResponderNumber responderNumber, IIncidentEntity parentIncident)
			: base(parentIncident.EntityTreeManager)
		{
			// The id is generated before the number is set. The record constructor later replaces
			// it with the stored ResponderID.
			GenerateNewId();

			ParentIncident = parentIncident;
			ResponderNumber = responderNumber;

			// Every constructor path, including loading and copying, ends here. No instance ever
			// exists with an unspecified ResponderNumber; it throws DataModelException instead.
			VerifyResponderNumber();
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ResponderEntity" /> class.
		/// </summary>
		public ResponderEntity(IIncidentEntity parentIncident, IDataRecord dataRecord)
			: this((ResponderNumber)dataRecord["ResponderNumber"], parentIncident)
		{
			_responderId = EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["ResponderID"]);
			_responderType = DataFieldHelper.GetNullableDataField(dataRecord["ResponderType"], string.Empty);
			_vehicle = DataFieldHelper.GetNullableDataField(dataRecord["Vehicle"], string.Empty);
			_statusAtDispatch = DataFieldHelper.GetNullableDataField(dataRecord["StatusAtDispatch"], string.Empty);
		}

		/// <summary>
		/// Verifies if Responder Number is correct.
		/// </summary>
		private void VerifyResponderNumber()
		{
			if (!ResponderNumber.IsSpecified())
			{
				throw new DataModelException(NonLocalizableStrings.InvalidResponderNumber);
			}
		}

		/// <summary>
		/// Creates a copy of this responder for the given parent incident.
		/// </summary>
		public IResponderEntity CreateCopy(IIncidentEntity parentIncidentForCopy)
		{
			return CreateCopy(parentIncidentForCopy, ResponderNumber);
		}

		/// <summary>
		/// Creates a copy of this responder with the given number for the given parent incident.
		/// </summary>
		public IResponderEntity CreateCopy(IIncidentEntity parentIncidentForCopy, ResponderNumber newNumber)
		{
			// newNumber is verified by the constructor. The string properties are assigned through
			// their setters, so they go through ChangePrimaryProperty. The id is then replaced by
			// one derived from this responder's id.
			var copy = new ResponderEntity(newNumber, parentIncidentForCopy)
			{
				_responderId = _responderId.ToRuntimeOnlyId(),
				ResponderType = ResponderType,
				Vehicle = Vehicle,
				StatusAtDispatch = StatusAtDispatch
			};
			// Runs after the initializer, so the copy is marked changed with its final id and
			// values.
			copy.MarkAsDirty();

			return copy;
		}

		#region IResponderEntity members

		/// <summary>
		/// Gets the responder number.
		/// </summary>
		public ResponderNumber ResponderNumber { get; private set; }

		/// <summary>
		/// Gets the parent incident.
		/// </summary>
		public IIncidentEntity ParentIncident { get; private set; }

		/// <summary>
		/// Gets or sets the responder type.
		/// </summary>
		public string ResponderType
		{
			get { return _responderType; }
			set { ChangePrimaryProperty(ref _responderType, value); }
		}

		/// <summary>
		/// Gets or sets the vehicle.
		/// </summary>
		public string Vehicle
		{
			get { return _vehicle; }
			set { ChangePrimaryProperty(ref _vehicle, value); }
		}

		/// <summary>
		/// Gets or sets the status at dispatch.
		/// </summary>
		public string StatusAtDispatch
		{
			get { return _statusAtDispatch; }
			set { ChangePrimaryProperty(ref _statusAtDispatch, value); }
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>
		/// The id.
		/// </value>
		public EntityId Id
		{
			get { return _responderId; }
			set { ChangeId(EntityIdScopeId, ref _responderId, value); }
		}

		/// <summary>
		/// Sets the persistent id.
		/// </summary>
		/// <param name="persistentId">The persistent id.</param>
		public void SetPersistentId(int persistentId)
		{
			ChangePersistentId(EntityIdScopeId, ref _responderId, persistentId);
		}

		/// <summary>
		/// Generates the id
		/// </summary>
		public void GenerateNewId()
		{
			GenerateNewId(EntityIdScopeId, ref _responderId);
		}

		#endregion
	}
}
