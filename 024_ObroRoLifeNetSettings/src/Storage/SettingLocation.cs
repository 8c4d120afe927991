namespace ObroRo.LifeNetSettings.Storage
{
    /// <summary>
    /// Specifies indexes into the setting location array.
    /// The settings location array is used to find the storage configuration,
    /// and hold the actual setting values customized by end users.
    /// NEVER REMOVE OR REORDER ENTRIES, or
    /// you will "lose" all of the customer's settings.
    /// </summary>
    internal enum SettingLocation
    {
        /// <summary>
        /// The settings location array(sub key) index for storing version
        /// </summary>
        Version,

        /// <summary>
        /// The settings location array(sub key) index for product information
        /// </summary>
        Product,

        /// <summary>
        /// The settings location array(sub key) index for company information
        /// </summary>
        Company,

        /// <summary>
        /// The settings location array(sub key) index for the CodeStat product
        /// </summary>
        CodeStatReviewer,

        /// <summary>
        /// The settings location array(sub key) index for the DT Express product
        /// </summary>
        DTExpress,

        /// <summary>
        /// The settings location array(sub key) index for the none of the company's products
        /// </summary>
        UnknownApp,

        /// <summary>
        /// The settings location array index for components.
        /// </summary>
        Components,

        /// <summary>
        /// The SDK application
        /// </summary>
        Sdk,

        /// <summary>
        /// The offset into the settings location array(sub key) index of components for the CodeStat product
        /// </summary>
        CodeStatReviewerComponents,

        /// <summary>
        /// The offset into the settings location array(sub key) index of components for the DT Express product
        /// </summary>
        DTExpressComponents,

        /// <summary>
        /// The SDK components
        /// </summary>
        SdkComponents
    }
}
