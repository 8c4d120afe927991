/*
 * Names the case list columns, numbered from 0 in declaration order, so Edit is 0, LastName 5 and
 * DeviceId 10; IColumnSetting keys column widths by these values.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList.Abstract
{
    [Guid("70E340AE-EE48-4444-9E47-5A353CD0803D")]
    [ComVisible(true)]
    public enum ColumnsEnum
    {
        Edit,
        Export,
        Print,
        AutoComplete,
        Attachment,
        LastName,
        PatientId,
        IncidentId,
        PowerOn,
        DeviceType,
        DeviceId,
    };
}
