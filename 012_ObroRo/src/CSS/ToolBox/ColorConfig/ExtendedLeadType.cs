namespace ObroRo.CSS.ToolBox.ColorConfig
{
    /// <summary>
    /// Colour entries that are not leads, carried in a Lead_Type. They are negative, so they never
    /// meet a real lead type.
    /// </summary>
    public enum ExtendedLeadType
    {
        BackColor = -1,
        GridColor = -2,
        TextColor = -3,
        RecoilIndicator = -4,
        PauseIndicator = -5,
        TargetZone = -6,
        NotReadyForLead = -7
    }
}
