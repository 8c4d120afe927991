namespace ObroRo.CodeStatDataModel.Utils.Exceptions
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// This exception is thrown when the subreports in a merged incident
	/// do not finish with the same last sequence number after aligning
	/// them using the specified aligner.
	/// </summary>
	[Serializable]
	public class MergedSubReportsAreNotProperlyAlignedException : DataModelException
	{
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="MergedSubReportsAreNotProperlyAlignedException"/> class.
		/// </summary>
		public MergedSubReportsAreNotProperlyAlignedException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="MergedSubReportsAreNotProperlyAlignedException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public MergedSubReportsAreNotProperlyAlignedException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="MergedSubReportsAreNotProperlyAlignedException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		public MergedSubReportsAreNotProperlyAlignedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="MergedSubReportsAreNotProperlyAlignedException"/> class.
		/// </summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param><param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected MergedSubReportsAreNotProperlyAlignedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
