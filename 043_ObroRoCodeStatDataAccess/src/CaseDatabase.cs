/*
 * Holds the case database version this access layer declares support for.
 */
using System;
using System.Data.SqlClient;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.CodeStatDataAccess.Helpers.Transaction;
using ObroRo.CodeStatDataAccess.Reporting;
using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Provides common case database data and functions.
    /// </summary>
    internal static class CaseDatabase
    {
        #region Properties 

        public static Version SupportedVersion
        {
            // Builds a new Version on each read. Version compares all four components by value, so
            // callers can still test it with == or Equals.
            get { return new Version(10, 1, 0, 7); }
        }

        #endregion
    }
}
