namespace ObroRo.CodeStatDataModel.Entities
{
	using System;
	using System.Data;

	using ObroRo.CodeStatDataModel.Abstract;
	using ObroRo.CodeStatDataModel.Entities.Abstract;
	using ObroRo.CodeStatDataModel.Entities.Structures;

	/// <summary>
	/// Represents a single TrueCPR Compression
	/// </summary>
	internal class TrueCPRCompressionEntity : WritableEntity, ITrueCPRCompressionEntity
	{
		/// <summary>
		/// All compressions share this one id scope. Loading, generating, changing and persisting
		/// ids all go through it.
		/// </summary>
		internal static readonly EntityTreeManager.EntityIdScopeId EntityIdScopeId = new EntityTreeManager.EntityIdScopeId();
		private bool _deletedByUser;
		private EntityId _compressionId = EntityId.Empty;

		private TrueCPRCompressionEntity(ICPRDataEntity parentCPRData)
			: base(parentCPRData.EntityTreeManager)
		{
			// Every instance gets a fresh id before anything else runs. The record constructor
			// then replaces it with the stored id.
			GenerateNewId();
			ParentCPRData = parentCPRData;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TrueCPRCompressionEntity" /> class.
		/// </summary>
		/// <param name="parentCPRData">The parent CPR data.</param>
		/// <param name="deviceTime">Time of the device.</param>
		public TrueCPRCompressionEntity(ICPRDataEntity parentCPRData, DateTime deviceTime)
			: this(parentCPRData)
		{
			DeviceTime = deviceTime;
			// DeletedByUser goes through ChangePrimaryProperty, and MarkAsDirty follows, so a
			// newly created compression counts as changed.
			DeletedByUser = false;
			MarkAsDirty();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TrueCPRCompressionEntity" /> class.
		/// </summary>
		/// <param name="parentCPRData">The parent CPR data.</param>
		/// <param name="deviceTime">Time of the device.</param>
		/// <param name="goodRecoil">if set to <c>true</c> [good recoil].</param>
		/// <param name="depth">The depth.</param>
		/// <param name="force">The force.</param>
		/// <param name="chestHeightHMethod">The chest height h method.</param>
		/// <param name="chestHeightXDimension">The chest height x dimension.</param>
		/// <param name="rate">The rate.</param>
		public TrueCPRCompressionEntity(ICPRDataEntity parentCPRData, DateTime deviceTime, bool goodRecoil, short depth,
			short force, short chestHeightHMethod, short chestHeightXDimension, double rate)
			: this(parentCPRData, deviceTime)
		{
			GoodRecoil = goodRecoil;
			Depth = depth;
			Force = force;
			ChestHeightHMethod = chestHeightHMethod;
			ChestHeightXDimension = chestHeightXDimension;
			Rate = rate;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TrueCPRCompressionEntity" /> class.
		/// </summary>
		/// <param name="parentCPRData">The parent CPR data.</param>
		/// <param name="dataRecord">The data record.</param>
		public TrueCPRCompressionEntity(ICPRDataEntity parentCPRData, IDataRecord dataRecord)
			: this(parentCPRData)
		{
			// Unlike the other constructors, this one assigns fields directly and never calls
			// MarkAsDirty. Each cast unboxes, so a DBNull or differently typed column throws
			// InvalidCastException, e.g. an int in Depth instead of a short.
			_compressionId = EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["TrueCPRCompressionID"]);
			DeviceTime = (DateTime)dataRecord["DeviceTime"];
			Depth = (short)dataRecord["Depth"];
			Force = (short)dataRecord["Force"];
			ChestHeightHMethod = (short)dataRecord["ChestHeightHMethod"];
			ChestHeightXDimension = (short)dataRecord["ChestHeightXDimension"];
			GoodRecoil = (bool)dataRecord["GoodRecoil"];
			Rate = (double)dataRecord["Rate"];
			_deletedByUser = (bool)dataRecord["DeletedByUser"];
		}

		/// <summary>
		/// Performs a deep copy. It is assumed that no references will be shared.
		/// </summary>
		/// <returns>A deep copy of this instance.</returns>
		public ITrueCPRCompressionEntity CreateCopy(ICPRDataEntity parentCPRDataForCopy)
		{
			// The copy goes through the public constructor, so DeletedByUser is not carried over
			// and always starts false. The object initializer then overwrites the freshly
			// generated id with one derived from this instance's id, bypassing ChangeId.
			var copy = new TrueCPRCompressionEntity(
				parentCPRDataForCopy,
				DeviceTime,
				GoodRecoil,
				Depth,
				Force,
				ChestHeightHMethod,
				ChestHeightXDimension,
				Rate)
			{
				_compressionId = _compressionId.ToRuntimeOnlyId()
			};

			// This runs after the initializer has replaced the id. The constructor chain already
			// marked the copy once, but that was before the replacement.
			copy.MarkAsDirty();

			return copy;
		}

		#region Properties

		/// <summary>
		/// Gets the parent CPR data for this TrueCPR Compression
		/// </summary>
		public ICPRDataEntity ParentCPRData { get; private set; }

		/// <summary>
		/// Gets the device time of this TrueCPR compression
		/// </summary>
		public DateTime DeviceTime { get; private set; }

		/// <summary>
		/// Gets Depth (millimeters)
		/// </summary>
		public short Depth { get; private set; }

		/// <summary>
		/// Gets Force (0.1 lb.)
		/// </summary>
		public short Force { get; private set; }

		/// <summary>
		/// height compression unit (a)
		/// </summary>
		public short ChestHeightHMethod { get; private set; }

		/// <summary>
		/// chest compression unit midpoint dimension on x-axis
		/// </summary>
		public short ChestHeightXDimension { get; private set; }

		/// <summary>
		/// Good Recoil (indicator)
		/// </summary>
		public bool GoodRecoil { get; private set; }

		/// <summary>
		/// Rate of compressions per minute.
		/// </summary>
		public double Rate { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is deleted by the user.
		/// </summary>
		public bool DeletedByUser
		{
			get { return _deletedByUser; }
			set { ChangePrimaryProperty(ref _deletedByUser, value); }
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>
		/// The id.
		/// </value>
		public EntityId Id
		{
			get { return _compressionId; }
			set { ChangeId(EntityIdScopeId, ref _compressionId, value); }
		}

		/// <summary>
		/// Sets the persistent id.
		/// </summary>
		/// <param name="persistentId">The persistent id.</param>
		public void SetPersistentId(int persistentId)
		{
			ChangePersistentId(EntityIdScopeId, ref _compressionId, persistentId);
		}

		/// <summary>
		/// Generates the id
		/// </summary>
		public void GenerateNewId()
		{
			GenerateNewId(EntityIdScopeId, ref _compressionId);
		}
		#endregion Properties
	}
}
