namespace Discovery.LogParser
{
   /// <summary>
   /// Codes fall in two runs, 0 to 22 and 100 to 113. Every value is explicit, so reordering or
   /// removing members leaves the other numbers unchanged. Casting any other number to this enum
   /// does not fail, so check with Enum.IsDefined before relying on a name.
   /// </summary>
   public enum ServiceCodes: uint
   {
      /// <summary>
      /// Zero is also default(ServiceCodes), so an unset value reads as NoError.
      /// </summary>
      NoError = 0, //!<No Error
      MCUProgCRCFail = 1, //!<MCU Program Memory CRC Failure at Power Up
      ValCalStorageCRCFail = 2, //!<Data Validation/Calculation EEPROM Area CRC Failure at PowerUp
      CalValuesNotProg = 3, //!<Calibration Values Not Programmed
      DSPNotReceivedCal = 4, //!<The DSP has not Received Calibration Data from the MCU
      /// <summary>
      /// Reserved number. Giving it a new meaning would change how any stored code with this number
      /// is named.
      /// </summary>
      NotUsed1 = 5, //!< Not used
      SWInternalFailure = 6, //!<Internal SW Error
      DspResetUnexpected = 7, //!<DSP reset unexpectedly
      GraphicsCrcFail = 8, //!<Graphics Memory CRC Failure
      AudioCrcFail = 9, //!<Audio Memory CRC failure
      StackOverrun = 10, //!<Stack overrun detected
      MainLoopOverrun = 11, //!<Main software loop no longer executing
      NotUsed3 = 12, //!< Not used
      RamCheckFail = 13, //!<External RAM Check failure
      ConfigurationDataCrcFailed = 14, //!<Configuration Data Crc Failure at Powerup
      ProgramAssertInLog = 15, //!<Program assert log event
      SpiFlashRequestStarvation = 16, //!<SPI Flash Request Starvation
      AudioNotProg = 17, //!<Audio not programmed
      GraphicsNotProg = 18, //!<Graphics not programmed
      AudioOccasionVerificationFailed = 19, //!<Audio occasion verification failed
      NotUsed4 = 20, //!< Not used
      SelfTestEnabledFlagFailure = 21, //!<Incorrect SelfTestEnabled Flag
      ExcessiveDspToMcuCommsFailures = 22, //!<Excessive Communications Failure between DSP to MCU

      /// <summary>
      /// Codes from 100 carry the DEC_ prefix, apart from NotUsed5 at 105.
      /// </summary>
      DEC_ProgCRCFailureAtPowerup = 100, //!<MCU Program Flash CRC Has Failed At System Power On.
      DEC_ProgCrcFailureRunTime = 101, //!<MCU DEC Program Flash CRC Has Failed At Run Time.
      DEC_InternalSWError = 102, //!<The Software Is Attempting To Enter Identification Mode Prior
                                //!<To Pad Positiong Detection.
                                //!<Waiting To Gather The Necessary Run Time Error Analysis Data
                                //!<Before Signalling The Program Error.
      DEC_CalDataCrcInvalid = 103, //!<Calibration Constant Data CRC Is Invalid. Therefore No Calibration Data
                                //!<Is Available For Force Calculations.
      DEC_ForceZeroOutOfRange = 104, //!<Computed Force Zero Value For Force Calculations At System Start Has
                                //!<Failed To Be Within The Specified Range.
      NotUsed5 = 105, //!< Not used
      DEC_UnexpectedTxCurrent = 106, //!<Measured Transmit Coil Current Not Present Under Software Control.
                                //!<This Indicates A System Hardware Failure.
      DEC_RamCheckFail = 107, //!<Decompression Module CPU RAM Check Has Failed At The System Start Time.
                                //!<This Indicates A Failure In This Component Of The System.
      DEC_TxCoilNotChanging = 108, //!<The Measured Transmit Coil Currents Are Not Changing From Scan To Scan.
                                //!<This Condition Indicates A System Hardware Failure.
      DEC_ProgFlowCalcError = 109, //!<Program Error Due To Unexpected Result From Calculation.
      DEC_ProgFlowCondError = 110, //!<Program Error Detected By Defensive Code Present In The  Logic Behind An Unexpected programmatic Condition.
      DEC_StackCheckFail = 111, //!<Program Error Detected By Defensive Code Present That Checks For Violation
                                //!<Of The Upper Memory Stack Is Not Overflowed By Either Direct Memory Access,
                                //!<Interrupt Overhead, or Excessive Use By 'C' Code Sequences.
                                //!<observed In Version 5.9 Software And In Earlier Program Code Releases.
      DEC_ProgRamCopyFailure = 112, //!<ECG Buffer RAM Failure Occurred During Ran Time.
      /// <summary>
      /// Last member, so adding a code after it needs a comma here.
      /// </summary>
      DEC_AdcTestFailure = 113 //!<Up To Two(2) ADC Channels Detected As Failed Result Of
                                //!<Test Signal Evaluation. The System Designates Passing Test = 0x00.
                                //!<This was tracking a variable of 7 before and changed
                                //!<to 13 to ACCOMODATE ECG BUFFER RAM COPY
   }
}
