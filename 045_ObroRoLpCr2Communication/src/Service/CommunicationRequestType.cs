using System;

namespace ObroRo.LpCr2.Communication.Service
{
    /// <summary>
    /// Communication web service request classifier (valid request types). 
    /// </summary>
    [Flags]
    internal enum CommunicationRequestType
    {
        /// <summary>
        /// Flags: request types combine, e.g. TransmitPatientData | RemoteDiagnostics is 0x003.
        /// </summary>
        None                    = 0x000,

        TransmitPatientData     = 0x001,
        RemoteDiagnostics       = 0x002,
        NextAutoTestSchedule    = 0x004,
        SoftwareOrOptions       = 0x008
    }
}
