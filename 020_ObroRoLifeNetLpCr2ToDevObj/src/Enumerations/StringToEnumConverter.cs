/*
 * Turns the fixed text tokens of the XML record into the interop enumerations, with one string
 * extension method for each kind of token. Each method is a plain switch on the exact string, so
 * matching is case-sensitive and ordinal: "j" or " J" does not match "J". Any string that is not
 * listed, including null, falls to the default branch and throws an ArgumentException with no
 * message. None of the node parsers shown here catch that exception. Some tokens appear in more
 * than one method with different results, so the caller must pick the converter that fits the
 * element the text came from.
 */
using System;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
	internal static class StringToEnumConverter
	{
		/// <summary>
		/// Maps the eventid attribute of an Event element. Event.ParseAttributes calls it, and the
		/// result selects the template index that the Event's added events carry. Most tokens give
		/// the member named after the EVTID_ prefix, for example "EVTID_SAS1_0" gives Sas10.
		/// "EVTID_Location" gives LocationData instead, so a new entry cannot be derived from the
		/// token by a rule.
		/// </summary>
		public static EventId ToEventId(this string eventIdString)
		{
			switch (eventIdString)
			{
				case "EVTID_Defib":
					return EventId.Defib;

				case "EVTID_SAS1_0":
					return EventId.Sas10;

				case "EVTID_FirstWaveform":
					return EventId.FirstWaveform;

				case "EVTID_DevicePowerCycle":
					return EventId.DevicePowerCycle;

				case "EVTID_PadsStatus":
					return EventId.PadsStatus;

				case "EVTID_ChargeStatus":
					return EventId.ChargeStatus;

				case "EVTID_PowerStatusEvents":
					return EventId.PowerStatusEvents;

				case "EVTID_ElectrodeConnectionStatus":
					return EventId.ElectrodeConnectionStatus;

				case "EVTID_CPRTimerStatus":
					return EventId.CPRTimerStatus;

				case "EVTID_MetronomeEvents":
					return EventId.MetronomeEvents;

				case "EVTID_ButtonPresses":
					return EventId.ButtonPresses;

				case "EVTID_VoicePromptLanguage":
					return EventId.VoicePromptLanguage;

				case "EVTID_AdultPedMode":
					return EventId.AdultPedMode;

				case "EVTID_Rosetta":
					return EventId.Rosetta;

				case "EVTID_CPRDetection":
					return EventId.CPRDetection;

				case "EVTID_Location":
					return EventId.LocationData;

				case "EVTID_OutOfMemory":
					return EventId.OutOfMemory;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Only "J" is accepted. Any other energy unit throws, so supporting another unit needs a
		/// new case here.
		/// </summary>
		public static EnergyUnit ToEnergyUnit(this string energyUnitString)
		{
			switch (energyUnitString)
			{
				case "J":
					return EnergyUnit.Joule;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Accepts exactly three waveform tokens, each mapped to the enum member of the same name.
		/// </summary>
		public static WaveformType ToWaveformType(this string waveformTypeString)
		{
			switch (waveformTypeString)
			{
				case "Edmark":
					return WaveformType.Edmark;

				case "BiphasicTruncatedExponential":
					return WaveformType.BiphasicTruncatedExponential;

				case "BiphasicGervich":
					return WaveformType.BiphasicGervich;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// The five delivery outcome tokens map one to one onto members of the same name. A new
		/// outcome in the data throws until a case is added.
		/// </summary>
		public static DefibDeliveryStatus ToDefibDeliveryStatus(this string defibDeliveryStatusString)
		{
			switch (defibDeliveryStatusString)
			{
				case "OpenAir":
					return DefibDeliveryStatus.OpenAir;

				case "Disarmed":
					return DefibDeliveryStatus.Disarmed;

				case "EnergyNotDelivered":
					return DefibDeliveryStatus.EnergyNotDelivered;

				case "EnergyDelivered":
					return DefibDeliveryStatus.EnergyDelivered;

				case "AbnormalEnergy":
					return DefibDeliveryStatus.AbnormalEnergy;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// The token "CFI" maps to the member Cfi, so the case of the text and the member name
		/// differ. "Dynamic" is the only other value accepted.
		/// </summary>
		public static ImpedanceMeasurementSource ToImpedanceMeasurementSource(this string impedanceMeasurementSourceString)
		{
			switch (impedanceMeasurementSourceString)
			{
				case "CFI":
					return ImpedanceMeasurementSource.Cfi;

				case "Dynamic":
					return ImpedanceMeasurementSource.Dynamic;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Only "mOhms" is accepted, and it gives MOhms. Any other resistance unit throws.
		/// </summary>
		public static ResistanceUnits ToResistanceUnit(this string resistanceUnitString)
		{
			switch (resistanceUnitString)
			{
				case "mOhms":
					return ResistanceUnits.MOhms;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Maps a SAS marker string to an ECG_SAS_1_0 event type by dropping the underscores and
		/// adding the prefix. For example, "Final_AnalysisAborted_LeadsOff" gives
		/// ECG_SAS_1_0_FinalAnalysisAbortedLeadsOff. Tokens with other spellings, such as a
		/// different casing, throw.
		/// </summary>
		public static EventType ToEventTypeSas(this string sas10MarkerString)
		{
			switch (sas10MarkerString)
			{
				case "Intermediate_NoShock":
					return EventType.ECG_SAS_1_0_IntermediateNoShock;

				case "Intermediate_Shock":
					return EventType.ECG_SAS_1_0_IntermediateShock;

				case "Intermediate_AnalysisStarted":
					return EventType.ECG_SAS_1_0_IntermediateAnalysisStarted;

				case "Intermediate_MotionDetected":
					return EventType.ECG_SAS_1_0_IntermediateMotionDetected;

				case "AnalysisInitiated":
					return EventType.ECG_SAS_1_0_AnalysisInitiated;

				case "Final_NoShock":
					return EventType.ECG_SAS_1_0_FinalNoShock;

				case "Final_Shock":
					return EventType.ECG_SAS_1_0_FinalShock;

				case "Final_AnalysisAborted_MotionTimeOut":
					return EventType.ECG_SAS_1_0_FinalAnalysisAbortedMotionTimeOut;

				case "Final_AnalysisAborted_DeviceError":
					return EventType.ECG_SAS_1_0_FinalAnalysisAbortedDeviceError;

				case "Final_AnalysisAborted_StopCommand":
					return EventType.ECG_SAS_1_0_FinalAnalysisAbortedStopCommand;

				case "Final_AnalysisAborted_LeadsOff":
					return EventType.ECG_SAS_1_0_FinalAnalysisAbortedLeadsOff;

				case "Final_AnalysisAborted_CableOff":
					return EventType.ECG_SAS_1_0_FinalAnalysisAbortedCableOff;

				case "Final_AnalysisAborted_Manual":
					return EventType.ECG_SAS_1_0_FinalAnalysisAbortedManual;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// The member names do not follow one pattern. "BatteryInstalled" keeps its name,
		/// "BatteryRemoved" gives eSYSALIOBatteryRemoved, and "PowerOn" and "PowerOff" gain a
		/// Device prefix.
		/// </summary>
		public static EventType ToEventTypePowerCycleType(this string devicePowerCycleTypeString)
		{
			switch (devicePowerCycleTypeString)
			{
				case "BatteryInstalled":
					return EventType.BatteryInstalled;

				case "BatteryRemoved":
					return EventType.eSYSALIOBatteryRemoved;

				case "PowerOff":
					return EventType.DevicePowerOff;

				case "PowerOn":
					return EventType.DevicePowerOn;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Reads the same PadsOn and PadsOff tokens as ToEventTypePadsStatus but returns an
		/// impedance measurement type: PadsOn gives PatientConnected and PadsOff gives LeadsOff.
		/// </summary>
		public static ImpedanceMeasurementType ToImpedanceMeasurementType(this string padsStatusString)
		{
			switch (padsStatusString)
			{
				case "PadsOn":
					return ImpedanceMeasurementType.PatientConnected;

				case "PadsOff":
					return ImpedanceMeasurementType.LeadsOff;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// "Initiated" gives DefibChargeStarted. The token "Complete" is also accepted by
		/// ToEventTypeRosettaAnalysisMarker, where it gives a different event.
		/// </summary>
		public static EventType ToEventTypeChargeEvent(this string chargeEventString)
		{
			switch (chargeEventString)
			{
				case "Initiated":
					return EventType.DefibChargeStarted;

				case "Complete":
					return EventType.DefibChargeCompleted;

				case "Removed":
					return EventType.DefibChargeRemoved;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// EventPowerStatusEventsData passes each PowerEvent text here. Only the three battery
		/// detection tokens are known.
		/// </summary>
		public static EventType ToEventTypePowerEvent(this string powerEventString)
		{
			switch (powerEventString)
			{
				case "LowBatteryDetected":
					return EventType.LowBatteryDetected;

				case "ReplaceBatteryDetected":
					return EventType.ReplaceBatteryDetected;

				case "ShutdownBatteryDetected":
					return EventType.ShutdownBatteryDetected;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Three connection states are accepted, including "Undetermined". Each gets an
		/// ElectrodeConnectionStatus prefix.
		/// </summary>
		public static EventType ToEventTypeElectrodeConnectionStatus(this string electrodeConnectionStatusString)
		{
			switch (electrodeConnectionStatusString)
			{
				case "Undetermined":
					return EventType.ElectrodeConnectionStatusUndetermined;

				case "Connected":
					return EventType.ElectrodeConnectionStatusConnected;

				case "Disconnected":
					return EventType.ElectrodeConnectionStatusDisconnected;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Gives the pads events themselves, whereas ToImpedanceMeasurementType gives a measurement
		/// type for the same two tokens.
		/// </summary>
		public static EventType ToEventTypePadsStatus(this string padsStatusString)
		{
			switch (padsStatusString)
			{
				case "PadsOn":
					return EventType.PadsOn;

				case "PadsOff":
					return EventType.PadsOff;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// "Started" gives CprTimerRunning, so the token and the member name do not share a word.
		/// </summary>
		public static EventType ToEventTypeCprTimerStatus(this string cprTimerStatusString)
		{
			switch (cprTimerStatusString)
			{
				case "Started":
					return EventType.CprTimerRunning;

				case "Stopped":
					return EventType.CprTimerStopped;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// "Change" gives MetronomeRateChange. "On" and "Off" give the matching state events.
		/// </summary>
		public static EventType ToEventTypeMetronomeStatus(this string metronomeStatusString)
		{
			switch (metronomeStatusString)
			{
				case "Off":
					return EventType.MetronomeOff;

				case "On":
					return EventType.MetronomeOn;

				case "Change":
					return EventType.MetronomeRateChange;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Accepts "Adult" and "Youth". ToEventTypeAdultPed also accepts "Adult" but pairs it with
		/// "Pediatric", so "Youth" throws there and "Pediatric" throws here.
		/// </summary>
		public static AdultYouth ToAdultYouth(this string adultYouthString)
		{
			switch (adultYouthString)
			{
				case "Adult":
					return AdultYouth.Adult;

				case "Youth":
					return AdultYouth.Youth;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// "OnOff" maps to eBtnOn. The other four button names map to the eBtn member with the same
		/// suffix.
		/// </summary>
		public static ButtonID ToButtonId(this string buttonIdString)
		{
			switch (buttonIdString)
			{
				case "OnOff":
					return ButtonID.eBtnOn;

				case "Shock":
					return ButtonID.eBtnShock;

				case "AdultPeds":
					return ButtonID.eBtnAdultPeds;

				case "Language":
					return ButtonID.eBtnLanguage;

				case "Lid":
					return ButtonID.eBtnLid;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Covers button states and lid states in one switch. "Open" and "Closed" give LidOpen and
		/// LidClosed, while the held and stuck states give eSYSALIO members.
		/// </summary>
		public static EventType ToEventTypeButtonState(this string buttonStateString)
		{
			switch (buttonStateString)
			{
				case "UpNotPressed":
					return EventType.ButtonUp;

				case "DownPressed":
					return EventType.ButtonDown;

				case "DownHeld":
					return EventType.eSYSALIOButtonHeldDown;

				case "DownStuck":
					return EventType.eSYSALIOButtonStuckDown;

				case "Open":
					return EventType.LidOpen;

				case "Closed":
					return EventType.LidClosed;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Mode tokens map to the eSYSALIO mode events. This converter accepts "Pediatric", unlike
		/// ToAdultYouth.
		/// </summary>
		public static EventType ToEventTypeAdultPed(this string adultPedString)
		{
			switch (adultPedString)
			{
				case "Adult":
					return EventType.eSYSALIOAdultMode;

				case "Pediatric":
					return EventType.eSYSALIOPediatricMode;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Picks the recorder out-of-memory alarm by memory kind. "SceneAudio" gives the Audio
		/// alarm.
		/// </summary>
		public static EventType ToEventTypeOutOfMemory(this string memory)
		{
			switch (memory)
			{
				case "Event":
					return EventType.RecorderOutOfMemoryAlarmEvent;

				case "SceneAudio":
					return EventType.RecorderOutOfMemoryAlarmAudio;

				case "Waveform":
					return EventType.RecorderOutOfMemoryAlarmWaveform;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Gives the Rosetta analysis markers. Here "Complete" gives RosettaAnalysisCompleteMarker,
		/// not a charge event.
		/// </summary>
		public static EventType ToEventTypeRosettaAnalysisMarker(this string rosettaAnalysisMarkerString)
		{
			switch (rosettaAnalysisMarkerString)
			{
				case "Start":
					return EventType.RosettaStartAnalysisMarker;

				case "Complete":
					return EventType.RosettaAnalysisCompleteMarker;

				case "Aborted":
					return EventType.RosettaAnalysisAbortedMarker;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Gives the Rosetta rhythm report events. Here "Shock" gives a rhythm report, while
		/// ToButtonId turns "Shock" into a button id.
		/// </summary>
		public static EventType ToEventTypeRosettaDecision(this string rosettaDecisionString)
		{
			switch (rosettaDecisionString)
			{
				case "Shock":
					return EventType.RosettaRhythmReportShock;

				case "NoShock":
					return EventType.RosettaRhythmReportNoShock;

				case "Indeterminate":
					return EventType.RosettaRhythmReportIndeterminate;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// "CPR" in the token becomes "Cpr" in the member name. Only the two capability tokens are
		/// accepted.
		/// </summary>
		public static CprDetectionCapabilities ToCprDetectionCapabilities(this string cprDetectionCapabilitiesString)
		{
			switch (cprDetectionCapabilitiesString)
			{
				case "CanDetectWhenCPRIsNotBeingPerformed":
					return CprDetectionCapabilities.CanDetectWhenCprIsNotBeingPerformed;

				case "CanDetectWhenCPRIsBeingPerformed":
					return CprDetectionCapabilities.CanDetectWhenCprIsBeingPerformed;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// The tokens with a leading "Not" map to NoLonger members. For example,
		/// "NotCPRIsBeingPerformed" gives ManualCprNoLongerBeingPerformed and
		/// "NotCPRIsNotBeingPerformed" gives ManualCprNoLongerNotBeingPerformed.
		/// </summary>
		public static EventType ToEventTypeCprDetectionStatus(this string cprDetectionStatusString)
		{
			switch (cprDetectionStatusString)
			{
				case "CPRIsNotBeingPerformed":
					return EventType.ManualCprNotBeingPerformed;

				case "NotCPRIsNotBeingPerformed":
					return EventType.ManualCprNoLongerNotBeingPerformed;

				case "CPRIsBeingPerformed":
					return EventType.ManualCprIsBeingPerformed;

				case "NotCPRIsBeingPerformed":
					return EventType.ManualCprNoLongerBeingPerformed;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Event.ParseEventTime uses this for the lead that every event added by the Event carries.
		/// The member names keep the token's numeric suffix, with ECG written as Ecg.
		/// </summary>
		public static LeadsType ToLeadsType(this string leadsTypeString)
		{
			switch (leadsTypeString)
			{
				case "RosettaFilteredECGPaddles220":
					return LeadsType.RosettaFilteredEcgPaddles220;

				case "PatientImpedanceResistive246":
					return LeadsType.PatientImpedanceResistive246;

				case "PaddlesQuikCombo254":
					return LeadsType.PaddlesQuikCombo254;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Only "Hertz" is accepted.
		/// </summary>
		public static FrequencyUnits ToFrequencyUnits(this string frequencyUnitsString)
		{
			switch (frequencyUnitsString)
			{
				case "Hertz":
					return FrequencyUnits.Hertz;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Only "IntPacePulse2" is known. Any other waveform marker throws.
		/// </summary>
		public static EventType ToEventTypeWaveformMarker(this string waveformMarkerString)
		{
			switch (waveformMarkerString)
			{
				case "IntPacePulse2":
					return EventType.IntPacePulse2;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// The underscores in the token are dropped: "hundredths_microVolts" gives
		/// HundredthsMicroVolts.
		/// </summary>
		public static AmplitudeValuePerBitUnits ToAmplitudeValuePerBitUnits(this string amplitudeValuePerBitUnits)
		{
			switch (amplitudeValuePerBitUnits)
			{
				case "hundredths_microOhms":
					return AmplitudeValuePerBitUnits.HundredthsMicroOhms;

				case "hundredths_microVolts":
					return AmplitudeValuePerBitUnits.HundredthsMicroVolts;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Sample type tokens are the lowercase names "unsignedShort" and "short". "Short" with a
		/// capital letter throws.
		/// </summary>
		public static SampleType ToSampleType(this string sampleType)
		{
			switch (sampleType)
			{
				case "unsignedShort":
					return SampleType.UnsignedShort;

				case "short":
					return SampleType.Short;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// The verbatim literals compare the same as plain ones. "Little" or "BIG" throw because
		/// the match is case-sensitive.
		/// </summary>
		public static Endian ToEndian(this string endian)
		{
			switch (endian)
			{
				case @"little":
					return Endian.Little;

				case @"big":
					return Endian.Big;

				default:
					throw new ArgumentException();
			}
		}
	}
}
