using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox.Localization;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    // Provides static methods used for formatting values or vitals for display.
    internal static class EventValueAndVitalFormatter
    {
        // Formats the given value (expected to be in default data model units)
        // to the units specified by measurementUnits (global settings).
        private static string FormatValue(double value,  EventValueUnits valueUnits, IMeasurementUnits unitSettings)
        {
            // The value is already in configured units; only the number format is chosen here. For
            // example, 35.6 mmHg gives "36" and 4.76 kPa gives "4.8". ToString uses the current
            // culture, so the decimal separator follows it.
            switch (valueUnits)
            {
                case EventValueUnits.CO2:
                    switch (unitSettings.EtCo2)
                    {
                        case ETCO2_UNITS.ETCO2_UNITS_MMHG: return value.ToString("0");
                        case ETCO2_UNITS.ETCO2_UNITS_KPA: return value.ToString("0.0");
                        case ETCO2_UNITS.ETCO2_UNITS_PERCENT: return value.ToString("0.0");
                    }
                    // A unit setting not listed falls through to the general format below.
                    break;

                case EventValueUnits.Pressure:
                    switch (unitSettings.Pressure)
                    {
                        case BP_UNITS.BP_UNITS_MMHG: return value.ToString("0");
                        case BP_UNITS.BP_UNITS_KPA: return value.ToString("0.0");
                    }
                    break;

                case EventValueUnits.Temperature:
                    return value.ToString("0.0");

                case EventValueUnits.SpMetTenths: // Used only for SpMet data type. Might require refactoring.
                    return value.ToString("0.0");
            }

            // General format: at most one decimal and no trailing zero, so 12.0 gives "12" and
            // 12.34 gives "12.3".
            return value.ToString("0.#");
        }

        // Formats the given event value (which is expected to be
        // stored in default data model units) to the units and format
        // specified by measurementUnits (global settings).
        public static string FormatEventValue(IEventValueEntity eventValue,  IMeasurementUnits measurementUnits)
        {
            // Enumeration types are handled first, so enum-backed Int32 values never get numeric
            // formatting. Both the type and the converter must be set, otherwise the DataType
            // switch applies.
            if (eventValue.Template.EnumerationType != null && eventValue.Template.EnumerationToLocalizedStringConverter != null)
            {
                // localizable enumeration-base data type - return its localized string representation
                return eventValue.Template.EnumerationToLocalizedStringConverter(eventValue.ToEnum());
            }

            switch (eventValue.Template.DataType)
            {
                case EventValueDataType.String:
                    // The printer language is stored as a culture name and shown as a localized
                    // language name. Other strings are returned as stored.
                    return eventValue.Type != ObroRo.Interop.LifenetInterfaceDefs.EventValue.PFEL_PRINTER_LANG ?
                        eventValue.ValueString :
                        eventValue.ValueString.CultureToLocalizedLanguageName(); 

                case EventValueDataType.Int32: // note that only non-enumeration int32 data types should reach here as all enumeration-based data types have been taken care of earlier
                    return EventValueAndVitalFormatter.FormatValue(
                        eventValue.ValueInt32InConfiguredUnits,
                        eventValue.Template.ValueUnits,
                        measurementUnits);

                case EventValueDataType.Boolean:
                    return eventValue.ValueBoolean ?
                        LocalizableEventRelatedStrings.BooleanValueTrue :
                        LocalizableEventRelatedStrings.BooleanValueFalse;

                default:
                    // Any data type not listed throws instead of showing an empty value.
                    throw new DataModelException(NonLocalizableStrings.UnexpectedError);
            }
        }

        // Formats the given event vital (which is expected to be
        // stored in default data model units) to the units and format
        // specified by measurementUnits (global settings).
        public static string FormatEventVital(IEventVitalEntity eventVital, IMeasurementUnits measurementUnits)
        {
            // An invalid vital returns the label before its raw value is converted or formatted.
            if (!eventVital.IsValid)
            {
                return LocalizableEventRelatedStrings.InvalidVitalValueLabel;
            }

            // Vitals pass RawValue to the converter, while event values pass ToEnum().
            if (eventVital.Template.EnumerationType != null && eventVital.Template.EnumerationToLocalizedStringConverter != null)
            {
                // localizable enumeration-base data type - return its localized string representation
                return eventVital.Template.EnumerationToLocalizedStringConverter(eventVital.RawValue);
            }

            return FormatValue(
                eventVital.ValueInConfiguredUnits,
                eventVital.Template.VitalUnits,
                measurementUnits);
        }
    }
}
