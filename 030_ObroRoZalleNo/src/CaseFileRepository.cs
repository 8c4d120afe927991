/*
 * Entry point for case files. It opens sessions over existing case files and builds new in-memory
 * case files from case entities. The optional preprocessor given at construction is handed to
 * every session it opens.
 */
using System;
using System.Windows.Threading;
using ObroRo.ZalleNo.CaseAccess;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo
{
	public class CaseFileRepository : ICaseFileRepository
	{
		private readonly Action<ICaseEntity> _casePreprocessor;

		/// <summary>
		/// A null preprocessor is allowed; sessions then skip preprocessing regardless of their own
		/// flag.
		/// </summary>
		public CaseFileRepository(Action<ICaseEntity> casePreprocessor = null)
		{
			_casePreprocessor = casePreprocessor;
		}

		public ICaseFileRepositorySession OpenCase(Dispatcher sessionDispatcher, ILNCaseFile caseFile, bool openAsReadOnly, bool expandCaseXml, bool preProcessIncomingCase = true)
		{
			if (caseFile == null)
			{
				throw new ArgumentNullException("caseFile");
			}

			// Only caseFile is checked here; the dispatcher and flags are passed to the session as
			// given.
			return new CaseFileRepositorySession(sessionDispatcher, caseFile, openAsReadOnly, expandCaseXml, _casePreprocessor, preProcessIncomingCase);
		}

		/// <summary>
		/// Builds a new in-memory case file from sourceCase. The caller owns the returned COM
		/// object and has to release it, for example through SYSALIOFile.
		/// </summary>
		public ILNCaseFile CreateSYSALIO(ICaseEntity sourceCase, string applicationName, Guid applicationId, Version applicationVersion)
		{
			if (sourceCase == null)
			{
				throw new ArgumentNullException("sourceCase");
			}

			if (applicationName == null)
			{
				throw new ArgumentNullException("applicationName");
			}

			if (applicationVersion == null)
			{
				throw new ArgumentNullException("applicationVersion");
			}

			ILNCaseFile caseFile = new CaseFileClass();
			// The false argument sits in the position where a session passes its read-only flag.
			// True is the value a session computes when it has no dispatcher or runs on the
			// dispatcher's own thread.
			var accessor = new CaseAccessor(caseFile, false, true);
			// The originator info is set on the accessor before the source case is synchronized
			// into it.
			accessor.SetOriginatorInfo(applicationName, applicationId, applicationVersion);
			accessor.Synchronize(sourceCase);

			return caseFile;
		}
	}
}
