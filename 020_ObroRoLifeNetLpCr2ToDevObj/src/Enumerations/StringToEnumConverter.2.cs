/*
 * Converts text read from the XML into enumeration values. Each converter accepts only the exact,
 * case-sensitive tokens it lists, or for leads a number that names a defined member. Anything
 * else, including null, throws instead of falling back to a default. Most are extension methods,
 * so node parsers can call them directly on attribute or element text.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using ObroRo.Interop.LifenetInterfaceDefs;
using EventType = ObroRo.Interop.LifenetInterfaceDefs.EventType;

namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    internal static class StringToEnumConverter
    {
        /// <summary>
        /// Not an extension method, so it is called through the class name; a null text matches no
        /// case and reaches the throw.
        /// </summary>
        public static EventId ToEventId(string text)
        {
            switch (text)
            {
                case "OnDemandImpedanceAssessment": return EventId.OnDemandImpedanceAssessment;
                case "PeriodicImpedanceAssessment": return EventId.PeriodicImpedanceAssessment;
                case "PreChargeImpedanceAssessment": return EventId.PreChargeImpedanceAssessment;
            }

            throw new FormatException();
        }


        public static EventType ToEventTypeChargeEvent(this string text)
        {
            switch (text)
            {
                case "ChargeInitiated": return EventType.ChargeInitiated;
                // The XML tokens differ from the enum names: "ChargeComplete" gives
                // ChargeCompleted and "ManuallyChargeProgress" gives ManualChargeInProgress, so
                // the labels must follow the XML spelling.
                case "ChargeComplete": return EventType.ChargeCompleted;
                case "ManuallyChargeProgress": return EventType.ManualChargeInProgress;
                case "PreChargeTerminated": return EventType.PreChargeTerminated;
            }

            throw new FormatException();
        }


        public static ImpedanceMeasurementSource ToImpedanceMeasurementSource(this string text)
        {   
            switch (text)
            {
                case "Resistance": return ImpedanceMeasurementSource.Resistance;
                case "Vector": return ImpedanceMeasurementSource.Vector;
            }

            throw new FormatException();
        }


        public static FrequencyUnits ToFrequencyUnits(string text)
        {
            switch (text)
            {
                case "Hz": return FrequencyUnits.Hz;
                // Both spellings give the same value, while "hz" in lower case throws.
                case "Hertz": return FrequencyUnits.Hz;
            }

            throw new FormatException();
        }


        /// <summary>
        /// This function verifies that supplied numeric value fits into defined enum set.
        /// Returns enum value if it is valid, otherwise throws the exception.
        /// </summary>
        public static LeadsType ToLeadsType(this string text)
        {
            // int.Parse throws its own exceptions for null, non-numeric or out-of-range text; the
            // cast itself never fails, so a number with no matching member is caught only by the
            // IsDefined check.
            LeadsType lead = (LeadsType)int.Parse(text);
            if (Enum.IsDefined(typeof(LeadsType), lead))
            {
                return lead;
            }

            throw new FormatException();
        }


        public static ResistanceUnits ToResistanceUnit(this string text)
        {
            switch (text)
            {
                // Only the lower-case token is accepted; Resistance.Parse relies on this for its
                // units attribute.
                case "milliohm": return ResistanceUnits.Milliohm;
            }

            throw new FormatException();
        }


        public static EnergyUnit ToEnergyUnit(this string text)
        {
            switch (text)
            {
                // Only the lower-case token is accepted; Energy.Parse relies on this for its units
                // attribute.
                case "joule": return EnergyUnit.Joule;
            }

            throw new FormatException();
        }
    }
}
