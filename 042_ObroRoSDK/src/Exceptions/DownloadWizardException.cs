using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ObroRo.SDK.Exceptions
{
	/// <summary>
	/// Represents the errors from Download Wizard.
	/// </summary>
	[Serializable]
	public class DownloadWizardException : SdkException
	{
		/// <summary>
		/// Every constructor sets this HResult, so COM callers get the same failure code however
		/// the exception was created.
		/// </summary>
		private const int ExceptionHResult = unchecked((int) 0xA0000003);

		/// <summary>
		/// Initializes a new instance of the <see cref="DownloadWizardException"/> class.
		/// </summary>
		public DownloadWizardException()
		{
			HResult = ExceptionHResult;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DownloadWizardException"/> class.
		/// </summary>
		/// <param name="errorMessage"></param>
		/// <param name="innerException"></param>
		public DownloadWizardException(string errorMessage, Exception innerException) : base(errorMessage, innerException)
		{
			HResult = ExceptionHResult;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DownloadWizardException"/> class.
		/// </summary>
		/// <param name="errorMsg"></param>
		public DownloadWizardException(string errorMsg) : base(errorMsg)
		{
			HResult = ExceptionHResult;
		}

		/// <summary>
		/// Serialization constructor.
		/// </summary>
		public DownloadWizardException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Set again after the base restores serialized state, so the code is the same after
			// crossing a serialization boundary.
			HResult = ExceptionHResult;
		}
	}
}
