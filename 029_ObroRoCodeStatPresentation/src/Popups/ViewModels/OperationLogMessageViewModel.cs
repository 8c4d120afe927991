using System;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.Presentation.Popups.ViewModels
{
	/// <summary>
	/// Single UI-visible message in the log of a blocking operation.
	/// </summary>
	public class OperationLogMessageViewModel : ViewModelBase
	{
		private readonly MessageType _type;
		private readonly string _text;

		/// <summary>
		/// Initializes a new instance of the <see cref="OperationLogMessageViewModel"/> class for the specified message.
		/// </summary>
		/// <param name="type">The severity type of the message.</param>
		/// <param name="text">The message text.</param>
		public OperationLogMessageViewModel(MessageType type, string text)
		{
			// Rejects values outside the enum, such as a cast integer, so every instance has
			// exactly one of IsError and IsWarning true.
			if (!Enum.IsDefined(typeof(MessageType), type))
				throw new ArgumentOutOfRangeException("type");

			_type = type;
			// The text is stored as given; a null or empty value is not rejected.
			_text = text;
		}

		/// <summary>
		/// Gets the text of the message to show (and log).
		/// </summary>
		public string Text
		{
			get { return _text; }
		}

		/// <summary>
		/// Gets a value indicating whether this message is a warning.
		/// </summary>
		public bool IsWarning
		{
			get { return _type == MessageType.Warning; }
		}

		/// <summary>
		/// Gets a value indicating whether this message is an error.
		/// </summary>
		public bool IsError
		{
			get { return _type == MessageType.Error; }
		}

		/// <summary>
		/// Specifies severity of a message.
		/// </summary>
		public enum MessageType
        {
            /// <summary>
            /// Indicates the message is an error.
            /// </summary>
            Error,

            /// <summary>
            /// Indicates the message is a warning.
            /// </summary>
            Warning
        }
	}
}
