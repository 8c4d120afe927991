using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo
{
	/// <summary>
	/// Provides access to SYSALIO files.
	/// </summary>
	/// <remarks>
	/// Case files must be disposed to release the file lock and clear the 
	/// resources held by the case file object.
	/// 
	/// Failure to dispose may result in access violations and other unwanted
	/// behavior.  This class makes working with SYSALIO files simpler while 
	/// maintaining proper case file usage.
	/// </remarks>
	public sealed class SYSALIOFile : IDisposable
	{
		private bool _isDisposed;
		private readonly ILNCaseFile _caseFile;
		private readonly string _fileToDelete;

		/// <summary>
		/// Opens a case file either in place or from a temporary copy. When deleteOnDispose is set,
		/// the file actually opened is the one deleted.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We must wrap all exceptions thrown by the case file object")]
		private SYSALIOFile(string originalPath, bool copyToTemp, out string tempFileName, bool openReadOnly, bool deleteOnDispose)
		{
			if (string.IsNullOrEmpty(originalPath))
			{
				throw new ArgumentNullException("originalPath");
			}

			_caseFile = new CaseFileClass();

			string pathToOpen;

			if (copyToTemp)
			{
				// The copy is made before loading, so the case file locks the copy and leaves the
				// original free.
				pathToOpen = ApplicationWideServices.Lookup<ITempFileService>().TempFileManager.CopyToTempStorage(originalPath, false).FullName;
				tempFileName = pathToOpen;
			}
			else
			{
				pathToOpen = originalPath;
				tempFileName = null;
			}

			if (deleteOnDispose)
			{
				_fileToDelete = pathToOpen;
			}

			try
			{
				_caseFile.Load(pathToOpen, openReadOnly);
			}
			catch (Exception e)
			{
				// Load failures are wrapped and report the original path, even when a copy was
				// opened.
				throw new CaseFileException(
						string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CannotOpenCaseFile, originalPath), e);
			}
		}

		public SYSALIOFile(ILNCaseFile caseFile, bool deleteOnDispose)
		{
			if (caseFile == null)
			{
				throw new ArgumentNullException("caseFile");
			}
			_caseFile = caseFile;
			if (deleteOnDispose)
			{
				// The file deleted is the one the supplied case file reports as its FileName.
				_fileToDelete = _caseFile.FileName;
			}
		}

		/// <summary>
		/// Opens in place and never deletes the file.
		/// </summary>
		public static SYSALIOFile Open(string path, bool openReadOnly)
		{
			string tempFileName;
			return new SYSALIOFile(path, false, out tempFileName, openReadOnly, false);
		}

		public static SYSALIOFile CopyAndOpen(string path, out string copyFilePath, bool openReadOnly, bool deleteOnDispose)
		{
			return new SYSALIOFile(path, true, out copyFilePath, openReadOnly, deleteOnDispose);
		}

		public static SYSALIOFile CopyAndOpen(string path, bool openReadOnly, bool deleteOnDispose)
		{
			string tempFile;
			return CopyAndOpen(path, out tempFile, openReadOnly, deleteOnDispose);
		}

		public void Dispose()
		{
			if (!_isDisposed)
			{
				// Clear comes before the COM release, because the object cannot be called once
				// released.
				_caseFile.Clear();

				// A managed stand-in for the case file class has no runtime wrapper to release.
				if (Marshal.IsComObject(_caseFile))
				{
					Marshal.FinalReleaseComObject(_caseFile);
				}

				// Marked disposed before the delete, so a failing delete does not repeat the
				// release on a later Dispose.
				_isDisposed = true;

				// The file is deleted only after the COM object is released, because until then
				// the case file holds its lock.
				if (!string.IsNullOrEmpty(_fileToDelete) && File.Exists(_fileToDelete))
				{
					File.Delete(_fileToDelete);
				}
			}
		}

		public ILNCaseFile CaseFile
		{
			get
			{
				return _caseFile;
			}
		}
	}
}
