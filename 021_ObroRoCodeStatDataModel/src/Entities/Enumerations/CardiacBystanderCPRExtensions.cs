/*
 * Maps each CardiacBystanderCPR value to its localized resource string, and wraps that mapping in
 * a Localizer subclass, which the enum's Localizable attribute refers to.
 */
using System;
using System.Resources;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
	public static class CardiacBystanderCPRExtensions
    {
		public static string ToLocalizedString(this CardiacBystanderCPR bystanderCPR)
        {
            switch (bystanderCPR)
            {
				case CardiacBystanderCPR.Yes:
                    return LocalizableStrings.ListItemYes;

				case CardiacBystanderCPR.No:
                    return LocalizableStrings.ListItemNo;

				case CardiacBystanderCPR.Unspecified:
                    return LocalizableStrings.ListItemUnspecified;

				// Values outside the three named members, such as an integer 3 cast to the enum,
				// throw ArgumentException.
				default:
                    throw new ArgumentException("bystanderCPR");
            }
        }
    }


	public sealed class CardiacBystanderCPRLocalizer : Localizer<CardiacBystanderCPR>
	{
		/// <summary>
		/// Delegates to the extension method, so both paths produce the same strings.
		/// </summary>
		public override string ToLocalizedString(CardiacBystanderCPR value)
		{ 
			return value.ToLocalizedString();
		}
	}
}
