/*
 * Case storage that may hold an event, read through IEventEntityTemplate.AllowedStorages: any,
 * hospital only or EMS only, with Any as 0.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Templates
{
    [Guid("3513CA95-03B0-4D69-B2A6-EADC31413475")]
    [ComVisible(true)]
    public enum AllowedStorages
    {
        Any = 0,
        HospitalOnly = 1,
        EMSOnly = 2
    }
}
