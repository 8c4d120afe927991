/*
 * Read-only patient section of a case summary: name parts, age, birth date, identifier, phone,
 * address lines and demographics, all strings apart from the flags. City, state, postal code,
 * country, county and race each come as a value, a label and a visibility flag, so a report can
 * caption or hide each one separately; sex has no label or flag.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IPatientSummaryReportEntity
    {
        string PatientLastName { get; }

        string PatientFirstName { get; }

        string PatientMiddleName { get; }

        string PatientAge { get; }

        string BirthDate { get; }

        string SSID { get; }

        string PhoneNumber { get; }

        string AddressFirst { get; }

        string AddressSecond { get; }

        string City { get; }

        string CityLabel { get; }

        bool IsCityVisible { get; }

        string State { get; }

        string StateLabel { get; }

        bool IsStateVisible { get; }

        string PostalCode { get; }

        string PostalCodeLabel { get; }

        bool IsPostalCodeVisible { get; }

        string Country { get; }

        string CountryLabel { get; }

        bool IsCountryVisible { get; }

        string County { get; }

        string CountyLabel { get; }

        bool IsCountyVisible { get; }

        string Race { get; }

        string RaceLabel { get; }

        bool IsRaceVisible { get; }

        string Sex { get; }
    }
}
