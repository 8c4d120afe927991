using System.Collections.ObjectModel;
using System.Linq;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
	/// <summary>
	/// Groups the CPR analysis pages: general, view settings and statistics fields. All three read
	/// and write the same product configuration.
	/// </summary>
	public class CprAnalyticsViewModel : PageViewModel
	{
		#region Fields

		private readonly ObservableCollection<PageViewModel> _pages;

		#endregion

		#region Constructors

		public CprAnalyticsViewModel(IProductConfiguration productConfiguration, bool allowChanges)
			: base(LocalizableStrings.CprAnalyticsCaption, allowChanges)
		{
			// Page order here is the order the pages are shown.
			_pages = new ObservableCollection<PageViewModel>()
				{
					new CprGeneralViewModel(productConfiguration, allowChanges),
					new CprViewSettingsViewModel(productConfiguration, allowChanges),
					new CprStatisticsFieldsViewModel(productConfiguration, allowChanges)
				};
		}

		#endregion

		#region PageViewModel Implementations

		/// <summary>
		/// Gets an collection of PageViewModel instances is associated with 
		/// this instance
		/// </summary>
		public override ObservableCollection<PageViewModel> Pages
		{
			get { return _pages; }
		}

		/// <summary>
		/// Determines whether the use is allowed to save all changes
		/// if the repository is changed
		/// </summary>
		/// <returns>True if the user can save the repostiroy, otherwise false.</returns>
		public override bool CanOk()
		{
			// OK is allowed only when every CPR page allows it.
			return _pages.All(pageViewModel => pageViewModel.CanOk());
		}

		#endregion
	}
}
