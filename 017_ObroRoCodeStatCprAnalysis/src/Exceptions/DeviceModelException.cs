using System;

namespace ObroRo.CodeStat.CprAnalysis.Exceptions {
	/// <summary>
	/// Device model exception.
	/// </summary>
	public class DeviceModelException : Exception {
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceModelException"/> class.
		/// </summary>
		public DeviceModelException() { }
			
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceModelException"/> class.
		/// </summary>
		/// <param name="message">The message of the exception.</param>
		public DeviceModelException(string message) : base(message) { }
	}
}
