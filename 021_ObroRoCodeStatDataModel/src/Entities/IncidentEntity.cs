/*
 * Models one incident of a case as a composite entity whose text fields come from a data record or
 * default to empty strings, and whose address, responder list and event list are built only when
 * first read. Each child object sits in a LazyInitializer registered with AddChild. On first read,
 * its factory either creates an empty object for a case without a persistent id or loads one
 * through the repository's case data accessor. Text setters go through ChangePrimaryProperty,
 * while child setters keep a copy owned by this entity and mark it dirty. CreateCopy uses these
 * setters to clone an incident under another case.
 */
namespace ObroRo.CodeStatDataModel.Entities
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Abstract;
  using Enumerations;
  using Utils;

  using IDataRecord = System.Data.IDataRecord;

  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  [System.Runtime.InteropServices.ComDefaultInterface(typeof(IIncidentEntity))]
  [System.Runtime.InteropServices.ProgId("RS10v1CsDataModel.IncidentEntity")]
  [System.Runtime.InteropServices.ComVisible(true)]
  [System.Runtime.InteropServices.Guid("4FA9CC45-8F99-4ED7-B928-EB155B2C6318")]
  public class IncidentEntity : CodeStatDataModel.Abstract.CompositeEntity, IIncidentEntity
  {
    private readonly LazyInitializer<IAddressEntity> _incidentAddress;
    private readonly LazyInitializer<IResponderList> _responders;
    private readonly LazyInitializer<IIncidentEventList> _incidentEvents;

    /// <summary>
    /// One entry per CustomResponseField member except Unspecified, each bound to its configured
    /// field definition.
    /// </summary>
    private readonly Dictionary<CustomResponseField, CustomFieldValue> _customFields;

    private string _userEnteredIncidentId = String.Empty;

    private string _incidentGeographicCode = String.Empty;
    private string _incidentType = String.Empty;
    private string _incidentLocationType = String.Empty;
    private string _incidentLocationName = String.Empty;
    private string _locationInsideFacility = String.Empty;

    /// <summary>
    /// Only wires up the lazy children and an empty custom field set; nothing is loaded until a
    /// child property is first read.
    /// </summary>
    public IncidentEntity(ICaseEntity parentCase) : base(parentCase.EntityTreeManager)
    {
      ParentCase = parentCase;

      _customFields = CreateCustomFields();

      _incidentAddress = new LazyInitializer<IAddressEntity>(CreateAddressEntity);
      _responders = new LazyInitializer<IResponderList>(CreateResponderList);
      _incidentEvents = new LazyInitializer<IIncidentEventList>(CreateIncidentEventList);

      // Registering the initializers lets the base composite treat the address and both lists as
      // its children.
      AddChild(_incidentAddress);
      AddChild(_responders);
      AddChild(_incidentEvents);
    }

    /// <summary>
    /// Builds an incident from a stored row; GetNullableDataField is given String.Empty as the
    /// value to use for each of these columns.
    /// </summary>
    public IncidentEntity(ICaseEntity parentCase, IDataRecord dataRecord) : this(parentCase)
    {
      if (dataRecord == null) throw new ArgumentNullException("dataRecord");

      _userEnteredIncidentId = dataRecord["UserEnteredIncidentID"].GetNullableDataField(String.Empty);
      _incidentGeographicCode = dataRecord["IncidentGeographicCode"].GetNullableDataField(String.Empty);
      _incidentType = dataRecord["IncidentType"].GetNullableDataField(String.Empty);
      _incidentLocationType = dataRecord["IncidentLocationType"].GetNullableDataField(String.Empty);
      _incidentLocationName = dataRecord["IncidentLocationName"].GetNullableDataField(String.Empty);
      _locationInsideFacility = dataRecord["LocationInsideFacility"].GetNullableDataField(String.Empty);

      _customFields = CreateCustomFields();
      // Stored custom values are loaded with SetValueWithoutMarkingChanged instead of the Value
      // setter that CreateCopy uses.
      _customFields[CustomResponseField.Field1]
        .SetValueWithoutMarkingChanged(dataRecord["CustomField1"].GetNullableDataField(String.Empty));
      _customFields[CustomResponseField.Field2]
        .SetValueWithoutMarkingChanged(dataRecord["CustomField2"].GetNullableDataField(String.Empty));
      _customFields[CustomResponseField.Field3]
        .SetValueWithoutMarkingChanged(dataRecord["CustomField3"].GetNullableDataField(String.Empty));
    }

    /// <summary>
    /// Pairs each field with a CustomFieldValue whose definition is looked up by the field's data
    /// entry id. The second Select only renames the pair's members. Because Unspecified is filtered
    /// out, GetCustomField(Unspecified) throws KeyNotFoundException from the dictionary indexer.
    /// </summary>
    private Dictionary<CustomResponseField, CustomFieldValue> CreateCustomFields()
    {
      return
        Enum
          .GetValues(typeof (CustomResponseField))
          .Cast<CustomResponseField>()
          .Where(f => f != CustomResponseField.Unspecified)
          .Select(
            f =>
            new
            {
              f,
              v = new CustomFieldValue(
                this,
                RepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(f.ToDataEntryFieldId()))
            })
          .Select(b => new {p = b.f, b.v})
          .ToDictionary(p => p.p, p => p.v);
    }

    /// <summary>
    /// The three factories share one rule: null while the tree manager disallows initialization, a
    /// new empty object when the parent case has no persistent id, and otherwise a repository load.
    /// </summary>
    private IAddressEntity CreateAddressEntity()
    {
      if (!EntityTreeManager.IsInitializationAllowed) return null;

      return
        ParentCase.Id.IsPersistentIdEmpty()
          ? new AddressEntity(this)
          : (IAddressEntity) RepositorySession.CaseDataAccessor.LoadIncidentAddress(ParentCase);
    }

    private IResponderList CreateResponderList()
    {
      if (!EntityTreeManager.IsInitializationAllowed) return null;

      // Unlike the address and event loaders, which take ParentCase, the responder loader is
      // passed this incident.
      return
        ParentCase.Id.IsPersistentIdEmpty()
          ? new ResponderList(this)
          : (IResponderList) RepositorySession.CaseDataAccessor.LoadResponderList(this);
    }

    private IIncidentEventList CreateIncidentEventList()
    {
      if (!EntityTreeManager.IsInitializationAllowed) return null;

      return
        ParentCase.Id.IsPersistentIdEmpty()
          ? new IncidentEventList(this)
          : (IIncidentEventList) RepositorySession.CaseDataAccessor.LoadIncidentEventList(ParentCase);
    }

    /// <summary>
    /// Reading the source's child properties here triggers their lazy loads. Assigning them through
    /// the copy's setters makes the copy hold its own CreateCopy/CopyItems results rather than the
    /// source's objects.
    /// </summary>
    public IIncidentEntity CreateCopy(ICaseEntity parentCaseForCopy)
    {
      var copy = new IncidentEntity(parentCaseForCopy)
      {
        UserEnteredIncidentId = UserEnteredIncidentId,
        IncidentAddress = IncidentAddress,
        IncidentGeographicCode = IncidentGeographicCode,
        IncidentType = IncidentType,
        IncidentLocationType = IncidentLocationType,
        IncidentLocationName = IncidentLocationName,
        LocationInsideFacility = LocationInsideFacility,
        Responders = Responders,
        IncidentEvents = IncidentEvents
      };

      // Iterates this entity's fields and writes each value into the copy's matching field, but
      // only when the two definitions report compatibility; otherwise the copy keeps its default.
      foreach (var copyCustomField in _customFields)
      {
        var sourceCustomField = copyCustomField.Value;
        var newCustomField = copy.GetCustomField(copyCustomField.Key);
        if (newCustomField.FieldDefinition.IsCompatible(sourceCustomField.FieldDefinition))
          newCustomField.Value = sourceCustomField.Value;
      }

      // Marks the whole copy dirty, whether or not any of its fields actually changed value.
      copy.MarkAsDirty();
      return copy;
    }

    public ICaseEntity ParentCase
    {
      get; private set;
    }

    public string UserEnteredIncidentId
    {
      get { return _userEnteredIncidentId; }
      set { ChangePrimaryProperty(ref _userEnteredIncidentId, value); }
    }

    public IAddressEntity IncidentAddress
    {
      get { return _incidentAddress.Value; }
      set
      {
        // Reassigning the same instance returns early, so it neither copies nor marks the entity
        // dirty. RawValue is compared, which presumably avoids triggering the lazy factory.
        if (ReferenceEquals(value, _incidentAddress.RawValue)) return;

        // Stores a copy parented to this incident, so later edits to the passed object do not
        // reach this entity.
        _incidentAddress.SetValue(value.CreateCopy(this));
        MarkAsDirty();
      }
    }

    public ICustomFieldValue GetCustomField(CustomResponseField fieldId)
    {
      return _customFields[fieldId];
    }

    public string IncidentGeographicCode
    {
      get { return _incidentGeographicCode; }
      set { ChangePrimaryProperty(ref _incidentGeographicCode, value); }
    }

    public string IncidentType
    {
      get { return _incidentType; }
      set { ChangePrimaryProperty(ref _incidentType, value); }
    }

    public string IncidentLocationType
    {
      get { return _incidentLocationType; }
      set { ChangePrimaryProperty(ref _incidentLocationType, value); }
    }

    public string IncidentLocationName
    {
      get { return _incidentLocationName; }
      set { ChangePrimaryProperty(ref _incidentLocationName, value); }
    }

    public string LocationInsideFacility
    {
      get { return _locationInsideFacility; }
      set { ChangePrimaryProperty(ref _locationInsideFacility, value); }
    }

    public IResponderList Responders
    {
      get { return _responders.Value; }
      set
      {
        if (ReferenceEquals(value, _responders.RawValue)) return;

        // CopyItems re-parents the items to this incident. The same pattern is used for
        // IncidentEvents.
        _responders.SetValue(value.CopyItems(this));
        MarkAsDirty();
      }
    }

    public IIncidentEventList IncidentEvents
    {
      get { return _incidentEvents.Value; }
      set
      {
        if (ReferenceEquals(value, _incidentEvents.RawValue)) return;

        _incidentEvents.SetValue(value.CopyItems(this));
        MarkAsDirty();
      }
    }
  }
}
