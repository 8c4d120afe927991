using System;

namespace ECGFilterManager.Interfaces
{
    /// <summary>
    /// Descriptor of an ECG filter used for managing the sets of filters.
    /// </summary>
    public interface IEcgFilterDescriptor
    {
        /// <summary>
        /// String with the GUID to uniquely references the filter. 
        /// </summary>
        string FilterId { get; }

        /// <summary>
        /// String with the name name of the filter as shown to the user in some UIs.
        /// </summary>
        string FilterName { get; }

        /// <summary>
        /// The version of the filter.
        /// </summary>
        string FilterVersion { get; }
    }

}
