using System;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
	/// <summary>
	/// Implements text editor popup view model.
	/// </summary>
	public class TextEditorViewModel : ViewModelBase, IBlockingPopup
	{
		#region Fields

		/// <summary>
		/// _isFinished only ever goes from false to true. After that, both commands stay disabled.
		/// </summary>
		private readonly bool _isReadOnlyMode;
		private readonly int _maxLength;
		private bool _isFinished;
		private string _text;

		private EventHandler _editingCompleted;
		private EventHandler _editingCanceled;

		private readonly DelegateCommand _okCommand;
		private readonly DelegateCommand _cancelCommand;

		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TextEditorViewModel"/> class.
		/// </summary>
		/// <param name="isReadOnlyMode">Indicates whether read-only mode is enabled for view.</param>
		/// <param name="maxLength">Max string length.</param>
		/// <param name="text">Text value.</param>
		/// <param name="title">Window title.</param>
		public TextEditorViewModel(bool isReadOnlyMode, int maxLength, string text, string title)
		{
			_isReadOnlyMode = isReadOnlyMode;
			_maxLength = maxLength;
			// Null text becomes empty, so the editor never starts with a null Text.
			_text = text ?? string.Empty;
			DisplayName = title ?? string.Empty;

			_cancelCommand = new DelegateCommand(() => HandleExceptions(ExecuteCancel), CanExecuteCancel, true);
			_okCommand = new DelegateCommand(() => HandleExceptions(ExecuteOk), CanExecuteOk, true);
		}

		#endregion


		#region Events

		/// <summary>
		/// Occurs when editing is finished successfully.
		/// </summary>
		public event EventHandler EditingCompleted
		{
			add { _editingCompleted += value; }
			remove { _editingCompleted -= value; }
		}

		/// <summary>
		/// Occurs when editing is canceled.
		/// </summary>
		public event EventHandler EditingCanceled
		{
			add { _editingCanceled += value; }
			remove { _editingCanceled -= value; }
		}

		/// <summary>
		/// Raises the <see cref="EditingCompleted"/> event.
		/// </summary>
		private void InvokeEditingCompleted()
		{
			// The handler is copied to a local so an unsubscribe between the check and the call
			// cannot cause a null call.
			var ev = _editingCompleted;
			if (ev != null)
				ev(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="EditingCanceled"/> event.
		/// </summary>
		private void InvokeEditingCanceled()
		{
			var ev = _editingCanceled;
			if (ev != null)
				ev(this, EventArgs.Empty);
		}

		#endregion


		#region Properties

		/// <summary>
		/// Gets ok command.
		/// </summary>
		public ICommand OkCommand
		{
			get { return _okCommand; }
		}

		/// <summary>
		/// Checks if OkCommand can be executed.
		/// </summary>
		/// <returns>True if OkCommand can be executed.</returns>
		private bool CanExecuteOk()
		{
			// Read-only mode blocks OK only. Cancel stays available so the popup can still be
			// closed.
			return !_isReadOnlyMode && !_isFinished;
		}

		/// <summary>
		/// Executes OkCommand.
		/// </summary>
		private void ExecuteOk()
		{
			// The guard also covers direct calls. A second OK after finishing throws.
			if (!CanExecuteOk())
				throw new InvalidOperationException();

			// Handlers run before the finished flag is set. During the handler, CanExecuteCancel
			// is still true.
			InvokeEditingCompleted();
			SetFinished();
		}

		/// <summary>
		/// Gets cancel command.
		/// </summary>
		public ICommand CancelCommand
		{
			get { return _cancelCommand; }
		}

		/// <summary>
		/// Checks if CancelCommand can be executed.
		/// </summary>
		/// <returns>True if CancelCommand can be executed.</returns>
		private bool CanExecuteCancel()
		{
			return !_isFinished;
		}

		/// <summary>
		/// Executes CancelCommand.
		/// </summary>
		private void ExecuteCancel()
		{
			if (!CanExecuteCancel())
				throw new InvalidOperationException();

			InvokeEditingCanceled();
			SetFinished();
		}

		/// <summary>
		/// Sets _isFinished flag.
		/// </summary>
		private void SetFinished()
		{
			_isFinished = true;
			// Both commands are refreshed so the bound buttons disable together.
			_okCommand.RaiseCanExecuteChanged();
			_cancelCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Gets a value indicating whether the editor is working in read-only mode.
		/// </summary>
		public bool IsReadOnlyMode
		{
			get { return _isReadOnlyMode; }
		}

		/// <summary>
		/// Gets or sets text value.
		/// </summary>
		public string Text
		{
			get { return _text; }
			// The text is stored as given. MaxLength is only exposed for the view.
			set { ChangeRefProperty("Text", ref _text, value); }
		}

		/// <summary>
		/// Gets max length.
		/// </summary>
		public int MaxLength
		{
			get { return _maxLength; }
		}

		#endregion


		#region IBlockingPopup

		void IBlockingPopup.PopupActivated()
		{
		}

		/// <summary>
		/// Attempt to close the popup window.
		/// </summary>
		/// <returns>Whether the window was allowed to close</returns>
		public bool TryClose()
		{
			// Closing the window counts as Cancel and raises EditingCanceled. Once the popup is
			// finished, it returns false and raises nothing.
			if (!CanExecuteCancel())
				return false;

			ExecuteCancel();
			return true;
		}

		#endregion
	}
}
