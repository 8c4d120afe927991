/*
 * Builds and caches two lookup tables of templates. One is keyed by event type and lists the value
 * entries an event of that type declares. The other is keyed by value kind and gives each vital
 * value its unit or its text converter. Each table is created on first read of its property, under
 * one shared lock, and then kept in a static field for the rest of the process.
 * CreateEventTemplates builds every event template with the CreateEntry overloads, then maps many
 * numeric event types onto the same shared instances. GetEventVitalTemplate reads through the
 * vital property and throws when a key is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.BusinessLogic;
using LabelBuilder = ObroRo.CodeStatDataModel.BusinessLogic.LabelBuilder;
using EventType = ObroRo.Interop.LifenetInterfaceDefs.EventType;

namespace ObroRo.CodeStatDataModel.Entities.Templates
{
    /// <summary>
    /// Declares templates of entities.
    /// </summary>
    public static class EntityTemplates
    {
        /// <summary>
        /// Provides thread-synchronized access to member elements.
        /// </summary>
        private static readonly object Locker = new object();

        /// <summary>
        /// Stays null until EventTemplates is first read; after a successful build it holds the one
        /// list object handed to every caller.
        /// </summary>
        private static IEventEntityTemplateList _eventTemplates;

        /// <summary>
        /// Filled lazily by EventVitalTemplates; the same dictionary object is returned on each
        /// read, so a change made through the returned IDictionary is seen by every later reader
        /// and by GetEventVitalTemplate.
        /// </summary>
        private static Dictionary<EventValue, IEventVitalEntityTemplate> _vitalTemplates;

        #region Event Templates

        /// <summary>
        /// Gets the list of known event templates.
        /// </summary>
        public static IEventEntityTemplateList EventTemplates
        {
            // Every read enters the lock, including reads after the list exists, so two threads
            // reading at once cannot both build the list or see a field assigned before
            // CreateEventTemplates has returned.
            get
            {
                // Locker is shared with EventVitalTemplates, so while one table is being built,
                // reads of the other table wait too.
                lock (Locker)
                {
                    // The field is set only after CreateEventTemplates returns. If it throws, for
                    // example on a key added twice in its dictionary initializer, the field stays
                    // null and the next read tries the whole build again.
                    return _eventTemplates ?? (_eventTemplates = CreateEventTemplates());
                }
            }
        }

        /// <summary>
        /// Gets the list of known event vital templates.
        /// </summary>
        public static IDictionary<EventValue, IEventVitalEntityTemplate> EventVitalTemplates
        {
            // Same lazy pattern as EventTemplates, but the stored value is a plain Dictionary
            // exposed through the IDictionary interface.
            get
            {
                lock (Locker)
                {
                    // If CreateVitalTemplates throws, nothing is stored and the next read rebuilds
                    // from scratch; after one success the same instance is returned forever.
                    return _vitalTemplates ?? (_vitalTemplates = CreateVitalTemplates());
                }
            }
        }

        /// <summary>
        /// Gets template of corresponding vital by its type.
        /// </summary>
        /// <param name="vitalType">Type of vital.</param>
        /// <returns>Template for vital.</returns>
        public static IEventVitalEntityTemplate GetEventVitalTemplate(EventValue vitalType)
        {
            // Looks up by exact EventValue key; no fallback or default template exists for
            // unlisted values.
            IEventVitalEntityTemplate template;
            // Reads the property rather than the field so that the vital table is built on first
            // use, even when this is the first call made to the class.
            if (EventVitalTemplates.TryGetValue(vitalType, out template))
            {
                return template;
            }

            // A missing key never yields null: the message is formatted with the invariant
            // culture, and vitalType is its only argument. For example, a value not listed in
            // CreateVitalTemplates always ends here with a DataModelException.
            throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.EventVitalTemplateWasNotFoundFormatString, vitalType));
        }

        /// <summary>
        /// Passes both arguments unchanged to LabelBuilder.GetEventLabelTemplate through the alias
        /// at the top of the file; this class adds no caching, lock or argument checks around that
        /// call.
        /// </summary>
        public static string GetEventLabelTemplate(CaseStorageType storageType, EventType eventType)
        {
            return LabelBuilder.GetEventLabelTemplate(storageType, eventType);
        }

        /// <summary>
        /// Entry whose value is an enumeration member: typeof(TEnum) records the enum type, and the
        /// typed converter is wrapped in an untyped lambda. The constraint struct, IConvertible
        /// lets enums in but does not by itself require TEnum to be an enum. label defaults to null
        /// when a caller leaves it out.
        /// </summary>
        private static EventValueEntityTemplate CreateEntry<TEnum>(EventValue valueType, bool isProtected, EventValueDataType dataType, Func<TEnum, string> enumToStringConverter, string label = null)
            where TEnum : struct, IConvertible
        {
            // The cast (TEnum)e sits inside the lambda, so it runs each time the converter is
            // invoked, not when the template is built; a value of the wrong type shows up only at
            // conversion.
            return new EventValueEntityTemplate(
                valueType,
                isProtected,
                dataType,
                typeof(TEnum),
                (e) => enumToStringConverter((TEnum)e), label);
        }

        /// <summary>
        /// Plain entry with no converter. units defaults to EventValueUnits.Unknown, which many
        /// device entries below rely on; only the monitoring templates pass Pressure, CO2 or
        /// Temperature.
        /// </summary>
        private static EventValueEntityTemplate CreateEntry(EventValue valueType, bool isProtected, EventValueDataType dataType, EventValueUnits units = EventValueUnits.Unknown, string label = null)
        {
            return new EventValueEntityTemplate(
                valueType,
                isProtected,
                dataType,
                units,
                label);
        }
        
        /// <summary>
        /// Overload for entries tied to a SelectionItemCategory. Every call in this class passes
        /// AllowedValues.AllowAnyValues as the second setting.
        /// </summary>
        private static EventValueEntityTemplate CreateEntry(EventValue valueType, bool isProtected, EventValueDataType dataType, SelectionItemCategory selectionItemCategory, AllowedValues allowedValues, string label = null)
        {
            return new EventValueEntityTemplate(
                valueType,
                isProtected,
                dataType,
                selectionItemCategory,
                allowedValues,
                label);
        }        
        
        /// <summary>
        /// Vital entry with a unit only. Entries such as ECGWaveform or SpO2Numeric pass no unit
        /// and so get EventValueUnits.Unknown.
        /// </summary>
        private static EventVitalEntityTemplate CreateVitalEntry(EventValue valueType, EventValueUnits units = EventValueUnits.Unknown)
        {
            return new EventVitalEntityTemplate(valueType, units);
        }

        /// <summary>
        /// Vital entry whose raw value is a short. The lambda widens it to int, boxes it and
        /// unboxes it as TEnum, and unboxing to an enum succeeds only when the enum's underlying
        /// type is int; otherwise every conversion throws InvalidCastException.
        /// </summary>
        private static EventVitalEntityTemplate CreateVitalEntry<TEnum>(EventValue valueType, Func<TEnum, string> enumToStringConverter)
            where TEnum : struct, IConvertible
        {
            // Example: a short 3 becomes int 3, then a boxed object, then the TEnum member with
            // value 3, which the converter turns into text. A number that matches no declared
            // member still unboxes and reaches the converter unchanged.
            return new EventVitalEntityTemplate(
                valueType,
                typeof(TEnum),
                (short e) => enumToStringConverter((TEnum)(object)(int)e));
        }

        #region Case Event Templates

        /// <summary>
        /// Builds every template first and maps event types to them afterwards. Many keys share one
        /// template instance, so anything stored on a template is seen under every key that maps to
        /// it. The dictionary initializer calls Add, so a key written twice throws
        /// ArgumentException and, through the lazy getter, leaves the list unbuilt.
        /// </summary>
        private static IEventEntityTemplateList CreateEventTemplates()
        {
            #region Group definition
            // deviceEvent, outcome, assessment and symptom differ only in category. Each has an
            // empty entry array, so event types mapped to them declare no value entries at all.
            var deviceEvent = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new EventValueEntityTemplate[] 
                {
                });

            // Empty like deviceEvent; it is used only for the seven keys in the outcome group.
            var outcome = new EventEntityTemplate(
                EventCategory.Outcome,
                new EventValueEntityTemplate[] 
                {
                });

            // Empty; used only for the five keys of the assessment group.
            var assessment = new EventEntityTemplate(
                EventCategory.Assessment,
                new EventValueEntityTemplate[] 
                {
                });

            // Empty; used only for the three keys 50007, 50008 and 50009.
            var symptom = new EventEntityTemplate(
                EventCategory.Symptom,
                new EventValueEntityTemplate[] 
                {
                });

            // Route and dosage string entries, both unprotected and localized. This array object
            // goes to drug only; intervention builds its own equal entries.
            var drugValues = new[]
            {
                CreateEntry(EventValue.String2819, false, EventValueDataType.String, label: LocalizableEventRelatedStrings.EventValueLabelRoute),
                CreateEntry(EventValue.String2818, false, EventValueDataType.String, label: LocalizableEventRelatedStrings.EventValueLabelDosage),
            };

            // Mapped from every key in the drug administration group except 51148, which goes to
            // intervention.
            var drug = new EventEntityTemplate(
                EventCategory.Medication,
                drugValues);
            
            // One unprotected Int32 entry labeled as number of attempts. It serves the eleven keys
            // from 50152 to 50163 except 50154, which maps to TPMode.
            var shock = new EventEntityTemplate(
                EventCategory.Procedure,
                new[]
                {
                    CreateEntry(EventValue.Int32_2820, false, EventValueDataType.Int32, label: LocalizableEventRelatedStrings.EventValueLabelNumberOfAttempts)
                });
            
            // The category is Medication, and the route and dosage entries match drugValues. Unlike
            // drug, this template passes AllowedStorages.Any, and it builds its own entry
            // instances rather than reusing drugValues. Only key 51148 maps to it.
            var intervention = new EventEntityTemplate(
                EventCategory.Medication,
                AllowedStorages.Any,
                new[]
                {
                    CreateEntry(EventValue.String2819, false, EventValueDataType.String, label: LocalizableEventRelatedStrings.EventValueLabelRoute),
                    CreateEntry(EventValue.String2818, false, EventValueDataType.String, label: LocalizableEventRelatedStrings.EventValueLabelDosage),
                });

            // Same single attempts entry and category as shock, but created with
            // AllowedStorages.Any. The keys that map here differ from those of shock.
            var vitalSetInterventions = new EventEntityTemplate(
                EventCategory.Procedure,
                AllowedStorages.Any,
                new[]
                {
                    CreateEntry(EventValue.Int32_2820, false, EventValueDataType.Int32, label: LocalizableEventRelatedStrings.EventValueLabelNumberOfAttempts)
                });

            // Int32_0300 with units left Unknown. vitalCO2Monitoring and vitalPressureMonitoring
            // use the same EventValue with CO2 and Pressure units, so the unit of a value comes
            // from the template picked by event type, not from the value kind alone.
            var vitalSignsMonitoring = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0300, true, EventValueDataType.Int32)
                });

            // Counterpart of vitalSignsMonitoring on Int32_0301. CO2, pressure and temperature
            // below each likewise get templates on both Int32_0300 and Int32_0301.
            var vitalSpO2Monitoring = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0301, true, EventValueDataType.Int32)
                });

            // Mapped from 12358 and 12360 only.
            var vitalCO2Monitoring = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0300, true, EventValueDataType.Int32, EventValueUnits.CO2)
                });

            // Only key 12361 maps here, while its neighbours 12358 and 12360 go to
            // vitalCO2Monitoring.
            var vitalCO2SamplingStarted = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0301, true, EventValueDataType.Int32, EventValueUnits.CO2)
                });

            // Mapped from 12342 and 12344.
            var vitalPressureMonitoring = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0300, true, EventValueDataType.Int32, EventValueUnits.Pressure)
                });

            // Mapped from 12343 and 12345, the odd neighbours of vitalPressureMonitoring's keys.
            var vitalPressureSamplingStarted = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0301, true, EventValueDataType.Int32, EventValueUnits.Pressure)
                });

            // Adds a second entry, Int32_0302, whose value is converted as an IPLead member.
            // Mapped from the even keys 12346 to 12352 and from 12526 and 12528.
            var vitalPressureSamplingStartedV2 = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0300, true, EventValueDataType.Int32, EventValueUnits.Pressure),
                    CreateEntry<IPLead>(EventValue.Int32_0302, true, EventValueDataType.Int32, e=>e.ToLocalizedString())
                });

            // Same lead entry as vitalPressureSamplingStartedV2 but on Int32_0301; mapped from the
            // odd keys 12347 to 12353 and from 12527 and 12529.
            var vitalPressureSamplingStoppedV2 = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0301, true, EventValueDataType.Int32, EventValueUnits.Pressure),
                    CreateEntry<IPLead>(EventValue.Int32_0302, true, EventValueDataType.Int32, e=>e.ToLocalizedString())
                });

            // Uses the same Int32_0302 slot as the V2 pressure pair, but its converter takes
            // TemperatureLead instead of IPLead, so one EventValue is rendered through different
            // enumerations depending on the template. Keys 12530 and 12532.
            var vitalTemperatureMonitoring = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0300, true, EventValueDataType.Int32, EventValueUnits.Temperature),
                    CreateEntry<TemperatureLead>(EventValue.Int32_0302, true, EventValueDataType.Int32, e=>e.ToLocalizedString())
                });

            // Temperature counterpart on Int32_0301; mapped from 12531 and 12533.
            var vitalTemperatureSamplingStarted = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0301, true, EventValueDataType.Int32, EventValueUnits.Temperature),
                    CreateEntry<TemperatureLead>(EventValue.Int32_0302, true, EventValueDataType.Int32, e=>e.ToLocalizedString())
                });

            // Single protected Int32_FF03 entry, shared by nine keys in the device actions group
            // and by 12548 and 12551 in the CPR Diagnostics group.
            var triggerPullGS = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_FF03, true, EventValueDataType.Int32)
                });

            // One protected String_0700 entry, used for 12448 and 12449.
            var recall = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.String_0700, true, EventValueDataType.String)
                });
            
            // Transport category; the unprotected string entry is linked to
            // SelectionItemCategory.Vehicle and allows any value. Only key 50001.
            var presetSelected = new EventEntityTemplate(
                EventCategory.Transport,
                new[]
                {
                    CreateEntry(EventValue.String0B00, false, EventValueDataType.String, SelectionItemCategory.Vehicle, AllowedValues.AllowAnyValues)
                });

            // Same shape as presetSelected but linked to SelectionItemCategory.Destination; only
            // key 50002.
            var sceneSelected = new EventEntityTemplate(
                EventCategory.Transport,
                new[]
                {
                    CreateEntry(EventValue.String0B01, false, EventValueDataType.String, SelectionItemCategory.Destination, AllowedValues.AllowAnyValues)
                });
            // Single protected Int32 entry; only key 12408.
            var preShockWarningPlayed = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0A30, true, EventValueDataType.Int32)
                });
            // Single protected Int32 entry; only key 12409.
            var preShockWarningElapsed = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0A31, true, EventValueDataType.Int32)
                });
            // Single protected Int32 entry; only key 12414.
            var rearmPeriodStart = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0A40, true, EventValueDataType.Int32)
                });

            // Int32_0A41 is declared Boolean, so the data type comes from the argument, not from
            // the EventValue name; Int32_0A42 stays Int32. Only key 12415.
            var prearmPeriodElapsed = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0A41, true, EventValueDataType.Boolean),
                    CreateEntry(EventValue.Int32_0A42, true, EventValueDataType.Int32)
                });

            // Five protected entries: the two metronome settings with enum converters, then three
            // plain Int32 values. Mapped from 12410 and 12412.
            var CPRStart = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry<CPRMetronomeAge>(EventValue.Int32_0A13, true, EventValueDataType.Int32, e=>e.ToLocalizedString()),
                    CreateEntry<CPRMetronomeAirway>(EventValue.Int32_0A14, true, EventValueDataType.Int32, e=>e.ToLocalizedString()),
                    CreateEntry(EventValue.Int32_0A10, true, EventValueDataType.Int32),
                    CreateEntry(EventValue.Int32_0A11, true, EventValueDataType.Int32),
                    CreateEntry(EventValue.Int32_0A12, true, EventValueDataType.Int32)
                });            

            // ShockWaveformType is rendered as its number, not localized: a member with value 2
            // becomes "2". ShockEnergy uses its localized text. Int32_FF03 is the same value kind
            // that triggerPullGS holds. Only key 12288.
            var shockDelivery  = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_FF03, true, EventValueDataType.Int32),
                    CreateEntry<ShockEnergy>(EventValue.Int32_0000, true, EventValueDataType.Int32, e=>e.ToLocalizedString()),
                    CreateEntry<ShockWaveformType>(EventValue.Int32_0005, true, EventValueDataType.Int32, e=>((int)e).ToString())
                });

            // String0500 is protected here while Boolean0501 is not. The same String0500 reappears
            // in TPVoiceAnnotation and CPREvent, unprotected and with other settings.
            var annInsulated = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.String0500, true, EventValueDataType.String),
                    CreateEntry(EventValue.Boolean0501, false, EventValueDataType.Boolean)
                });

            // The lead entry Int32_FE04 is converted as IPLead and Int32_FE05 is a plain Int32;
            // only key 12444 maps here.
            var ECGLeadVAttached = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry<IPLead>(EventValue.Int32_FE04, true, EventValueDataType.Int32, e=>e.ToLocalizedString()),
                    CreateEntry(EventValue.Int32_FE05, true, EventValueDataType.Int32)
                });

            // Same layout on Int32_FE06 and Int32_FE07, with a TemperatureLead converter; only key
            // 12504.
            var TemperatureLeadVAttached = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry<TemperatureLead>(EventValue.Int32_FE06, true, EventValueDataType.Int32, e=>e.ToLocalizedString()),
                    CreateEntry(EventValue.Int32_FE07, true, EventValueDataType.Int32)
                });

            // Same EventValue and ShockEnergy converter as in shockDelivery, written as an
            // explicit static call, but unprotected, in category Procedure and with an energy
            // label. Only 50154 maps here.
            var TPMode = new EventEntityTemplate(
                EventCategory.Procedure,
                new[]
                {
                    CreateEntry<ShockEnergy>(EventValue.Int32_0000, false, EventValueDataType.Int32, energyValue=>ShockEnergyExtensions.ToLocalizedString(energyValue), LocalizableEventRelatedStrings.EventValueLabelEnergyValue)
                });

            // UserAnnotation category: one unprotected string linked to the UserAnnotation
            // selection items, any value allowed, with its own label. Only key 61448.
            var TPVoiceAnnotation = new EventEntityTemplate(
                EventCategory.UserAnnotation,
                new[]
                {
                    CreateEntry(EventValue.String0500, false, EventValueDataType.String, SelectionItemCategory.UserAnnotation, AllowedValues.AllowAnyValues, LocalizableEventRelatedStrings.EventValueLabelUserAnnotation)
                });

            // All five entries are unprotected. The first renders EventCPRMeaning values;
            // Int32_0502 and Int32_0503 are declared String and linked to the ReasonCPRStopped and
            // ResponsibleForCPR categories; Int32_0504 is String and Boolean0505 Boolean. Only key
            // 61449.
            var CPREvent = new EventEntityTemplate(
                EventCategory.CPRAnnotation,
                new[]
                {
                    CreateEntry<EventCPRMeaning>(EventValue.String0500, false, EventValueDataType.String, e => e.ToLocalizedString(), LocalizableEventRelatedStrings.EventValueLabelCPRAnnotation),
                    CreateEntry(EventValue.Int32_0502, false, EventValueDataType.String, SelectionItemCategory.ReasonCPRStopped, AllowedValues.AllowAnyValues),
                    CreateEntry(EventValue.Int32_0503, false, EventValueDataType.String, SelectionItemCategory.ResponsibleForCPR, AllowedValues.AllowAnyValues),
                    CreateEntry(EventValue.Int32_0504, false, EventValueDataType.String),
                    CreateEntry(EventValue.Boolean0505, false, EventValueDataType.Boolean)
                });
            
            #region TrueCPR Events

            // Each TrueCPR template holds one protected Int32 entry; only
            // truCPRHighLevelStateChanged and planarFaultNotification add an enum converter.
            // pressureChanged serves key 24624.
            var pressureChanged = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0C0A, true, EventValueDataType.Int32),
                });
            
            // Only key 24603.
            var handsOnAndOffChanged = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0C07, true, EventValueDataType.Int32),
                });
            
            // Value rendered through TrueCPRHighLevelState's converter; only key 24582.
            var truCPRHighLevelStateChanged = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry<TrueCPRHighLevelState>(EventValue.Int32_0C00, true, EventValueDataType.Int32, e => e.ToLocalizedString()),
                });

            // Only key 24584.
            var trueCPRManikinPressed = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0C01, true, EventValueDataType.Int32),
                });

            // Only key 24597.
            var depressAndHoldDetected = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0C03, true, EventValueDataType.Int32),
                });

            // Only key 24599.
            var incompleteReleaseDetected = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0C04, true, EventValueDataType.Int32),
                });

            // Only key 24601.
            var CPRPerformed = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0C06, true, EventValueDataType.Int32),
                });

            // Only key 24577.
            var shockMissed = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0C0C, true, EventValueDataType.Int32),
                });

            // Value rendered through BackPadOutOfPositionReason's converter; only key 24578.
            var planarFaultNotification = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry<BackPadOutOfPositionReason>(EventValue.Int32_0C0D, true, EventValueDataType.Int32, e => e.ToLocalizedString()),
                });

            // Plain Int32 entry; only key 24623.
            var firmwareVersion = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.Int32_0C0E, true, EventValueDataType.Int32),
                });
            
            #endregion
            
            // ButtonID converter; shared by the six consecutive keys 12537 to 12542.
            var resetButtonPressed = new EventEntityTemplate(
                EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry<ButtonID>(EventValue.Int32_0A43, true, EventValueDataType.Int32, e=>e.ToLocalizedString())
                });

            // One protected string entry; only key 12553.
            var highLevelPatientPRISM = new EventEntityTemplate(EventCategory.DeviceEvent,
                new[]
                {
                    CreateEntry(EventValue.String0A48, true, EventValueDataType.String)
                });
            #endregion
            #region Create dictionary of events

            // Keys are cast from raw integers, so a number needs no named EventType member to be
            // stored or found. The regions are for reading only: the dictionary keeps no groups,
            // and entry order does not affect lookup. Keys 24579 to 24621 that go to deviceEvent
            // sit among the TrueCPR keys mapped to their own templates. Check every group before
            // adding a key, since a duplicate anywhere throws when the list is first built.
            var result = new Dictionary<EventType, IEventEntityTemplate>
            {
                #region group: device events
                {(EventType)12291, deviceEvent},
                {(EventType)12292, deviceEvent},
                {(EventType)12324, deviceEvent},
                {(EventType)12325, deviceEvent},
                {(EventType)12326, deviceEvent},
                {(EventType)12327, deviceEvent},
                {(EventType)12328, deviceEvent},
                {(EventType)12329, deviceEvent},
                {(EventType)12330, deviceEvent},
                {(EventType)12331, deviceEvent},
                {(EventType)12332, deviceEvent},
                {(EventType)12333, deviceEvent},
                {(EventType)12364, deviceEvent},
                {(EventType)12368, deviceEvent},
                {(EventType)12369, deviceEvent},
                {(EventType)12370, deviceEvent},
                {(EventType)12371, deviceEvent},
                {(EventType)12372, deviceEvent},
                {(EventType)12373, deviceEvent},
                {(EventType)12374, deviceEvent},
                {(EventType)12375, deviceEvent},
                {(EventType)12377, deviceEvent},
                {(EventType)12384, deviceEvent},
                {(EventType)12385, deviceEvent},
                {(EventType)12387, deviceEvent},
                {(EventType)12400, deviceEvent},
                {(EventType)12401, deviceEvent},
                {(EventType)12402, deviceEvent},
                {(EventType)12403, deviceEvent},
                {(EventType)12404, deviceEvent},
                {(EventType)12405, deviceEvent},
                {(EventType)12406, deviceEvent},
                {(EventType)12407, deviceEvent},
                {(EventType)12411, deviceEvent},
                {(EventType)12413, deviceEvent},
                {(EventType)12417, deviceEvent},
                {(EventType)12418, deviceEvent},
                {(EventType)12419, deviceEvent},
                {(EventType)12420, deviceEvent},
                {(EventType)12421, deviceEvent},
                {(EventType)12422, deviceEvent},
                {(EventType)12423, deviceEvent},
                {(EventType)12424, deviceEvent},
                {(EventType)12425, deviceEvent},
                {(EventType)12426, deviceEvent},
                {(EventType)12427, deviceEvent},
                {(EventType)12428, deviceEvent},
                {(EventType)12429, deviceEvent},
                {(EventType)12430, deviceEvent},
                {(EventType)12431, deviceEvent},
                {(EventType)12432, deviceEvent},
                {(EventType)12433, deviceEvent},
                {(EventType)12434, deviceEvent},
                {(EventType)12435, deviceEvent},
                {(EventType)12436, deviceEvent},
                {(EventType)12437, deviceEvent},
                {(EventType)12438, deviceEvent},
                {(EventType)12439, deviceEvent},
                {(EventType)12440, deviceEvent},
                {(EventType)12445, deviceEvent},
                {(EventType)12446, deviceEvent},
                {(EventType)12447, deviceEvent},
                {(EventType)12450, deviceEvent},
                {(EventType)12451, deviceEvent},
                {(EventType)12452, deviceEvent},
                {(EventType)12454, deviceEvent},
                {(EventType)12456, deviceEvent},
                {(EventType)12458, deviceEvent},
                {(EventType)12481, deviceEvent},
                {(EventType)12482, deviceEvent},
                {(EventType)12483, deviceEvent},
                {(EventType)24579, deviceEvent},
                {(EventType)24580, deviceEvent},
                {(EventType)24581, deviceEvent},
                {(EventType)24583, deviceEvent},
                {(EventType)24585, deviceEvent},
                {(EventType)24586, deviceEvent},
                {(EventType)24587, deviceEvent},
                {(EventType)24592, deviceEvent},
                {(EventType)24593, deviceEvent},
                {(EventType)24594, deviceEvent},
                {(EventType)24595, deviceEvent},
                {(EventType)24598, deviceEvent},
                {(EventType)24602, deviceEvent},
                {(EventType)24614, deviceEvent},
                {(EventType)24615, deviceEvent},
                {(EventType)24618, deviceEvent},
                {(EventType)24621, deviceEvent},
                #endregion
                #region group: outcome
                {(EventType)50010, outcome},
                {(EventType)50013, outcome},
                {(EventType)50014, outcome},
                {(EventType)50015, outcome},
                {(EventType)50016, outcome},
                {(EventType)50018, outcome},
                {(EventType)50019, outcome},
                #endregion
                #region group: assessment
                {(EventType)50202, assessment},
                {(EventType)50204, assessment},
                {(EventType)50205, assessment},
                {(EventType)50207, assessment},
                {(EventType)50208, assessment},
                #endregion
                #region group: symptom
                {(EventType)50007, symptom},
                {(EventType)50008, symptom},
                {(EventType)50009, symptom},
                #endregion
                #region group: drug administration
                {(EventType)50070, drug},
                {(EventType)50071, drug},
                {(EventType)50073, drug},
                {(EventType)50076, drug},
                {(EventType)50078, drug},
                {(EventType)50080, drug},
                {(EventType)50082, drug},
                {(EventType)50083, drug},
                {(EventType)50085, drug},
                {(EventType)50087, drug},
                {(EventType)50144, drug},
                {(EventType)50090, drug},
                {(EventType)50091, drug},
                {(EventType)50092, drug},
                {(EventType)50093, drug},
                {(EventType)50094, drug},
                {(EventType)50095, drug},
                {(EventType)50096, drug},
                {(EventType)50097, drug},
                {(EventType)50098, drug},
                {(EventType)50099, drug},
                {(EventType)50101, drug},
                {(EventType)50105, drug},
                {(EventType)50106, drug},
                {(EventType)50107, drug},
                {(EventType)50108, drug},
                {(EventType)50112, drug},
                {(EventType)50113, drug},
                {(EventType)50114, drug},
                {(EventType)50116, drug},
                {(EventType)50117, drug},
                {(EventType)50118, drug},
                {(EventType)50119, drug},
                {(EventType)50120, drug},
                {(EventType)50121, drug},
                {(EventType)50122, drug},
                {(EventType)50127, drug},
                {(EventType)50128, drug},
                {(EventType)50130, drug},
                {(EventType)50134, drug},
                {(EventType)50145, drug},
                {(EventType)50147, drug},
                {(EventType)51148, intervention},
                #endregion
                #region group: interventions
                {(EventType)50152, shock},
                {(EventType)50153, shock},
                {(EventType)50155, shock},
                {(EventType)50156, shock},
                {(EventType)50157, shock},
                {(EventType)50158, shock},
                {(EventType)50159, shock},
                {(EventType)50160, shock},
                {(EventType)50161, shock},
                {(EventType)50162, shock},
                {(EventType)50163, shock},
                {(EventType)51150, vitalSetInterventions},
                {(EventType)51153, vitalSetInterventions},
                {(EventType)51154, vitalSetInterventions},
                {(EventType)51155, vitalSetInterventions},
                {(EventType)51157, vitalSetInterventions},
                {(EventType)51158, vitalSetInterventions},
                #endregion
                #region group: vital monitoring
                {(EventType)12336, vitalSignsMonitoring},
                {(EventType)12338, vitalSignsMonitoring},
                {(EventType)12354, vitalSignsMonitoring},
                {(EventType)12356, vitalSignsMonitoring},
                {(EventType)12362, vitalSignsMonitoring},
                {(EventType)12342, vitalPressureMonitoring},
                {(EventType)12344, vitalPressureMonitoring},
                {(EventType)12358, vitalCO2Monitoring},
                {(EventType)12360, vitalCO2Monitoring},
                {(EventType)12337, vitalSpO2Monitoring},
                {(EventType)12339, vitalSpO2Monitoring},
                {(EventType)12355, vitalSpO2Monitoring},
                {(EventType)12357, vitalSpO2Monitoring},
                {(EventType)12363, vitalSpO2Monitoring},
                {(EventType)12343, vitalPressureSamplingStarted},
                {(EventType)12345, vitalPressureSamplingStarted},
                {(EventType)12361, vitalCO2SamplingStarted},
                #endregion
                #region group: vital monitoring v2
                {(EventType)12346, vitalPressureSamplingStartedV2},
                {(EventType)12348, vitalPressureSamplingStartedV2},
                {(EventType)12350, vitalPressureSamplingStartedV2},
                {(EventType)12352, vitalPressureSamplingStartedV2},
                {(EventType)12526, vitalPressureSamplingStartedV2},
                {(EventType)12528, vitalPressureSamplingStartedV2},
                {(EventType)12530, vitalTemperatureMonitoring},
                {(EventType)12532, vitalTemperatureMonitoring},
                {(EventType)12347, vitalPressureSamplingStoppedV2},
                {(EventType)12349, vitalPressureSamplingStoppedV2},
                {(EventType)12351, vitalPressureSamplingStoppedV2},
                {(EventType)12353, vitalPressureSamplingStoppedV2},
                {(EventType)12527, vitalPressureSamplingStoppedV2},
                {(EventType)12529, vitalPressureSamplingStoppedV2},
                {(EventType)12531, vitalTemperatureSamplingStarted},
                {(EventType)12533, vitalTemperatureSamplingStarted},
                #endregion
                #region group: device actions
                {(EventType)12289, triggerPullGS},
                {(EventType)12290, triggerPullGS},
                {(EventType)12534, triggerPullGS},
                {(EventType)12304, triggerPullGS},
                {(EventType)12305, triggerPullGS},
                {(EventType)12306, triggerPullGS},
                {(EventType)12307, triggerPullGS},
                {(EventType)12308, triggerPullGS},
                {(EventType)12320, triggerPullGS},
                {(EventType)12448, recall},
                {(EventType)12449, recall},
                {(EventType)50001, presetSelected},
                {(EventType)50002, sceneSelected},
                #endregion
                #region group: annotation
                {(EventType)12408, preShockWarningPlayed},
                {(EventType)12409, preShockWarningElapsed},
                {(EventType)12414, rearmPeriodStart},
                {(EventType)12415, prearmPeriodElapsed},
                {(EventType)12410, CPRStart},
                {(EventType)12412, CPRStart},
                {(EventType)12288, shockDelivery},
                {(EventType)12376, annInsulated},
                {(EventType)12444, ECGLeadVAttached},
                {(EventType)12504, TemperatureLeadVAttached},
                {(EventType)50154, TPMode},
                {(EventType)61448, TPVoiceAnnotation},
                {(EventType)61449, CPREvent},
                #endregion
                #region group: TrueCPR
                {(EventType)24577, shockMissed},
                {(EventType)24578, planarFaultNotification},
                {(EventType)24582, truCPRHighLevelStateChanged},
                {(EventType)24584, trueCPRManikinPressed},
                {(EventType)24597, depressAndHoldDetected},
                {(EventType)24599, incompleteReleaseDetected},
                {(EventType)24601, CPRPerformed},
                {(EventType)24603, handsOnAndOffChanged},
                {(EventType)24623, firmwareVersion},
                {(EventType)24624, pressureChanged},
                #endregion
                #region group: CPR Diagnostics Input Device
                {(EventType)12535, deviceEvent},
                {(EventType)12536, deviceEvent},
                {(EventType)12537, resetButtonPressed},
                {(EventType)12538, resetButtonPressed},
                {(EventType)12539, resetButtonPressed},
                {(EventType)12540, resetButtonPressed},
                {(EventType)12541, resetButtonPressed},
                {(EventType)12542, resetButtonPressed},
                {(EventType)12543, deviceEvent},
                {(EventType)12544, deviceEvent},
                {(EventType)12548, triggerPullGS},
                {(EventType)12552, deviceEvent},
                {(EventType)12551, triggerPullGS},
                {(EventType)12550, deviceEvent},
                {(EventType)12549, deviceEvent},
                {(EventType)12553, highLevelPatientPRISM},
                {(EventType)12554, deviceEvent},
                #endregion
            };
            #endregion

            // The wrapped list is what EventTemplates caches and hands out; the dictionary built
            // here is not kept anywhere else in this class.
            return new EventEntityTemplateList(result);
        }
        #endregion
        #region Vital Templates
        /// <summary>
        /// In every line the key and the EventValue passed to the factory are the same value, so a
        /// template always matches the key it sits under; keep both in step when adding a line.
        /// </summary>
        private static Dictionary<EventValue, IEventVitalEntityTemplate> CreateVitalTemplates()
        {
            // The four lead entries go through CreateVitalEntry<TEnum>, so IPLead and
            // TemperatureLead must be int-based for their short values to convert. The rest carry
            // only a unit, with SpCO2Smoothed alone using SpMetTenths. A repeated key here throws
            // ArgumentException and leaves the vital table unbuilt.
            var result = new Dictionary<EventValue, IEventVitalEntityTemplate>
            {
                {EventValue.IPLeadName, CreateVitalEntry<IPLead>(EventValue.IPLeadName, e => e.ToLocalizedString())},
                {EventValue.IPLeadNumeric, CreateVitalEntry<IPLead>(EventValue.IPLeadNumeric, e => e.ToLocalizedString())},
                {EventValue.TemperatureLeadNumeric, CreateVitalEntry<TemperatureLead>(EventValue.TemperatureLeadNumeric, e => e.ToLocalizedString())},
                {EventValue.TemperatureMessageLead, CreateVitalEntry<TemperatureLead>(EventValue.TemperatureMessageLead, e => e.ToLocalizedString())},
                {EventValue.IPSystolic, CreateVitalEntry(EventValue.IPSystolic, EventValueUnits.Pressure)},
                {EventValue.IPMeanArterial, CreateVitalEntry(EventValue.IPMeanArterial, EventValueUnits.Pressure)},
                {EventValue.IPDiastolic, CreateVitalEntry(EventValue.IPDiastolic, EventValueUnits.Pressure)},
                {EventValue.IPScanWhisperData, CreateVitalEntry(EventValue.IPScanWhisperData, EventValueUnits.Pressure)},
                {EventValue.IPScanWhisperNoData, CreateVitalEntry(EventValue.IPScanWhisperNoData, EventValueUnits.Pressure)},
                {EventValue.IPScanWhisperDone, CreateVitalEntry(EventValue.IPScanWhisperDone, EventValueUnits.Pressure)},
                {EventValue.IPScanWhisperFail, CreateVitalEntry(EventValue.IPScanWhisperFail, EventValueUnits.Pressure)},
                {EventValue.IPSTSmall, CreateVitalEntry(EventValue.IPSTSmall, EventValueUnits.Pressure)},
                {EventValue.IPSTOpposite, CreateVitalEntry(EventValue.IPSTOpposite, EventValueUnits.Pressure)},
                {EventValue.IPCapnoWave, CreateVitalEntry(EventValue.IPCapnoWave)},
                {EventValue.CO2Waveform, CreateVitalEntry(EventValue.CO2Waveform)},
                {EventValue.ECGWaveform, CreateVitalEntry(EventValue.ECGWaveform)},
                {EventValue.IPPleth, CreateVitalEntry(EventValue.IPPleth)},
                {EventValue.IPMisc, CreateVitalEntry(EventValue.IPMisc)},
                {EventValue.SpO2Numeric, CreateVitalEntry(EventValue.SpO2Numeric)},
                {EventValue.SpCO2Numeric, CreateVitalEntry(EventValue.SpCO2Numeric)},
                {EventValue.SpMetNumeric, CreateVitalEntry(EventValue.SpMetNumeric)},
                {EventValue.EtCO2Numeric, CreateVitalEntry(EventValue.EtCO2Numeric, EventValueUnits.CO2)},
                {EventValue.SpCO2Smoothed, CreateVitalEntry(EventValue.SpCO2Smoothed, EventValueUnits.SpMetTenths)},
                {EventValue.TemperatureNumeric, CreateVitalEntry(EventValue.TemperatureNumeric, EventValueUnits.Temperature)},
                {EventValue.TemperatureMessage, CreateVitalEntry(EventValue.TemperatureMessage, EventValueUnits.Temperature)}
            };

            // Returned as the concrete Dictionary; the getter stores this object and exposes it as
            // IDictionary.
            return result;
        }

        #endregion
        #endregion
    }
}
