/*
 * Wraps one case event entity for the SDK. Enums and times are converted to SDK types with
 * ToImportedType on each read, and SDK value kinds are converted back with ToOriginalType before
 * the entity is asked for typed values. The value and vital-sign lists are wrapped lazily, once
 * each, with this proxy as their parent, so an event that is never inspected does not build them.
 * Every member reads the entity and none writes to it.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
	internal class CaseEventProxy : SdkEntityProxy<ICaseEventEntity>, ICaseEvent
	{
		/// <summary>
		/// Built on first access to Values. The default Lazy mode makes that creation thread-safe,
		/// and the same list proxy is returned after that.
		/// </summary>
		private readonly Lazy<IEventValueList> _values;
		private readonly Lazy<IVitalSignList> _vitalSigns;

		public CaseEventProxy(ISdkEntity parent, ICaseEventEntity entity) : base(parent, entity)
		{
			_values = new Lazy<IEventValueList>(() => new EventValueListProxy(this, entity.Values));
			_vitalSigns = new Lazy<IVitalSignList>(() => new VitalSignListProxy(this, entity.Vitals));
		}

		public override string ToString()
		{
			// Label is recomputed from the entity on each call, so this text follows later changes
			// to the entity.
			return Label;
		}

		#region Implementation of ICaseEvent

		public SdkEventType Type
		{
			// Converted on every read, so no SDK-side value is cached.
			get { return Entity.Type.ToImportedType(); }
		}

		public SdkComNullableDateTime DeviceTime
		{
			get { return Entity.DeviceTime.ToImportedType(); }
		}

		public SdkComNullableDateTime AdjustedTime
		{
			get { return Entity.AdjustedTime.ToImportedType(); }
		}

		public string Label
		{
			get { return Entity.GetFullSingleLineLabel(); }
		}

		public string Note
		{
			get { return Entity.Note; }
		}

		public string ProviderId
		{
			get { return Entity.ProviderId; }
		}

		public IEventValueList Values
		{
			get { return _values.Value; }
		}

		public IVitalSignList VitalSigns
		{
			get { return _vitalSigns.Value; }
		}

		/// <summary>
		/// The SDK kind is converted to the data-model kind first, and the lookup and the fallback
		/// to defaultValue happen in the entity's own method. The other typed getters below follow
		/// the same pattern.
		/// </summary>
		public string GetStringEventValueOrDefault(SdkEventValue valueType, string defaultValue)
		{
			return Entity.GetStringEventValueOrDefault(valueType.ToOriginalType(), defaultValue);
		}

		public bool GetBooleanEventValueOrDefault(SdkEventValue valueType, bool defaultValue)
		{
			return Entity.GetBooleanEventValueOrDefault(valueType.ToOriginalType(), defaultValue);
		}

		public int GetInt32EventValueOrDefault(SdkEventValue valueType, int defaultValue)
		{
			return Entity.GetInt32EventValueOrDefault(valueType.ToOriginalType(), defaultValue);
		}

		public string GetFormattedEventValueOrDefault(SdkEventValue valueType, string defaultValue)
		{
			return Entity.GetFormattedEventValueOrDefault(valueType.ToOriginalType(), defaultValue);
		}

		public string GetFormattedEventVitalOrDefault(SdkEventValue vitalType, string defaultValue)
		{
			// Vital readings use the same SdkEventValue kind as event values and are converted the
			// same way.
			return Entity.GetFormattedEventVitalOrDefault(vitalType.ToOriginalType(), defaultValue);
		}

		#endregion
	}
}
