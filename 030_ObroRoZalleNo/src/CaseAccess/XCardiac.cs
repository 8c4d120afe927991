/*
 * Holds the cardiac section of a case and moves it between three forms: an XML "Cardiac" element
 * read by one constructor, an ICardiacEntity copied in by Synchronize, and the element rebuilt by
 * ToXmlElement. Each yes/no answer lives in an XYesNo wrapper whose nullable value is exposed as a
 * three-state enum, through private setters that only Synchronize calls. Arrest witness and
 * initial rhythm are each kept as a pair: a predefined selection id and a free-text "other" value,
 * where text in the other part forces the id to None. Custom fields are keyed by
 * CustomCardiacField, and a duplicate key is rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.CSS.ToolBox.Collections;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XCardiac : XElementEntity
	{
		internal const string XmlElementName = "Cardiac";
		private const string CustomFieldElement = "DynaField";
		private const string InterventionElement = "Intervention";
		private const string OtherArrestWitnessElement = "OtherArrestWitness";
		private const string OtherInitialRhythmElement = "OtherInitialRhythm";
		private const string MIEtiologyAttribute = "MIEtiology";
		private const string STElevationAttribute = "STElevation";
		private const string TreatedAsMIAttribute = "TreatedAsMI";
		private const string ArrestConfirmedAttribute = "ArrestConfirmed";
		private const string ArrestWitnessAttribute = "ArrestWitness";
		private const string BystanderCPRAttribute = "BystanderCPR";
		private const string CardiacEtiologyAttribute = "EtiologyType";
		private const string InitialRhythmAttribute = "InitialRhythm";
		private const string ResuscitationAttemptedAttribute = "ResuscitationAttempted";
		private const string ROSCAttribute = "ROSC";

		/// <summary>
		/// Keyed by field id, so each id appears at most once. AddCustomField throws on a repeat,
		/// and Synchronize clears the dictionary before refilling it.
		/// </summary>
		private readonly Dictionary<CustomCardiacField, XCustomField> _customFields = new Dictionary<CustomCardiacField, XCustomField>();
		private readonly XStringElementEntity _typeOfIntervention;
		private readonly XYesNo _stElevation;
		private readonly XYesNo _treatedAsMI;
		private readonly XYesNo _arrestConfirmed;
		private readonly XYesNo _bystanderCPR;
		private readonly XYesNo _resuscitationAttempted;
		private readonly XYesNo _rosc;
		/// <summary>
		/// Paired with _otherArrestWitness. A value of None means either no answer at all or a
		/// free-text answer held in the other element.
		/// </summary>
		private readonly XArrestWitnessedBy _predefinedArrestWitness;
		private readonly XStringElementEntity _otherArrestWitness;
		/// <summary>
		/// Paired with _otherInitialRhythm in the same way as the arrest-witness pair.
		/// </summary>
		private readonly XInitialRhythm _predefinedInitialRhythm;
		private readonly XStringElementEntity _otherInitialRhythm;

		/// <summary>
		/// Builds an empty section: every yes/no wrapper has no value, ConfirmedMI and EtiologyFlag
		/// are Unspecified, and both predefined pairs are None with no text.
		/// </summary>
		public XCardiac(XCase parentCase)
			: base(XmlElementName)
		{
			if (parentCase == null) throw new ArgumentNullException("parentCase");
			ParentCase = parentCase;

			_typeOfIntervention = new XStringElementEntity(InterventionElement);
			ConfirmedMI = CardiacConfirmedMI.Unspecified;
			_stElevation = new XYesNo(STElevationAttribute);
			_treatedAsMI = new XYesNo(TreatedAsMIAttribute);
			_arrestConfirmed = new XYesNo(ArrestConfirmedAttribute);
			_predefinedArrestWitness = new XArrestWitnessedBy(ArrestWitnessAttribute);
			_otherArrestWitness = new XStringElementEntity(OtherArrestWitnessElement);
			_bystanderCPR = new XYesNo(BystanderCPRAttribute);
			EtiologyFlag = CardiacEtiologyFlag.Unspecified;
			_predefinedInitialRhythm = new XInitialRhythm(InitialRhythmAttribute);
			_otherInitialRhythm = new XStringElementEntity(OtherInitialRhythmElement);
			_resuscitationAttempted = new XYesNo(ResuscitationAttemptedAttribute);
			_rosc = new XYesNo(ROSCAttribute);
		}

		/// <summary>
		/// Reads custom fields first, and a repeated field id throws CaseXmlException. A missing
		/// attribute falls back to the same default the empty constructor uses. The etiology text
		/// is decoded using the parent case's version.
		/// </summary>
		public XCardiac(XElement element, XCase parentCase)
			: base(element)
		{
			if (parentCase == null) throw new ArgumentNullException("parentCase");
			ParentCase = parentCase;

			foreach (XElement fieldElement in element.Elements(CustomFieldElement))
			{
				AddCustomField(new XCustomField(fieldElement));
			}
			
			_typeOfIntervention = XmlHelper.GetOptionalStringElement(element, InterventionElement);
			XAttribute miEtiologyAttribute = element.Attribute(MIEtiologyAttribute);
			ConfirmedMI = miEtiologyAttribute == null ? CardiacConfirmedMI.Unspecified : XmlHelper.ToCardiacConfirmedMI(miEtiologyAttribute.Value);
			_stElevation = XmlHelper.GetOptionalYesNoAttribute(element, STElevationAttribute);
			_treatedAsMI = XmlHelper.GetOptionalYesNoAttribute(element, TreatedAsMIAttribute);
			_arrestConfirmed = XmlHelper.GetOptionalYesNoAttribute(element, ArrestConfirmedAttribute);
			XAttribute arrestWitnessAttribute = element.Attribute(ArrestWitnessAttribute);
			_predefinedArrestWitness = arrestWitnessAttribute == null ? new XArrestWitnessedBy(ArrestWitnessAttribute) : new XArrestWitnessedBy(arrestWitnessAttribute);
			_otherArrestWitness = XmlHelper.GetOptionalStringElement(element, OtherArrestWitnessElement);
			// Free text wins over the predefined attribute. For example, ArrestWitness="Bystander"
			// together with an OtherArrestWitness text leaves the id at None and keeps the text,
			// so at most one half of the pair carries a value.
			if (!string.IsNullOrEmpty(_otherArrestWitness.Value))
			{
				// There must be no value for the predefined value 
				_predefinedArrestWitness.Value = ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None;
			}
			_bystanderCPR = XmlHelper.GetOptionalYesNoAttribute(element, BystanderCPRAttribute);
			XAttribute cardiacEtiologyAttribute = element.Attribute(CardiacEtiologyAttribute);
			EtiologyFlag = cardiacEtiologyAttribute == null ? CardiacEtiologyFlag.Unspecified : XmlHelper.ToEtiologyFlag(cardiacEtiologyAttribute.Value, parentCase.Version);
			XAttribute initialRhythmAttribute = element.Attribute(InitialRhythmAttribute);
			_predefinedInitialRhythm = initialRhythmAttribute == null ? new XInitialRhythm(InitialRhythmAttribute) : new XInitialRhythm(initialRhythmAttribute);
			_otherInitialRhythm = XmlHelper.GetOptionalStringElement(element, OtherInitialRhythmElement);
			// Same rule for initial rhythm: a non-empty free-text value resets the predefined id
			// to None.
			if (!string.IsNullOrEmpty(_otherInitialRhythm.Value))
			{
				// There must be no value for the predefined value
				_predefinedInitialRhythm.Value = ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None;
			}
			_resuscitationAttempted = XmlHelper.GetOptionalYesNoAttribute(element, ResuscitationAttemptedAttribute);
			_rosc = XmlHelper.GetOptionalYesNoAttribute(element, ROSCAttribute);
		}

		/// <summary>
		/// Set once in each constructor and never null, because both constructors reject a null
		/// parent.
		/// </summary>
		internal XCase ParentCase { get; private set; }

		public IDictionary<CustomCardiacField, XCustomField> CustomFields { get { return _customFields.AsReadOnly(); } }
		public string TypeOfIntervention { get { return _typeOfIntervention.Value; } }
		public CardiacConfirmedMI ConfirmedMI { get; private set; }

		/// <summary>
		/// Maps the nullable wrapper value: null gives Unspecified, true gives Yes, false gives No.
		/// The private setter does the reverse, and any other enum value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public CardiacSTElevation STElevation
		{
			get
			{
				if (!_stElevation.Value.HasValue) return CardiacSTElevation.Unspecified;
				return _stElevation.Value.Value ? CardiacSTElevation.Yes : CardiacSTElevation.No;
			}
			private set
			{
				switch (value)
				{
					case CardiacSTElevation.Unspecified:
						_stElevation.Value = null;
						break;
					case CardiacSTElevation.Yes:
						_stElevation.Value = true;
						break;
					case CardiacSTElevation.No:
						_stElevation.Value = false;
						break;
					default:
						throw new ArgumentOutOfRangeException("value");
				}
			}
		}

		/// <summary>
		/// Backed by the TreatedAsMI attribute, with the same null/true/false mapping as
		/// STElevation.
		/// </summary>
		public CardiacPossibleMI PossibleMI
		{
			get
			{
				if (!_treatedAsMI.Value.HasValue) return CardiacPossibleMI.Unspecified;
				return _treatedAsMI.Value.Value ? CardiacPossibleMI.Yes : CardiacPossibleMI.No;
			}
			private set
			{
				switch (value)
				{
					case CardiacPossibleMI.Unspecified:
						_treatedAsMI.Value = null;
						break;
					case CardiacPossibleMI.Yes:
						_treatedAsMI.Value = true;
						break;
					case CardiacPossibleMI.No:
						_treatedAsMI.Value = false;
						break;
					default:
						throw new ArgumentOutOfRangeException("value");
				}
			}
		}

		/// <summary>
		/// Backed by the ArrestConfirmed attribute, with the same three-state mapping.
		/// </summary>
		public CardiacConfirmedArrest ConfirmedArrest
		{
			get
			{
				if (!_arrestConfirmed.Value.HasValue) return CardiacConfirmedArrest.Unspecified;
				return _arrestConfirmed.Value.Value ? CardiacConfirmedArrest.Yes : CardiacConfirmedArrest.No;
			}
			private set
			{
				switch (value)
				{
					case CardiacConfirmedArrest.Unspecified:
						_arrestConfirmed.Value = null;
						break;
					case CardiacConfirmedArrest.Yes:
						_arrestConfirmed.Value = true;
						break;
					case CardiacConfirmedArrest.No:
						_arrestConfirmed.Value = false;
						break;
					default:
						throw new ArgumentOutOfRangeException("value");
				}
			}
		}

		/// <summary>
		/// None here does not mean no answer; check OtherArrestWitnessedBy for a free-text value.
		/// </summary>
		public ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId PredefinedArrestWitnessedBy { get { return _predefinedArrestWitness.Value; } }
		public string OtherArrestWitnessedBy { get { return _otherArrestWitness.Value; } }

		/// <summary>
		/// Backed by the BystanderCPR attribute, with the same three-state mapping.
		/// </summary>
		public CardiacBystanderCPR BystanderCPR
		{
			get
			{
				if (!_bystanderCPR.Value.HasValue) return CardiacBystanderCPR.Unspecified;
				return _bystanderCPR.Value.Value ? CardiacBystanderCPR.Yes : CardiacBystanderCPR.No;
			}
			private set
			{
				switch (value)
				{
					case CardiacBystanderCPR.Unspecified:
						_bystanderCPR.Value = null;
						break;
					case CardiacBystanderCPR.Yes:
						_bystanderCPR.Value = true;
						break;
					case CardiacBystanderCPR.No:
						_bystanderCPR.Value = false;
						break;
					default:
						throw new ArgumentOutOfRangeException("value");
				}
			}
		}

		public CardiacEtiologyFlag EtiologyFlag { get; private set; }
		/// <summary>
		/// As with the arrest witness, None may go with a free-text value in OtherInitialRhythm.
		/// </summary>
		public ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId PredefinedInitialRhythm { get { return _predefinedInitialRhythm.Value; } }
		public string OtherInitialRhythm { get { return _otherInitialRhythm.Value; } }

		/// <summary>
		/// Backed by the ResuscitationAttempted attribute, with the same three-state mapping.
		/// </summary>
		public CardiacResuscitationAttempted ResuscitationAttempted
		{
			get
			{
				if (!_resuscitationAttempted.Value.HasValue) return CardiacResuscitationAttempted.Unspecified;
				return _resuscitationAttempted.Value.Value ? CardiacResuscitationAttempted.Yes : CardiacResuscitationAttempted.No;
			}
			private set
			{
				switch (value)
				{
					case CardiacResuscitationAttempted.Unspecified:
						_resuscitationAttempted.Value = null;
						break;
					case CardiacResuscitationAttempted.Yes:
						_resuscitationAttempted.Value = true;
						break;
					case CardiacResuscitationAttempted.No:
						_resuscitationAttempted.Value = false;
						break;
					default:
						throw new ArgumentOutOfRangeException("value");
				}
			}
		}

		/// <summary>
		/// Backed by the ROSC attribute, with the same three-state mapping.
		/// </summary>
		public CardiacROSC ROSC
		{
			get
			{
				if (!_rosc.Value.HasValue) return CardiacROSC.Unspecified;
				return _rosc.Value.Value ? CardiacROSC.Yes : CardiacROSC.No;
			}
			private set
			{
				switch (value)
				{
					case CardiacROSC.Unspecified:
						_rosc.Value = null;
						break;
					case CardiacROSC.Yes:
						_rosc.Value = true;
						break;
					case CardiacROSC.No:
						_rosc.Value = false;
						break;
					default:
						throw new ArgumentOutOfRangeException("value");
				}
			}
		}

		/// <summary>
		/// True only when every part holds no answer. An empty custom-field dictionary counts as
		/// empty, because All returns true on no items. The two selection pairs are checked through
		/// helpers, because the witness wrapper never reports itself empty.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return _customFields.All(f => f.Value.IsEmpty)
				       && _typeOfIntervention.IsEmpty
				       && _treatedAsMI.IsEmpty
				       && ConfirmedMI == CardiacConfirmedMI.Unspecified
				       && _stElevation.IsEmpty
				       && _treatedAsMI.IsEmpty
				       && _arrestConfirmed.IsEmpty
				       && _bystanderCPR.IsEmpty
				       && EtiologyFlag == CardiacEtiologyFlag.Unspecified
				       && IsArrestWithnessedByEmpty()
				       && IsInitialRhythmEmpty()
				       && _resuscitationAttempted.IsEmpty
				       && _rosc.IsEmpty;
			}
		}

		/// <summary>
		/// Empty only when the id is None and the free text is null or empty; text alone makes the
		/// pair non-empty.
		/// </summary>
		private bool IsArrestWithnessedByEmpty()
		{
			return _predefinedArrestWitness.Value == ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None
				&& string.IsNullOrEmpty(_otherArrestWitness.Value);
		}

		private bool IsInitialRhythmEmpty()
		{
			return _predefinedInitialRhythm.Value == ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None
				&& string.IsNullOrEmpty(_otherInitialRhythm.Value);
		}

		/// <summary>
		/// Adds child elements first (non-empty custom fields, intervention, free-text values) and
		/// then attributes. A free-text element is written only when its pair has text and the
		/// predefined id is None.
		/// </summary>
		public override XElement ToXmlElement()
		{
			XElement element = new XElement(XmlElementName);

			foreach (var customField in _customFields)
			{
				if (!customField.Value.IsEmpty) element.Add(customField.Value.ToXmlElement());
			}
			XmlHelper.AddOptionalElement(element, _typeOfIntervention);
			// The pair is non-empty and the id is None, so the text must be in the other element
			// and is written here.
			if (!IsArrestWithnessedByEmpty() && _predefinedArrestWitness.Value == ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None)
			{
				XmlHelper.AddOptionalElement(element, _otherArrestWitness);
			}
			if (!IsInitialRhythmEmpty() && _predefinedInitialRhythm.Value == ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None)
			{
				XmlHelper.AddOptionalElement(element, _otherInitialRhythm);
			}
			if (ConfirmedMI != CardiacConfirmedMI.Unspecified) element.Add(new XAttribute(MIEtiologyAttribute, XmlHelper.ToXmlString(ConfirmedMI)));
			XmlHelper.AddOptionalAttribute(element, _stElevation);
			XmlHelper.AddOptionalAttribute(element, _treatedAsMI);
			XmlHelper.AddOptionalAttribute(element, _arrestConfirmed);
			// Runs whenever the pair is non-empty, including free text with a None id. That case
			// writes ArrestWitness="Other" next to the text element. Reading it back turns "Other"
			// into None and keeps the text, so the pair round-trips.
			if (!IsArrestWithnessedByEmpty()) XmlHelper.AddOptionalAttribute(element, _predefinedArrestWitness);
			XmlHelper.AddOptionalAttribute(element, _bystanderCPR);
			if (EtiologyFlag != CardiacEtiologyFlag.Unspecified) element.Add(new XAttribute(CardiacEtiologyAttribute, XmlHelper.ToXmlString(EtiologyFlag)));
			// Same as the witness attribute: a free-text rhythm also writes its id None, which
			// XInitialRhythm serializes itself.
			if (!IsInitialRhythmEmpty()) XmlHelper.AddOptionalAttribute(element, _predefinedInitialRhythm);
			XmlHelper.AddOptionalAttribute(element, _resuscitationAttempted);
			XmlHelper.AddOptionalAttribute(element, _rosc);
			return element;
		}

		/// <summary>
		/// The key comes from the field's XML name through XmlHelper. A second field with the same
		/// key throws CaseXmlException and leaves the dictionary unchanged.
		/// </summary>
		private void AddCustomField(XCustomField field)
		{
			CustomCardiacField fieldId = XmlHelper.ToCustomCardiacField(field.Name);
			if (_customFields.ContainsKey(fieldId))
			{
				throw new CaseXmlException(string.Format(System.Globalization.CultureInfo.InvariantCulture, NonLocalizableStrings.DuplicatedCustomPatientField, fieldId));
			}
			_customFields.Add(fieldId, field);
		}

		/// <summary>
		/// Builds a new custom field from its id, label and value, then applies the same duplicate
		/// check.
		/// </summary>
		public void AddCustomField(CustomCardiacField id, string label, string value)
		{
			AddCustomField(new XCustomField(id, label) { Value = value });
		}

		/// <summary>
		/// Replaces every value with the entity's values. Custom fields are rebuilt from Field1 to
		/// Field3, skipping empty ones. Each selection text is looked up in its configured list: a
		/// hit with a non-None id becomes the predefined value and clears the text; otherwise the
		/// text is kept as free text with id None. Empty text clears both.
		/// </summary>
		internal void Synchronize(ICardiacEntity cardiacEntity)
		{
			if (cardiacEntity == null) throw new ArgumentNullException("cardiacEntity");

			_customFields.Clear();
			SyncCustomField(cardiacEntity, CustomCardiacField.Field1);
			SyncCustomField(cardiacEntity, CustomCardiacField.Field2);
			SyncCustomField(cardiacEntity, CustomCardiacField.Field3);
			_typeOfIntervention.Value = cardiacEntity.TypeOfIntervention;
			if (string.IsNullOrEmpty(cardiacEntity.ArrestWitnessedBy))
			{
				_predefinedArrestWitness.Value = ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None;
				_otherArrestWitness.Value = string.Empty;
			}
			else
			{
				// Looks up the configured item whose text equals the entity's text; a null result
				// is handled below as free text.
				var itemEntity = cardiacEntity.RepositorySession.ConfigurationAccessor
					.GetSelectionItemList(ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.SelectionItemCategory.ArrestWitnessedBy)
					.ByText(cardiacEntity.ArrestWitnessedBy);
				if (itemEntity != null && itemEntity.NonRemovableItemId != ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None)
				{
					_predefinedArrestWitness.Value = itemEntity.NonRemovableItemId;
					_otherArrestWitness.Value = string.Empty;
				}
				else
				{
					_predefinedArrestWitness.Value = ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None;
					_otherArrestWitness.Value = cardiacEntity.ArrestWitnessedBy;
				}
			}
			if (string.IsNullOrEmpty(cardiacEntity.InitialRhythm))
			{
				_predefinedInitialRhythm.Value = ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None;
				_otherInitialRhythm.Value = string.Empty;
			}
			else
			{
				var itemEntity = cardiacEntity.RepositorySession.ConfigurationAccessor
					.GetSelectionItemList(ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.SelectionItemCategory.InitialRhythm)
					.ByText(cardiacEntity.InitialRhythm);
				if (itemEntity != null && itemEntity.NonRemovableItemId != ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None)
				{
					_predefinedInitialRhythm.Value = itemEntity.NonRemovableItemId;
					_otherInitialRhythm.Value = string.Empty;
				}
				else
				{
					_predefinedInitialRhythm.Value = ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations.NonRemovableSelectionItemId.None;
					_otherInitialRhythm.Value = cardiacEntity.InitialRhythm;
				}
			}
			// The scalar values are assigned in order through private setters. An out-of-range
			// enum throws partway through and leaves the earlier fields already updated.
			ConfirmedMI = cardiacEntity.ConfirmedMI;
			STElevation = cardiacEntity.STElevation;
			PossibleMI = cardiacEntity.PossibleMI;
			ConfirmedArrest = cardiacEntity.ConfirmedArrest;
			BystanderCPR = cardiacEntity.BystanderCPR;
			EtiologyFlag = cardiacEntity.EtiologyFlag;
			ResuscitationAttempted = cardiacEntity.ResuscitationAttempted;
			ROSC = cardiacEntity.ROSC;
		}

		/// <summary>
		/// Adds the field only when its value is non-empty, using the label from the field's
		/// definition. After the Clear in Synchronize, the three distinct ids cannot collide.
		/// </summary>
		private void SyncCustomField(ICardiacEntity cardiacEntity, CustomCardiacField fieldId)
		{
			ICustomFieldValue cardiacEntityCustomField = cardiacEntity.GetCustomField(fieldId);
			if (!string.IsNullOrEmpty(cardiacEntityCustomField.Value))
			{
				AddCustomField(fieldId, cardiacEntityCustomField.FieldDefinition.Label, cardiacEntityCustomField.Value);
			}
		}
	}
}
