using System.Runtime.InteropServices;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Represents part of the patient’s physical location where they could be reached.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("8CD0D9C4-D683-414A-96BB-07612B6C7AE4")]
    public interface IAddress : ISdkEntity
    {
        /// <summary>
        /// Gets / sets the first line in the address in the news reporting format.
        /// </summary>
        /// <example>"100 Sample St"</example>
        string Line1 { get; set; }

        /// <summary>
        /// Gets / sets the second line in the address, optionally used for additional location information.
        /// </summary>
        /// <example>"Bldg A"</example>
        string Line2 { get; set; }

        /// <summary>
        /// Gets / sets the name of the city, town, village, or other community or delivery center.
        /// </summary>
        /// <example>"Sampletown"</example>
        string City { get; set; }

        /// <summary>
        /// Gets / sets the state, province, county (in Ireland), prefecture (in Japan), or district (in some other jurisdictions).
        /// </summary>
        /// <example>"ST"</example>
        string StateOrProvince { get; set; }

        /// <summary>
        /// Gets / sets the post code (syn. Postal code, ZIP code, Post Code) designating a specific location, or a single street address in France.
        /// Warning: "PostalCode" is commonly used in Canada as well as in the US,
        /// that's why it's strongly recommended to use the specific word "ZipCode" during mapping.
        /// </summary>
        /// <example>"00000-0000"</example>
        string PostalCode { get; set; }

        /// <summary>
        /// Gets / sets the county.
        /// </summary>
        /// <example>"Sample County"</example>
        string CountyOrRegion { get; set; }

        /// <summary>
        /// Gets / sets the country name.
        /// </summary>
        /// <example>"USA"</example>
        string Country { get; set; }
    }
}
