/*
 * Turns status words returned by the device into typed exceptions. Each subclass pairs a message
 * from NonlocalizableStrings with one code. The base constructor stores that code in ErrorCode and
 * folds it into HResult. Callers pass a reply's status word to CheckErrorCode, which returns true
 * on success. Otherwise it hands back, without throwing, the exception for the caller to raise,
 * and any code with no case becomes UnrecognizedErrorException.
 */
using System;
using Discovery.Communication.Properties;

namespace Discovery.Communication.Exceptions
{
    public abstract class CommunicationException : Exception
    {
        /// <summary>
        /// Codes 0 to 11 are the values CheckErrorCode maps from replies. 0x8001 and 0x8002 have no
        /// case there and are set only by NoDeviceException and RequestCanceledException.
        /// </summary>
        internal const ushort ErrorSuccess          = 0;
        internal const ushort ErrorUnexpected       = 1;
        internal const ushort ErrorUnknownRequest   = 2;
        internal const ushort ErrorInvalidMode      = 3;
        internal const ushort ErrorInvalidParam     = 5;
        internal const ushort ErrorInvalidContext   = 6;
        internal const ushort ErrorInvalidCrc       = 8;
        internal const ushort ErrorLowBattery       = 9;
        internal const ushort ErrorTimeout          = 10;
        internal const ushort ErrorDeviceNotReady   = 11;
        internal const ushort ErrorNoDevice         = 0x8001;
        internal const ushort ErrorRequestCanceled  = 0x8002;

        /// <summary>
        /// This is the fixed high half of every HResult built here, and the error code fills the
        /// low 16 bits. unchecked lets a value with its top bit set be stored in an int.
        /// </summary>
        internal const int HResultPart = unchecked((int)0xA0040000);

        public ushort ErrorCode { get; private set; }

        protected CommunicationException(string message, ushort errorCode)
            : base(message)
        {
            ErrorCode = errorCode;
            // Example: low battery (9) gives HResult 0xA0040009.
            HResult = HResultPart | errorCode;
        }

        /// <summary>
        /// ex is always assigned, and it is null on success, so callers can test the return value
        /// and throw ex directly. For example, code 4 has no case and yields
        /// UnrecognizedErrorException with ErrorCode 4.
        /// </summary>
        public static bool CheckErrorCode(ushort errorCode, out CommunicationException ex)
        {
            ex = null;
            switch (errorCode)
            {
                case ErrorSuccess:
                    return true;
                case ErrorUnexpected:
                    ex = new UnexpectedException();
                    break;
                case ErrorUnknownRequest:
                    ex = new UnknownRequestException();
                    break;
                case ErrorInvalidMode:
                    ex = new InvalidModeException();
                    break;
                case ErrorInvalidParam:
                    ex = new InvalidParamException();
                    break;
                case ErrorInvalidContext:
                    ex = new InvalidContextException();
                    break;
                case ErrorInvalidCrc:
                    ex = new InvalidCrcException();
                    break;
                case ErrorLowBattery:
                    ex = new LowBatteryException();
                    break;
                case ErrorTimeout:
                    ex = new DeviceTimeoutException();
                    break;
                case ErrorDeviceNotReady:
                    ex = new DeviceNotReadyException();
                    break;
                // Any code without a case, including 0x8001 and 0x8002, lands here and keeps its
                // raw value.
                default:
                    ex = new UnrecognizedErrorException(errorCode);
                    break;
            }
            return false;
        }
    }

    public class UnexpectedException : CommunicationException
    {
        public UnexpectedException() : base(NonlocalizableStrings.CommunicationException_Unexpected, ErrorUnexpected) { }
    }

    public class UnknownRequestException : CommunicationException
    {
        public UnknownRequestException() : base(NonlocalizableStrings.CommunicationException_UnknownRequest, ErrorUnknownRequest) { }
    }

    public class InvalidModeException : CommunicationException
    {
        public InvalidModeException() : base(NonlocalizableStrings.CommunicationException_InvalidMode, ErrorInvalidMode) { }
    }

    public class InvalidParamException : CommunicationException
    {
        public InvalidParamException() : base(NonlocalizableStrings.CommunicationException_InvalidParam, ErrorInvalidParam) { }
    }

    public class InvalidContextException : CommunicationException
    {
        public InvalidContextException() : base(NonlocalizableStrings.CommunicationException_InvalidContext, ErrorInvalidContext) { }
    }

    public class InvalidCrcException : CommunicationException
    {
        public InvalidCrcException() : base(NonlocalizableStrings.CommunicationException_InvalidCrc, ErrorInvalidCrc) { }
    }

    public class LowBatteryException : CommunicationException
    {
        public LowBatteryException() : base(NonlocalizableStrings.CommunicationException_LowBattery, ErrorLowBattery) { }
    }

    public class NoDeviceException : CommunicationException
    {
        public NoDeviceException() : base(NonlocalizableStrings.CommunicationException_NoDevice, ErrorNoDevice) { }
    }

    public class UnrecognizedErrorException : CommunicationException
    {
        /// <summary>
        /// The raw code is passed through, so ErrorCode and HResult still identify the unrecognized
        /// value.
        /// </summary>
        public UnrecognizedErrorException(ushort errorCode) : base(NonlocalizableStrings.CommunicationException_UnrecognizedCode, errorCode) { }
    }

    public class DeviceTimeoutException : CommunicationException
    {
        public DeviceTimeoutException() : base(NonlocalizableStrings.CommunicationException_DeviceTimeout, ErrorTimeout) { }
    }

    public class DeviceNotReadyException : CommunicationException
    {
        public DeviceNotReadyException() : base(NonlocalizableStrings.CommunicationException_DeviceNotReady, ErrorDeviceNotReady) { }
    }

    public class RequestCanceledException : CommunicationException
    {
        /// <summary>
        /// Thrown locally by BulkCommunications when a PacketSending handler cancels a send, rather
        /// than decoded from a device reply.
        /// </summary>
        public RequestCanceledException() : base(NonlocalizableStrings.CommunicationException_RequestCanceled, ErrorRequestCanceled) { }
    }
}
