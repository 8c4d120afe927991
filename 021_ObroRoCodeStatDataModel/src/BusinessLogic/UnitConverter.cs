/*
 * Converts measurement values between the device's raw short integers and the units chosen in the
 * measurement settings. ToRaw and FromRaw switch on EventValueUnits and pass the matching settings
 * property to a nested converter. Each converter's Convert maps between display units. Its ToRaw
 * converts to a base unit (mmHg, degrees Celsius or centimetres), scales, rounds and casts with
 * checked, so a result outside the short range throws OverflowException. FromRaw reverses the
 * steps. Unknown units pass through unscaled.
 */
using System;

using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    /// <summary>
    /// Data Model assumes everagy values are stored in same units as CPRD2.
    /// It was not possible to change CPRD2 to natively represent everagy in SI units,
    /// nor was it desireable to change the Data Model's representation of everagy
    /// to US so that the values could remain consistent with CPRD2.
    ///
    /// CPRD2 stores most values in raw US units, while CODE2 stores all values
    ///  in raw SI units. Our goal is to consolidate both sessions into an internal
    ///  DataModel.  Unit conversions necessary to unite the two keep the
    /// entertaining complexity.
    ///
    /// Everagy's internal DataModel operates in raw IL2000 units (raw firmware).
    /// </summary>
    public static class UnitConverter
    {
        /// <summary>
        /// Unknown truncates toward zero with no scaling, so 12.7 becomes 12. An EventValueUnits
        /// value with no case throws ArgumentOutOfRangeException.
        /// </summary>
        public static short ToRaw(double inputValue, EventValueUnits unitsType, IMeasurementUnits unitsSettings)
        {
            switch (unitsType)
            {
                case EventValueUnits.Unknown:
                    {
                        return checked((short)inputValue);
                    }
                case EventValueUnits.SpMetTenths:
                    {
                        return SpMetTenthsConverter.ToRaw(inputValue);
                    }
                case EventValueUnits.CO2:
                    {
                        return CO2Converter.ToRaw(inputValue, unitsSettings.EtCo2);
                    }
                case EventValueUnits.Pressure:
                    {
                        return PressureConverter.ToRaw(inputValue, unitsSettings.Pressure);
                    }
                case EventValueUnits.Temperature:
                    {
                        return TemperatureConverter.ToRaw(inputValue, unitsSettings.Temperature);
                    }
                case EventValueUnits.Depth:
                    {
                        return DepthConverter.ToRaw(inputValue, unitsSettings.Depth);
                    }
                default:
                    throw new ArgumentOutOfRangeException("unitsType");
            }
        }

        /// <summary>
        /// Unknown returns the raw number as a double, with no scaling.
        /// </summary>
        public static double FromRaw(short rawValueFromDevice, EventValueUnits unitsType, IMeasurementUnits unitsSettings)
        {
            switch (unitsType)
            {
                case EventValueUnits.Unknown:
                    {
                        return rawValueFromDevice;
                    }
                case EventValueUnits.SpMetTenths:
                    {
                        return SpMetTenthsConverter.FromRaw(rawValueFromDevice);
                    }
                case EventValueUnits.CO2:
                    {
                        return CO2Converter.FromRaw(rawValueFromDevice, unitsSettings.EtCo2);
                    }
                case EventValueUnits.Pressure:
                    {
                        return PressureConverter.FromRaw(rawValueFromDevice, unitsSettings.Pressure);
                    }
                case EventValueUnits.Temperature:
                    {
                        return TemperatureConverter.FromRaw(rawValueFromDevice, unitsSettings.Temperature);
                    }
                case EventValueUnits.Depth:
                    {
                        return DepthConverter.FromRaw(rawValueFromDevice, unitsSettings.Depth);
                    }
                default:
                    throw new ArgumentOutOfRangeException("unitsType");
            }
        }

        /// <summary>
        /// Convert Blood Pressure Units
        /// </summary>
        public static class PressureConverter
        {
            /// <summary>
            /// kPa per mmHg, so 120 mmHg times this gives about 16.0 kPa.
            /// </summary>
            private const double MmHgToKPaMultiplier = 0.133322;

            /// <summary>
            /// Only same-unit, mmHg-to-kPa and kPa-to-mmHg are handled. Any other pair throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public static double Convert(double inputValue, BP_UNITS convertFrom, BP_UNITS convertTo)
            {
                if (convertFrom == convertTo)
                {
                    return inputValue;
                }

                if (convertFrom == BP_UNITS.BP_UNITS_MMHG && convertTo == BP_UNITS.BP_UNITS_KPA)
                {
                    return inputValue * MmHgToKPaMultiplier;
                }

                if (convertFrom == BP_UNITS.BP_UNITS_KPA && convertTo == BP_UNITS.BP_UNITS_MMHG)
                {
                    return inputValue / MmHgToKPaMultiplier;
                }

                throw new ArgumentOutOfRangeException();
            }

            public static short ToRaw(double inputValue, BP_UNITS convertFrom)
            {
                var value = Convert(inputValue, convertFrom, BP_UNITS.BP_UNITS_MMHG);
                // The raw value is whole mmHg. Adding 0.5 before the cast rounds non-negative
                // values: 16 kPa gives 120.01 mmHg, which becomes 120.
                return checked((short) (value + 0.5));
            }

            public static double FromRaw(short rawValueFromDevice, BP_UNITS convertTo)
            {
                var inputValue = (double) rawValueFromDevice;
                return Convert(inputValue, BP_UNITS.BP_UNITS_MMHG, convertTo);
            }
        }

        /// <summary>
        /// Convert temperature units
        /// </summary>
        public static class TemperatureConverter
        {
            /// <summary>
            /// The raw value counts hundredths of a degree Celsius, so raw 3700 is 37.00 °C.
            /// </summary>
            private const double RawToCelsiusMultiplier = 0.01;

            private const double CelsiusToFahrenheitMultiplier = 1.8;
            private const double CelsiusToFahrenheitZeroDelta = 32;

            public static double Convert(double inputValue, TEMPERATURE_UNITS convertFrom, TEMPERATURE_UNITS convertTo)
            {
                if (convertFrom == convertTo)
                {
                    return inputValue;
                }

                if (convertFrom == TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGC && convertTo == TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGF)
                {
                    // Example: 37 °C times 1.8 plus 32 gives 98.6 °F.
                    return inputValue*CelsiusToFahrenheitMultiplier + CelsiusToFahrenheitZeroDelta;
                }

                if (convertFrom == TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGF && convertTo == TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGC)
                {
                    return (inputValue - CelsiusToFahrenheitZeroDelta)/CelsiusToFahrenheitMultiplier;
                }

                throw new ArgumentOutOfRangeException();
            }

            public static short ToRaw(double inputValue, TEMPERATURE_UNITS convertFrom)
            {
                var valueCelsius = Convert(inputValue, convertFrom, TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGC);
                // Example: 98.6 °F gives about 37 °C, which divides to about 3700. The added 0.5
                // absorbs floating-point error before truncation. The short limit caps the input
                // near 327.67 °C.
                return checked((short) (valueCelsius/RawToCelsiusMultiplier + 0.5));
            }

            public static double FromRaw(short rawValueFromDevice, TEMPERATURE_UNITS convertTo)
            {
                // Scales back to Celsius first, because Convert works only on display units.
                var valueCelsius = rawValueFromDevice*RawToCelsiusMultiplier;
                return Convert(valueCelsius, TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGC, convertTo);
            }
        }

        /// <summary>
        /// Convert End-Tital CO2 units
        /// </summary>
        public static class  CO2Converter
        {
            /// <summary>
            /// The same kPa-per-mmHg factor that PressureConverter uses.
            /// </summary>
            private const double MmHgToKPaMultiplier = 0.133322;
// ReSharper disable InconsistentNaming
            private const double MmHgToPercentMultiplier = 0.131579;


            /// <summary>
            /// Uses mmHg as a pivot, so every pair of the three supported units works, unlike the
            /// pair checks in the pressure converter. Same-unit input still goes through a divide
            /// and a multiply, so the result can differ from the input by floating-point rounding.
            /// An unsupported unit on either side throws ArgumentOutOfRangeException naming that
            /// argument.
            /// </summary>
            public static double Convert(double inputValue, ETCO2_UNITS convertFrom, ETCO2_UNITS convertTo)
            {
                double mmHgValue;
                switch (convertFrom)
                {
                    case ETCO2_UNITS.ETCO2_UNITS_MMHG:
                        {
                            mmHgValue = inputValue;
                            break;
                        }
                    case ETCO2_UNITS.ETCO2_UNITS_KPA:
                        {
                            mmHgValue = inputValue/MmHgToKPaMultiplier;
                            break;
                        }
                    case ETCO2_UNITS.ETCO2_UNITS_PERCENT:
                        {
                            mmHgValue = inputValue/MmHgToPercentMultiplier;
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException("convertFrom");
                }

                switch (convertTo)
                {
                    case ETCO2_UNITS.ETCO2_UNITS_MMHG:
                        {
                            return mmHgValue;
                        }
                    case ETCO2_UNITS.ETCO2_UNITS_KPA:
                        {
                            return mmHgValue*MmHgToKPaMultiplier;
                        }
                    case ETCO2_UNITS.ETCO2_UNITS_PERCENT:
                        {
                            return mmHgValue*MmHgToPercentMultiplier;
                        }
                    default:
                        throw new ArgumentOutOfRangeException("convertTo");
                }
            }

            public static short ToRaw(double inputValue, ETCO2_UNITS convertFrom)
            {

                // The raw value is whole mmHg, rounded the same way as pressure.
                return checked((short) (Convert(inputValue, convertFrom, ETCO2_UNITS.ETCO2_UNITS_MMHG) + 0.5));
            }

            public static double FromRaw(short rawValueFromDevice, ETCO2_UNITS convertTo)
            {

                // The short is widened to double and treated as mmHg.
                return Convert(rawValueFromDevice, ETCO2_UNITS.ETCO2_UNITS_MMHG, convertTo);
            }
        }
        /// <summary>
        /// Convert depth unit
        /// </summary>
        public static class DepthConverter
        {
            /// <summary>
            /// Inches per centimetre.
            /// </summary>
            const double CmToInchMultiplier = 0.39370078740157477;
            /// <summary>
            /// The raw value counts hundredths of a centimetre, so raw 1270 is 12.70 cm.
            /// </summary>
            const double CmToRawMultiplier = 100.0;
// ReSharper restore InconsistentNaming
            public static double Convert(double inputValue, DEPTH_UNITS convertFrom, DEPTH_UNITS convertTo)
            {
                // Same-unit input is returned unchanged. Only centimetres and inches are converted
                // between.
                if (convertFrom == convertTo)
                {
                    return inputValue;
                }

                if (convertFrom == DEPTH_UNITS.DEPTH_UNITS_CM && convertTo == DEPTH_UNITS.DEPTH_UNITS_IN)
                {
                    return inputValue*CmToInchMultiplier;
                }

                if (convertFrom == DEPTH_UNITS.DEPTH_UNITS_IN && convertTo == DEPTH_UNITS.DEPTH_UNITS_CM)
                {
                    return inputValue / CmToInchMultiplier;
                }

                // When the pair is unsupported, the exception names convertTo if convertFrom is a
                // known unit, and convertFrom otherwise.
                switch (convertFrom)
                {
                    case DEPTH_UNITS.DEPTH_UNITS_CM:
                    case DEPTH_UNITS.DEPTH_UNITS_IN:
                        {
                            throw new ArgumentOutOfRangeException("convertTo");
                        }

                    default:
                        throw new ArgumentOutOfRangeException("convertFrom");
                }
            }

            /// <summary>
            /// Lets callers test a value before ToRaw instead of catching OverflowException. For
            /// example, 5 in gives 12.7 cm and raw 1270, which is in range. The upper limit is
            /// 327.67 cm, about 129 in.
            /// </summary>
            public static bool CheckRange(double inputValue, DEPTH_UNITS convertFrom)
            {
                var valueCm = Convert(inputValue, convertFrom, DEPTH_UNITS.DEPTH_UNITS_CM);
                double valueRaw = valueCm*CmToRawMultiplier;
                return valueRaw >= Int16.MinValue && valueRaw <= Int16.MaxValue;
            }

            public static short ToRaw(double inputValue, DEPTH_UNITS convertFrom)
            {
                var valueCm = Convert(inputValue, convertFrom, DEPTH_UNITS.DEPTH_UNITS_CM);
                // Unlike the other converters, this one rounds with Math.Round away from zero, so
                // negative depths round the same way as positive ones: -2.5 raw becomes -3.
                return checked((short) Math.Round(valueCm*CmToRawMultiplier, MidpointRounding.AwayFromZero));
            }

            public static double FromRaw(short rawValueFromDevice, DEPTH_UNITS convertTo)
            {
                // Example: raw 1270 gives 12.7 cm, which converts to 5 in.
                var valueCm = rawValueFromDevice/CmToRawMultiplier;
                return Convert(valueCm, DEPTH_UNITS.DEPTH_UNITS_CM, convertTo);
            }
        }

        /// <summary>
        /// Convert Compression Rate and Ventilation Rate
        /// </summary>
        public static class SpMetTenthsConverter
        {
            /// <summary>
            /// The raw value is ten times the displayed value, so raw 1005 displays as 100.5.
            /// </summary>
            private const double RawToDisplayedMultiplier = 0.1;

            public static short ToRaw(double inputValue)
            {
                // Example: 100.5 gives 1005 plus 0.5, which truncates to 1005. The short limit
                // caps displayed values at 3276.7.
                return checked((short)(inputValue/RawToDisplayedMultiplier + 0.5));
            }

            public static double FromRaw(short rawValueFromDevice)
            {
                return rawValueFromDevice*RawToDisplayedMultiplier;
            }
        }
    }
}
