/*
 * Holds the in-memory value of one vital sign of a case event: its type, a validity flag and a raw
 * short value. The constructor accepts only types for which IsDatabaseVital holds. Synchronize
 * then refreshes validity and value from a data-model entity of the same type. XVitalsList keys
 * vitals by type, and CreateNew returns the existing vital for a type before making a new one, so
 * each type appears at most once per list.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
	internal class XVital
	{
		public XVital(EventValue vitalType, XCaseEvent parentEvent)
		{
			if (parentEvent == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("parentEvent");
			}

			// A non-vital EventValue is rejected with CaseXmlException before Type is set, so no
			// XVital exists with a non-vital type.
			if (!vitalType.IsDatabaseVital())
			{
				throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ValueIsNotVital, vitalType));
			}

			Type = vitalType;
		}

		public EventValue Type { get; private set; }
		public bool IsValid { get; set; }
		public short RawValue { get; set; }

		/// <summary>
		/// Only IsValid and RawValue are copied; Type stays as set in the constructor.
		/// </summary>
		internal void Synchronize(IEventVitalEntity vitalEntity)
		{
			if (vitalEntity == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("vitalEntity");
			}

			// A type mismatch throws instead of copying, so one vital's data can never be written
			// into a vital of another type.
			if (vitalEntity.Type != Type)
			{
				throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.EventVitalTypeMismatch, Type, vitalEntity.Type));
			}

			IsValid = vitalEntity.IsValid;
			RawValue = vitalEntity.RawValue;
		}
	}

	[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "KeyedList dispoeses all objects previously added as part of the clear operation, and when the keyed list itself is disposed.")]
	internal class XVitalsList : KeyedList<EventValue, XVital>
	{
		private readonly XCaseEvent _parentEvent;

		public XVitalsList(XCaseEvent caseEvent)
			: base(x => x.Type)
		{
			if (caseEvent == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("caseEvent");
			}

			_parentEvent = caseEvent;
		}

		/// <summary>
		/// Calling this twice with the same type returns the same instance the second time rather
		/// than adding a duplicate key.
		/// </summary>
		public XVital CreateNew(EventValue type)
		{
			if (ContainsKey(type))
			{
				return this[type];
			}

			var value = new XVital(type, _parentEvent);
			Add(value);

			return value;
		}
	}
}
