/*
 * Unit kinds an event value can be measured in, read through IEventValueEntityTemplate.ValueUnits;
 * 0 means Unknown.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Templates
{
    [Guid("B3608D15-60A4-4BAD-A120-63CC572F1F3C")]
    [ComVisible(true)]
    public enum EventValueUnits
    {
        Unknown = 0,
        SpMetTenths = 1,
        CO2 = 2,
        Pressure = 3,
        Temperature = 4,
        Depth = 5
    }
}
