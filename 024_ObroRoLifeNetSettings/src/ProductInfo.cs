using System;
namespace ObroRo.LifeNetSettings
{
    ///
    /// The class is the central place that all displayed product info is stored.
    ///
    internal static class ProductInfo
    {
        /// <summary>
        /// The company name.
        /// </summary>
        public static string CompanyName
        {
            get { return "ObroRo"; }
        }
        
        /// <summary>
        /// The product name.
        /// </summary>
        public static string ProductName
        {
            get { return "Resuscitation Suite"; }
        }

        /// <summary>
        /// The product version.
        /// </summary>
        public static Version ProductVersion
        {
            get { return ProductVersionField; }
        }
        
        /// <summary>
        /// The short name of product, e.g. RS10.1
        /// </summary>
        public static string ShortName
        {
            get { return ShortNameField; }
        }

        /// <summary>
        /// Major and minor name the Version registry branch, so changing them moves every
        /// version-scoped setting to a new key.
        /// </summary>
        private static readonly Version ProductVersionField = new Version(10, 1, 0, 0);

        /// <summary>
        /// Static initializers run in textual order, so ProductVersionField must stay above this
        /// line. The result is "RS10.1".
        /// </summary>
        private static readonly string ShortNameField = "RS" + ProductVersionField.ToString(2);

    }
}
