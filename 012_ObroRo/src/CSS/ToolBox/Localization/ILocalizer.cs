namespace ObroRo.CSS.ToolBox.Localization
{
    /// <summary>
    /// Converts values of one type to localized strings.
    /// </summary>
    public interface ILocalizer
    {
        string ToLocalizedString(object value);
    }
}
