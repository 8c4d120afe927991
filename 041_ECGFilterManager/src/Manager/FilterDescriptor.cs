namespace ECGFilterManager.Manager
{
    /// <summary>
    /// Implementation of <see cref="IEcgFilterDescriptor"/> interface that holds relevant filter descriptor information.
    /// </summary>
    internal class FilterDescriptor : Interfaces.IEcgFilterDescriptor
    {
        /// <summary>
        /// Creates a new instance of the <see cref="FilterDescriptor"/> class.
        /// </summary>
        public FilterDescriptor(string filterId, string filterName, string filterVersion)
        {
            // IDs are upper-cased so IDs that differ only in case compare equal. ToUpper uses the
            // current culture, and a null filterId throws NullReferenceException.
            FilterId = filterId.ToUpper();
            FilterName = filterName;
            FilterVersion = filterVersion;
        }

        /// <inheritdoc/>
        public string FilterId { get; private set; }

        /// <inheritdoc/>
        public string FilterName { get; private set; }

        /// <inheritdoc/>
        public string FilterVersion { get; private set; }
    }
}
