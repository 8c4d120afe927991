/*
 * Works on one open case file through a CaseAccessor. The constructor builds the accessor, logs
 * when there is no primary case, and adds the primary case to the accessor's case collection under
 * its GUID. It then optionally runs the preprocessor on the primary case and, last, runs the time
 * zone synchronizer on every case in that collection. In a writable session, the entities to write
 * are tracked in a list. SaveCaseFile writes each tracked entity, warning when an entity has many
 * events, and then saves the accessor once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using Common.Validation;
using ObroRo.CSS.ToolBox.Logging.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.ZalleNo.CaseAccess;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.ZalleNo
{
	public class CaseFileRepositorySession : ICaseFileRepositorySession
	{
		private readonly List<IWriteableCaseEntity> _updatedCaseEntities;
		private readonly CaseAccessor _caseAccessor;
		private readonly Dispatcher _dispatcher;
		private readonly Action<ICaseEntity> _casePreprocessor;

		public CaseFileRepositorySession(Dispatcher sessionDispatcher, ILNCaseFile caseFile, bool caseFileIsReadOnly, bool expandCaseXml, Action<ICaseEntity> casePreprocessor, bool preProcessIncomingCase)
		{
			_dispatcher = sessionDispatcher;
			_casePreprocessor = casePreprocessor;

			caseFile.ShouldNotBeNull("caseFile");
			// This starts as an empty dictionary that is handed to the accessor.
			var otherCases = new Dictionary<Guid, ICaseEntity>();

			// LogExpandedCaseXml is set on the type, not on this accessor, so each new session
			// overwrites the value for every accessor.
			CaseAccessor.LogExpandedCaseXml = expandCaseXml;
			_caseAccessor = new CaseAccessor(
				caseFile,
				caseFileIsReadOnly,
				_dispatcher == null || _dispatcher == Dispatcher.CurrentDispatcher || _dispatcher.Thread == null,
				otherCases);

			var configurationService = ApplicationWideServices.Lookup<IConfigurationService>();
			var logger = ApplicationWideServices.Lookup<ILoggingService>();

			// A missing primary case is logged as information, not treated as an error.
			if (CaseEntity == null)
			{
				logger.Info(
					string.Format(
						CultureInfo.CurrentCulture,
						InvariantStrings.Info_SYSALIOFileContainsNoEventsOrWaveform,
						configurationService.Configuration.Product.ApplicationCommonName,
						caseFile.FileName));
			}

			// In read-only sessions the list stays null, so InternalAddCaseEntityWithoutSave and
			// SaveCaseFile need a writable session.
			if (!caseFileIsReadOnly)
			{
				// The list copies only the cases already in the accessor's collection at this
				// point; the primary case is added just below, so it is not in this list.
				_updatedCaseEntities = new List<IWriteableCaseEntity>(_caseAccessor.OtherCases.Values);
			}


			if (CaseEntity != null)
			{
				_caseAccessor.OtherCases.Add(CaseEntity.CaseGUID, CaseEntity);
				// Preprocessing runs only when a preprocessor exists and the caller asked for it,
				// and only on the primary case.
				if (_casePreprocessor != null && preProcessIncomingCase)
				{
					_casePreprocessor(CaseEntity);
				}
			}

			// ToList takes a snapshot first, so time zone synchronization covers every collected
			// case, including the primary one.
			_caseAccessor.OtherCases.Values.ToList().ForEach(c => TimeZoneUpdate.Synchronizer.Synchronize(c));
		}

		public ICaseEntity CaseEntity
		{
			get { return _caseAccessor.PrimaryCase; }
		}

		public ICollection<ICaseEntity> OtherCases
		{
			get { return _caseAccessor.OtherCases.Values; }
		}

		public byte[] TrendedDataCompressionDictionary
		{
			get { return _caseAccessor.TrendedDataCompressionDictionary; }			
			set { _caseAccessor.TrendedDataCompressionDictionary = value; }			
		}

		/// <summary>
		/// The entity joins both the case collection and the list of entities to write, but nothing
		/// is written until SaveCaseFile.
		/// </summary>
		public void InternalAddCaseEntityWithoutSave(ICaseEntity caseEntity)
		{
			if (caseEntity == null)
			{
				throw new ArgumentNullException("caseEntity");
			}

			_caseAccessor.OtherCases.Add(caseEntity.CaseGUID, caseEntity);
			_updatedCaseEntities.Add(caseEntity);
		}

		public void SaveCaseFile()
		{
			foreach (IWriteableCaseEntity writeableCaseEntity in _updatedCaseEntities)
			{
				writeableCaseEntity.WriteToCaseFile();

				// The comparison is strictly greater than: with a threshold of 1000, 1000 events
				// log nothing and 1001 log a warning, after the entity has already been written.
				if (writeableCaseEntity.SysalioEventList.Count > ZalleNo.Settings.EventCountWarningThreshold)
				{
					var configurationService = ApplicationWideServices.Lookup<IConfigurationService>();
					ApplicationWideServices.Lookup<ILoggingService>().Warning(
						NonLocalizableStrings.SysalioHasHighEventCount,
						writeableCaseEntity.SysalioEventList.Count,
						caseEntity: writeableCaseEntity,
						context: configurationService.Configuration.FeatureSpecificSettings.LoggingGateway.OwnerCode);
				}
			}
			// The accessor is saved once, after every tracked entity has written itself.
			_caseAccessor.Save();
		}
	}
}
