/*
 * Holds two fixed database user names, one for importing and one for administration.
 */
namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database
{
    public class DatabaseConstants
    {
        public static readonly string ImporterUser = "importer";
        public static readonly string AdminUser = "dbadmin";
    }
}
