/*
 * Builds a SYSALIO case file from a case, adding the application name, the product version and the
 * entry assembly's GUID. When the case belongs to a site other than the configured database site,
 * or holds filtered reports, a copy is adjusted and exported in place of the case itself.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

using ObroRo.CodeStat.UI.Controls;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ZalleNo;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.UI.Controls
{
    public static class SYSALIOHelper
    {
        public static ILNCaseFile SaveCaseToSYSALIO(ICaseEntity caseEntity)
        {
            // The target site is the one in the repository session's configuration settings.
            var dbSiteId = caseEntity.RepositorySession.ConfigurationAccessor.Settings.SiteId;

            // Swithcing sites and saving episode may cause filtered rows to contain forgein keys violation.
            if (!(caseEntity.Site == dbSiteId) || caseEntity.ContainsFilteredReports())
            {
                // The site change and report deletion are made on a copy, so the caller's case
                // keeps its site and filtered reports. The copy is disposed once CreateSysalio has
                // returned.
                using (var caseCopy = caseEntity.CreateCopy(new GenericEntityTreeManager(caseEntity.RepositorySession, true)))
                {
                    caseCopy.Site = dbSiteId;
                    caseCopy.DeleteFilteredReports();

                    return CreateSysalio(caseCopy);
                }
            }

            // The site already matches and there are no filtered reports, so the caller's case is
            // exported unchanged.
            return CreateSysalio(caseEntity);
        }

        private static ILNCaseFile CreateSysalio(ICaseEntity caseEntity)
        {
            // assembly info
            string appName = ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName;
            Version productVersion = ApplicationWideServices.Lookup<IProductInfoService>().ProductVersion;

            // The repository is created for this single call with a null constructor argument.
            return new CaseFileRepository(null).CreateSYSALIO(caseEntity, appName, GetEntryAssemblyGuid(), productVersion);
        }

        private static Guid GetEntryAssemblyGuid()
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            // GetEntryAssembly can return null, e.g. when the process was started from unmanaged
            // code; Guid.Empty is used then.
            if (entryAssembly == null)
            {
                return Guid.Empty;
            }
            // Reads the entry assembly's own GuidAttribute, and DefaultIfEmpty yields Guid.Empty
            // when there is none. A value that is not a valid GUID string makes Guid.Parse throw.
            return entryAssembly.GetCustomAttributes(typeof (GuidAttribute), false)
                                .Cast<GuidAttribute>()
                                .Select(a => Guid.Parse(a.Value))
                                .DefaultIfEmpty(Guid.Empty)
                                .First();
        }
    }
}
