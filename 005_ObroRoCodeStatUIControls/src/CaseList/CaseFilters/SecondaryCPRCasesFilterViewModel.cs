/*
 * Secondary filter for CPR cases that adds only a localized description; it keeps the base class's
 * empty report and event type lists.
 */
namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters {
	using ObroRo.CodeStatDataModel;
	using Resources;

	public class SecondaryCPRCasesFilterViewModel : SecondaryFilterViewModel
	{
		public SecondaryCPRCasesFilterViewModel(string displayName) :
			base(displayName, SecondaryFilterType.CPRCases)
		{
		}

		public override string Description { get { return LocalizableCaseListStrings.CprCasesFilterDescription; } }
	}
}
