namespace ObroRo.Common.Help
{
    /// <summary>
    /// Topics of the help file; the name is the keyword looked up in its index.
    /// </summary>
    public enum HelpTopic
    {
        DisplayColorSchemas
    }
}
