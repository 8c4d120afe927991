/*
 * Holds the master database version this access layer declares support for.
 */
using System;
using System.Data.SqlClient;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Provides common master database data and functions.
    /// </summary>
    internal static class MasterDatabase
    {
        #region Properties 

        public static Version SupportedVersion
        {
            // Builds a new Version on each read; Version compares by value, so equality checks
            // still work.
            get { return new Version(10, 1, 0, 4); }
        }

        #endregion
    }
}
