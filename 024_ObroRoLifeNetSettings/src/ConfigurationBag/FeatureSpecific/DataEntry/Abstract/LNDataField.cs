/*
 * Identifies each data-entry field; members are numbered from 0 in declaration order, so None is
 * 0, PatientId is 1, Responder1 is 13 and DeviceId is 20.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract
{
    [Guid("24BD6566-9650-470D-9663-A585C8F73B5F")]
    [ComVisible(true)]
    public enum LNDataField
    {
        None,
        PatientId,
        IncidentId,
        Location,
        LocationType,
        LastName,
        FirstName,
        MInitial,
        Age,
        Sex,
        Race,
        BirthDate,
        Phone,
        Responder1,
        Responder2,
        CustPatient,
        CustResponse,
        CustCardiac,
        History,
        Comment,
        /// <summary>
        /// New members belong after DeviceId, since inserting one earlier shifts every later value
        /// exposed through COM.
        /// </summary>
        DeviceId,
    }
}
