/*
 * Blocking popup for editing a waveform's custom scaling: a minimum, a maximum and a box count,
 * copied from the menu item when it is created. OK is enabled only when all three are set, the
 * count is positive and the two bounds differ, and it writes the values back to the menu item.
 * Cancel leaves the item untouched. Both commands set Canceled and raise Finished. The string
 * indexer supplies a validation message for each field.
 */
namespace ObroRo.CodeStat.UI.Controls.CaseView.Common.ViewModels {
	using System;
	using System.Diagnostics;
	using System.Windows.Input;
	using ObroRo.Common.Presentation.MVVMCore;
	using ObroRo.CSS.ToolBox;
	using ObroRo.CSS.ToolBox.DebugUtils;
	using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
	using ObroRo.TrueCPRViewCtrl;
	using ObroRo.CodeStat.Presentation.Core;

	internal class CustomScalingViewModel : ViewModelBase, IBlockingPopup
	{
		private DelegateCommand _okCommand;
		private DelegateCommand _cancelCommand;

		public event EventHandler Finished;

		private int? _minValue;
		public int? MinValue
		{
			get { return _minValue; }
			set { 
				if (ChangeNullableProperty 
					("MinValue", ref _minValue, value))
				{
					// Min and max are validated against each other, so a change to one also
					// re-notifies the other and refreshes its error message.
					NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.MaxValue));
				}
			}
		}

		private int? _maxValue;
		public int? MaxValue
		{
			get { return _maxValue; }
			set { 
				if (ChangeNullableProperty 
					("MaxValue", ref _maxValue, value))
				{
					NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.MinValue));
				}
			}
		}

		private int? _boxCount;
		public int? BoxCount
		{
			get { return _boxCount; }
			set { ChangeNullableProperty("BoxCount", ref _boxCount, value); }
		}

		private bool _canceled;
		public bool Canceled
		{
			get { return _canceled; }
			private set { ChangeValueProperty("Canceled", ref _canceled, value); }
		}

		public WaveformMenuItem MenuItem { get; private set; }

		public CustomScalingViewModel(WaveformMenuItem menuItem)
		{
			MenuItem = menuItem;
			_minValue = MenuItem.ScalingMinValue;
			_maxValue = MenuItem.ScalingMaxValue;
			_boxCount = MenuItem.ScalingBoxCount;
			DisplayName = LocalizableCaseViewStrings.CustomScalingTitle;
		}

		private void InvokeFinished()
		{
			EventHandler handler = Finished;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public ICommand OkCommand
		{
			// Created once on first access, with CanExecuteOk deciding whether OK is enabled.
			get { return _okCommand ?? (_okCommand = new DelegateCommand(
				() =>
				{
					HandleExceptions(ExecuteOk);
				},
				CanExecuteOk)); }
		}

		private bool CanExecuteOk()
		{
			// For example, min 0, max 0 and count 5 is rejected, while min 10, max 0 is accepted,
			// so the bounds' order is not enforced.
			return MinValue.HasValue && MaxValue.HasValue && BoxCount.HasValue &&
				   (BoxCount > 0) &&
				   (MinValue.Value != MaxValue.Value);
		}

		private void ExecuteOk()
		{
			// The debug assert flags an invalid call early, and the throw stops invalid values
			// from ever reaching the menu item.
			Debug.Assert(CanExecuteOk());
			if (!CanExecuteOk())
			{
				throw new InvalidOperationException();
			}
			
			Canceled = false;

			// The values are copied before Finished fires, so handlers already see the updated
			// menu item.
			MenuItem.ScalingBoxCount = BoxCount.Value;
			MenuItem.ScalingMinValue = MinValue.Value;
			MenuItem.ScalingMaxValue = MaxValue.Value;
			InvokeFinished();
		}

		public ICommand CancelCommand
		{
			get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(
				() =>
				{
					HandleExceptions(ExecuteCancel);
				})); }
		}

		private void ExecuteCancel()
		{
			// The menu item is left unchanged, and listeners tell the two outcomes apart by
			// Canceled.
			Canceled = true;
			InvokeFinished(); 
		}

		void IBlockingPopup.PopupActivated()
		{
		}

		public bool TryClose()
		{
			return false;
		}

		/// <summary>
		/// Returns an error message for the named field, or null when it is valid. Any other name
		/// counts as valid. A negative box count passes here but still keeps OK disabled, because
		/// CanExecuteOk requires a count above zero.
		/// </summary>
		public override string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "MinValue":
						return VerifyScaleRange(MinValue, MaxValue);
					case "MaxValue":
						return VerifyScaleRange(MaxValue, MinValue);
					case "BoxCount":
						if (!BoxCount.HasValue)
						{
							return LocalizableCaseViewStrings.CustomScalingEmptyField;
						}
						if (BoxCount == 0)
						{
							return LocalizableCaseViewStrings.CustomScalingBoxCountIsZero;
						}
						break;
				}
				return null;
			}
		}

		private static string VerifyScaleRange(int? valueToVerify, int? oppositeValue)
		{
			// An empty value gives the empty-field message, and a value equal to the other bound
			// gives the invalid-value message. When the other bound is empty, any set value
			// passes.
			if (!valueToVerify.HasValue)
			{
				return LocalizableCaseViewStrings.CustomScalingEmptyField;
			}
			if (valueToVerify == oppositeValue)
			{
				return LocalizableCaseViewStrings.CustomScalingInvalidValue;
			}
			return null;
		}
	}
}
