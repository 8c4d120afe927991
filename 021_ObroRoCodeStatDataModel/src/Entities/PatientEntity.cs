/*
 * Holds a case's patient data: demographics, a name, a lazily created address and one custom field
 * for each non-Unspecified CustomPatientField, as a composite entity in the case's entity tree. A
 * new patient starts with defaults, and a stored one is filled from a data record by assigning
 * backing fields directly. Later edits go through ChangePrimaryProperty or MarkAsDirty, so they
 * make the entity dirty. EffectiveAge reads a cache built with the parent case, whose entry is
 * computed from the birth date and the case's adjusted start time, or falls back to the entered
 * CustomAge. PersonNameEntity holds the three name parts, and CustomFieldValue holds one custom
 * field string and marks its parent dirty when that string changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities
{
	/// <summary>
	/// Its children are the lazy address holder and the name entity. Assigning Name or Address
	/// stores a copy whose parent is this patient, never the caller's object.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("RS10v1CsDataModel.PatientEntity")]
	[Guid("0E7785C3-7805-4CA8-BE0D-55E8C3112DA2")]
	[ComVisible(true)]
	[ComDefaultInterface(typeof(IPatientEntity))]
	public class PatientEntity : CompositeEntity, IPatientEntity
	{
		/// <summary>
		/// Key under which CalculateAge is registered in _parentCaseBoundCache; EffectiveAge reads
		/// with the same key.
		/// </summary>
		private const int CachedFieldIdEffectiveAge = 1;

		/// <summary>
		/// CacheManager constructed with the parent case; it holds only the effective-age entry.
		/// </summary>
		private readonly CacheManager _parentCaseBoundCache;

		private string _userEnteredPatientId = String.Empty;

		private IPersonNameEntity _name;

		private PatientGender _gender;

		private PatientAge _age;

		private String _race = String.Empty;
		private String _nationalId = String.Empty;
		private String _phoneNumber = String.Empty;

		private DateTime? _birthDate;

		/// <summary>
		/// The address is not built in the constructor; CreateAddressEntity runs on the first read
		/// of Address.
		/// </summary>
		private readonly LazyInitializer<IAddressEntity> _address;

		/// <summary>
		/// Filled once in the constructor with one entry per CustomPatientField except Unspecified;
		/// entries are never added or removed afterwards.
		/// </summary>
		private readonly Dictionary<CustomPatientField, CustomFieldValue> _customFields;

		/// <summary>
		/// ParentCase is assigned first because the cache and the address factory both use it.
		/// createName receives this before the constructor finishes, so the name factory must not
		/// rely on state set after that call. The lazy holder is added as a child, not a loaded
		/// address.
		/// </summary>
		private PatientEntity(ICaseEntity parentCase, Func<IPatientEntity, IPersonNameEntity> createName) :
			base(parentCase.EntityTreeManager)
		{
			ParentCase = parentCase;
			_customFields = CreateCustomFields();
			_address = new LazyInitializer<IAddressEntity>(CreateAddressEntity);
			_name = createName(this);
			_parentCaseBoundCache = new CacheManager(ParentCase);

			InitializeCache();

			AddChild(_address);
			AddChild(_name);
		}

		/// <summary>
		/// New patient with a blank name entity whose parent is this patient.
		/// </summary>
		public PatientEntity(ICaseEntity parentCase) :
			this(parentCase, p => new PersonNameEntity(p))
		{ }

		/// <summary>
		/// Reads a stored patient row (the columns dbo.GetPatient returns). Backing fields are
		/// assigned directly, so the loaded patient is not dirty. A null column becomes an empty
		/// string or Unspecified.
		/// </summary>
		public PatientEntity(ICaseEntity parentCase, IDataRecord dataRecord) :
			this(parentCase, p => new PersonNameEntity(p, dataRecord))
		{
			if (dataRecord == null)
			{
				throw new ArgumentNullException("dataRecord");
			}

			_userEnteredPatientId = dataRecord["UserEnteredPatientID"].GetNullableDataField(String.Empty);
			_gender = dataRecord["GenderID"].GetNullableDataField(PatientGender.Unspecified);
			// A null Age gives a null AgeValue and a null AgeUnitsID gives Unspecified,
			// independently of each other.
			_age = new PatientAge
				{
					AgeValue = dataRecord["Age"].GetNullableDataField<int?>(null),
					Units = dataRecord["AgeUnitsID"].GetNullableDataField(AgeUnits.Unspecified)
				};
			_birthDate = dataRecord["BirthDate"].GetNullableDataField<DateTime?>(null);
			_race = dataRecord["Race"].GetNullableDataField(String.Empty);
			_nationalId = dataRecord["NationalID"].GetNullableDataField(String.Empty);
			_phoneNumber = dataRecord["PhoneNumber"].GetNullableDataField(String.Empty);

			// Custom field values are set without marking the patient dirty, so a freshly loaded
			// patient stays clean.
			_customFields[CustomPatientField.Field1].SetValueWithoutMarkingChanged(dataRecord["CustomField1"].GetNullableDataField(String.Empty));
			_customFields[CustomPatientField.Field2].SetValueWithoutMarkingChanged(dataRecord["CustomField2"].GetNullableDataField(String.Empty));
			_customFields[CustomPatientField.Field3].SetValueWithoutMarkingChanged(dataRecord["CustomField3"].GetNullableDataField(String.Empty));
		}

		/// <summary>
		/// Enumerates every CustomPatientField value, skips Unspecified and pairs each field with
		/// the definition that configuration returns for its data-entry field id. Each value starts
		/// as an empty string.
		/// </summary>
		private Dictionary<CustomPatientField, CustomFieldValue> CreateCustomFields()
		{
			return
				Enum.GetValues(typeof (CustomPatientField)).Cast<CustomPatientField>()
				    .Where(f => f != CustomPatientField.Unspecified)
				    .Select(
				    	f =>
				    	new
				    		{
				    			f,
				    			v =
				    		new CustomFieldValue(
				    			this, RepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(f.ToDataEntryFieldId()))
				    	})
				    .Select(b => new {FiledId = b.f, Value = b.v})
				    .ToDictionary(p => p.FiledId, p => p.Value);
		}

		private void InitializeCache()
		{
			// EffectiveAge reads through this entry rather than calling CalculateAge directly.
			_parentCaseBoundCache.Add(CachedFieldIdEffectiveAge, CalculateAge);
		}

		/// <summary>
		/// Returns null while the tree manager forbids initialization. A case whose id has an empty
		/// persistent part gets a blank AddressEntity, and any other case loads its patient address
		/// through the repository.
		/// </summary>
		private IAddressEntity CreateAddressEntity()
		{
			if (!EntityTreeManager.IsInitializationAllowed)
			{
				return null;
			}

			return ParentCase.Id.IsPersistentIdEmpty()
					? (IAddressEntity) new AddressEntity(this)
					: RepositorySession.CaseDataAccessor.LoadPatientAddress(ParentCase) ;
		}

		public ICaseEntity ParentCase { get; private set; }

		#region IPatientEntity Members

		public string UserEnteredPatientId
		{
			get { return _userEnteredPatientId; }
			set { ChangePrimaryProperty(ref _userEnteredPatientId, value); }
		}

		public IPersonNameEntity Name
		{
			get { return _name; }
			set
			{
				// Assigning the same instance does nothing and leaves the patient clean. Any other
				// value, including a copy, is copied again with this patient as parent. A null
				// value throws NullReferenceException from CreateCopy.
				if (ReferenceEquals(value, _name))
				{
					return;
				}
				IPersonNameEntity previousName = _name;
				_name = value.CreateCopy(this);
				// The old name is swapped out of the child list for the new copy.
				ReplaceChild(previousName, _name);
				MarkAsDirty();
			}
		}

		public PatientGender Gender
		{
			get { return _gender; }
			set { ChangePrimaryProperty(ref _gender, value); }
		}

		/// <summary>
		/// The age as entered or stored. EffectiveAge returns it only when the birth date or the
		/// adjusted case start is missing.
		/// </summary>
		public PatientAge CustomAge
		{
			get { return _age; }
			set { ChangePrimaryProperty(ref _age, value); }
		}

		public String Race
		{
			get { return _race; }
			set { ChangePrimaryProperty(ref _race, value); }
		}

		public String NationalId
		{
			get { return _nationalId; }
			set { ChangePrimaryProperty(ref _nationalId, value); }
		}

		public String PhoneNumber
		{
			get { return _phoneNumber; }
			set { ChangePrimaryProperty(ref _phoneNumber, value); }
		}

		public PatientAge EffectiveAge
		{
			get { return _parentCaseBoundCache.Read<PatientAge>(CachedFieldIdEffectiveAge); }
		}

		/// <summary>
		/// Uses BirthDate and the parent case's adjusted start time. If either is missing,
		/// CustomAge is returned unchanged.
		/// </summary>
		private PatientAge CalculateAge()
		{
			ComNullableDateTime birthdate = BirthDate;
			ComNullableDateTime caseStart = ParentCase.GetAdjustedStartTime();
			
			if (!birthdate.HasValue || !caseStart.HasValue)
			{
				return CustomAge;
			}

			return CalculateAge(birthdate.Value, caseStart.Value);
		}

		/// <summary>
		/// Picks the largest unit that fits: at least 3 whole years gives years, at least 3 whole
		/// months gives months, and otherwise days below 3 weeks and weeks from then on. Both dates
		/// are cut to whole days first, so the time of day never matters. A case start before the
		/// birth date gives a null value with Unspecified units.
		/// </summary>
		private static PatientAge CalculateAge(DateTime birthDate, DateTime caseStart)
		{
			birthDate = birthDate.Date;
			caseStart = caseStart.Date;

			if (caseStart < birthDate)
			{
				return new PatientAge
				{
					AgeValue = default(Int32?),
					Units = AgeUnits.Unspecified
				};
			}

			// 3 years or more.
			int years = caseStart.Year - birthDate.Year;
			// years counts calendar years. It drops by one when the birthday has not yet come.
			// With birth on day 15 and the case on day 14 of the same month four years later,
			// years is 4, but birthDate.AddYears(4) is after caseStart, so years becomes 3 and the
			// result is 3 Years.
			if (years > 0)
			{
				if (caseStart < birthDate.AddYears(years))
				{
					years--;
				}

				if (years >= 3)
				{
					return new PatientAge
					           {
					           	AgeValue = years,
					           	Units = AgeUnits.Years
					           };
				}
			}

			// 3 months or more.
			int months = (caseStart.Year - birthDate.Year) * 12 + caseStart.Month - birthDate.Month;
			// months is recomputed from the calendar and is not derived from years. Birth on day
			// 20 and a case on day 10 three months later gives months 3, reduced to 2, so the code
			// falls through to days.
			if (months > 0)
			{
				if (caseStart < birthDate.AddMonths(months))
				{
					months--;
				}
				if (months >= 3)
				{
					return new PatientAge
					{
						AgeValue = months,
						Units = AgeUnits.Months
					};
				}
			}

			// Less than 3 months, so use days or weeks.
			int days = (int)(caseStart - birthDate).TotalDays;
			int weeks = days / 7;
			// weeks is whole weeks, truncated. 20 days gives weeks 2 and returns 20 Days, and 40
			// days gives weeks 5 and returns 5 Weeks.
			if (weeks < 3)
			{
				return new PatientAge
				       	{
								AgeValue = days,
								Units = AgeUnits.Days
				       	};
			}
			return new PatientAge
			       	{
						AgeValue = weeks,
						Units = AgeUnits.Weeks
			       	};
		}

		public ComNullableDateTime BirthDate
		{
			get { return _birthDate; }
			set { ChangeNullablePrimaryProperty(ref _birthDate, (DateTime?) value); }
		}

		public ICustomFieldValue GetCustomField(CustomPatientField fieldId)
		{
			// CustomPatientField.Unspecified has no entry, so asking for it throws
			// KeyNotFoundException.
			return _customFields[fieldId];
		}

		public IAddressEntity Address
		{
			// The first read runs CreateAddressEntity, which can return null.
			get { return _address.Value; }
			set
			{
				// The check uses RawValue, not Value. A null value throws from CreateCopy.
				if (ReferenceEquals(value, _address.RawValue))
				{
					return;
				}
				_address.SetValue(value.CreateCopy(this));
				MarkAsDirty();
			}
		}

		/// <summary>
		/// Properties go through the setters, so Name and Address are copied again with the new
		/// patient as parent. Reading Address here runs the source's lazy address creation. Custom
		/// field values are copied only between compatible definitions, and the others stay empty.
		/// The copy is marked dirty even when every value matches its defaults.
		/// </summary>
		public IPatientEntity CreateCopy(ICaseEntity parentCaseForCopy)
		{
			var patientCopy =
				new PatientEntity(parentCaseForCopy)
				{
					UserEnteredPatientId = UserEnteredPatientId,
					Name = Name,
					Gender = Gender,
					CustomAge = CustomAge,
					BirthDate = BirthDate,
					Race = Race,
					NationalId = NationalId,
					PhoneNumber = PhoneNumber,
					Address = Address,
				};

			foreach (var pair in _customFields)
			{
				CustomFieldValue originalCustomField = pair.Value;
				var customFieldCopy = patientCopy.GetCustomField(pair.Key);

				// The copy's definitions come from configuration when the copy is built, so they
				// can differ from the source's.
				if (customFieldCopy.FieldDefinition.IsCompatible(originalCustomField.FieldDefinition))
				{
					customFieldCopy.Value = originalCustomField.Value;
				}
			}
			patientCopy.MarkAsDirty();
			return patientCopy;
		}
		#endregion
	}

	[Guid("487F07F1-6286-4300-BC06-CD2634D25653")]
	[ComDefaultInterface(typeof(IPersonNameEntity))]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("RS10v1CsDataModel.PersonNameEntity")]
	public class PersonNameEntity : WritableEntity, IPersonNameEntity
	{
		private String _lastName = String.Empty;
		private String _firstName = String.Empty;
		private String _middleName = String.Empty;

		private readonly IWritableEntity _parentEntity;

		/// <summary>
		/// Parent stays a general IWritableEntity. The public overloads limit callers to a patient
		/// or an event provider as parent.
		/// </summary>
		private PersonNameEntity(IWritableEntity parentEntity) :
			base(parentEntity.EntityTreeManager)
		{
			_parentEntity = parentEntity;
		}

		private PersonNameEntity(IWritableEntity parentEntity, IDataRecord dataRecord) : this(parentEntity)
		{
			if (dataRecord == null)
			{
				throw new ArgumentNullException("dataRecord");
			}

			// Null columns become empty strings, and other values are trimmed by
			// GetNullableDataField.
			_lastName = dataRecord["LastName"].GetNullableDataField(String.Empty);
			_firstName = dataRecord["FirstName"].GetNullableDataField(String.Empty);
			_middleName = dataRecord["MiddleName"].GetNullableDataField(String.Empty);
		}

		public PersonNameEntity(IPatientEntity parentEntity, IDataRecord dataRecord)
			: this((IWritableEntity)parentEntity, dataRecord)
		{}

		public PersonNameEntity(ConfigurationEntities.Abstract.IEventProviderEntity parentEntity, IDataRecord dataRecord)
			: this((IWritableEntity)parentEntity, dataRecord)
		{}

		public PersonNameEntity(IPatientEntity parentEntity)
			: this((IWritableEntity) parentEntity)
		{}

		public PersonNameEntity(ConfigurationEntities.Abstract.IEventProviderEntity parentEntity)
			: this((IWritableEntity)parentEntity)
		{ }

		#region IPersonNameEntity Members

		/// <summary>
		/// Unlike the constructors, any IWritableEntity can be the parent here. The copy is marked
		/// dirty even if all three parts are empty.
		/// </summary>
		public IPersonNameEntity CreateCopy(IWritableEntity parent)
		{
			var entityCopy = new PersonNameEntity(parent)
			                 	{
			                 		LastName = LastName,
			                 		FirstName = FirstName,
			                 		MiddleName = MiddleName,
			                 	};
		    entityCopy.MarkAsDirty();
			return entityCopy;
		}

		public IWritableEntity ParentEntity
		{
			get { return _parentEntity; }
		}
		public String LastName
		{
			get { return _lastName; }
			set { ChangePrimaryProperty(ref _lastName, value); }
		}

		public String FirstName
		{
			get { return _firstName; }
			set { ChangePrimaryProperty(ref _firstName, value); }
		}

		public String MiddleName
		{
			get { return _middleName; }
			set { ChangePrimaryProperty(ref _middleName, value); }
		}
		#endregion
	}

	/// <summary>
	/// Class for managing custom field data within the <see cref="PatientEntity"/>.
	/// It is only meant to be used with the <see cref="PatientEntity"/>. It is exposed publicly so the rest of the 
	/// code base can interact with this entity.
	/// </summary>
	[Guid("FDD40B05-1E86-4B77-82A1-F1FC8CF0FBF9")]
	[ComDefaultInterface(typeof(ICustomFieldValue))]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class CustomFieldValue : ICustomFieldValue
	{
		/// <summary>
		/// Receives MarkAsDirty when Value changes through its setter.
		/// </summary>
		private readonly IWritableEntity _parentEntity;
		private readonly ConfigurationEntities.Abstract.ICustomFieldDefinitionEntity _fieldDefinition;
		private string _value;

		public CustomFieldValue(IWritableEntity parentEntity,
		                        ConfigurationEntities.Abstract.ICustomFieldDefinitionEntity fieldDefinition)
		{
			if (parentEntity == null)
			{
				throw new ArgumentNullException("parentEntity");
			}

			if (fieldDefinition == null)
			{
				throw new ArgumentNullException("fieldDefinition");
			}

			_parentEntity = parentEntity;
			_fieldDefinition = fieldDefinition;
			_value = String.Empty;
		}
		
		#region ICustomFieldValue Members

		public ConfigurationEntities.Abstract.ICustomFieldDefinitionEntity FieldDefinition
		{
			get { return _fieldDefinition; }
		}

		public String Value
		{
			get { return _value; }
            set
            {
                // Assigning an equal string does not mark the parent dirty.
                if (_value == value)
                {
                    return;
                }

                _value = value;
                _parentEntity.MarkAsDirty();
            }
		}

		/// <summary>
		/// Used while loading stored values, so the parent stays clean. No equality check is done.
		/// </summary>
		public void SetValueWithoutMarkingChanged(String value)
		{
            _value = value;
		}

		#endregion
	}
}
