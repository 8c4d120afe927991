namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// The kinds of signal whose scale the user can choose (see ScalableSignalTypeExtensions).
    /// </summary>
    public enum ScalableSignalType
    {
        Unknown,
        Impedance,
        ECG,
        CO2,
        IP,
        Depth
    }
}
