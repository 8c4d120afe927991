/*
 * Builds every registry branch path once, in the static constructor, and serves them from a
 * dictionary keyed by SettingLocation. The paths nest: the company branch sits under SOFTWARE, the
 * product under the company, the version under the product, application branches under the
 * version, and component branches under their application. While children are built, each parent
 * branch is read back from the cache, or built again if it is not cached yet, so the result does
 * not depend on the enum's declaration order. ComposePath appends caller-supplied sub-keys to a
 * cached branch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ObroRo.LifeNetSettings.Storage
{
    /// <summary>
    ///  
    /// Knows REALLY ALL about regestry branches for settings
    /// Contains information about all registry branches
    /// There are precached branch paths for registry depending on setting location for more information please refer SettingLocation
    /// 
    /// 
    /// 
    /// </summary>
    internal class RegistryBranchProvider
    {
        const string SoftwareKey = "SOFTWARE";

        /// <summary>
        /// The root must be set before BuildRegistryBranches runs, because the company branch is
        /// built from it.
        /// </summary>
        static RegistryBranchProvider()
        {
            RootRegistryBranch = SoftwareKey;           
            BuildRegistryBranches();
        }

        private static void BuildRegistryBranches()
        {
            // Each enum name is parsed back to its value and cached. Two names sharing one value
            // would make Add throw a duplicate-key error during type initialization.
            var settingLocationSet = Enum.GetNames(typeof(SettingLocation));
            foreach (var settingLocationSetName in settingLocationSet)
            {
                var settingLocation = (SettingLocation)Enum.Parse(typeof(SettingLocation), settingLocationSetName);
                RegKeysCache.Add(settingLocation, BuildRegistryBranch(settingLocation));
            }
        }

        private static string BuildRegistryBranch(SettingLocation settingLocation)
        {
            switch (settingLocation)
            {
                case SettingLocation.Company:
                    return BuildRegistryBranch(RootRegistryBranch, ProductInfo.CompanyName);
                    
                case SettingLocation.Product:
                    return BuildRegistryBranch(CompanyRegistryBranch, ProductInfo.ProductName);
                    
                case SettingLocation.Version:
                    return BuildRegistryBranch(ProductRegistryBranch, ProductInfo.ProductVersion.ToString(2));
                    
                case SettingLocation.CodeStatReviewer:
                    return BuildRegistryBranch(VersionRegistryBranch, Const.RegKeys.CSReviewer);

                case SettingLocation.DTExpress:
                    return BuildRegistryBranch(VersionRegistryBranch, Const.RegKeys.DataTransfer);
                    
                case SettingLocation.Sdk:
                    return BuildRegistryBranch(VersionRegistryBranch, Const.RegKeys.Sdk);

		case SettingLocation.UnknownApp:
			return BuildRegistryBranch(VersionRegistryBranch, Const.RegKeys.UnknownApp);

                case SettingLocation.Components:
                    return BuildRegistryBranch(VersionRegistryBranch, Const.RegKeys.Components);
        
                case SettingLocation.CodeStatReviewerComponents:
                    return BuildRegistryBranch(CodeStatRegistryBranch, Const.RegKeys.Components);
                    
                case SettingLocation.DTExpressComponents:
                    return BuildRegistryBranch(DataTransferRegistryBranch, Const.RegKeys.Components);
                    
                case SettingLocation.SdkComponents:
                    return BuildRegistryBranch(SdkRegistryBranch, Const.RegKeys.Components);
                    
                // Locations with no case here are still cached, as an empty string, so
                // ProvideRegistryBranch returns a value for them instead of throwing.
                default:
                    return string.Empty;
            }
        }

        private static string BuildRegistryBranch(string parentKey, string childSubKey)
        {
            // Uses the invariant culture and a single backslash separator, the same format
            // ComposePath(string, string) produces.
            return string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", parentKey, childSubKey);
        }

        #region Registry keys for constant branches

        static string RootRegistryBranch { get; set; }

        static string CompanyRegistryBranch
        {
            get
            {
                // The fallback recomputes the branch when this property is read before its
                // location is cached, recursing up toward the root.
                return RegKeysCache.ContainsKey(SettingLocation.Company) ? RegKeysCache[SettingLocation.Company] : BuildRegistryBranch(SettingLocation.Company);
            }
        }

        static string ProductRegistryBranch
        {
            get
            {
                return RegKeysCache.ContainsKey(SettingLocation.Product) ? RegKeysCache[SettingLocation.Product] : BuildRegistryBranch(SettingLocation.Product);
            }
        }

        static string VersionRegistryBranch
        {
            get { return RegKeysCache.ContainsKey(SettingLocation.Version) ? RegKeysCache[SettingLocation.Version] : BuildRegistryBranch(SettingLocation.Version); }
        }

        static string CodeStatRegistryBranch
        {
            get { return RegKeysCache.ContainsKey(SettingLocation.CodeStatReviewer) ? RegKeysCache[SettingLocation.CodeStatReviewer] : BuildRegistryBranch(SettingLocation.CodeStatReviewer); }
        }
        
        static string DataTransferRegistryBranch
        {
            get { return RegKeysCache.ContainsKey(SettingLocation.DTExpress) ? RegKeysCache[SettingLocation.DTExpress] : BuildRegistryBranch(SettingLocation.DTExpress); }
        }
        
        static string SdkRegistryBranch
        {
            get { return RegKeysCache.ContainsKey(SettingLocation.Sdk) ? RegKeysCache[SettingLocation.Sdk] : BuildRegistryBranch(SettingLocation.Sdk); }
        }

        #endregion Registry keys for constant branches

        static readonly Dictionary<SettingLocation, string> RegKeysCache = new Dictionary<SettingLocation, string>();

        public static string ProvideRegistryBranch(SettingLocation settingLocation)
        {
            // Indexes the cache directly, so a value outside the enum's named members throws
            // KeyNotFoundException instead of returning a path.
            return RegKeysCache[settingLocation];
        }

        /// <summary>
        /// 
        /// Convenient and safe path assembling method.
        /// Incorporates null-handling and forming of the path.
        /// A null path is treated as an empty one.
        /// 
        ///     ComposePath( SettingLocation.Company, "Key") -> CompanyKey\Key
        /// 
        /// </summary>
        /// <param name="location"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ComposePath( SettingLocation location, string path )
        {
            if ( path == null )
            {
                // With an empty path the result ends in a separator, e.g. SOFTWARE\ObroRo\ for
                // Company.
                path = string.Empty;
            }

            return ComposePath( ProvideRegistryBranch( location ), path );
        }

        public static string ComposePath(string parent, string child)
        {
            // string.Format writes a null argument as an empty string, so a null child here also
            // yields a path ending in a backslash.
            return string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", parent, child);
        }
    }
}
