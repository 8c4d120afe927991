/*
 * Describes a vital sign: its EventValue type, its units, and optionally an enumeration type with
 * a converter from a short code to text. It is exposed to COM with a fixed GUID and
 * IEventVitalEntityTemplate as its default interface. Construction stays internal to the assembly.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Templates
{
    [ComVisible(true)]
    [Guid("325B0651-3751-4286-96E9-0CDACB1F2332")]
    [ComDefaultInterface(typeof(IEventVitalEntityTemplate))]
    [ClassInterface(ClassInterfaceType.None)]
    public class EventVitalEntityTemplate : IEventVitalEntityTemplate
    {
        #region Constructors

        internal EventVitalEntityTemplate(EventValue vitalType, EventValueUnits units = EventValueUnits.Unknown)
        {
            VitalType = vitalType;
            VitalUnits = units;
        }

        /// <summary>
        /// Chains to the first constructor, so enumerated vitals always have Unknown units.
        /// </summary>
        internal EventVitalEntityTemplate(EventValue vitalType, Type enumerationType, Func<short, string> enumerationToLocalizedStringConverter)
            : this(vitalType)
        {
            // A type that is present but is not an enum is also reported as ArgumentNullException,
            // not as a plain ArgumentException.
            if(enumerationType == null || !enumerationType.IsEnum)
            {
                throw new ArgumentNullException("enumerationType");
            }

            if(enumerationToLocalizedStringConverter == null)
            {
                throw new ArgumentNullException("enumerationToLocalizedStringConverter");
            }

            EnumerationType = enumerationType;
            EnumerationToLocalizedStringConverter = enumerationToLocalizedStringConverter;
        }

        #endregion Constructors

        public EventValue VitalType { get; private set; }
        public EventValueUnits VitalUnits { get; private set; }
        public Type EnumerationType { get; private set; }
        public Func<short, string> EnumerationToLocalizedStringConverter { get; private set; }
    }
}
