using ObroRo.Common.Presentation.MVVMCore;
using System.Windows.Input;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
	/// <summary>
	/// View model for a <see cref="CPRReportViewModel"/>
	/// </summary>
	public class CprReportContextMenuItemViewModel : ViewModelBase
	{
		#region Variables

		/// <summary>
		/// Indicates whether the menu item is checked.
		/// </summary>		
		private bool _checked;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="CprReportContextMenuItemViewModel"/> class.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="cprReportType">The CPR report type.</param>
		public CprReportContextMenuItemViewModel( ICommand command, CPRReportType cprReportType )
			: base( cprReportType.ToLocalizedString() )
		{
			// The base constructor takes the localized report name, which throws for report types
			// without a mapping. The report type is also the command parameter, so one command can
			// serve every menu item.
			Command = command;
			CommandParameter = cprReportType;
		}

		#endregion

		/// <summary>
		/// Gets the command to execute when the menu item is clicked.
		/// </summary>		
		public ICommand Command { get; private set; }

		/// <summary>
		/// Gets the parameter of the command executed when the menu item is clicked.
		/// </summary>	
		public CPRReportType CommandParameter { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="CprReportContextMenuItemViewModel"/> is checked.
		/// </summary>
		/// <value><see langword="true"/> if checked; otherwise, <see langword="false"/>.</value>		
		public bool Checked
		{
			get { return _checked; }
			set
			{
				// This raises a change notification so the check mark follows the selected view.
				this.ChangeValueProperty( "Checked", ref _checked, value );
			}
		}
	}
}
